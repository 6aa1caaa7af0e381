/*
 * A dialog that asks for one free text. The constructor stores the caption, the prompt and the
 * length limit; Load shows the first two, and Shown applies the limit and focuses the text box.
 * The Aceptar button or the Enter key copies the text into Texto and closes the form, so callers
 * read Texto after ShowDialog.
 */
using System;
using System.Windows.Forms;

namespace ObnoRen
{
    public partial class frm_texto : Form
    {
        //=====================================================================//
        public string Texto { get { return _texto; } }
        //=====================================================================//
        /*______________________PROPIEDADES_PRIVADAS________________________*/
        private string _caption;
        private string _argumento;
        private string _texto="";
        /// <summary>
        /// Default limit; the constructor keeps it when cantidadDeTexto is 0.
        /// </summary>
        private int _lengTexto = 100;
        //=====================================================================//
        /*_______________________CONSTRUCTOR_PPAL_____________________________*/
        public frm_texto(string caption, string argumento, int cantidadDeTexto)
        {
            InitializeComponent();
            _caption = caption;
            _argumento = argumento;
            if (cantidadDeTexto != 0) _lengTexto = cantidadDeTexto;
        }
        //=====================================================================//
        //=====================================================================//
        /*___________________________EVENTOS_________________________*/
        private void frm_texto_Load(object sender, EventArgs e)
        {
            this.Text = _caption;
            lbl_argumento.Text = _argumento;
        }

        private void btn_si_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btn_aceptar_Click(object sender, EventArgs e)
        {
            // Only this path and Enter store the text; any other
            // close leaves Texto at its initial value.
            _texto = txt_descripcion.Text;
            Close();
        }

        private void frm_texto_Shown(object sender, EventArgs e)
        {
            // Set on Shown, so it overrides the designer's MaxLength of 100.
            txt_descripcion.MaxLength = _lengTexto;
            txt_descripcion.Focus();
        }

        private void txt_descripcion_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 13 is the carriage return sent by Enter, which makes Enter behave like
            // Aceptar.
            if (e.KeyChar == (char)13)
            {
                _texto = txt_descripcion.Text;
                Close();
            }
        }
    }
}
