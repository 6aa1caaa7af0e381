/*
 * Lists the date's arrivals as Check-In rows and then its departures as Check-Out rows. Each row
 * has the unit, guest, phone, pax and the stay's dates.
 */
using System;
using System.Data;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// Who arrives (Check-In) and who leaves (Check-Out) on the date.
    /// </summary>
    public class In_OutFrm : ReporteFrm
    {
        public In_OutFrm(DateTime fecha)
        {
            DataTable tabla = Tabla("Movimiento", "Unidad", "Huésped", "Teléfono", "Pax", "Desde", "Hasta");
            // Both loops fill the same columns, and only the Movimiento text differs.
            foreach (cEstadiaCompleja e in Llegadas(fecha))
                tabla.Rows.Add("Check-In", e.Lugar.Nombre, Huesped(e), e.Reserva().Cliente.Telefono(), e.Pax, e.Desde.ToShortDateString(), e.Hasta.ToShortDateString());
            // The phone is taken from the reservation's client, not from the stay.
            foreach (cEstadiaCompleja e in Salidas(fecha))
                tabla.Rows.Add("Check-Out", e.Lugar.Nombre, Huesped(e), e.Reserva().Cliente.Telefono(), e.Pax, e.Desde.ToShortDateString(), e.Hasta.ToShortDateString());
            Mostrar("Check-In y Check-Out del " + fecha.ToShortDateString(), tabla);
        }
    }
}
