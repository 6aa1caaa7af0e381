/*
 * Describes a bank account through its bank, number, branch, owner and a flag marking it as the
 * establishment's own. All values are set once in the constructor.
 */
namespace CLASES
{
    /// <summary>
    /// Bank account, the establishment's own or a third party's.
    /// </summary>
    public class cCuenta
    {
        internal int _id;
        private cBanco _banco;
        private cPropietario _propietario;
        private string _sucursal;

        public cCuenta(cBanco banco, string numero, string sucursal, cPropietario propietario, bool propia)
        {
            _banco = banco;
            Numero = numero;
            _sucursal = sucursal;
            _propietario = propietario;
            Propia = propia;
        }

        public int ID() { return _id; }
        public string Numero { get; private set; }
        /// <summary>
        /// cCaja.SaldosCuentas counts only the operations whose contract account has this flag set.
        /// </summary>
        public bool Propia { get; private set; }

        public cBanco oBanco() { return _banco; }
        public string Sucursal() { return _sucursal; }
        public cPropietario oPropietario() { return _propietario; }

        /// <summary>
        /// Reads the bank's and the owner's names directly, so both must be non-null for this to
        /// work.
        /// </summary>
        public override string ToString() { return _banco.Nombre + " " + Numero + " - " + _propietario.Nombre; }
    }
}
