using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObnoRen
{
    /// <summary>
    /// Shows a message with Aceptar, or asks Sí / No. The same instance can be shown again with
    /// another Argumento or SoloAceptar.
    /// </summary>
    public partial class frm_confirmacion : frm_abmBaseChico
    {
        public frm_confirmacion(string titulo, string mensaje, bool soloAceptar)
        {
            InitializeComponent();
            Text = titulo;
            Argumento = mensaje;
            SoloAceptar = soloAceptar;
        }

        #region Disponibles
        /// <summary>
        /// Sí was chosen in the last showing.
        /// </summary>
        public bool RespuestaSi { get; private set; }

        /// <summary>
        /// Replaces the message and fits the dialog to it.
        /// </summary>
        public string Argumento
        {
            set
            {
                lbl_argumento.Text = value;
                // Lines wrap at 600 pixels.
                Size texto = TextRenderer.MeasureText(value, lbl_argumento.Font, new Size(600, 0), TextFormatFlags.WordBreak);
                ClientSize = new Size(Math.Max(363, texto.Width + 40), texto.Height + 40 + p_abajo.Height);
            }
        }

        /// <summary>
        /// True shows only Aceptar; false asks Sí / No.
        /// </summary>
        public bool SoloAceptar
        {
            set
            {
                btn_cancelar.Visible = !value;
                btn_guardar.Text = value ? "      Aceptar" : "      Sí";
                btn_guardar.Left = value ? btn_cancelar.Left : btn_cancelar.Left - 116;
            }
        }
        #endregion

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Each showing starts unanswered, so closing with No or the X answers no.
            if (Visible) RespuestaSi = false;
            base.OnVisibleChanged(e);
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            RespuestaSi = true;
            Close();
        }
    }
}
