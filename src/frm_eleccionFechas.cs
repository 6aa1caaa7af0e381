/*
 * Asks for one date. The constructors seed both the picker and Fecha with the initial date, and
 * only Aceptar copies the picker into Fecha and sets Eligio. After ShowDialog, a caller checks
 * Eligio to tell a real choice from a closed dialog.
 */
using System;

namespace ObnoRen
{
    /// <summary>
    /// Asks for a date. Fecha keeps the initial date unless Aceptar is pressed.
    /// </summary>
    public partial class frm_eleccionFechas : frm_abmBaseChico
    {
        public frm_eleccionFechas(string titulo)
            : this(titulo, DateTime.Today)
        {
        }

        public frm_eleccionFechas(string titulo, DateTime inicial)
        {
            InitializeComponent();
            Text = titulo;
            lbl_argumento.Text = titulo;
            dtp_fecha.Value = inicial;
            Fecha = inicial;
        }

        public DateTime Fecha { get; private set; }
        public bool Eligio { get; private set; }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            Fecha = dtp_fecha.Value;
            Eligio = true;
            Close();
        }
    }
}
