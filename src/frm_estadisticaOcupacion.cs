/*
 * Queries daily occupancy through the reservation controller for the chosen range, totals occupied
 * nights and pax, and charts occupied units, arrivals and departures per day from that same table.
 */
using System;
using System.Data;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Day by day occupancy of the units in the range, with its chart of occupied units,
    /// arrivals and departures.
    /// </summary>
    public class frm_estadisticaOcupacion : frm_consultaFechas
    {
        public frm_estadisticaOcupacion()
            : base("Estadística de ocupación")
        {
            Name = "frm_estadisticaOcupacion";
            btn_grafico.Click += new EventHandler(btn_grafico_Click);
        }

        protected override DataTable Consultar(DateTime desde, DateTime hasta)
        {
            // The end passed on is one day after the picked one: for 1 to 31 March the controller
            // receives 1 March and 1 April.
            DataTable tabla = new ctrlReservas().OcupacionDiaria(desde, hasta.AddDays(1));
            lbl_total.Text = "Noches ocupadas: " + Suma(tabla, "Ocupadas") + "   Pax: " + Suma(tabla, "Pax");
            return tabla;
        }

        private void btn_grafico_Click(object sender, EventArgs e)
        {
            // If the grid has no rows, including before the first search, nothing is charted.
            if (dgrid_objetos.Rows.Count == 0) return;
            cGrafico grafico = new cGrafico(_titulo, true);
            // Each row adds one point per series, dated by its Fecha cell; Convert.ToDecimal
            // accepts whatever numeric type each column holds.
            foreach (DataRow fila in Tabla.Rows)
                foreach (string serie in new[] { "Ocupadas", "Llegadas", "Salidas" })
                    grafico.AgregarDato(serie, (DateTime)fila["Fecha"], Convert.ToDecimal(fila[serie]));
            new frm_grafico(grafico).Show();
        }
    }
}
