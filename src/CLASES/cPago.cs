using System;

namespace CLASES
{
    /// <summary>
    /// Pago de una estadía (ocupación) de una reserva.
    /// </summary>
    public class cPago : cOperacion
    {
        private int _nroOcupacion;
        /// <summary>
        /// Reserva de la ocupación, la completa quien carga el pago.
        /// </summary>
        internal int _nroReserva;

        public cPago(cUsuario usuario, cFormaDePago formaPago, cSubconcepto subconcepto, decimal importe, string comentario, DateTime fecha, bool esIngreso, bool vista, cContrato contrato, cCaja caja, int nroOcupacion)
            : base(usuario, formaPago, subconcepto, importe, comentario, fecha, esIngreso, vista, contrato, caja)
        {
            _nroOcupacion = nroOcupacion;
        }

        /// <summary>
        /// Lo que restaba pagar de la reserva después de este pago.
        /// </summary>
        public decimal Saldo { get; internal set; }

        public int NroOcupacion() { return _nroOcupacion; }
        public void NroOcupacion(int nro) { _nroOcupacion = nro; }
    }
}
