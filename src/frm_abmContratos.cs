/*
 * Edits contracts bound to an account, with a date range, monthly and total limits and a closed
 * flag. ActualizarGrilla reloads the account combo and the grid on Shown, on each search keystroke
 * and after saves and deletes; the grid is filtered by matching the search text against each
 * contract's ToString text. Agregar clears _oContrato, Modificar takes the selected row, and
 * Guardar passes that value with a new cContrato built from the editor. AbrirForm hands out a
 * single instance kept in the static field.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    public class frm_abmContratos : frm_abmBase
    {
        #region Atributos
        private static frm_abmContratos frm;
        private ctrlContratos _ctrl = new ctrlContratos();
        private cContrato _oContrato;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private ComboBox cb_cuentas;
        private TextBox txt_descripcion;
        private DateTimePicker dtp_desde;
        private DateTimePicker dtp_hasta;
        private NumericUpDown nud_limiteMensual;
        private NumericUpDown nud_limiteTotal;
        private CheckBox chk_cerrado;
        #endregion

        public frm_abmContratos()
        {
            InitializeComponent();
        }

        public static frm_abmContratos AbrirForm()
        {
            // A disposed form cannot be shown again, so a closed one is replaced by a fresh
            // instance.
            if (frm == null || frm.IsDisposed)
                frm = new frm_abmContratos();
            frm.Focus();
            return frm;
        }

        #region Privados
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // Rebound on every refresh, so the account combo is reloaded each time the grid is.
            cb_cuentas.DataSource = new ctrlCuentas().DevolverLista();
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverLista().FindAll(c => c.ToString().IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public override void Ver(object o)
        {
            cContrato contrato = (cContrato)o;
            cb_cuentas.SelectedItem = contrato.Cuenta;
            txt_descripcion.Text = contrato.Descripcion;
            dtp_desde.Value = contrato.Desde;
            dtp_hasta.Value = contrato.Hasta;
            // Each limit must lie between 0 and 999999999999, or the NumericUpDown setter throws
            // before the form is filled.
            nud_limiteMensual.Value = contrato.LimiteMensual;
            nud_limiteTotal.Value = contrato.LimiteTotal;
            chk_cerrado.Checked = contrato.Cerrado;
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oContrato = null;
            txt_descripcion.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oContrato = (cContrato)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Both dates drop their time part, so a contract picked from 1 March to 31 March
                // is sent with midnight on each day; the limits keep two decimals.
                MetodoDeActualizacion.Actualizar(_ctrl.Guardar(_oContrato, new cContrato((cCuenta)cb_cuentas.SelectedItem, txt_descripcion.Text, dtp_desde.Value.Date,
                    dtp_hasta.Value.Date, nud_limiteMensual.Value, nud_limiteTotal.Value, chk_cerrado.Checked)));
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
                // Deletes the grid's current row; the controller's result goes through
                // MetodoDeActualizacion the same way a save does.
                MetodoDeActualizacion.Actualizar(_ctrl.Eliminar((cContrato)dgrid_objetos.CurrentRow.DataBoundItem));
                ActualizarGrilla(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        private void InitializeComponent()
        {
            label1 = new Label();
            cb_cuentas = new ComboBox();
            label2 = new Label();
            txt_descripcion = new TextBox();
            label3 = new Label();
            dtp_desde = new DateTimePicker();
            label4 = new Label();
            dtp_hasta = new DateTimePicker();
            label5 = new Label();
            nud_limiteMensual = new NumericUpDown();
            label6 = new Label();
            nud_limiteTotal = new NumericUpDown();
            chk_cerrado = new CheckBox();
            p_interiorDerecho.SuspendLayout();
            SuspendLayout();

            p_interiorDerecho.Font = new Font("Segoe UI Light", 13F);
            p_interiorDerecho.Controls.Add(label1);
            p_interiorDerecho.Controls.Add(cb_cuentas);
            p_interiorDerecho.Controls.Add(label2);
            p_interiorDerecho.Controls.Add(txt_descripcion);
            p_interiorDerecho.Controls.Add(label3);
            p_interiorDerecho.Controls.Add(dtp_desde);
            p_interiorDerecho.Controls.Add(label4);
            p_interiorDerecho.Controls.Add(dtp_hasta);
            p_interiorDerecho.Controls.Add(label5);
            p_interiorDerecho.Controls.Add(nud_limiteMensual);
            p_interiorDerecho.Controls.Add(label6);
            p_interiorDerecho.Controls.Add(nud_limiteTotal);
            p_interiorDerecho.Controls.Add(chk_cerrado);

            label1.AutoSize = true;
            label1.Location = new Point(15, 21);
            label1.Text = "Cuenta :";

            cb_cuentas.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_cuentas.Location = new Point(165, 18);
            cb_cuentas.Name = "cb_cuentas";
            cb_cuentas.Size = new Size(225, 31);

            label2.AutoSize = true;
            label2.Location = new Point(15, 59);
            label2.Text = "Descripción :";

            txt_descripcion.Location = new Point(165, 56);
            txt_descripcion.MaxLength = 100;
            txt_descripcion.Name = "txt_descripcion";
            txt_descripcion.Size = new Size(225, 31);

            label3.AutoSize = true;
            label3.Location = new Point(15, 97);
            label3.Text = "Desde :";

            dtp_desde.Format = DateTimePickerFormat.Short;
            dtp_desde.Location = new Point(165, 94);
            dtp_desde.Name = "dtp_desde";
            dtp_desde.Size = new Size(150, 31);

            label4.AutoSize = true;
            label4.Location = new Point(15, 135);
            label4.Text = "Hasta :";

            dtp_hasta.Format = DateTimePickerFormat.Short;
            dtp_hasta.Location = new Point(165, 132);
            dtp_hasta.Name = "dtp_hasta";
            dtp_hasta.Size = new Size(150, 31);

            label5.AutoSize = true;
            label5.Location = new Point(15, 173);
            label5.Text = "Límite mensual :";

            nud_limiteMensual.DecimalPlaces = 2;
            nud_limiteMensual.Location = new Point(165, 170);
            nud_limiteMensual.Maximum = 999999999999;
            nud_limiteMensual.Name = "nud_limiteMensual";
            nud_limiteMensual.Size = new Size(180, 31);

            label6.AutoSize = true;
            label6.Location = new Point(15, 211);
            label6.Text = "Límite total :";

            nud_limiteTotal.DecimalPlaces = 2;
            nud_limiteTotal.Location = new Point(165, 208);
            nud_limiteTotal.Maximum = 999999999999;
            nud_limiteTotal.Name = "nud_limiteTotal";
            nud_limiteTotal.Size = new Size(180, 31);

            chk_cerrado.AutoSize = true;
            chk_cerrado.Location = new Point(15, 249);
            chk_cerrado.Name = "chk_cerrado";
            chk_cerrado.Text = "Contrato cerrado";

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmContratos";
            Text = "ADM Contratos";
            Shown += new EventHandler(ActualizarGrilla);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
