namespace CLASES
{
    /// <summary>
    /// Accounting subconcept of a concept.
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
        /// Needs a counter entry.
        /// </summary>
        public bool CA { get; private set; }
        /// <summary>
        /// Third-party unit it is charged to; null = none.
        /// </summary>
        public cUnidadExterna DerivacionAUnidad { get; private set; }

        public cConcepto oConcepto() { return _concepto; }

        public override string ToString() { return Descripcion; }
    }
}
