/*
 * Fills four drop-down lists from the controllers, preselects the current cConfiguracion values
 * and, on Guardar, passes all six settings to GuardarSistema. The form closes only if saving
 * succeeds; otherwise the exception message is shown and the form stays open. The seña and contra
 * asiento lists start with the "Ninguno" string, which stands for a null setting.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// cConfiguracion values with no other editor. The deposit and the contra entry accept "Ninguno".
    /// </summary>
    public class frm_configSistem : frm_abmBaseChico
    {
        private const string _ninguno = "Ninguno";
        private readonly ctrlConfiguracion _ctrl = new ctrlConfiguracion();

        public frm_configSistem()
        {
            InitializeComponent();
            // Subconceptos of every concepto are flattened into one array, filled in once and
            // shared by the a cuenta and seña lists.
            object[] subconceptos = new ctrlConceptos().DevolverLista().SelectMany(c => c.Subconceptos()).ToArray();
            cb_vencido.Items.AddRange(new ctrlEstados().DevolverLista().ToArray());
            cb_aCuenta.Items.AddRange(subconceptos);
            cb_senia.Items.Add(_ninguno);
            cb_senia.Items.AddRange(subconceptos);
            cb_contraAsiento.Items.Add(_ninguno);
            cb_contraAsiento.Items.AddRange(new ctrlFormasDePagos().DevolverLista().ToArray());

            nud_altura.Value = cConfiguracion.AlturaFilas;
            chk_enviarEmail.Checked = cConfiguracion.EnviarEmail;
            cb_vencido.SelectedItem = cConfiguracion.EstadoVencido;
            cb_aCuenta.SelectedItem = cConfiguracion.SubconceptoACuenta;
            // The cast to object lets ?? mix the subconcepto with the string; a null setting
            // selects the "Ninguno" entry.
            cb_senia.SelectedItem = (object)cConfiguracion.SubconpetoSenia ?? _ninguno;
            cb_contraAsiento.SelectedItem = (object)cConfiguracion.ContraAsiento ?? _ninguno;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // The as casts turn the "Ninguno" string, or an empty selection, into null, so
                // GuardarSistema receives null for that setting.
                _ctrl.GuardarSistema((int)nud_altura.Value, chk_enviarEmail.Checked, cb_vencido.SelectedItem as cEstado, cb_aCuenta.SelectedItem as cSubconcepto,
                    cb_senia.SelectedItem as cSubconcepto, cb_contraAsiento.SelectedItem as cFormaDePago);
                Close();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        #region Diseñador
        private NumericUpDown nud_altura;
        private CheckBox chk_enviarEmail;
        private ComboBox cb_vencido, cb_aCuenta, cb_senia, cb_contraAsiento;
        private Label label1, label2, label3, label4, label5;

        private void InitializeComponent()
        {
            this.nud_altura = new NumericUpDown();
            this.chk_enviarEmail = new CheckBox();
            this.cb_vencido = new ComboBox();
            this.cb_aCuenta = new ComboBox();
            this.cb_senia = new ComboBox();
            this.cb_contraAsiento = new ComboBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.p_interiorIzquierdo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_altura)).BeginInit();
            this.SuspendLayout();
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.AddRange(new Control[] { this.label1, this.nud_altura, this.chk_enviarEmail, this.label2, this.cb_vencido,
                this.label3, this.cb_aCuenta, this.label4, this.cb_senia, this.label5, this.cb_contraAsiento });
            this.p_interiorIzquierdo.Font = new Font("Segoe UI", 10F);
            // 
            // lbl_argumento
            // 
            this.lbl_argumento.Text = "Procesos y datos del sistema";
            // 
            // labels and fields
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 48);
            this.label1.Text = "Alto de las filas de la grilla:";
            this.nud_altura.BackColor = Color.FromArgb(64, 64, 64);
            this.nud_altura.ForeColor = Color.WhiteSmoke;
            this.nud_altura.Location = new Point(235, 45);
            this.nud_altura.Maximum = 100;
            this.nud_altura.Minimum = 10;
            this.nud_altura.Name = "nud_altura";
            this.nud_altura.Size = new Size(80, 25);
            this.chk_enviarEmail.AutoSize = true;
            this.chk_enviarEmail.Location = new Point(10, 80);
            this.chk_enviarEmail.Name = "chk_enviarEmail";
            this.chk_enviarEmail.Text = "Ofrecer el correo al cliente después de un cambio de estado";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 118);
            this.label2.Text = "Estado de las reservas vencidas:";
            this.cb_vencido.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_vencido.Location = new Point(235, 115);
            this.cb_vencido.Name = "cb_vencido";
            this.cb_vencido.Size = new Size(225, 25);
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 153);
            this.label3.Text = "Subconcepto de pagos a cuenta:";
            this.cb_aCuenta.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_aCuenta.Location = new Point(235, 150);
            this.cb_aCuenta.Name = "cb_aCuenta";
            this.cb_aCuenta.Size = new Size(225, 25);
            this.label4.AutoSize = true;
            this.label4.Location = new Point(10, 188);
            this.label4.Text = "Subconcepto de las señas:";
            this.cb_senia.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_senia.Location = new Point(235, 185);
            this.cb_senia.Name = "cb_senia";
            this.cb_senia.Size = new Size(225, 25);
            this.label5.AutoSize = true;
            this.label5.Location = new Point(10, 223);
            this.label5.Text = "Forma de pago contra asiento:";
            this.cb_contraAsiento.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cb_contraAsiento.Location = new Point(235, 220);
            this.cb_contraAsiento.Name = "cb_contraAsiento";
            this.cb_contraAsiento.Size = new Size(225, 25);
            // 
            // btn_guardar
            // 
            this.btn_guardar.Click += new EventHandler(this.btn_guardar_Click);
            // 
            // frm_configSistem
            // 
            this.ClientSize = new Size(490, 342);
            this.Name = "frm_configSistem";
            this.Text = "Procesos y datos del sistema";
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_altura)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
