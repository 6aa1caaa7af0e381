/*
 * Finishes a booking wizard, using the booking, client and mail user held by the first-step form.
 * Saving stores the booking and, with a positive amount, a deposit. It then asks the active
 * occupancy panel to update, sends the booking mail and closes both forms. Going back hides this
 * form and shows the first-step form again without closing either. Each time the form becomes
 * visible, the stay total is copied into a label, and the amount box is capped at that total.
 */
using System;
using System.Windows.Forms;
using CONTROLADORA;
using CLASES;
using CONTROLES;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json;

namespace ObnoRen
{
    public partial class frm_paso3operacion : frm_opeBase
    {
        /// <summary>
        /// The first-step form stays open while this form is used and is closed only after a
        /// successful save.
        /// </summary>
        private frm_paso1reserva _formReserva;
        private ctrlProcesosReserva ctrl = new ctrlProcesosReserva();

        public frm_paso3operacion(frm_paso1reserva obj)
        {
            _formReserva = obj;
            InitializeComponent();
        }

        public void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                bool realizarOperacion = true;
                // Non-numeric text makes Convert.ToDecimal throw, which the catch reports. An
                // amount of zero or less asks for confirmation, and answering no does nothing.
                if (Convert.ToDecimal(txt_importe.Text) <= 0)
                {
                    frm_confirmacion frm = new frm_confirmacion("Seña", "No se generará ninguna seña si no pone un importe a abonar. Quiere seguir sin generar la seña? ", false);
                    frm.ShowDialog();
                    realizarOperacion = frm.RespuestaSi;
                }
                if (realizarOperacion)
                {
                    cFormaDePago fp = (cFormaDePago)cb_formasDePago.SelectedItem;
                    cContrato contrato = null;
                    // A contract is read only for payment methods that show accounts; otherwise
                    // null goes into the deposit.
                    if (fp.VerCuentas) contrato = (cContrato)cb_contratos.SelectedItem;
                    MetodoDeActualizacion.Actualizar(null);
                    // The booking is saved before the deposit so the deposit can be attached to
                    // it; if the deposit save throws, the booking is already stored and the catch
                    // only shows the message, leaving both forms open. Saving again stores the
                    // booking (once it has an id) and the deposit (once it is among its payments)
                    // no second time.
                    if (_formReserva.Reserva.ID() == 0)
                        MetodoDeActualizacion.Actualizar(ctrl.CrearReserva(_formReserva.Reserva, _formReserva.Cliente, _formReserva.ClienteNuevo));
                    cSenia s = null;
                    // With an amount of 0 only the booking is saved. The deposit is skipped when
                    // the booking already has payments.
                    if (Convert.ToDecimal(txt_importe.Text) > 0 && _formReserva.Reserva.Pagos().Count == 0)
                    {
                        s = new cSenia(cConfiguracion.UsuarioLogueado, fp, (cSubconcepto)cb_subconceptos.SelectedItem, Convert.ToDecimal(txt_importe.Text), txt_comentario.Text, dtp_dia.Value, true, false, contrato, true, dtp_vencimiento.Value, (cCaja)cb_cajas.SelectedItem);
                        MetodoDeActualizacion.Actualizar(ctrl.CrearSenia(_formReserva.Reserva, s));
                    }

                    ctrlPanelContenedorOcupaciones cp = ctrlPanelContenedorOcupaciones.Activa();
                    cp.CambiarOcupaciones();
                    ctrl.EnviarMail(_formReserva.Reserva, _formReserva.UsuarioMail);

                    _formReserva.Close();
                    this.Close();
                }
            }
            catch(Exception ex)
            {
                string mensaje = ex.Message;
                if (ex.InnerException != null) mensaje += "    interno:" + ex.InnerException.Message;
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", mensaje, true);
                frm.ShowDialog();
            }
        }

        public override void btn_cancelar_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            _formReserva.Visible = true;
            _formReserva.Focus();
        }

        private void frm_paso3operacion_VisibleChanged(object sender, EventArgs e)
        {
            // Recomputed on every show, since going back to the first step may change the booking
            // and its total.
            if (this.Visible) lbl_importeTotal.Text = _formReserva.Reserva.TotalEstadia().ToString();
        }

        private void txt_importe_TextChanged(object sender, EventArgs e)
        {
            decimal importe;
            // An amount above the stay total is replaced by the label's total. For example, with a
            // total of 3000, typing 3500 resets the box to 3000.
            if (decimal.TryParse(txt_importe.Text, out importe) && _formReserva.Reserva.TotalEstadia() < importe)
                txt_importe.Text = lbl_importeTotal.Text;
        }

        private void frm_paso3operacion_Shown(object sender, EventArgs e)
        {
            txt_comentario.Text = "Reserva nro: X Cliente: " + _formReserva.ClienteNuevo.Nombre;

            if (cConfiguracion.SubconpetoSenia != null)
            {
                cb_conceptos.Text = cConfiguracion.SubconpetoSenia.oConcepto().ToString();
                cb_subconceptos.Text = cConfiguracion.SubconpetoSenia.ToString();
                // Shrinks the form by the panel's height before hiding the panel, so the form
                // loses that empty space.
                this.Height -= p_datosSuperior.Height;
                p_datosSuperior.Visible = false;
            }

            // Defaults the deposit due date to one week from today.
            dtp_vencimiento.Value = DateTime.Today.AddDays(7);
        }
    }
}
