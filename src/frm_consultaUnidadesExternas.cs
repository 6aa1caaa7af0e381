/*
 * Shows, for one external unit picked in the combo and a date range, its cash operations and its
 * billing in two grids, each with a subtotal, plus a grand total. Showing the form loads the unit
 * list and sets the start date. The search button clears the shared _subtotales list, fills the
 * operations grid and then the billing grid, each adding one subtotal, and only then sums them
 * into the total label. The chart and report buttons read the grids as the last search left them.
 */
using CLASES;
using CONTROLADORA;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ObnoRen
{
    public class frm_consultaUnidadesExternas : ObnoRen.frm_consultaBase
    {
        #region Atributos
        private BindingSource bs_unidades;
        public ComboBox cb_unidades;
        private BindingSource bs_facturacion;
        public Label label1;
        private DateTimePicker dtp_hasta;
        public Label label2;
        private DateTimePicker dtp_desde;
        private Panel p_fechas;
        public Label lbl_total;
        protected CONTROLES.ButtonImages btn_buscar;
        public Label lbl_facturacion;
        protected DataGridView dgrid_facturacion;
        public Label lbl_operaciones;
        /// <summary>
        /// Holds the subtotals of the current search; cleared when each search starts and summed by
        /// EscribirTotales.
        /// </summary>
        private List<cSubtotal> _subtotales=new List<cSubtotal>();
        private ctrlCajas cajas = new ctrlCajas();
        /// <summary>
        /// Supplies the unit list for the combo.
        /// </summary>
        private ctrlUnidadesExternas ctrl = new ctrlUnidadesExternas();

        /// <summary>
        /// Returns the operations and billing tables for a unit and a date range.
        /// </summary>
        private ctrlConsultas ctrlConsul = new ctrlConsultas();
        private System.ComponentModel.IContainer components = null;
       
        #endregion

        public frm_consultaUnidadesExternas()
        {
            InitializeComponent();
        }

        #region Métodos

        /// <summary>
        /// Carga la lista que recibe en el combo de unidades
        /// </summary>
        /// <param name="_lista"></param>
        private void ActualizarCB(List<cUnidadExterna> _lista)
        {
            // An empty list leaves the combo unbound. A later search then casts a null
            // SelectedItem, and the search's catch block shows the resulting exception.
            if (_lista.Count > 0)
            {
                bs_unidades.ResetBindings(true);
                bs_unidades.DataSource = _lista;
                cb_unidades.DataSource = bs_unidades;
                cb_unidades.SelectedIndex = 0;


            }
        }
        /// <summary>
        /// Busca el objeto subtotal que le corresponde, para sumarle el importe
        /// </summary>
        private cSubtotal Buscar(cFormaDePago obj)
        {
            // Matches with ==, so the list keeps one subtotal per payment form. When nothing
            // matches, a new subtotal is created at zero, appended and returned.
            foreach (cSubtotal item in _subtotales)
                if (item.FormaDePago == obj)
                    return item;
            //Si no encuentra ningun objeto de esa forma de pago, lo crea y lo agrega a la lista
            cSubtotal nuevoItem = new cSubtotal(obj, 0);
            _subtotales.Add(nuevoItem);
            return nuevoItem;
        }
        /// <summary>
        /// Recorre la lista de Subtotales y escribe el total de todos los subtotales
        /// </summary>
        private void EscribirTotales()
        {
            // After a search the list holds the operations subtotal and then the billing one;
            // operations of 300 and billing of 1000 give " Total $ 1300".
            lbl_total.Text = "";
            decimal total = 0;
            //Recorre la lista sumando todos los totales 
            foreach (cSubtotal sub in _subtotales)
                total += sub.Importe;
            //Agrega el string al texto del label
            lbl_total.Text += " Total $ " + total;
        }
        private void ActualizarGrillaFacturacion(DataTable dt)
        {
            cSubtotal facturado = new cSubtotal(new cFormaDePago("Facturado", true, true, true, true, true, true, true, true), 0);
            // Every billing row is summed as a positive amount. An empty table leaves the subtotal
            // at zero, but it is still added to the list.
            foreach (DataRow row in dt.Rows)
                facturado.Importe += Convert.ToDecimal(row["Importe"]);

            _subtotales.Add(facturado);
            // The Tag keeps the fixed prefix, so rebuilding Text from it on each search does not
            // pile up old amounts.
            lbl_facturacion.Text = lbl_facturacion.Tag.ToString() + " $ " + facturado.Importe;

            bs_facturacion.ResetBindings(true);
            bs_facturacion.DataSource = dt;
            dgrid_facturacion.DataSource = bs_facturacion;
        }

        /// <summary>
        /// Suma las operaciones de la tabla que recibe y se la muestra a la grilla
        /// </summary>
        /// <param name="dt"></param>
        private void ActualizarGrillaOperaciones(DataTable dt)
        {
            cSubtotal operacion = new cSubtotal(new cFormaDePago("Operaciones", true, true, true, true, true, true, true, true), 0);
            // Income rows add and the others subtract; rows (Ingreso true, 500) and (Ingreso
            // false, 200) give 300.
            foreach (DataRow row in dt.Rows)
                if (Convert.ToBoolean(row["Ingreso"]))
                    operacion.Importe += Convert.ToDecimal(row["Importe"]);
                else
                    operacion.Importe -= Convert.ToDecimal(row["Importe"]);
            
            lbl_operaciones.Text = lbl_operaciones.Tag.ToString() + " $ " + operacion.Importe;

            _subtotales.Add(operacion);

            bs_objetos.ResetBindings(true);
            bs_objetos.DataSource = dt;
            dgrid_objetos.DataSource = bs_objetos;
        }

        #endregion

        #region Eventos

        private void frm_consultaUnidadesExternas_Shown(object sender, EventArgs e)
        {
            // On the 17th, AddDays(1 - 17) steps back 16 days to the 1st. The end picker keeps
            // whatever value it already has.
            ActualizarCB (ctrl.DevolverLista());
            // The range starts on the first day of the current month.
            dtp_desde.Value = DateTime.Today.AddDays(1 - DateTime.Today.Day);
        }

        /// <summary>
        /// Verifica tipo de búsqueda elegida y realiza la acción pertinente 
        /// </summary>
        private void btn_buscar_Click(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so that subtotals from an earlier search are not counted again.
                _subtotales.Clear();
                cUnidadExterna unidad = (cUnidadExterna)cb_unidades.SelectedItem;
                _titulo = "Operaciones de la unidad " + unidad.Descripcion;


                // Operations run before billing, so their subtotal comes first in the list. Both
                // queries get the pickers' dates with the time dropped.
                ActualizarGrillaOperaciones(ctrlConsul.OperacionesUnidad (unidad , dtp_desde.Value.Date, dtp_hasta.Value.Date));

                ActualizarGrillaFacturacion(ctrlConsul.FacturacionUnidad(unidad, dtp_desde.Value.Date, dtp_hasta.Value.Date));

               

                EscribirTotales();
            }
            catch (Exception ex)
            {
                // If a query fails, whatever the earlier step loaded stays on screen, and
                // lbl_total keeps its previous text.
                frm_confirmacion confirmacion = new frm_confirmacion("Mensaje",ex.Message,true);
                confirmacion.ShowDialog();
            }
        }

        #endregion

        private void btn_grafico_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is charted while the operations grid is empty, even when billing rows
                // exist.
                if (dgrid_objetos.Rows.Count > 0)
                {
                    // The span uses the full DateTime values, and .Days drops any partial day; the
                    // 1st to the 31st is 30 days, so it is charted by day.
                    bool porMes = true;


                    // A range of 60 days or less charts by day; a longer range charts by month.
                    if ((dtp_hasta.Value - dtp_desde.Value).Days <= 60)
                        porMes = false;


                    string titulo = "Descripción de la unidad " + ((cUnidadExterna)cb_unidades.SelectedItem).Descripcion;
                    // The chart gets !porMes, which is true when the range is 60 days or less.
                    cGrafico grafico = new cGrafico(titulo, !porMes);

                    foreach (DataGridViewRow row in dgrid_objetos.Rows)
                    {
                        // Expenses go in negative, as the subtotal subtracts them.
                        decimal importe = Convert.ToDecimal(row.Cells["Importe"].Value);
                        grafico.AgregarDato("Operaciones", Convert.ToDateTime(row.Cells["Fecha"].Value), Convert.ToBoolean(row.Cells["Ingreso"].Value) ? importe : -importe);
                    }

                    foreach (DataGridViewRow row in dgrid_facturacion.Rows)
                    {
                        // Billing amounts are plotted on their Hasta date, always as positive
                        // values.
                        grafico.AgregarDato("Facturado", Convert.ToDateTime(row.Cells["Hasta"].Value), Convert.ToDecimal(row.Cells["Importe"].Value));
                    }

                    frm_grafico frmgrafico = new frm_grafico(grafico);
                    frmgrafico.Show();


                }
            }
            catch (Exception ex)
            {
                frm_confirmacion confirmacion = new frm_confirmacion("Mensaje", ex.Message, true);
                confirmacion.ShowDialog();
            }
        }

        public override void btn_reporte_Click(object sender, EventArgs e)
        {
            try
            {
                // The table is copied so the added billing rows stay out of the table bound to the
                // operations grid.
                DataTable dt_reporte = ((DataTable)bs_objetos.DataSource).Copy();

                

                foreach (DataGridViewRow row in dgrid_facturacion.Rows)
                {
                    DataRow nueva = dt_reporte.NewRow();

                    nueva["Ingreso"] = true;
                    // Month is not zero-padded, so a Hasta in March gives the year followed by
                    // "/3".
                    nueva["Caja"] = Convert.ToDateTime(row.Cells["Hasta"].Value).Year + "/" + Convert.ToDateTime(row.Cells["Hasta"].Value).Month ;
                    nueva["Fecha"] = Convert.ToDateTime(row.Cells["Hasta"].Value).ToShortDateString();
                    nueva["Concepto"] = "Facturacion";
                    nueva["Subconcepto"] = "Reservas";
                    nueva["Num"] =  Convert.ToInt32(row.Cells["Reserva"].Value);
                    nueva["Importe"] = Convert.ToDecimal(row.Cells["importe"].Value);
                    nueva["FormaDePago"] = "No definido";
                    nueva["Usuario"] = "";
                    // Records the billed span as Desde "al" Hasta, both in short date format.
                    nueva["Comentario"] = Convert.ToDateTime(row.Cells["Desde"].Value).ToShortDateString() + " al " + Convert.ToDateTime(row.Cells["Hasta"].Value).ToShortDateString();
                    
                    
                    dt_reporte.Rows.Add(nueva);
                }

                REPORTES.ConsultaOperacionesFrm reporte = new REPORTES.ConsultaOperacionesFrm(dt_reporte, _titulo);
                reporte.Show();
            }
            catch (Exception ex)
            { 
                // Errors here go to a plain MessageBox, not to frm_confirmacion.
                MessageBox.Show(ex.Message);
            }
        }

        private void btn_reporte_Click_1(object sender, EventArgs e)
        {

        }

        #region Diseño

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the search panel and wires up Shown and the search and chart clicks. The report
        /// button's Click goes to btn_reporte_Click_1.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_consultaUnidadesExternas));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.bs_unidades = new System.Windows.Forms.BindingSource(this.components);
            this.cb_unidades = new System.Windows.Forms.ComboBox();
            this.bs_facturacion = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.dtp_desde = new System.Windows.Forms.DateTimePicker();
            this.dtp_hasta = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.p_fechas = new System.Windows.Forms.Panel();
            this.btn_buscar = new CONTROLES.ButtonImages();
            this.lbl_total = new System.Windows.Forms.Label();
            this.lbl_facturacion = new System.Windows.Forms.Label();
            this.lbl_operaciones = new System.Windows.Forms.Label();
            this.dgrid_facturacion = new System.Windows.Forms.DataGridView();
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_buscador.SuspendLayout();
            this.p_abajo.SuspendLayout();
            this.p_guardar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bs_objetos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_unidades)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_facturacion)).BeginInit();
            this.p_fechas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrid_facturacion)).BeginInit();
            this.SuspendLayout();
            // 
            // p_izquierdo
            // 
            this.p_izquierdo.Size = new System.Drawing.Size(814, 486);
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Size = new System.Drawing.Size(794, 466);
            // 
            // p_buscador
            // 
            this.p_buscador.Controls.Add(this.dgrid_facturacion);
            this.p_buscador.Controls.Add(this.lbl_operaciones);
            this.p_buscador.Controls.Add(this.lbl_facturacion);
            this.p_buscador.Controls.Add(this.lbl_total);
            this.p_buscador.Controls.Add(this.btn_buscar);
            this.p_buscador.Controls.Add(this.p_fechas);
            this.p_buscador.Controls.Add(this.cb_unidades);
            this.p_buscador.Padding = new System.Windows.Forms.Padding(0, 10, 0, 5);
            this.p_buscador.Size = new System.Drawing.Size(794, 279);
            this.p_buscador.Controls.SetChildIndex(this.lbl_busqueda, 0);
            this.p_buscador.Controls.SetChildIndex(this.cb_unidades, 0);
            this.p_buscador.Controls.SetChildIndex(this.p_fechas, 0);
            this.p_buscador.Controls.SetChildIndex(this.btn_buscar, 0);
            this.p_buscador.Controls.SetChildIndex(this.lbl_total, 0);
            this.p_buscador.Controls.SetChildIndex(this.lbl_facturacion, 0);
            this.p_buscador.Controls.SetChildIndex(this.lbl_operaciones, 0);
            this.p_buscador.Controls.SetChildIndex(this.dgrid_facturacion, 0);
            // 
            // lbl_busqueda
            // 
            this.lbl_busqueda.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_busqueda.Location = new System.Drawing.Point(0, 10);
            this.lbl_busqueda.Size = new System.Drawing.Size(81, 28);
            this.lbl_busqueda.Text = "Unidad :";
            // 
            // p_abajo
            // 
            this.p_abajo.Location = new System.Drawing.Point(0, 486);
            this.p_abajo.Size = new System.Drawing.Size(814, 51);
            // 
            // p_guardar
            // 
            this.p_guardar.Location = new System.Drawing.Point(557, 10);
            this.p_guardar.Size = new System.Drawing.Size(247, 31);
            // 
            // btn_salir
            // 
            this.btn_salir.BackgroundImage = global::ObnoRen.Properties.Resources.salir;
            this.btn_salir.FlatAppearance.BorderSize = 0;
            this.btn_salir.ImageOnMouseDown = global::ObnoRen.Properties.Resources.salir_hover;
            this.btn_salir.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.salir_hover;
            this.btn_salir.ImageOnNothing = global::ObnoRen.Properties.Resources.salir;
            this.btn_salir.Location = new System.Drawing.Point(137, 0);
            // 
            // btn_reporte
            // 
            this.btn_reporte.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_reporte.BackgroundImage")));
            this.btn_reporte.FlatAppearance.BorderSize = 0;
            this.btn_reporte.Click += new System.EventHandler(this.btn_reporte_Click_1);
            // 
            // btn_grafico
            // 
            this.btn_grafico.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_grafico.BackgroundImage")));
            this.btn_grafico.FlatAppearance.BorderSize = 0;
            this.btn_grafico.Click += new System.EventHandler(this.btn_grafico_Click);
            // 
            // cb_unidades
            // 
            this.cb_unidades.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.cb_unidades.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_unidades.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cb_unidades.Font = new System.Drawing.Font("Segoe UI Light", 11F);
            this.cb_unidades.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cb_unidades.FormattingEnabled = true;
            this.cb_unidades.Location = new System.Drawing.Point(108, 10);
            this.cb_unidades.Name = "cb_unidades";
            this.cb_unidades.Size = new System.Drawing.Size(181, 28);
            this.cb_unidades.TabIndex = 199;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Margin = new System.Windows.Forms.Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 25);
            this.label1.TabIndex = 202;
            this.label1.Text = "Desde:";
            // 
            // dtp_desde
            // 
            this.dtp_desde.Dock = System.Windows.Forms.DockStyle.Left;
            this.dtp_desde.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.dtp_desde.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_desde.Location = new System.Drawing.Point(68, 5);
            this.dtp_desde.Name = "dtp_desde";
            this.dtp_desde.Size = new System.Drawing.Size(114, 31);
            this.dtp_desde.TabIndex = 203;
            // 
            // dtp_hasta
            // 
            this.dtp_hasta.Dock = System.Windows.Forms.DockStyle.Left;
            this.dtp_hasta.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.dtp_hasta.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_hasta.Location = new System.Drawing.Point(240, 5);
            this.dtp_hasta.Name = "dtp_hasta";
            this.dtp_hasta.Size = new System.Drawing.Size(114, 31);
            this.dtp_hasta.TabIndex = 205;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Dock = System.Windows.Forms.DockStyle.Left;
            this.label2.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label2.Location = new System.Drawing.Point(182, 5);
            this.label2.Margin = new System.Windows.Forms.Padding(3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 25);
            this.label2.TabIndex = 204;
            this.label2.Text = "Hasta:";
            // 
            // p_fechas
            // 
            this.p_fechas.Controls.Add(this.dtp_hasta);
            this.p_fechas.Controls.Add(this.label2);
            this.p_fechas.Controls.Add(this.dtp_desde);
            this.p_fechas.Controls.Add(this.label1);
            this.p_fechas.Location = new System.Drawing.Point(300, 6);
            this.p_fechas.Name = "p_fechas";
            this.p_fechas.Padding = new System.Windows.Forms.Padding(5);
            this.p_fechas.Size = new System.Drawing.Size(365, 38);
            this.p_fechas.TabIndex = 211;
            // 
            // btn_buscar
            // 
            this.btn_buscar.Alineacion = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn_buscar.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_buscar.BackcolorEnableFalse = System.Drawing.Color.FromArgb(196, 204, 201);
            this.btn_buscar.BackcolorMouseDown = System.Drawing.Color.FromArgb(125, 53, 101);
            this.btn_buscar.BackcolorOnEnter = System.Drawing.Color.FromArgb(192, 102, 242);
            this.btn_buscar.BackcolorOnNothing = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_buscar.BackgroundImage = global::ObnoRen.Properties.Resources.Actualizar;
            this.btn_buscar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_buscar.FlatAppearance.BorderSize = 0;
            this.btn_buscar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_buscar.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btn_buscar.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btn_buscar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_buscar.ImageEnableFalse = null;
            this.btn_buscar.ImageOnMouseDown = global::ObnoRen.Properties.Resources.Actualizar1;
            this.btn_buscar.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.Actualizar;
            this.btn_buscar.ImageOnNothing = global::ObnoRen.Properties.Resources.Actualizar;
            this.btn_buscar.Location = new System.Drawing.Point(671, 9);
            this.btn_buscar.Name = "btn_buscar";
            this.btn_buscar.Size = new System.Drawing.Size(97, 34);
            this.btn_buscar.TabIndex = 213;
            this.btn_buscar.Text = "      Buscar";
            this.btn_buscar.UseVisualStyleBackColor = false;
            this.btn_buscar.Click += new System.EventHandler(this.btn_buscar_Click);
            // 
            // lbl_total
            // 
            this.lbl_total.AutoSize = true;
            this.lbl_total.BackColor = System.Drawing.Color.Transparent;
            this.lbl_total.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_total.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_total.Location = new System.Drawing.Point(0, 38);
            this.lbl_total.Margin = new System.Windows.Forms.Padding(3);
            this.lbl_total.Name = "lbl_total";
            this.lbl_total.Size = new System.Drawing.Size(53, 25);
            this.lbl_total.TabIndex = 214;
            this.lbl_total.Text = "Total:";
            // 
            // lbl_facturacion
            // 
            this.lbl_facturacion.AutoSize = true;
            this.lbl_facturacion.BackColor = System.Drawing.Color.Transparent;
            this.lbl_facturacion.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_facturacion.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_facturacion.Location = new System.Drawing.Point(0, 63);
            this.lbl_facturacion.Margin = new System.Windows.Forms.Padding(3);
            this.lbl_facturacion.Name = "lbl_facturacion";
            this.lbl_facturacion.Size = new System.Drawing.Size(108, 25);
            this.lbl_facturacion.TabIndex = 215;
            this.lbl_facturacion.Tag = "Facturación: ";
            this.lbl_facturacion.Text = "Facturación: ";
            // 
            // lbl_operaciones
            // 
            this.lbl_operaciones.AutoSize = true;
            this.lbl_operaciones.BackColor = System.Drawing.Color.Transparent;
            this.lbl_operaciones.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lbl_operaciones.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_operaciones.Location = new System.Drawing.Point(0, 249);
            this.lbl_operaciones.Margin = new System.Windows.Forms.Padding(3);
            this.lbl_operaciones.Name = "lbl_operaciones";
            this.lbl_operaciones.Size = new System.Drawing.Size(117, 25);
            this.lbl_operaciones.TabIndex = 217;
            this.lbl_operaciones.Tag = "Operaciones: ";
            this.lbl_operaciones.Text = "Operaciones: ";
            // 
            // dgrid_facturacion
            // 
            this.dgrid_facturacion.AllowUserToAddRows = false;
            this.dgrid_facturacion.AllowUserToDeleteRows = false;
            this.dgrid_facturacion.AllowUserToResizeRows = false;
            this.dgrid_facturacion.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgrid_facturacion.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dgrid_facturacion.BackgroundColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.dgrid_facturacion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgrid_facturacion.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgrid_facturacion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 12F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgrid_facturacion.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgrid_facturacion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrid_facturacion.Location = new System.Drawing.Point(0, 88);
            this.dgrid_facturacion.MultiSelect = false;
            this.dgrid_facturacion.Name = "dgrid_facturacion";
            this.dgrid_facturacion.ReadOnly = true;
            this.dgrid_facturacion.RowHeadersVisible = false;
            this.dgrid_facturacion.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgrid_facturacion.Size = new System.Drawing.Size(794, 161);
            this.dgrid_facturacion.TabIndex = 218;
            // 
            // frm_consultaUnidadesExternas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(814, 537);
            this.Name = "frm_consultaUnidadesExternas";
            this.Text = "";
            this.Shown += new System.EventHandler(this.frm_consultaUnidadesExternas_Shown);
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_buscador.ResumeLayout(false);
            this.p_buscador.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            this.p_guardar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bs_objetos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_unidades)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_facturacion)).EndInit();
            this.p_fechas.ResumeLayout(false);
            this.p_fechas.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrid_facturacion)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
