/*
 * Edits the establishment's check-in and check-out times. The pickers show only hour and minute;
 * they start from cConfiguracion's current times, and Guardar hands the chosen hour and minute to
 * ctrlConfiguracion, closing only when that succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    /// <summary>
    /// Check-in and check-out times of the establishment.
    /// </summary>
    public class frm_configCheckInOut : frm_abmBaseChico
    {
        private readonly CONTROLADORA.ctrlConfiguracion _ctrl = new CONTROLADORA.ctrlConfiguracion();

        public frm_configCheckInOut()
        {
            InitializeComponent();
            // Adding the stored TimeSpan to today's midnight gives a DateTime the picker can show,
            // e.g. 14:00 becomes today at 14:00.
            dtp_checkIn.Value = DateTime.Today + cConfiguracion.HoraCheckIn;
            dtp_checkOut.Value = DateTime.Today + cConfiguracion.HoraCheckOut;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Only hours and minutes count.
                _ctrl.GuardarCheckInOut(new TimeSpan(dtp_checkIn.Value.Hour, dtp_checkIn.Value.Minute, 0), new TimeSpan(dtp_checkOut.Value.Hour, dtp_checkOut.Value.Minute, 0));
                Close();
            }
            catch (Exception ex)
            {
                // On an exception the message is shown and the form stays open.
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        #region Diseñador
        private DateTimePicker dtp_checkIn, dtp_checkOut;
        private Label label1, label2;

        private void InitializeComponent()
        {
            this.dtp_checkIn = new DateTimePicker();
            this.dtp_checkOut = new DateTimePicker();
            this.label1 = new Label();
            this.label2 = new Label();
            this.p_interiorIzquierdo.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.AddRange(new Control[] { this.label1, this.dtp_checkIn, this.label2, this.dtp_checkOut });
            this.p_interiorIzquierdo.Font = new Font("Segoe UI", 10F);
            // 
            // lbl_argumento
            // 
            this.lbl_argumento.Text = "Horarios del establecimiento";
            // 
            // labels and fields
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 48);
            this.label1.Text = "Check IN:";
            this.dtp_checkIn.CustomFormat = "HH:mm";
            this.dtp_checkIn.Format = DateTimePickerFormat.Custom;
            this.dtp_checkIn.Location = new Point(120, 45);
            this.dtp_checkIn.Name = "dtp_checkIn";
            this.dtp_checkIn.ShowUpDown = true;
            this.dtp_checkIn.Size = new Size(90, 25);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 83);
            this.label2.Text = "Check OUT:";
            this.dtp_checkOut.CustomFormat = "HH:mm";
            this.dtp_checkOut.Format = DateTimePickerFormat.Custom;
            this.dtp_checkOut.Location = new Point(120, 80);
            this.dtp_checkOut.Name = "dtp_checkOut";
            this.dtp_checkOut.ShowUpDown = true;
            this.dtp_checkOut.Size = new Size(90, 25);
            // 
            // btn_guardar
            // 
            this.btn_guardar.Click += new EventHandler(this.btn_guardar_Click);
            // 
            // frm_configCheckInOut
            // 
            this.ClientSize = new Size(363, 202);
            this.Name = "frm_configCheckInOut";
            this.Text = "Check IN / check OUT";
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
