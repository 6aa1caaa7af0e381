namespace CLASES
{
    /// <summary>
    /// Origin or channel of a reservation.
    /// </summary>
    public class cOrigen
    {
        internal int _id;

        public cOrigen(string descripcion)
        {
            Descripcion = descripcion;
        }

        public int ID() { return _id; }
        public string Descripcion { get; private set; }

        public override string ToString() { return Descripcion; }
    }
}
