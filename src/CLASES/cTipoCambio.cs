namespace CLASES
{
    /// <summary>
    /// Type of cleaning change (linen, towels…).
    /// </summary>
    public class cTipoCambio
    {
        internal int _id;
        /// <summary>
        /// Number of days of stay between changes.
        /// </summary>
        internal int _frecuencia;

        public cTipoCambio(string descripcion)
        {
            Descripcion = descripcion;
        }

        public int ID() { return _id; }
        public string Descripcion { get; private set; }

        public override string ToString() { return Descripcion; }
    }
}
