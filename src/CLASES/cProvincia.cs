/*
 * A province identified by its database id and shown by its name through ToString.
 */
namespace CLASES
{
    public class cProvincia
    {
        internal int _id;

        public cProvincia(string nombre)
        {
            Nombre = nombre;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }

        public override string ToString() { return Nombre; }
    }
}
