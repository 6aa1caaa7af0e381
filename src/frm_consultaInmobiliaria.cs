using System;
using System.Data;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Every third-party unit in the range: its stays, nights, billing and operations, figured as
    /// the query of one unit does.
    /// </summary>
    public class frm_consultaInmobiliaria : frm_consultaFechas
    {
        public frm_consultaInmobiliaria()
            : base("Estado inmobiliario")
        {
            Name = "frm_consultaInmobiliaria";
            btn_grafico.Visible = false;
        }

        protected override DataTable Consultar(DateTime desde, DateTime hasta)
        {
            DataTable tabla = new ctrlConsultas().EstadoInmobiliario(desde, hasta);
            lbl_total.Text = "Facturado $ " + Suma(tabla, "Facturado") + "   Operaciones $ " + Suma(tabla, "Operaciones") + "   Total $ " + Suma(tabla, "Total");
            return tabla;
        }
    }
}
