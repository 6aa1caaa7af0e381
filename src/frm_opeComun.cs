/*
 * Form for entering an ordinary cash operation. On save it builds a cOperacion from the inherited
 * input controls, marks the form as saved and closes. Any exception raised while reading the
 * inputs or building the operation is shown in a confirmation dialog, and the form stays open.
 */
using System;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public partial class frm_opeComun : frm_opeBase
    {
        public frm_opeComun()
        {
            InitializeComponent();
        }

        public frm_opeComun(cOperacion obj)
            : base(obj)
        {
            InitializeComponent();
        }

        private void btn_guardar_Click_1(object sender, EventArgs e)
        {
            try
            {
                cFormaDePago fp = (cFormaDePago)cb_formasDePago.SelectedItem;
                cContrato cuenta = null;
                // A contract is read only when the chosen payment method shows accounts; otherwise
                // null is passed as the account.
                if (fp.VerCuentas)
                    cuenta = (cContrato)cb_contratos.SelectedItem;

                _objNuevo = new cOperacion(cConfiguracion.UsuarioLogueado, (cFormaDePago)cb_formasDePago.SelectedItem, (cSubconcepto)cb_subconceptos.SelectedItem, Convert.ToDecimal(txt_importe.Text), txt_comentario.Text, dtp_dia.Value,rb_ingreso.Checked, false, cuenta, (cCaja)cb_cajas.SelectedItem);
                Guardar = true;
                this.Close();
            }
            catch (Exception ex) {
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                frm.ShowDialog();
            }
        }

        private void frm_opeComun_Shown(object sender, EventArgs e)
        {

        }

        
    }
}
