using System;
using System.Windows.Forms;

namespace ObnoRen
{
    /// <summary>
    /// Base of the small edit dialogs: a caption over the fields and Guardar/Cancelar below.
    /// Subclasses wire btn_guardar; btn_cancelar closes.
    /// </summary>
    public partial class frm_abmBaseChico : Form
    {
        public frm_abmBaseChico()
        {
            InitializeComponent();
        }

        private void btn_cancelar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
