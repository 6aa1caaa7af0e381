namespace CLASES
{
    /// <summary>
    /// Plantilla de correo. El texto lleva marcas # que se completan con la reserva.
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
