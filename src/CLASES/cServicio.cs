/*
 * A service offered, identified by its database id and shown by name through ToString; ID() is 0
 * until assigned.
 */
namespace CLASES
{
    /// <summary>
    /// Service the establishment offers.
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
