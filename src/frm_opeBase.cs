/*
 * Fills the combos of a cash-operation dialog from controller lists and, when editing, loads an
 * existing operation's values into the controls. The parameterless constructor always runs first,
 * so each list is bound before the editing constructor picks items by display text. Choosing a
 * concept reloads the subconcepts, choosing a payment form shows or hides the account panel, and
 * choosing a contract fills the bank, branch and limit labels. Cancel leaves Guardar false; a
 * subclass's save handler fills _objNuevo and sets Guardar.
 */
using System;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Base of the cash operation dialogs. Subclasses wire btn_guardar, build _objNuevo and set
    /// Guardar; combos are chosen by text, so their items show the entities' ToString().
    /// </summary>
    public partial class frm_opeBase : Form
    {
        /// <summary>
        /// Filled by a subclass when saving; callers read it through OperacionNueva once Guardar is
        /// true.
        /// </summary>
        protected cOperacion _objNuevo;

        public frm_opeBase()
        {
            InitializeComponent();
            cb_conceptos.DataSource = new ctrlConceptos().DevolverLista();
            cb_formasDePago.DataSource = new ctrlFormasDePagos().DevolverLista();
            // Open contracts only, shown by their account.
            cb_contratos.DataSource = new ctrlContratos().DevolverLista(0);
            ctrlCajas cajas = new ctrlCajas();
            cb_cajas.DataSource = cajas.DevolverListaAbiertas();
            // Runs after the DataSource is set, so the item to select is among the open boxes.
            cb_cajas.SelectedItem = cajas.TraerCajaActual();
            dtp_dia.Value = DateTime.Today;
        }

        /// <summary>
        /// Edits obj: its values are loaded into the controls.
        /// </summary>
        public frm_opeBase(cOperacion obj)
            : this()
        {
            OperacionVieja = obj;
            // Setting Text selects the item whose display string matches, which fires the concept
            // handler and rebinds the subconcepts; the concept must therefore be set before the
            // subconcept.
            cb_conceptos.Text = obj.Concepto.ToString();
            cb_subconceptos.Text = obj.Subconcepto.ToString();
            // Selecting the payment form here also shows or hides p_datosCuenta through its
            // handler.
            cb_formasDePago.Text = obj.FormaPago.ToString();
            // An operation with no contract leaves the contract combo on its default item.
            if (obj.oContrato() != null)
                cb_contratos.Text = obj.oContrato().Cuenta.ToString();
            cb_cajas.Text = obj.Caja().ToString();
            dtp_dia.Value = obj.Fecha;
            txt_importe.Text = obj.Importe.ToString();
            txt_comentario.Text = obj.Comentario;
            rb_egreso.Checked = !obj.EsIngreso();
        }

        #region Disponibles
        /// <summary>
        /// False until a subclass's save succeeds; the caller checks it after the dialog closes
        /// before using OperacionNueva.
        /// </summary>
        public bool Guardar { get; protected set; }
        public cOperacion OperacionNueva { get { return _objNuevo; } }
        public cOperacion OperacionVieja { get; set; }
        #endregion

        #region Eventos
        public virtual void btn_cancelar_Click(object sender, EventArgs e)
        {
            Guardar = false;
            Close();
        }

        private void cb_conceptos_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The subconcept list belongs to the chosen concept and is replaced on each change.
            cb_subconceptos.DataSource = ((cConcepto)cb_conceptos.SelectedItem).Subconceptos();
        }

        private void cb_formasDePago_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The account and contract panel is shown only for payment forms whose VerCuentas is
            // true.
            p_datosCuenta.Visible = ((cFormaDePago)cb_formasDePago.SelectedItem).VerCuentas;
        }

        private void cb_contratos_SelectedIndexChanged(object sender, EventArgs e)
        {
            cContrato contrato = (cContrato)cb_contratos.SelectedItem;
            // The labels describe the account of the chosen contract.
            lbl_banco.Text = contrato.Cuenta.oBanco().Nombre;
            lbl_sucursal.Text = contrato.Cuenta.Sucursal();
            lbl_limite.Text = contrato.LimiteTotal.ToString();
        }
        #endregion
    }
}
