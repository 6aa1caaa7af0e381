namespace CLASES
{
    /// <summary>
    /// Subconcepto contable de un concepto.
    /// </summary>
    public class cSubconcepto
    {
        internal int _id;
        private cConcepto _concepto;

        public cSubconcepto(cConcepto concepto, string descripcion, bool ca, cUnidadExterna derivacionAUnidad)
        {
            _concepto = concepto;
            Descripcion = descripcion;
            CA = ca;
            DerivacionAUnidad = derivacionAUnidad;
        }

        public int ID() { return _id; }
        public string Descripcion { get; private set; }
        /// <summary>
        /// Necesita un contra asiento.
        /// </summary>
        public bool CA { get; private set; }
        /// <summary>
        /// Unidad de un tercero a la que se imputa; null = ninguna.
        /// </summary>
        public cUnidadExterna DerivacionAUnidad { get; private set; }

        public cConcepto oConcepto() { return _concepto; }

        public override string ToString() { return Descripcion; }
    }
}
