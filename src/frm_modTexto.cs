/*
 * Edits one text in a dialog: the constructor sets the title, label, length limit and initial
 * text, and the save button sets Guardar before closing, so a caller can tell a save from a plain
 * close.
 */
using System;

namespace ObnoRen
{
    /// <summary>
    /// Edits one text of at most maxLargo characters.
    /// </summary>
    public partial class frm_modTexto : frm_abmBaseChico
    {
        public frm_modTexto(string texto, string titulo, string etiqueta, int maxLargo)
        {
            InitializeComponent();
            Text = titulo;
            lbl_argumento.Text = etiqueta;
            txt_texto.MaxLength = maxLargo;
            txt_texto.Text = texto;
        }

        /// <summary>
        /// Stays false when the form is closed any way other than the save button.
        /// </summary>
        public bool Guardar { get; private set; }
        public string Texto { get { return txt_texto.Text; } }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            Guardar = true;
            Close();
        }
    }
}
