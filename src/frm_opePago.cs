/*
 * Creates a payment charged to one stay. The constructor keeps the stay, prefills the comment with
 * the reservation number and client name, and wires Save and Shown. On Shown it preselects the
 * configured on-account subconcept. Save validates the amount, builds a cPago tied to the stay's
 * ID, sets Guardar and closes; any exception is shown in a message dialog and the form stays open.
 */
using System;
using CLASES;

namespace ObnoRen
{
    /// <summary>
    /// New payment of a reservation, charged to the stay given; OperacionNueva is a cPago.
    /// </summary>
    public class frm_opePago : frm_opeBase
    {
        private readonly cEstadia _estadia;

        public frm_opePago(cEstadia estadia)
        {
            _estadia = estadia;
            Text = "Nuevo pago";
            txt_comentario.Text = "Nro: " + estadia.Reserva().ID() + " Cliente: " + estadia.Reserva().Cliente.Nombre;
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            // The on-account preset runs once the form is displayed, replacing the base
            // constructor's default selections.
            Shown += new EventHandler(frm_opePago_Shown);
        }

        private void frm_opePago_Shown(object sender, EventArgs e)
        {
            // Payments are on account unless the user picks another subconcept.
            if (cConfiguracion.SubconceptoACuenta != null)
            {
                // The concept is chosen first, so the subconcept list holds the item selected
                // next.
                cb_conceptos.Text = cConfiguracion.SubconceptoACuenta.oConcepto().ToString();
                cb_subconceptos.Text = cConfiguracion.SubconceptoACuenta.ToString();
            }
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                decimal importe;
                // Empty, non-numeric, zero and negative amounts are rejected: "0" and "-5" fail,
                // while "150" passes.
                if (!decimal.TryParse(txt_importe.Text, out importe) || importe <= 0) throw new Exception("Ingrese el importe del pago.");
                cFormaDePago fp = (cFormaDePago)cb_formasDePago.SelectedItem;
                // A contract is passed only when the payment form shows accounts; otherwise it is
                // null.
                _objNuevo = new cPago(cConfiguracion.UsuarioLogueado, fp, (cSubconcepto)cb_subconceptos.SelectedItem, importe, txt_comentario.Text, dtp_dia.Value,
                    rb_ingreso.Checked, false, fp.VerCuentas ? (cContrato)cb_contratos.SelectedItem : null, (cCaja)cb_cajas.SelectedItem, _estadia.ID());
                Guardar = true;
                Close();
            }
            catch (Exception ex)
            {
                // Errors, including failed casts of empty combos, only show a message; Guardar
                // keeps its value and the form stays open.
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
    }
}
