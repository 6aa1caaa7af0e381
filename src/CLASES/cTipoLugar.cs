namespace CLASES
{
    /// <summary>
    /// Place type: for units (own or third-party) or for additional items.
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
        /// Type of unit that is rented out; false = additional.
        /// </summary>
        public bool Unidad { get; private set; }
        /// <summary>
        /// Third-party units.
        /// </summary>
        public bool UnidadExterna { get; private set; }

        public override string ToString() { return Descripcion; }
    }
}
