/*
 * Builds a two-column receipt for one payment. It lists the establishment, the payment's details,
 * then the reservation's total, the amount paid and the remaining balance. The title depends on
 * the payment's type.
 */
using System.Data;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// Receipt of a payment or deposit of a reservation, with the reservation's balance after it.
    /// </summary>
    public class PagoFrm : ReporteFrm
    {
        public PagoFrm(cPago pago, cReserva reserva)
        {
            DataTable datos = new DataTable();
            datos.Columns.Add("Dato");
            datos.Columns.Add("Valor");
            datos.Rows.Add("Establecimiento", cConfiguracion.Hotel.Nombre);
            datos.Rows.Add("Reserva", reserva.ID());
            datos.Rows.Add("Cliente", reserva.Cliente.ToString());
            datos.Rows.Add("Fecha", pago.Fecha.ToShortDateString());
            datos.Rows.Add("Concepto", pago.Concepto + " - " + pago.Subconcepto);
            datos.Rows.Add("Forma de pago", pago.FormaPago.ToString());
            // Anything other than an income is shown negative, so an expense of 200 prints as
            // -200.00 in the current culture's N2 format.
            datos.Rows.Add("Importe", (pago.EsIngreso() ? pago.Importe : -pago.Importe).ToString("N2"));
            datos.Rows.Add("Comentario", pago.Comentario);
            // The reservation total adds TotalEstadia and TotalVentas.
            datos.Rows.Add("Total de la reserva", (reserva.TotalEstadia() + reserva.TotalVentas()).ToString("N2"));
            datos.Rows.Add("Total pagado", reserva.TotalPagos().ToString("N2"));
            datos.Rows.Add("Saldo", reserva.TotalRestante().ToString("N2"));
            // A cSenia gets the deposit title, and any other payment gets the payment title, both
            // followed by its Nro.
            Mostrar((pago is cSenia ? "Comprobante de seña Nro " : "Comprobante de pago Nro ") + pago.Nro, datos);
        }
    }
}
