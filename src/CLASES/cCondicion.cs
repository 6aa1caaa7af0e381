namespace CLASES
{
    /// <summary>
    /// Current condition (clean, dirty…) and setup of a unit.
    /// </summary>
    public class cCondicion
    {
        public cCondicion(cTipoCondicion tipoCondicion, cTipoReserva tipoReserva)
        {
            TipoCondicion = tipoCondicion;
            TipoReserva = tipoReserva;
        }

        public cTipoCondicion TipoCondicion { get; private set; }
        public cTipoReserva TipoReserva { get; private set; }

        /// <summary>
        /// Text of the Condicion column in the units grid.
        /// </summary>
        public override string ToString() { return TipoCondicion + " / " + TipoReserva; }
    }
}
