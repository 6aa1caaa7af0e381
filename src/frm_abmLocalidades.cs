/*
 * Administers localities through ctrlLocalidades, each tied to a cProvincia chosen or typed in an
 * editable combo. ActualizarGrilla reloads both the combo's provinces and the grid on Shown, on
 * each search keystroke and after every save or delete, so a province created by a save turns up
 * in the combo on the next reload. The grid has an extra unbound Provincia column whose text is
 * filled in while cells are formatted.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Localities with their province. A province name not in the list is added with the
    /// locality, and a province left without localities is removed.
    /// </summary>
    public class frm_abmLocalidades : frm_abmBase
    {
        #region Atributos
        private ctrlLocalidades _ctrl = new ctrlLocalidades();
        private cLocalidad _oLocalidad;
        private Label label1;
        private Label label2;
        private TextBox txt_nombre;
        private ComboBox cb_provincias;
        #endregion

        /// <summary>
        /// dejarPanelDerechoVisible keeps the edit panel showing the selected row, as
        /// frm_abmLeyendas.AbrirForm does.
        /// </summary>
        public frm_abmLocalidades(bool dejarPanelDerechoVisible)
        {
            InitializeComponent();
            // Set after InitializeComponent on every new instance; there is no shared instance, so
            // each caller gets its own form.
            DejarPanelDerechoVisible = dejarPanelDerechoVisible;
        }

        #region Privados
        /// <summary>
        /// The search text is matched case-insensitively against the name, a space and the province
        /// name, so "merlo san" finds Merlo in San Luis.
        /// </summary>
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // btn_guardar_Click casts this DataSource back to List<cProvincia>, so it must stay
            // that list type.
            cb_provincias.DataSource = _ctrl.DevolverListaProvincias();
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverLista().FindAll(l => (l.Nombre + " " + l.oProvincia().Nombre).IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
            dgrid_objetos.AutoResizeColumns();
        }

        public override void Ver(object o)
        {
            cLocalidad localidad = (cLocalidad)o;
            txt_nombre.Text = localidad.Nombre;
            cb_provincias.Text = localidad.oProvincia().Nombre;
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oLocalidad = null;
            txt_nombre.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oLocalidad = (cLocalidad)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // An existing province is matched ignoring case and surrounding spaces, so " salta
                // " reuses Salta; only when nothing matches is a new cProvincia made from the
                // combo text.
                cProvincia provincia = ((List<cProvincia>)cb_provincias.DataSource).Find(p => p.Nombre.Equals(cb_provincias.Text.Trim(), StringComparison.CurrentCultureIgnoreCase))
                    ?? new cProvincia(cb_provincias.Text);
                _ctrl.Guardar(_oLocalidad, new cLocalidad(txt_nombre.Text, provincia));
                ActualizarGrilla(null, EventArgs.Empty);
                btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                _ctrl.Eliminar((cLocalidad)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void dgrid_objetos_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The grid binds to properties, and the province comes from the oProvincia() method,
            // so this column's value is supplied row by row at display time.
            if (dgrid_objetos.Columns[e.ColumnIndex].Name == "col_provincia")
                e.Value = ((cLocalidad)dgrid_objetos.Rows[e.RowIndex].DataBoundItem).oProvincia().Nombre;
        }
        #endregion

        #region Diseñador
        private void InitializeComponent()
        {
            label1 = new Label();
            txt_nombre = new TextBox();
            label2 = new Label();
            cb_provincias = new ComboBox();
            p_interiorDerecho.SuspendLayout();
            SuspendLayout();

            p_interiorDerecho.Font = new Font("Segoe UI Light", 13F);
            p_interiorDerecho.Controls.Add(label1);
            p_interiorDerecho.Controls.Add(txt_nombre);
            p_interiorDerecho.Controls.Add(label2);
            p_interiorDerecho.Controls.Add(cb_provincias);

            label1.AutoSize = true;
            label1.Location = new Point(15, 21);
            label1.Text = "Localidad :";

            txt_nombre.Location = new Point(140, 18);
            txt_nombre.MaxLength = 60;
            txt_nombre.Name = "txt_nombre";
            txt_nombre.Size = new Size(250, 31);

            label2.AutoSize = true;
            label2.Location = new Point(15, 59);
            label2.Text = "Provincia :";

            cb_provincias.Location = new Point(140, 56);
            cb_provincias.MaxLength = 60;
            cb_provincias.Name = "cb_provincias";
            cb_provincias.Size = new Size(250, 31);

            dgrid_objetos.Columns.Add("col_provincia", "Provincia");
            dgrid_objetos.CellFormatting += new DataGridViewCellFormattingEventHandler(dgrid_objetos_CellFormatting);

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmLocalidades";
            Text = "ADM Localidades";
            Shown += new EventHandler(ActualizarGrilla);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
