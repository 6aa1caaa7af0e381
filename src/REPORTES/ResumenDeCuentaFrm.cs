/*
 * Builds a five-column table for one reservation. Stays and sales go in as charges, then payments,
 * skipping pending deposits. Every row passes through Renglon, which carries the balance forward
 * from the previous row, so the row order is the insertion order and nothing is sorted. The title
 * gets the reservation number and the client name appended.
 */
using System;
using System.Data;
using CLASES;
using CONTROLADORA;

namespace REPORTES
{
    /// <summary>
    /// Account statement of a reservation: its stays, extras and sales as charges, its payments
    /// (pending deposits left out) and the running balance, which ends at TotalRestante.
    /// </summary>
    public class ResumenDeCuentaFrm : ReporteFrm
    {
        /// <summary>
        /// Its typed columns must exist before the first call to Renglon.
        /// </summary>
        private readonly DataTable _datos = new DataTable();

        public ResumenDeCuentaFrm(cReserva reserva, string titulo)
        {
            _datos.Columns.Add("Fecha", typeof(DateTime));
            _datos.Columns.Add("Detalle");
            _datos.Columns.Add("Cargo", typeof(decimal));
            _datos.Columns.Add("Pago", typeof(decimal));
            _datos.Columns.Add("Saldo", typeof(decimal));
            foreach (cEstadia estadia in reserva.Estadias())
                Renglon(estadia.Desde, estadia.Lugar.Nombre + " del " + estadia.Desde.ToShortDateString() + " al " + estadia.Hasta.ToShortDateString(), estadia.Importe, 0);
            foreach (cVenta venta in new ctrlVentas().DevolverLista(reserva, null))
                Renglon(venta.Fecha, venta.Articulo + " x " + venta.Cantidad, venta.Importe, 0);
            foreach (cPago pago in reserva.Pagos())
                if (!(pago is cSenia && ((cSenia)pago).Pendiente))
                    Renglon(pago.Fecha, pago.Subconcepto + " - " + pago.FormaPago, 0, pago.EsIngreso() ? pago.Importe : -pago.Importe);
            Mostrar(titulo + " - Reserva Nro " + reserva.ID() + " - " + reserva.Cliente.Nombre, _datos);
        }

        private void Renglon(DateTime fecha, string detalle, decimal cargo, decimal pago)
        {
            // Starts from the previous row's balance, or 0 for the first row. Example: charges of
            // 100 and 50, then a payment of 120, give balances of 100, 150 and 30.
            decimal saldo = _datos.Rows.Count == 0 ? 0 : (decimal)_datos.Rows[_datos.Rows.Count - 1]["Saldo"];
            _datos.Rows.Add(fecha, detalle, cargo, pago, saldo + cargo - pago);
        }
    }
}
