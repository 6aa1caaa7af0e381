/*
 * Form for recording or editing a deposit (seña) tied to a reservation, with an extra due-date
 * picker. When shown, it either loads an existing seña into the inherited controls or pre-fills a
 * new one from the reservation. On save it builds a fresh cSenia, exposes it through Senia and
 * marks the form as saved. Errors while saving are shown in a confirmation dialog, with the inner
 * exception message added when there is one.
 */
using System;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    public partial class frm_opeSenia : frm_opeBase
    {
        private cReserva _oReserva = null;
        private cSenia _oSenia = null;

        /// <summary>
        /// Holds the seña passed to the editing constructor until a save replaces it with the newly
        /// built one; it stays null for a new seña that was never saved.
        /// </summary>
        public cSenia Senia
        {
            get { return _oSenia; }
        }
 
        public frm_opeSenia(cReserva oRes)
        {
            _oReserva = oRes;
            InitializeComponent();
        }

        /// <summary>
        /// Editing path: the seña is kept both as the base form's old operation and in _oSenia, and
        /// a non-null _oSenia makes the Shown handler load its values.
        /// </summary>
        public frm_opeSenia(cSenia oSen, cReserva oRes, bool confirmarSeña)
        {
            OperacionVieja = oSen;
            _oSenia = oSen;
            _oReserva = oRes;
            if (confirmarSeña) {
                this.btn_guardar.Tag = 2;
                this.btn_guardar.Text = "Confirmar seña";
            }

            
            InitializeComponent();
        }


        public void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                cFormaDePago fp = (cFormaDePago)cb_formasDePago.SelectedItem;
                cContrato cuenta = null;
                
                if (fp.VerCuentas)
                    cuenta = (cContrato)cb_contratos.SelectedItem;


                // The ingreso flag position receives a fixed true rather than rb_ingreso.Checked,
                // and the due date is taken from dtp_vencimiento.
                _oSenia = new cSenia(cConfiguracion.UsuarioLogueado, (cFormaDePago)cb_formasDePago.SelectedItem, (cSubconcepto)cb_subconceptos.SelectedItem, Convert.ToDecimal(txt_importe.Text), txt_comentario.Text, dtp_dia.Value, true, false,cuenta, true,dtp_vencimiento.Value, (cCaja)cb_cajas.SelectedItem);
                Guardar = true;

                this.Close();
            }
            catch (Exception ex) {
                string mensaje = ex.Message;
                // The inner message is appended after "    interno:", so the cause of a wrapped
                // exception also reaches the dialog.
                if (ex.InnerException != null) 
                    mensaje = mensaje + "    interno:"+ ex.InnerException.Message;
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", mensaje, true);
                frm.ShowDialog();
            }
        }

        private void frm_opeSenia_Load(object sender, EventArgs e)
        {
            
        }

        private void frm_opeSenia_Shown(object sender, EventArgs e)
        {
            
            
            if (_oSenia != null)
            {
                this.txt_comentario.Text = _oSenia.Comentario;
                this.txt_importe.Text = _oSenia.Importe.ToString();
                if (!_oSenia.EsIngreso())
                {
                    this.rb_ingreso.Checked = false;
                    this.rb_egreso.Checked = true;

                }
                // An existing seña without a cash box is given the current one, so the box combo
                // below can be filled from it.
                if (_oSenia.Caja() == null) {
                    CONTROLADORA.ctrlCajas ctrlCaja = new CONTROLADORA.ctrlCajas();
                    _oSenia.Caja(ctrlCaja.TraerCajaActual());
                                
                }


                this.cb_conceptos.Text = _oSenia.Concepto.ToString();
                this.cb_subconceptos.Text =_oSenia.Subconcepto.ToString();

                this.cb_formasDePago.Text =_oSenia.FormaPago.Nombre;
                this.cb_cajas.Text = _oSenia.Caja().ToString();
                
                if(_oSenia.FormaPago.VerCuentas)
                    this.cb_contratos.Text =_oSenia.oContrato().Cuenta.ToString();
                
                
                this.dtp_dia.Value = _oSenia.Fecha;
                this.dtp_vencimiento.Value =_oSenia.Vencimiento;

                
               
                
               
            }
            else
            {
                this.txt_comentario.Text = "Nro: " + _oReserva.ID() + " Cliente:" + _oReserva.Cliente.Nombre;
                if (cConfiguracion.SubconpetoSenia != null)
                {
                    this.cb_conceptos.Text = cConfiguracion.SubconpetoSenia.oConcepto().ToString();
                    this.cb_subconceptos.Text = cConfiguracion.SubconpetoSenia.ToString();
                    // With a configured deposit subconcept, the concept and subconcept are preset
                    // and their panel is hidden; the form shrinks by that panel's height so no
                    // empty gap remains.
                    this.Height = this.Height - this.p_datosSuperior.Height;
                    this.p_datosSuperior.Visible = false;
                }

                // A new seña defaults to a due date of today plus seven days.
                this.dtp_vencimiento.Value = DateTime.Today.AddDays(7);
            }
            
                    
            

           
        }
    }
}
