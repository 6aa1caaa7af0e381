/*
 * Names a bank; the name is set once and is also its display text.
 */
namespace CLASES
{
    public class cBanco
    {
        internal int _id;

        public cBanco(string nombre)
        {
            Nombre = nombre;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }

        public override string ToString() { return Nombre; }
    }
}
