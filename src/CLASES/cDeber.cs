namespace CLASES
{
    /// <summary>
    /// Cleaning change due to a third-party unit for a stay.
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
