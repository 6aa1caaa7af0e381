/*
 * Loads the current SMTP server, port and SSL flag from cConfiguracion into the form and, on
 * Guardar, hands them to GuardarCorreo. The form closes only when saving succeeds; an exception's
 * message is shown in an Aceptar-only frm_confirmacion and the form stays open for correction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    /// <summary>
    /// SMTP server through which cMail sends the mails.
    /// </summary>
    public class frm_configMails : frm_abmBaseChico
    {
        private readonly CONTROLADORA.ctrlConfiguracion _ctrl = new CONTROLADORA.ctrlConfiguracion();

        public frm_configMails()
        {
            InitializeComponent();
            txt_servidor.Text = cConfiguracion.ServidorSmtp;
            // nud_puerto accepts 1 to 65535, so a stored port outside that range makes this
            // assignment throw.
            nud_puerto.Value = cConfiguracion.PuertoSmtp;
            chk_ssl.Checked = cConfiguracion.SslSmtp;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                _ctrl.GuardarCorreo(txt_servidor.Text, (int)nud_puerto.Value, chk_ssl.Checked);
                Close();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        #region Diseñador
        private TextBox txt_servidor;
        private NumericUpDown nud_puerto;
        private CheckBox chk_ssl;
        private Label label1, label2;

        private void InitializeComponent()
        {
            this.txt_servidor = new TextBox();
            this.nud_puerto = new NumericUpDown();
            this.chk_ssl = new CheckBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.p_interiorIzquierdo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_puerto)).BeginInit();
            this.SuspendLayout();
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.AddRange(new Control[] { this.label1, this.txt_servidor, this.label2, this.nud_puerto, this.chk_ssl });
            this.p_interiorIzquierdo.Font = new Font("Segoe UI", 10F);
            // 
            // lbl_argumento
            // 
            this.lbl_argumento.Text = "Servidor de envío de correos (SMTP)";
            // 
            // labels and fields
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 48);
            this.label1.Text = "Servidor:";
            this.txt_servidor.BackColor = Color.FromArgb(64, 64, 64);
            this.txt_servidor.ForeColor = Color.WhiteSmoke;
            this.txt_servidor.Location = new Point(120, 45);
            this.txt_servidor.MaxLength = 100;
            this.txt_servidor.Name = "txt_servidor";
            this.txt_servidor.Size = new Size(250, 25);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 83);
            this.label2.Text = "Puerto:";
            this.nud_puerto.BackColor = Color.FromArgb(64, 64, 64);
            this.nud_puerto.ForeColor = Color.WhiteSmoke;
            this.nud_puerto.Location = new Point(120, 80);
            this.nud_puerto.Maximum = 65535;
            this.nud_puerto.Minimum = 1;
            this.nud_puerto.Name = "nud_puerto";
            this.nud_puerto.Size = new Size(100, 25);
            this.chk_ssl.AutoSize = true;
            this.chk_ssl.Location = new Point(120, 115);
            this.chk_ssl.Name = "chk_ssl";
            this.chk_ssl.Text = "Conexión segura (SSL)";
            // 
            // btn_guardar
            // 
            this.btn_guardar.Click += new EventHandler(this.btn_guardar_Click);
            // 
            // frm_configMails
            // 
            this.ClientSize = new Size(410, 237);
            this.Name = "frm_configMails";
            this.Text = "Envío de correos";
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_puerto)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
