using System;

namespace CLASES
{
    /// <summary>
    /// Payment of a stay (occupation) of a reservation.
    /// </summary>
    public class cPago : cOperacion
    {
        private int _nroOcupacion;
        /// <summary>
        /// Reservation of the occupation, filled in by whoever loads the payment.
        /// </summary>
        internal int _nroReserva;

        public cPago(cUsuario usuario, cFormaDePago formaPago, cSubconcepto subconcepto, decimal importe, string comentario, DateTime fecha, bool esIngreso, bool vista, cContrato contrato, cCaja caja, int nroOcupacion)
            : base(usuario, formaPago, subconcepto, importe, comentario, fecha, esIngreso, vista, contrato, caja)
        {
            _nroOcupacion = nroOcupacion;
        }

        /// <summary>
        /// What was left to pay on the reservation after this payment.
        /// </summary>
        public decimal Saldo { get; internal set; }

        public int NroOcupacion() { return _nroOcupacion; }
        public void NroOcupacion(int nro) { _nroOcupacion = nro; }
    }
}
