/*
 * Maintains bank accounts with bank, number, branch, owner and an own-account flag.
 * ActualizarGrilla rebinds the bank and owner combos and the grid, filtered by each account's
 * ToString text, on Shown, on every search keystroke and after saves and deletes. The bank combo
 * accepts typed text, so Guardar looks the name up in the bound list and otherwise creates a new
 * cBanco. It then passes _oCuenta, null after Agregar or the selected row after Modificar, with a
 * new cCuenta. Two unbound grid columns get their values in CellFormatting from each row's
 * account.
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
    /// Bank accounts. A bank name not in the list is added with the account.
    /// </summary>
    public class frm_abmCuentas : frm_abmBase
    {
        #region Atributos
        private static frm_abmCuentas frm;
        private ctrlCuentas _ctrl = new ctrlCuentas();
        private cCuenta _oCuenta;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private ComboBox cb_bancos;
        private TextBox txt_numero;
        private TextBox txt_sucursal;
        private ComboBox cb_propietarios;
        private CheckBox chk_propia;
        #endregion

        public frm_abmCuentas()
        {
            InitializeComponent();
        }

        public static frm_abmCuentas AbrirForm()
        {
            if (frm == null || frm.IsDisposed)
                frm = new frm_abmCuentas();
            frm.Focus();
            return frm;
        }

        #region Privados
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // Both combos are rebound on each refresh, so a bank created by a save shows up in
            // cb_bancos at the next call.
            cb_bancos.DataSource = _ctrl.DevolverListaBancos();
            cb_propietarios.DataSource = new ctrlPropietarios().DevolverLista();
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverLista().FindAll(c => c.ToString().IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
            dgrid_objetos.AutoResizeColumns();
        }

        public override void Ver(object o)
        {
            cCuenta cuenta = (cCuenta)o;
            // The bank combo is editable, so its text is set instead of its selection; Guardar
            // matches that text back to a bank on save.
            cb_bancos.Text = cuenta.oBanco().Nombre;
            txt_numero.Text = cuenta.Numero;
            txt_sucursal.Text = cuenta.Sucursal();
            cb_propietarios.SelectedItem = cuenta.oPropietario();
            chk_propia.Checked = cuenta.Propia;
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oCuenta = null;
            cb_bancos.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oCuenta = (cCuenta)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Trimmed, case-insensitive match: with "Norte" listed, " norte" reuses it, while
                // an unknown name builds a new cBanco from the combo text.
                cBanco banco = ((List<cBanco>)cb_bancos.DataSource).Find(b => b.Nombre.Equals(cb_bancos.Text.Trim(), StringComparison.CurrentCultureIgnoreCase))
                    ?? new cBanco(cb_bancos.Text);
                _ctrl.Guardar(_oCuenta, new cCuenta(banco, txt_numero.Text, txt_sucursal.Text, (cPropietario)cb_propietarios.SelectedItem, chk_propia.Checked));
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
                // On an empty grid CurrentRow is null; the exception that follows ends in the
                // message dialog.
                _ctrl.Eliminar((cCuenta)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void dgrid_objetos_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The row's account is read before the column check, so this runs for every formatted
            // cell, bound columns included.
            cCuenta cuenta = (cCuenta)dgrid_objetos.Rows[e.RowIndex].DataBoundItem;
            if (dgrid_objetos.Columns[e.ColumnIndex].Name == "col_banco")
                e.Value = cuenta.oBanco().Nombre;
            else if (dgrid_objetos.Columns[e.ColumnIndex].Name == "col_propietario")
                e.Value = cuenta.oPropietario().Nombre;
        }
        #endregion

        #region Diseñador
        private void InitializeComponent()
        {
            label1 = new Label();
            cb_bancos = new ComboBox();
            label2 = new Label();
            txt_numero = new TextBox();
            label3 = new Label();
            txt_sucursal = new TextBox();
            label4 = new Label();
            cb_propietarios = new ComboBox();
            chk_propia = new CheckBox();
            p_interiorDerecho.SuspendLayout();
            SuspendLayout();

            p_interiorDerecho.Font = new Font("Segoe UI Light", 13F);
            p_interiorDerecho.Controls.Add(label1);
            p_interiorDerecho.Controls.Add(cb_bancos);
            p_interiorDerecho.Controls.Add(label2);
            p_interiorDerecho.Controls.Add(txt_numero);
            p_interiorDerecho.Controls.Add(label3);
            p_interiorDerecho.Controls.Add(txt_sucursal);
            p_interiorDerecho.Controls.Add(label4);
            p_interiorDerecho.Controls.Add(cb_propietarios);
            p_interiorDerecho.Controls.Add(chk_propia);

            label1.AutoSize = true;
            label1.Location = new Point(15, 21);
            label1.Text = "Banco :";

            cb_bancos.Location = new Point(140, 18);
            cb_bancos.MaxLength = 60;
            cb_bancos.Name = "cb_bancos";
            cb_bancos.Size = new Size(250, 31);

            label2.AutoSize = true;
            label2.Location = new Point(15, 59);
            label2.Text = "Número :";

            txt_numero.Location = new Point(140, 56);
            txt_numero.MaxLength = 40;
            txt_numero.Name = "txt_numero";
            txt_numero.Size = new Size(250, 31);

            label3.AutoSize = true;
            label3.Location = new Point(15, 97);
            label3.Text = "Sucursal :";

            txt_sucursal.Location = new Point(140, 94);
            txt_sucursal.MaxLength = 40;
            txt_sucursal.Name = "txt_sucursal";
            txt_sucursal.Size = new Size(250, 31);

            label4.AutoSize = true;
            label4.Location = new Point(15, 135);
            label4.Text = "Propietario :";

            cb_propietarios.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_propietarios.Location = new Point(140, 132);
            cb_propietarios.Name = "cb_propietarios";
            cb_propietarios.Size = new Size(250, 31);

            chk_propia.AutoSize = true;
            chk_propia.Location = new Point(15, 173);
            chk_propia.Name = "chk_propia";
            chk_propia.Text = "Cuenta propia del establecimiento";

            dgrid_objetos.Columns.Add("col_banco", "Banco");
            dgrid_objetos.Columns.Add("col_propietario", "Propietario");
            dgrid_objetos.CellFormatting += new DataGridViewCellFormattingEventHandler(dgrid_objetos_CellFormatting);

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmCuentas";
            Text = "ADM Cuentas";
            Shown += new EventHandler(ActualizarGrilla);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
