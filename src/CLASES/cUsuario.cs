/*
 * A system user with identity, contact data, locality, password, permission profile and interface,
 * all set in the constructor and only read afterwards. The permission profile decides what the
 * user may do, as ctrlCajas.PermitirCerrar does through Permiso.Cajas().
 */
namespace CLASES
{
    /// <summary>
    /// System user. Its mail is the account it sends mails from.
    /// </summary>
    public class cUsuario
    {
        #region Atributos
        internal int _id;
        private string _telefono, _celular, _direccion, _mail;
        private cLocalidad _localidad;
        private cInterfaz _interfaz;
        /// <summary>
        /// The password is internal, has no public getter and is kept exactly as given.
        /// </summary>
        internal string _clave;
        #endregion

        public cUsuario(string nombre, int dni, string telefono, string celular, string direccion, string mail, cLocalidad localidad, string clave, cPermiso permiso, cInterfaz interfaz)
        {
            Nombre = nombre;
            DNI = dni;
            _telefono = telefono;
            _celular = celular;
            _direccion = direccion;
            _mail = mail;
            _localidad = localidad;
            _clave = clave;
            Permiso = permiso;
            _interfaz = interfaz;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }
        /// <summary>
        /// DNI is separate from the database id returned by ID(), which is 0 until _id is set.
        /// </summary>
        public int DNI { get; private set; }
        public cPermiso Permiso { get; private set; }

        public string Telefono() { return _telefono; }
        public string Celular() { return _celular; }
        public string Direccion() { return _direccion; }
        public string Mail() { return _mail; }
        public cLocalidad oLocalidad() { return _localidad; }
        public cInterfaz oInterfaz() { return _interfaz; }

        public override string ToString() { return Nombre; }
    }
}
