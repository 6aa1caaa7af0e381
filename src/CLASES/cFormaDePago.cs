namespace CLASES
{
    /// <summary>
    /// Payment method (cash, transfer, card…). The name is unique.
    /// </summary>
    public class cFormaDePago
    {
        internal int _id;

        public cFormaDePago(string nombre, bool alteraCaja, bool verCuentas, bool enviarDatos, bool senia, bool pago, bool venta, bool ingreso, bool egreso)
        {
            Nombre = nombre;
            AlteraCaja = alteraCaja;
            VerCuentas = verCuentas;
            EnviarDatos = enviarDatos;
            Senia = senia;
            Pago = pago;
            Venta = venta;
            Ingreso = ingreso;
            Egreso = egreso;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }
        /// <summary>
        /// Moves the cash in the register.
        /// </summary>
        public bool AlteraCaja { get; private set; }
        /// <summary>
        /// Needs an account (contract).
        /// </summary>
        public bool VerCuentas { get; private set; }
        /// <summary>
        /// The account details are sent to the client; if not, a receipt is printed.
        /// </summary>
        public bool EnviarDatos { get; private set; }
        public bool Senia { get; private set; }
        public bool Pago { get; private set; }
        public bool Venta { get; private set; }
        public bool Ingreso { get; private set; }
        public bool Egreso { get; private set; }

        public override string ToString() { return Nombre; }
    }
}
