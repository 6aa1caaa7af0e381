namespace CLASES
{
    /// <summary>
    /// Tipo de lugar: de unidades (propias o de terceros) o de items adicionales.
    /// </summary>
    public class cTipoLugar
    {
        internal int _id;

        public cTipoLugar(string descripcion, bool unidad, bool unidadExterna)
        {
            Descripcion = descripcion;
            Unidad = unidad;
            UnidadExterna = unidadExterna;
        }

        public int ID() { return _id; }
        public string Descripcion { get; private set; }
        /// <summary>
        /// Tipo de unidad que se alquila; false = adicional.
        /// </summary>
        public bool Unidad { get; private set; }
        /// <summary>
        /// Unidades de terceros.
        /// </summary>
        public bool UnidadExterna { get; private set; }

        public override string ToString() { return Descripcion; }
    }
}
