using System;
using System.Data;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Clients with reservations (not cancelled) in the range: how many, nights, what they owe,
    /// what they paid and the balance.
    /// </summary>
    public class frm_consultaClientes : frm_consultaFechas
    {
        public frm_consultaClientes()
            : base("Consulta de clientes")
        {
            Name = "frm_consultaClientes";
            btn_grafico.Visible = false;
        }

        protected override DataTable Consultar(DateTime desde, DateTime hasta)
        {
            DataTable tabla = new ctrlConsultas().Clientes(desde, hasta);
            lbl_total.Text = "Clientes: " + tabla.Rows.Count + "   Importe $ " + Suma(tabla, "Importe") + "   Pagado $ " + Suma(tabla, "Pagado") + "   Saldo $ " + Suma(tabla, "Saldo");
            return tabla;
        }
    }
}
