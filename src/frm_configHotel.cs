/*
 * Edits the name, address, phone, mail and web used to sign mails and reports, either the hotel's
 * or, through the protected constructor, the real-estate agency's. The constructor copies the
 * chosen cHotel from cConfiguracion into the boxes, and Guardar builds a new cHotel from the
 * trimmed texts and saves it with the same flag, so one form serves both records.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    /// <summary>
    /// Data of the establishment that signs the mails and the printed sheets.
    /// </summary>
    public class frm_configHotel : frm_abmBaseChico
    {
        #region Atributos
        private readonly CONTROLADORA.ctrlConfiguracion _ctrl = new CONTROLADORA.ctrlConfiguracion();
        /// <summary>
        /// Chooses which record is loaded and which one Guardar saves; set only in the constructor.
        /// </summary>
        private readonly bool _inmobiliaria;
        #endregion

        public frm_configHotel() : this(false)
        {
        }

        /// <summary>
        /// inmobiliaria: edits the real-estate agency's data (frm_configInmobiliaria).
        /// </summary>
        protected frm_configHotel(bool inmobiliaria)
        {
            InitializeComponent();
            _inmobiliaria = inmobiliaria;
            cHotel datos = inmobiliaria ? cConfiguracion.Inmobiliaria : cConfiguracion.Hotel;
            txt_nombre.Text = datos.Nombre;
            txt_direccion.Text = datos.Direccion;
            txt_telefono.Text = datos.Telefono;
            txt_mail.Text = datos.Mail;
            txt_web.Text = datos.Web;
        }

        /// <summary>
        /// Setup wizard: it cannot be cancelled (the wizard insists until it has a name and address).
        /// </summary>
        public bool PrimeraVez
        {
            // Write-only: true hides Cancelar, false shows it again.
            set { btn_cancelar.Visible = !value; }
        }

        #region Eventos
        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Trimming turns a box of only spaces into an empty string before the controller
                // receives it.
                _ctrl.GuardarHotel(new cHotel(txt_nombre.Text.Trim(), txt_direccion.Text.Trim(), txt_telefono.Text.Trim(), txt_mail.Text.Trim(), txt_web.Text.Trim()), _inmobiliaria);
                Close();
            }
            catch (Exception ex)
            {
                // On an exception the message is shown and the form stays open with the typed
                // values.
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        private TextBox txt_nombre, txt_direccion, txt_telefono, txt_mail, txt_web;
        private Label label1, label2, label3, label4, label5;

        private void InitializeComponent()
        {
            this.txt_nombre = new TextBox();
            this.txt_direccion = new TextBox();
            this.txt_telefono = new TextBox();
            this.txt_mail = new TextBox();
            this.txt_web = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.p_interiorIzquierdo.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.AddRange(new Control[] { this.label1, this.txt_nombre, this.label2, this.txt_direccion, this.label3, this.txt_telefono, this.label4, this.txt_mail, this.label5, this.txt_web });
            this.p_interiorIzquierdo.Font = new Font("Segoe UI", 10F);
            // 
            // lbl_argumento
            // 
            this.lbl_argumento.Text = "Datos para las firmas de correos y reportes";
            // 
            // labels and fields, one row each
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 48);
            this.label1.Text = "Nombre:";
            this.txt_nombre.BackColor = Color.FromArgb(64, 64, 64);
            this.txt_nombre.ForeColor = Color.WhiteSmoke;
            this.txt_nombre.Location = new Point(120, 45);
            this.txt_nombre.MaxLength = 100;
            this.txt_nombre.Name = "txt_nombre";
            this.txt_nombre.Size = new Size(310, 25);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 83);
            this.label2.Text = "Dirección:";
            this.txt_direccion.BackColor = Color.FromArgb(64, 64, 64);
            this.txt_direccion.ForeColor = Color.WhiteSmoke;
            this.txt_direccion.Location = new Point(120, 80);
            this.txt_direccion.MaxLength = 100;
            this.txt_direccion.Name = "txt_direccion";
            this.txt_direccion.Size = new Size(310, 25);
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 118);
            this.label3.Text = "Teléfono:";
            this.txt_telefono.BackColor = Color.FromArgb(64, 64, 64);
            this.txt_telefono.ForeColor = Color.WhiteSmoke;
            this.txt_telefono.Location = new Point(120, 115);
            this.txt_telefono.MaxLength = 30;
            this.txt_telefono.Name = "txt_telefono";
            this.txt_telefono.Size = new Size(310, 25);
            this.label4.AutoSize = true;
            this.label4.Location = new Point(10, 153);
            this.label4.Text = "Correo:";
            this.txt_mail.BackColor = Color.FromArgb(64, 64, 64);
            this.txt_mail.ForeColor = Color.WhiteSmoke;
            this.txt_mail.Location = new Point(120, 150);
            this.txt_mail.MaxLength = 60;
            this.txt_mail.Name = "txt_mail";
            this.txt_mail.Size = new Size(310, 25);
            this.label5.AutoSize = true;
            this.label5.Location = new Point(10, 188);
            this.label5.Text = "Web:";
            this.txt_web.BackColor = Color.FromArgb(64, 64, 64);
            this.txt_web.ForeColor = Color.WhiteSmoke;
            this.txt_web.Location = new Point(120, 185);
            this.txt_web.MaxLength = 100;
            this.txt_web.Name = "txt_web";
            this.txt_web.Size = new Size(310, 25);
            // 
            // btn_guardar
            // 
            this.btn_guardar.Click += new EventHandler(this.btn_guardar_Click);
            // 
            // frm_configHotel
            // 
            this.ClientSize = new Size(470, 307);
            this.Name = "frm_configHotel";
            this.Text = "Información del hotel";
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
