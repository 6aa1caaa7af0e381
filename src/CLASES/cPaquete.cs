/*
 * A named stay package; ToString returns the name so lists show it, and ID() stays 0 until _id is
 * assigned.
 */
namespace CLASES
{
    /// <summary>
    /// Stay package the establishment offers.
    /// </summary>
    public class cPaquete
    {
        internal int _id;

        public cPaquete(string nombre)
        {
            Nombre = nombre;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }

        public override string ToString() { return Nombre; }
    }
}
