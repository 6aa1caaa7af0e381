namespace CLASES
{
    /// <summary>
    /// Servicio que ofrece el establecimiento.
    /// </summary>
    public class cServicio
    {
        internal int _id;

        public cServicio(string nombre)
        {
            Nombre = nombre;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }

        public override string ToString() { return Nombre; }
    }
}
