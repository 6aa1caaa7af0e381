/*
 * Lists the logged-in user's notes in a read-only grid, either ordinary notes or maintenance notes
 * depending on the constructor flag. Both Nueva and a row double-click go through Escribir, which
 * opens frm_abmNotas modally, saves any note it returns through the controller and reloads the
 * grid with Actualizar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    /// <summary>
    /// Notes received by the logged-in user (news) or their maintenance notes. New ones are
    /// written with Nueva and modified with a double-click, in frm_abmNotas.
    /// </summary>
    public class frm_notas : frm_abmBaseChico
    {
        #region Atributos
        /// <summary>
        /// Set once in the constructor; it decides both which notes DevolverLista returns and what
        /// kind of note a new frm_abmNotas is created for.
        /// </summary>
        private readonly bool _mantenimiento;
        private readonly CONTROLADORA.ctrlNotas _ctrl = new CONTROLADORA.ctrlNotas();
        #endregion

        public frm_notas(bool mantenimiento)
        {
            InitializeComponent();
            _mantenimiento = mantenimiento;
            Text = mantenimiento ? "Mantenimientos" : "Novedades";
            lbl_argumento.Text = (mantenimiento ? "Mantenimientos de " : "Notas para ") + cConfiguracion.UsuarioLogueado.Nombre;
            Actualizar();
        }

        /// <summary>
        /// Reads the logged-in user's notes again.
        /// </summary>
        public void Actualizar()
        {
            // Clearing first keeps each reload from appending duplicate rows.
            dgrid_notas.Rows.Clear();
            // Rows.Add returns the new row's index, which is used to store the cNota in that row's
            // Tag so the double-click handler can get the object back.
            foreach (cNota nota in _ctrl.DevolverLista(cConfiguracion.UsuarioLogueado, _mantenimiento))
                dgrid_notas.Rows[dgrid_notas.Rows.Add(nota.Fecha(), nota.Emisor().Nombre, nota.Nota)].Tag = nota;
        }

        #region Eventos
        private void Escribir(frm_abmNotas frm, cNota vieja)
        {
            try
            {
                frm.ShowDialog();
                // frm_abmNotas builds a new cNota only when saved.
                if (frm.Nota == null || frm.Nota == vieja) return;
                // The controller's save result goes to MetodoDeActualizacion before the grid is
                // read again.
                MetodoDeActualizacion.Actualizar(_ctrl.Guardar(frm.Nota));
                Actualizar();
            }
            catch (Exception ex)
            {
                // Any exception from the dialog, the save or the reload is shown in a
                // frm_confirmacion dialog instead of leaving the event handler.
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            Escribir(new frm_abmNotas(_mantenimiento), null);
        }

        private void dgrid_notas_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the column header arrives with RowIndex -1 and has no note behind
            // it.
            if (e.RowIndex < 0) return;
            cNota nota = (cNota)dgrid_notas.Rows[e.RowIndex].Tag;
            // Passing the same note as vieja lets Escribir skip the save when the editor hands
            // back that unchanged reference.
            Escribir(new frm_abmNotas(nota), nota);
        }
        #endregion

        #region Diseñador
        private DataGridView dgrid_notas;

        private void InitializeComponent()
        {
            this.dgrid_notas = new DataGridView();
            this.p_interiorIzquierdo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrid_notas)).BeginInit();
            this.SuspendLayout();
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.Add(this.dgrid_notas);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.dgrid_notas, 0);
            // 
            // dgrid_notas
            // 
            this.dgrid_notas.AllowUserToAddRows = false;
            this.dgrid_notas.AllowUserToDeleteRows = false;
            this.dgrid_notas.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgrid_notas.BackgroundColor = Color.FromArgb(64, 64, 64);
            this.dgrid_notas.Columns.Add("Fecha", "Fecha");
            this.dgrid_notas.Columns.Add("De", "De");
            this.dgrid_notas.Columns.Add("Nota", "Nota");
            this.dgrid_notas.Columns[0].DefaultCellStyle.Format = "g";
            this.dgrid_notas.Columns[0].Width = 120;
            this.dgrid_notas.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgrid_notas.Columns[2].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgrid_notas.DefaultCellStyle.ForeColor = Color.Black;
            this.dgrid_notas.Dock = DockStyle.Fill;
            this.dgrid_notas.Name = "dgrid_notas";
            this.dgrid_notas.ReadOnly = true;
            this.dgrid_notas.RowHeadersVisible = false;
            this.dgrid_notas.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgrid_notas.CellDoubleClick += new DataGridViewCellEventHandler(this.dgrid_notas_CellDoubleClick);
            // 
            // btn_guardar
            // 
            this.btn_guardar.BackgroundImage = global::ObnoRen.Properties.Resources.nuevo;
            this.btn_guardar.ImageOnMouseDown = global::ObnoRen.Properties.Resources.nuevo_hover;
            this.btn_guardar.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.nuevo_hover;
            this.btn_guardar.ImageOnNothing = global::ObnoRen.Properties.Resources.nuevo;
            this.btn_guardar.Text = "      Nueva";
            this.btn_guardar.Click += new EventHandler(this.btn_guardar_Click);
            // 
            // btn_cancelar
            // 
            this.btn_cancelar.BackgroundImage = global::ObnoRen.Properties.Resources.salir;
            this.btn_cancelar.ImageOnMouseDown = global::ObnoRen.Properties.Resources.salir_hover;
            this.btn_cancelar.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.salir_hover;
            this.btn_cancelar.ImageOnNothing = global::ObnoRen.Properties.Resources.salir;
            this.btn_cancelar.Text = "      Salir";
            // 
            // frm_notas
            // 
            this.ClientSize = new Size(600, 400);
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "frm_notas";
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrid_notas)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
