/*
 * Draws the beach-club board for one day: for each unit from ctrlUnidades it looks up that day's
 * occupation of the place and adds a fixed-size tile to a wrapping, scrolling flow panel. A tile
 * shows the place name with the client's name or Libre below. The board is built once in the
 * constructor and is not refreshed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Beach-club board of a day: one tile per place with the client who holds it, in the colour
    /// of the reservation's state; free places stay grey.
    /// </summary>
    public class frm_balneario : Form
    {
        public frm_balneario(DateTime fecha)
        {
            InitializeComponent();
            Text = "Balneario - " + fecha.ToShortDateString();
            // Date drops the time of day, so any moment of the chosen day gives the same
            // occupations.
            List<cEstadiaCompleja> ocupaciones = new ctrlReservas().OcupacionesDelDia(fecha.Date);
            foreach (cUnidad lugar in new ctrlUnidades().DevolverLista())
            {
                // First occupation whose Lugar equals this unit by ==; if several match, only the
                // first is shown.
                cEstadiaCompleja e = ocupaciones.FirstOrDefault(o => o.Lugar == lugar);
                flp_lugares.Controls.Add(new Label
                {
                    Text = lugar.Nombre + Environment.NewLine + (e == null ? "Libre" : e.Reserva().Cliente.Nombre),
                    BackColor = e == null ? Color.Silver : e.Reserva().Estado.Color,
                    Size = new Size(120, 60),
                    TextAlign = ContentAlignment.MiddleCenter,
                    Margin = new Padding(5)
                });
            }
        }

        #region Diseñador
        private FlowLayoutPanel flp_lugares;

        private void InitializeComponent()
        {
            this.flp_lugares = new System.Windows.Forms.FlowLayoutPanel();
            this.flp_lugares.AutoScroll = true;
            this.flp_lugares.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.flp_lugares.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flp_lugares.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.flp_lugares.Name = "flp_lugares";
            this.flp_lugares.Padding = new System.Windows.Forms.Padding(10);
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.flp_lugares);
            this.Name = "frm_balneario";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        }
        #endregion
    }
}
