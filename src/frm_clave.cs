using System;

namespace ObnoRen
{
    /// <summary>
    /// Asks the user's password; Password stays empty unless Aceptar is pressed.
    /// </summary>
    public partial class frm_clave : frm_abmBaseChico
    {
        public frm_clave(string nombreUsuario)
        {
            InitializeComponent();
            lbl_argumento.Text = "Contraseña de " + nombreUsuario + " :";
        }

        public string Password { get; private set; } = "";

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            Password = txt_clave.Text;
            Close();
        }
    }
}
