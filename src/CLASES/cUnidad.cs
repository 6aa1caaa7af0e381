namespace CLASES
{
    /// <summary>
    /// Hotel unit, with its current condition and setup.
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
