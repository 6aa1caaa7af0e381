/*
 * Lists the reservations that the reservation controller returns for the expired state, with the
 * client's contact, the dates, the deposit due date and the amount left. The constructor builds
 * this list once into a DataTable. A double-click sends the bound row to Ver, which reads the
 * row's Reserva id and opens that reservation in frm_reserva.
 */
using System;
using System.Data;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Open reservations in the expired state, with the client's contact and the deposit due
    /// date; double-click opens one.
    /// </summary>
    public class frm_consultaVencidas : frm_consultaBase
    {
        private readonly ctrlReservas _ctrl = new ctrlReservas();

        public frm_consultaVencidas()
        {
            _titulo = "Reservas vencidas";
            Text = _titulo;
            btn_grafico.Visible = false;
            DataTable tabla = new DataTable();
            tabla.Columns.Add("Reserva", typeof(int));
            tabla.Columns.Add("Cliente");
            tabla.Columns.Add("Teléfono");
            tabla.Columns.Add("Mail");
            tabla.Columns.Add("Desde", typeof(DateTime));
            tabla.Columns.Add("Hasta", typeof(DateTime));
            // Seña has no type, so the column holds strings and the value from Vencimiento is
            // stored converted to text.
            tabla.Columns.Add("Seña");
            tabla.Columns.Add("Restante", typeof(decimal));
            // Values go in column order; phone and mobile are joined by a space into the single
            // Teléfono cell.
            foreach (cReserva reserva in _ctrl.DevolverLista(cConfiguracion.EstadoVencido))
                tabla.Rows.Add(reserva.ID(), reserva.Cliente.Nombre, reserva.Cliente.Telefono() + " " + reserva.Cliente.Celular(), reserva.Cliente.Mail(),
                    reserva.Desde, reserva.Hasta, _ctrl.Vencimiento(reserva), reserva.TotalRestante());
            lbl_busqueda.Text = "Reservas vencidas: " + tabla.Rows.Count;
            bs_objetos.DataSource = tabla;
            dgrid_objetos.DataSource = bs_objetos;
        }

        public override void Ver(object o)
        {
            // o is the DataRowView of the clicked row, as frm_consultaBase passes it; its Reserva
            // cell holds the id that was stored when the table was built.
            frm_reserva.AbrirFormulario(_ctrl.DevolverReservaPorID((int)((DataRowView)o)["Reserva"]));
        }
    }
}
