namespace CLASES
{
    /// <summary>
    /// Condición (limpia, sucia…) y armado actuales de una unidad.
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
        /// Texto de la columna Condicion en la grilla de unidades.
        /// </summary>
        public override string ToString() { return TipoCondicion + " / " + TipoReserva; }
    }
}
