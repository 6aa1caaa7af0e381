namespace CLASES
{
    /// <summary>
    /// Cambio de limpieza que le toca a una unidad de un tercero por una estadía.
    /// </summary>
    public class cDeber
    {
        public cDeber(cUnidadExterna unidad, cTipoCambio tipoCambio, cEstadia estadia)
        {
            Unidad = unidad;
            TipoCambio = tipoCambio;
            Estadia = estadia;
        }

        public cUnidadExterna Unidad { get; }
        public cTipoCambio TipoCambio { get; }
        public cEstadia Estadia { get; }
    }
}
