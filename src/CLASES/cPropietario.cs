/*
 * An owner of bank accounts and of third-party units, identified by DNI, with contact data and
 * locality that are set once in the constructor and only read afterwards.
 */
namespace CLASES
{
    /// <summary>
    /// Owner of bank accounts and of third-party units.
    /// </summary>
    public class cPropietario
    {
        internal int _id;
        private string _telefono, _celular, _direccion, _mail;
        private cLocalidad _localidad;

        public cPropietario(int dni, string nombre, string telefono, string celular, string direccion, string mail, cLocalidad localidad)
        {
            DNI = dni;
            Nombre = nombre;
            _telefono = telefono;
            _celular = celular;
            _direccion = direccion;
            _mail = mail;
            _localidad = localidad;
        }

        public int ID() { return _id; }
        /// <summary>
        /// DNI is kept apart from the database id; ID() stays 0 until _id is assigned.
        /// </summary>
        public int DNI { get; private set; }
        public string Nombre { get; private set; }

        public string Telefono() { return _telefono; }
        public string Celular() { return _celular; }
        public string Direccion() { return _direccion; }
        public string Mail() { return _mail; }
        public cLocalidad oLocalidad() { return _localidad; }

        /// <summary>
        /// Lists and combos show only the name.
        /// </summary>
        public override string ToString() { return Nombre; }
    }
}
