/*
 * Manages subconcepts, each tied to a concept, through the list-and-editor layout inherited from
 * frm_abmBase. ActualizarGrilla reloads the concept combo and the filtered grid on Shown, on every
 * search keystroke and after each save or delete. Agregar clears _oSubconcepto and Modificar sets
 * it to the selected row's object, and Guardar passes that value together with a new cSubconcepto
 * built from the editor. The unit combo holds the text "Ninguna" ahead of the unit objects and
 * uses it for a subconcept with no unit.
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
    /// Subconcepts with their concept. A concept name not in the list is added with the
    /// subconcept, and a concept left without subconcepts is removed.
    /// </summary>
    public class frm_abmConceptos : frm_abmBase
    {
        #region Atributos
        /// <summary>
        /// Single instance handed out by AbrirForm; a new one is created only when none exists or
        /// the previous one was disposed.
        /// </summary>
        private static frm_abmConceptos frm;
        private ctrlConceptos _ctrl = new ctrlConceptos();
        private cSubconcepto _oSubconcepto;
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox txt_descripcion;
        private ComboBox cb_conceptos;
        private CheckBox chk_ca;
        private ComboBox cb_unidades;
        #endregion

        public frm_abmConceptos()
        {
            InitializeComponent();
            // Placed first so a subconcept with no unit has an item to select; on save, the "as
            // cUnidadExterna" cast turns this string back into null.
            cb_unidades.Items.Add("Ninguna");
            cb_unidades.Items.AddRange(new ctrlUnidadesExternas().DevolverLista().ToArray());
        }

        public static frm_abmConceptos AbrirForm()
        {
            if (frm == null || frm.IsDisposed)
                frm = new frm_abmConceptos();
            frm.Focus();
            return frm;
        }

        #region Privados
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // The concept list is rebound on each refresh, so a concept created by a save appears
            // here and Guardar can find it next time. The search below matches description and
            // concept joined by a space, so "Factura" under "Luz" gives "Factura Luz" and "ura l"
            // matches it; an empty search keeps every row.
            cb_conceptos.DataSource = _ctrl.DevolverLista();
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverListaSubconceptos().FindAll(s => (s.Descripcion + " " + s.oConcepto().Descripcion).IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
            dgrid_objetos.AutoResizeColumns();
        }

        public override void Ver(object o)
        {
            cSubconcepto subconcepto = (cSubconcepto)o;
            txt_descripcion.Text = subconcepto.Descripcion;
            cb_conceptos.Text = subconcepto.oConcepto().Descripcion;
            chk_ca.Checked = subconcepto.CA;
            cb_unidades.SelectedItem = (object)subconcepto.DerivacionAUnidad ?? "Ninguna";
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oSubconcepto = null;
            txt_descripcion.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            // Kept until the next Agregar; Guardar passes it alongside the newly built subconcept.
            _oSubconcepto = (cSubconcepto)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // The typed name is trimmed and compared ignoring case: with "Luz" in the list, "
                // luz " reuses that concept, while "Gas" yields a new cConcepto built from the
                // combo text.
                cConcepto concepto = ((List<cConcepto>)cb_conceptos.DataSource).Find(p => p.Descripcion.Equals(cb_conceptos.Text.Trim(), StringComparison.CurrentCultureIgnoreCase))
                    ?? new cConcepto(cb_conceptos.Text);
                _ctrl.GuardarSubconcepto(_oSubconcepto, new cSubconcepto(concepto, txt_descripcion.Text, chk_ca.Checked, cb_unidades.SelectedItem as cUnidadExterna));
                ActualizarGrilla(null, EventArgs.Empty);
                // Reached only when the save and refresh succeed; an exception goes straight to
                // the dialog and leaves the editor as typed.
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
                // With no current row CurrentRow is null, and the resulting exception ends in the
                // same dialog.
                _ctrl.EliminarSubconcepto((cSubconcepto)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void dgrid_objetos_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // col_concepto is the unbound column added in InitializeComponent, so its value comes
            // from the row's bound subconcept each time a cell is formatted.
            if (dgrid_objetos.Columns[e.ColumnIndex].Name == "col_concepto")
                e.Value = ((cSubconcepto)dgrid_objetos.Rows[e.RowIndex].DataBoundItem).oConcepto().Descripcion;
        }
        #endregion

        #region Diseñador
        private void InitializeComponent()
        {
            label1 = new Label();
            cb_conceptos = new ComboBox();
            label2 = new Label();
            txt_descripcion = new TextBox();
            chk_ca = new CheckBox();
            label3 = new Label();
            cb_unidades = new ComboBox();
            p_interiorDerecho.SuspendLayout();
            SuspendLayout();

            p_interiorDerecho.Font = new Font("Segoe UI Light", 13F);
            p_interiorDerecho.Controls.Add(label1);
            p_interiorDerecho.Controls.Add(cb_conceptos);
            p_interiorDerecho.Controls.Add(label2);
            p_interiorDerecho.Controls.Add(txt_descripcion);
            p_interiorDerecho.Controls.Add(chk_ca);
            p_interiorDerecho.Controls.Add(label3);
            p_interiorDerecho.Controls.Add(cb_unidades);

            label1.AutoSize = true;
            label1.Location = new Point(15, 21);
            label1.Text = "Concepto :";

            cb_conceptos.Location = new Point(150, 18);
            cb_conceptos.MaxLength = 60;
            cb_conceptos.Name = "cb_conceptos";
            cb_conceptos.Size = new Size(240, 31);

            label2.AutoSize = true;
            label2.Location = new Point(15, 59);
            label2.Text = "Subconcepto :";

            txt_descripcion.Location = new Point(150, 56);
            txt_descripcion.MaxLength = 60;
            txt_descripcion.Name = "txt_descripcion";
            txt_descripcion.Size = new Size(240, 31);

            chk_ca.AutoSize = true;
            chk_ca.Location = new Point(15, 97);
            chk_ca.Name = "chk_ca";
            chk_ca.Text = "Necesita contra asiento";

            label3.AutoSize = true;
            label3.Location = new Point(15, 135);
            label3.Text = "Deriva a :";

            cb_unidades.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_unidades.Location = new Point(150, 132);
            cb_unidades.Name = "cb_unidades";
            cb_unidades.Size = new Size(240, 31);

            dgrid_objetos.Columns.Add("col_concepto", "Concepto");
            dgrid_objetos.CellFormatting += new DataGridViewCellFormattingEventHandler(dgrid_objetos_CellFormatting);

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmConceptos";
            Text = "ADM Conceptos";
            Shown += new EventHandler(ActualizarGrilla);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
