namespace CLASES
{
    /// <summary>
    /// Unidad del hotel, con su condición y armado actuales.
    /// </summary>
    public class cUnidad : cLugar
    {
        public cUnidad(string nombre, cTipoLugar tipoLugar, cCondicion condicion)
            : base(nombre, tipoLugar)
        {
            Condicion = condicion;
        }

        public cCondicion Condicion { get; internal set; }
    }
}
