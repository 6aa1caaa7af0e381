namespace CLASES
{
    /// <summary>
    /// Forma de pago (efectivo, transferencia, tarjeta…). El nombre es único.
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
        /// Mueve el efectivo de la caja.
        /// </summary>
        public bool AlteraCaja { get; private set; }
        /// <summary>
        /// Necesita una cuenta (contrato).
        /// </summary>
        public bool VerCuentas { get; private set; }
        /// <summary>
        /// Se envían al cliente los datos de la cuenta; si no, se imprime un comprobante.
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
