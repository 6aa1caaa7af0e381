/*
 * A deposit is a payment created without an occupation (number 0) and flagged Pendiente until
 * confirmed; while pending, cReserva.TotalPagos leaves it out.
 */
using System;

namespace CLASES
{
    /// <summary>
    /// Deposit of a reservation: pending until it is confirmed that the money arrived.
    /// </summary>
    public class cSenia : cPago
    {
        public cSenia(cUsuario usuario, cFormaDePago formaPago, cSubconcepto subconcepto, decimal importe, string comentario, DateTime fecha, bool esIngreso, bool vista, cContrato contrato, bool pendiente, DateTime vencimiento, cCaja caja)
            : base(usuario, formaPago, subconcepto, importe, comentario, fecha, esIngreso, vista, contrato, caja, 0)
        {
            Pendiente = pendiente;
            Vencimiento = vencimiento;
        }

        public bool Pendiente { get; internal set; }
        public DateTime Vencimiento { get; private set; }

        /// <summary>
        /// Links the deposit to the occupation by copying its id; the occupation must not be null.
        /// </summary>
        public void Ocupacion(cOcupacion ocupacion) { NroOcupacion(ocupacion.ID()); }
    }
}
