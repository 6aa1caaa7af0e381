namespace CLASES
{
    /// <summary>
    /// Tipo de cambio de limpieza (blancos, toallas…).
    /// </summary>
    public class cTipoCambio
    {
        internal int _id;
        /// <summary>
        /// Cada cuántos días de estadía toca el cambio.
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
