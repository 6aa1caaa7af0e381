/*
 * A named permission profile holding one on/off flag per area of the system, fixed at construction
 * and read through methods named after each area; ToString shows the name.
 * ctrlCajas.PermitirCerrar reads Cajas() from the logged-in user's profile before allowing a
 * register to close.
 */
namespace CLASES
{
    /// <summary>
    /// Permission profile shared by the users.
    /// </summary>
    public class cPermiso
    {
        #region Atributos
        internal int _id;
        /// <summary>
        /// Twelve flags, one per area; they have only getters, so changing a permission means
        /// building a new cPermiso.
        /// </summary>
        private bool _reservas, _unidades, _usuarios, _ocupaciones, _cuentas, _cajas, _operaciones, _configuracion, _bar, _ventas, _verificador, _estadisticas;
        #endregion

        /// <summary>
        /// The flags follow the same order as the fields; swapping two bool arguments compiles but
        /// grants the wrong areas.
        /// </summary>
        public cPermiso(string nombre, bool reservas, bool unidades, bool usuarios, bool ocupaciones, bool cuentas, bool cajas, bool operaciones, bool configuracion, bool bar, bool ventas, bool verificador, bool estadisticas)
        {
            Nombre = nombre;
            _reservas = reservas;
            _unidades = unidades;
            _usuarios = usuarios;
            _ocupaciones = ocupaciones;
            _cuentas = cuentas;
            _cajas = cajas;
            _operaciones = operaciones;
            _configuracion = configuracion;
            _bar = bar;
            _ventas = ventas;
            _verificador = verificador;
            _estadisticas = estadisticas;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }

        public bool Reservas() { return _reservas; }
        public bool Unidades() { return _unidades; }
        public bool Usuarios() { return _usuarios; }
        public bool Ocupaciones() { return _ocupaciones; }
        public bool Cuentas() { return _cuentas; }
        public bool Cajas() { return _cajas; }
        public bool Operaciones() { return _operaciones; }
        public bool Configuracion() { return _configuracion; }
        public bool Bar() { return _bar; }
        public bool Ventas() { return _ventas; }
        public bool Verificador() { return _verificador; }
        public bool Estadisticas() { return _estadisticas; }

        public override string ToString() { return Nombre; }
    }
}
