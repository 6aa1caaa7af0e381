namespace CLASES
{
    /// <summary>
    /// Mail template. The text carries # marks that are filled in from the reservation.
    /// </summary>
    public class cLeyenda
    {
        internal int _id;

        public cLeyenda(string titulo, string descripcion)
        {
            Titulo = titulo;
            Descripcion = descripcion;
        }

        public int ID() { return _id; }
        public string Titulo { get; private set; }
        public string Descripcion { get; private set; }

        public override string ToString() { return Titulo; }
    }
}
