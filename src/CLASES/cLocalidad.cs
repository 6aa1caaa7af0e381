/*
 * Names a locality and links it to its province; the name is the display text, and ID() stays 0
 * until code in the assembly sets _id.
 */
namespace CLASES
{
    public class cLocalidad
    {
        internal int _id;
        private cProvincia _provincia;

        public cLocalidad(string nombre, cProvincia provincia)
        {
            Nombre = nombre;
            _provincia = provincia;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }
        public cProvincia oProvincia() { return _provincia; }

        public override string ToString() { return Nombre; }
    }
}
