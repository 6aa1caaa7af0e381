using System;
using System.Data;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Month by month, the occupied nights of the range against the same months a year earlier.
    /// </summary>
    public class frm_consultaCompOcupaciones : frm_consultaFechas
    {
        public frm_consultaCompOcupaciones()
            : base("Comparación anual de ocupación")
        {
            Name = "frm_consultaCompOcupaciones";
            btn_grafico.Click += new EventHandler(btn_grafico_Click);
            dgrid_objetos.DataBindingComplete += (s, e) => dgrid_objetos.Columns["Mes"].DefaultCellStyle.Format = "MM/yyyy";
        }

        protected override DataTable Consultar(DateTime desde, DateTime hasta)
        {
            DataTable tabla = new ctrlConsultas().ComparacionAnual(desde, hasta);
            lbl_total.Text = "Noches: " + Suma(tabla, "Noches") + "   Año anterior: " + Suma(tabla, "NochesAnterior") + "   Diferencia: " + Suma(tabla, "Diferencia");
            return tabla;
        }

        private void btn_grafico_Click(object sender, EventArgs e)
        {
            if (dgrid_objetos.Rows.Count == 0) return;
            // Both years on the months of the range, so the bars stand side by side.
            cGrafico grafico = new cGrafico(_titulo, false);
            foreach (DataRow fila in Tabla.Rows)
            {
                grafico.AgregarDato("Período", (DateTime)fila["Mes"], (int)fila["Noches"]);
                grafico.AgregarDato("Año anterior", (DateTime)fila["Mes"], (int)fila["NochesAnterior"]);
            }
            new frm_grafico(grafico).Show();
        }
    }
}
