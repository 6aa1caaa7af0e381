/*
 * Searches a contract's operations, either by date range or by cash register, and shows them in
 * the inherited grid with per-payment-method subtotals. The radio buttons filter the contract
 * combo by state, and choosing a contract stores it in _obj. The view, deposits, print and report
 * actions all read _obj, so they act on the last contract picked rather than the one used by the
 * last search. ActualizarGrilla is the single path that fills the grid, _tabla and the totals
 * label; the report and chart actions read what it left behind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using REPORTES;
using ObnoRen.Properties;
using CONTROLADORA;
using CLASES;
using CONTROLES;


namespace ObnoRen
{  
    public partial class frm_consultaContratos : frm_consultaBase
    {
        /// <summary>
        /// One entry per payment method seen in the current result, in order of first appearance;
        /// rebuilt from empty on each grid refresh.
        /// </summary>
        private List<cSubtotal> _subtotales = new List<cSubtotal>();
        
        /// <summary>
        /// Last result table passed to ActualizarGrilla; stays null until the first search, and the
        /// report action passes it as is.
        /// </summary>
        private DataTable _tabla;
        CONTROLADORA.ctrlContratos ctrl = new ctrlContratos();
        CONTROLADORA.ctrlConsultas ctrlConsul = new ctrlConsultas();
        public RadioButton rb_todos;
        public RadioButton rb_cerrados;
        public RadioButton rb_abiertos;
        /// <summary>
        /// Contract last selected in cb_contratos, shared by the detail, deposit and report
        /// actions.
        /// </summary>
        CLASES.cContrato _obj = null;
        protected ButtonImages btn_ver;
        protected ButtonImages btn_verDepositos;
        public Label lbl_total;
        protected ButtonImages btn_buscar;
        private Panel p_cajas;
        public ComboBox cb_cajas;
        public Label label4;
        private Panel p_fechas;
        private DateTimePicker dtp_hasta;
        public Label label2;
        private DateTimePicker dtp_desde;
        public Label label1;
        private CheckBox cb_configuracion;
        public ComboBox cb_contratos;
        private BindingSource bs_contratos;
        private BindingSource bs_cajas;
        protected ButtonImages btn_saldosContratos;
        protected ButtonImages btn_imprimirDepositos;
        private Panel panel1;

        public frm_consultaContratos()
        {
            InitializeComponent();            
        }

        #region seccion de subtotales
        /// <summary>
        /// Builds the label as " name $ amount" per subtotal followed by " Total $" and their sum,
        /// e.g. Efectivo 70 and Cheque 50 give " Efectivo $ 70 Cheque $ 50 Total $120".
        /// </summary>
        private void EscribirTotales()
        {
            lbl_total.Text = "";
            decimal total = 0;
            foreach (cSubtotal item in _subtotales)
            {
                lbl_total.Text += " "+item.FormaDePago.Nombre+" $ "+item.Importe.ToString();
                total += item.Importe;
            }

            lbl_total.Text += " Total $" + total.ToString();
        }

        /// <summary>
        /// Two overloads of ActualizarCB are told apart by list type: this one feeds the contract
        /// combo, the cCaja one feeds the register combo.
        /// </summary>
        private void ActualizarCB(List<cContrato> _lista)
        {
            bs_contratos.ResetBindings(true);
            bs_contratos.DataSource = _lista;
            cb_contratos.DataSource = bs_contratos;
        }

        #endregion

        #region OVERRIDE FUNCIONES
        public override void Ver(object o)
        {
            
        }

        #endregion

        /// <summary>
        /// Linear search by payment method name; on a miss it looks up the method through
        /// ctrlFormasDePagos and appends a zero subtotal, so each name gets at most one entry.
        /// </summary>
        private cSubtotal Buscar(string formaDePago)
        {
            foreach (cSubtotal item in _subtotales)
            {
                if (item.FormaDePago.Nombre == formaDePago)
                    return item;
            }

            ctrlFormasDePagos fpCtrl = new ctrlFormasDePagos();
            cSubtotal cs=new cSubtotal(fpCtrl.Buscar(formaDePago), 0);
            _subtotales.Add(cs);
            return cs;

        }       

        #region Section grilla y gráfico

        /// <summary>
        /// Rows whose Ingreso column is true add their Importe and the rest subtract it; e.g.
        /// Efectivo +100, Efectivo -30, Cheque +50 give Efectivo 70 and Cheque 50. The grid is
        /// bound only after the totals are written.
        /// </summary>
        private void ActualizarGrilla(DataTable dt)
        {
            _tabla = dt;

            _subtotales.Clear();

            foreach (DataRow item in dt.Rows)
            {
                cSubtotal cs = Buscar(item["FormaDePago"].ToString());
                if (Convert.ToBoolean(item["Ingreso"]))
                    cs.Importe += Convert.ToDecimal(item["Importe"]);
                else
                    cs.Importe -= Convert.ToDecimal(item["Importe"]);
            }
            EscribirTotales();

            bs_objetos.ResetBindings(true);
            bs_objetos.DataSource = dt;
            dgrid_objetos.DataSource = bs_objetos;
        }
        #endregion

        #region Events
        /// <summary>
        /// Loads every contract with no state filter, then every register into the register combo.
        /// </summary>
        private void frm_consultaContratos_Shown(object sender, EventArgs e)
        {
            ActualizarCB(ctrl.DevolverLista());
            ctrlCajas ctrlCaj = new ctrlCajas();
            this.ActualizarCB(ctrlCaj.DevolverTodas());
        }        

        /// <summary>
        /// Shared by all three radio buttons, so it also runs for the button being unchecked; each
        /// run reads the current checks, and the checked button picks the state argument: abiertos
        /// 0, cerrados 1, otherwise 2.
        /// </summary>
        private void rb_cerrados_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rb_abiertos.Checked)
                    ActualizarCB(ctrl.DevolverLista(0));
                else if(rb_cerrados.Checked)
                    ActualizarCB(ctrl.DevolverLista(1));
                else
                    ActualizarCB(ctrl.DevolverLista(2));
            }
            catch (Exception ex)
            {
                frm_confirmacion obj = new frm_confirmacion("Mensaje", ex.Message, true);
                obj.ShowDialog();
            }
        }

        /// <summary>
        /// Shows accounting operations of _obj; when the chosen row has a non-empty third column,
        /// that value is parsed as a reservation ID and its reservation form is opened.
        /// </summary>
        private void btn_ver_Click(object sender, EventArgs e)
        {
            try
            {
                frm_seleccion frm = new frm_seleccion(ctrlConsul.OperacionesContaduria(_obj), _obj);
                frm.ShowDialog();
                if (frm.ObjetoSeleccionado != null)
                    if (((System.Data.DataRowView)frm.ObjetoSeleccionado)[2].ToString() != "")
                    {
                        ctrlReservas ctrlRe = new ctrlReservas();
                        frm_reserva.AbrirFormulario(ctrlRe.DevolverReservaPorID(Convert.ToInt32(((System.Data.DataRowView)frm.ObjetoSeleccionado)[2])));
                    }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }

        }
        /// <summary>
        /// Hands the last search table and the selected contract to the status report form.
        /// </summary>
        public override void btn_reporte_Click(object sender, EventArgs e)
        {
            EstadoContratoFrm ecf = new EstadoContratoFrm(_tabla, _obj);
            ecf.ShowDialog();
        }

        /// <summary>
        /// Same flow as btn_ver_Click, but over the contract's deposit operations.
        /// </summary>
        private void btn_verDepositos_Click(object sender, EventArgs e)
        {
            try
            {
                frm_seleccion frm = new frm_seleccion(ctrlConsul.OperacionesDepositos(_obj), _obj);
                frm.ShowDialog();
                if(frm.ObjetoSeleccionado != null)
                    if (((System.Data.DataRowView)frm.ObjetoSeleccionado)[2].ToString() != "")
                    {
                        ctrlReservas ctrlRe = new ctrlReservas();
                        frm_reserva.AbrirFormulario(ctrlRe.DevolverReservaPorID(Convert.ToInt32(((System.Data.DataRowView)frm.ObjetoSeleccionado)[2])));
                    }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }

        }
        private void btn_reporte_Click_1(object sender, EventArgs e)
        {
        }
        private void ActualizarCB(List<CLASES.cCaja> _lista)
        {
            bs_cajas.ResetBindings(true);
            bs_cajas.DataSource = _lista;
            cb_cajas.DataSource = bs_cajas;
        }

        /// <summary>
        /// The checkbox picks the query: by register it titles the result with the register,
        /// otherwise with the date range; both paths set _titulo before refreshing the grid.
        /// </summary>
        private void btn_buscar_Click(object sender, EventArgs e)
        {
            try
            {
                cContrato con = (CLASES.cContrato)cb_contratos.SelectedItem;

                if (cb_configuracion.Checked)
                {
                    cCaja caj = (CLASES.cCaja)cb_cajas.SelectedItem;
                    _titulo=caj.ToString();
                    ActualizarGrilla(ctrlConsul.OperacionesContrato(con, caj));
                }
                else
                {
                    _titulo = "Desde: " + dtp_desde.Value.ToShortDateString() + " Hasta: " + dtp_hasta.Value.ToShortDateString();
                    ActualizarGrilla(ctrlConsul.OperacionesContrato(con, dtp_desde.Value, dtp_hasta.Value));
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Keeps exactly one filter panel visible, matching the query btn_buscar will run.
        /// </summary>
        private void cb_configuracion_CheckedChanged(object sender, EventArgs e)
        {
            p_fechas.Visible = !cb_configuracion.Checked;
            p_cajas.Visible = cb_configuracion.Checked;
        }

        /// <summary>
        /// Does nothing on an empty grid. Spans over 60 days switch the chart from daily points,
        /// e.g. 1 Jan to 15 Mar is 73 days; the span is read from the date pickers in either search
        /// mode.
        /// </summary>
        private void btn_grafico_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgrid_objetos.Rows.Count > 0)
                {
                    bool porDias=true;
                    if ((dtp_hasta.Value - dtp_desde.Value).Days > 60)
                        porDias = false;

                    cContrato con = (CLASES.cContrato)cb_contratos.SelectedItem;
                    string titulo = "Operaciones del Contrato:" + con.Cuenta.ToString();
                    cGrafico cg = new cGrafico(titulo,porDias);

                    // Each grid row must have SubConcepto, Fecha and Importe cells convertible to
                    // string, date and decimal.
                    foreach (DataGridViewRow item in dgrid_objetos.Rows)
                    {
                        cg.AgregarDato(item.Cells["SubConcepto"].Value.ToString(),Convert.ToDateTime(item.Cells["Fecha"].Value),Convert.ToDecimal(item.Cells["Importe"].Value));
                    }

                    frm_grafico frm = new frm_grafico(cg);                    
                    frm.Show();
                }
                
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
                   
            }
        }

        /// <summary>
        /// Any cast failure is swallowed, leaving _obj at its previous value.
        /// </summary>
        private void cb_contratos_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                _obj = (CLASES.cContrato)cb_contratos.SelectedItem;
            }
            catch { }
        }

        /// <summary>
        /// Takes every contract regardless of the radio filter and keeps only those whose account
        /// has Propia false.
        /// </summary>
        private void btn_saldosContratos_Click(object sender, EventArgs e)
        {
            try
            {
                List<cContrato> lista = new List<cContrato>();
                foreach (var item in ctrl.DevolverLista())
                {
                    if(!item.Cuenta.Propia)
                        lista.Add(item);
                }

                EstadoContratosFrm f = new EstadoContratosFrm(lista);
                f.ShowDialog();

            }
            catch(Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }

        }

        /// <summary>
        /// Prints deposits of _obj, titled with the combo's displayed text.
        /// </summary>
        private void btn_imprimirDepositos_Click(object sender, EventArgs e)
        {
            try
            {
                ConsultaOperacionesFrm f = new ConsultaOperacionesFrm(ctrlConsul.OperacionesDepositos(_obj), "Depositos de "+cb_contratos.Text);
                f.ShowDialog();
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }

        }

        #endregion
    }
}
