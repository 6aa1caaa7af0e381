/*
 * Lists the cleaning tasks of third-party units for a date, each with the unit's maid, all ticked
 * at first so the user only unticks those not wanted. The constructor fills the grid row by row
 * and keeps each cDeber in its row's Tag. The Imprimir handler gathers the Tags of the ticked rows
 * into Lista, sets Imprimir and closes, so the caller reads both after the dialog returns; closing
 * any other way leaves Imprimir false and Lista null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// The cleaning tasks of the third-party units for a date, each with the unit's maid; the
    /// ones left ticked go to the maids' sheet when Imprimir is pressed.
    /// </summary>
    public class frm_asignacionesExternas : Form
    {
        public frm_asignacionesExternas(DateTime fecha)
        {
            InitializeComponent();
            Text = "Asignaciones de unidades de terceros - " + fecha.ToShortDateString();
            foreach (cDeber deber in new ctrlMucamas().ExternasConDeberes(fecha).Cast<cDeber>())
            {
                // The leading true ticks the row; Rows.Add returns the new row's index, which is
                // then used to attach the task.
                int i = dgrid_deberes.Rows.Add(true, deber.Unidad.Nombre, deber.TipoCambio.Descripcion, deber.Estadia.Reserva().Cliente.Nombre, ctrlMucamas.MucamaDe(deber.Unidad));
                dgrid_deberes.Rows[i].Tag = deber;
            }
        }

        /// <summary>
        /// The user asked to print.
        /// </summary>
        public bool Imprimir { get; private set; }
        /// <summary>
        /// The ticked tasks (cDeber).
        /// </summary>
        public List<object> Lista { get; private set; }

        private void btn_imprimir_Click(object sender, EventArgs e)
        {
            // Commits a checkbox still being edited, so the last click is in the cell value before
            // it is read.
            dgrid_deberes.EndEdit();
            // Rows keep their grid order in Lista.
            Lista = dgrid_deberes.Rows.Cast<DataGridViewRow>().Where(r => (bool)r.Cells[0].Value).Select(r => r.Tag).ToList();
            Imprimir = true;
            Close();
        }

        #region Diseñador
        private DataGridView dgrid_deberes;
        private Panel p_abajo;
        private CONTROLES.ButtonImages btn_imprimir;

        private void InitializeComponent()
        {
            this.dgrid_deberes = new System.Windows.Forms.DataGridView();
            this.p_abajo = new System.Windows.Forms.Panel();
            this.btn_imprimir = new CONTROLES.ButtonImages();
            // 
            // dgrid_deberes
            // 
            this.dgrid_deberes.AllowUserToAddRows = false;
            this.dgrid_deberes.AllowUserToDeleteRows = false;
            this.dgrid_deberes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgrid_deberes.BackgroundColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.dgrid_deberes.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Asignar", HeaderText = "Asignar" });
            foreach (string columna in new[] { "Unidad", "Cambio", "Huésped", "Mucama" })
                this.dgrid_deberes.Columns.Add(new DataGridViewTextBoxColumn { Name = columna, HeaderText = columna, ReadOnly = true });
            this.dgrid_deberes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrid_deberes.Name = "dgrid_deberes";
            this.dgrid_deberes.RowHeadersVisible = false;
            // 
            // p_abajo
            // 
            this.p_abajo.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.p_abajo.Controls.Add(this.btn_imprimir);
            this.p_abajo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_abajo.Name = "p_abajo";
            this.p_abajo.Size = new System.Drawing.Size(600, 51);
            // 
            // btn_imprimir
            // 
            this.btn_imprimir.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btn_imprimir.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_imprimir.BackcolorOnNothing = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_imprimir.BackcolorOnEnter = System.Drawing.Color.FromArgb(192, 102, 242);
            this.btn_imprimir.BackcolorMouseDown = System.Drawing.Color.FromArgb(125, 53, 101);
            this.btn_imprimir.BackgroundImage = global::ObnoRen.Properties.Resources.Reporte_32;
            this.btn_imprimir.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_imprimir.ImageOnNothing = global::ObnoRen.Properties.Resources.Reporte_32;
            this.btn_imprimir.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.Reporte_32_flip30;
            this.btn_imprimir.ImageOnMouseDown = global::ObnoRen.Properties.Resources.Reporte_32_flip30;
            this.btn_imprimir.FlatAppearance.BorderSize = 0;
            this.btn_imprimir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_imprimir.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btn_imprimir.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btn_imprimir.Location = new System.Drawing.Point(480, 10);
            this.btn_imprimir.Name = "btn_imprimir";
            this.btn_imprimir.Size = new System.Drawing.Size(110, 31);
            this.btn_imprimir.Text = "      Imprimir";
            this.btn_imprimir.Click += new System.EventHandler(this.btn_imprimir_Click);
            // 
            // frm_asignacionesExternas
            // 
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.dgrid_deberes);
            this.Controls.Add(this.p_abajo);
            this.Name = "frm_asignacionesExternas";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        }
        #endregion
    }
}
