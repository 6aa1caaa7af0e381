/*
 * Records articles consumed during one of today's stays. On Shown the article list and the day's
 * stays are loaded, and the grid then shows the consumptions of the selected stay, narrowed by the
 * search text over the article description. Picking a stay, typing a search, saving or deleting
 * all refresh the grid through ActualizarGrilla. CalcularImporte resets the amount to price times
 * quantity whenever either changes, and Guardar sends _oVenta, which is null for a new entry and
 * the selected row otherwise, with the edited cVenta.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Bar consumptions (sales of articles) of one of today's stays.
    /// </summary>
    public class frm_abmConsumos : frm_abmBase
    {
        #region Atributos
        private ctrlArticulos _ctrl = new ctrlArticulos();
        private cVenta _oVenta;
        private Panel p_estadia;
        private Label lbl_estadia;
        private ComboBox cb_estadias;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private ComboBox cb_articulos;
        private NumericUpDown nud_cantidad;
        private NumericUpDown nud_importe;
        private DateTimePicker dtp_fecha;
        #endregion

        public frm_abmConsumos()
        {
            InitializeComponent();
        }

        #region Privados
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // With no stay selected, as on a day with no occupations, the grid gets an empty list
            // and the controller is not asked.
            cEstadia estadia = (cEstadia)cb_estadias.SelectedItem;
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = estadia == null ? new List<cVenta>()
                : _ctrl.DevolverConsumos(estadia).FindAll(v => v.Articulo.Descripcion.IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public override void Ver(object o)
        {
            cVenta venta = (cVenta)o;
            cb_articulos.SelectedItem = venta.Articulo;
            nud_cantidad.Value = venta.Cantidad;
            // Article and quantity were set first, and their change events ran CalcularImporte;
            // assigning the stored amount afterwards makes it replace the recalculated one.
            nud_importe.Value = venta.Importe;
            dtp_fecha.Value = venta.Fecha;
        }
        #endregion

        #region Eventos
        private void frm_abmConsumos_Shown(object sender, EventArgs e)
        {
            cb_articulos.DataSource = _ctrl.DevolverLista();
            // Only today's occupations are offered; changing the selection refreshes the grid
            // through SelectedIndexChanged.
            cb_estadias.DataSource = new ctrlReservas().OcupacionesDelDia(DateTime.Today);
            // Called explicitly so the grid matches whichever stay is selected once both lists are
            // bound.
            ActualizarGrilla(null, EventArgs.Empty);
        }

        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oVenta = null;
            // Holds the current time as well; the Short format shows only the date, but the full
            // value is what Guardar sends.
            dtp_fecha.Value = DateTime.Now;
            cb_articulos.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oVenta = (cVenta)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                cEstadia estadia = (cEstadia)cb_estadias.SelectedItem;
                // A missing stay is sent as ID 0. The quantity cast is exact because nud_cantidad
                // has no decimals and ranges from 1 to 1000.
                MetodoDeActualizacion.Actualizar(_ctrl.GuardarConsumo(_oVenta, new cVenta(estadia == null ? 0 : estadia.ID(), (cArticulo)cb_articulos.SelectedItem,
                    (int)nud_cantidad.Value, nud_importe.Value, dtp_fecha.Value)));
                ActualizarGrilla(null, EventArgs.Empty);
                btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                MetodoDeActualizacion.Actualizar(_ctrl.EliminarConsumo((cVenta)dgrid_objetos.CurrentRow.DataBoundItem));
                ActualizarGrilla(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        /// <summary>
        /// The amount follows the article's price times the quantity; it can be changed after.
        /// </summary>
        private void CalcularImporte(object sender, EventArgs e)
        {
            // Example: price 150.50 and quantity 3 give 451.50. A product above the 99999999
            // maximum of nud_importe makes the Value setter throw.
            if (cb_articulos.SelectedItem != null)
                nud_importe.Value = ((cArticulo)cb_articulos.SelectedItem).Precio * nud_cantidad.Value;
        }
        #endregion

        #region Diseñador
        private void InitializeComponent()
        {
            p_estadia = new Panel();
            lbl_estadia = new Label();
            cb_estadias = new ComboBox();
            label1 = new Label();
            cb_articulos = new ComboBox();
            label2 = new Label();
            nud_cantidad = new NumericUpDown();
            label3 = new Label();
            nud_importe = new NumericUpDown();
            label4 = new Label();
            dtp_fecha = new DateTimePicker();
            p_interiorIzquierdo.SuspendLayout();
            p_interiorDerecho.SuspendLayout();
            SuspendLayout();

            p_interiorIzquierdo.Controls.Add(p_estadia);

            p_estadia.Controls.Add(cb_estadias);
            p_estadia.Controls.Add(lbl_estadia);
            p_estadia.Dock = DockStyle.Top;
            p_estadia.Font = new Font("Segoe UI Light", 12F);
            p_estadia.Padding = new Padding(10, 9, 10, 9);
            p_estadia.Size = new Size(470, 48);

            lbl_estadia.AutoSize = true;
            lbl_estadia.Dock = DockStyle.Left;
            lbl_estadia.Text = "Estadía :";

            cb_estadias.DisplayMember = "Lugar";
            cb_estadias.Dock = DockStyle.Fill;
            cb_estadias.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_estadias.Name = "cb_estadias";
            cb_estadias.SelectedIndexChanged += new EventHandler(ActualizarGrilla);

            p_interiorDerecho.Font = new Font("Segoe UI Light", 13F);
            p_interiorDerecho.Controls.Add(label1);
            p_interiorDerecho.Controls.Add(cb_articulos);
            p_interiorDerecho.Controls.Add(label2);
            p_interiorDerecho.Controls.Add(nud_cantidad);
            p_interiorDerecho.Controls.Add(label3);
            p_interiorDerecho.Controls.Add(nud_importe);
            p_interiorDerecho.Controls.Add(label4);
            p_interiorDerecho.Controls.Add(dtp_fecha);

            label1.AutoSize = true;
            label1.Location = new Point(15, 21);
            label1.Text = "Artículo :";

            cb_articulos.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_articulos.Location = new Point(140, 18);
            cb_articulos.Name = "cb_articulos";
            cb_articulos.Size = new Size(250, 31);
            cb_articulos.SelectedIndexChanged += new EventHandler(CalcularImporte);

            label2.AutoSize = true;
            label2.Location = new Point(15, 59);
            label2.Text = "Cantidad :";

            nud_cantidad.Location = new Point(140, 56);
            nud_cantidad.Maximum = 1000;
            nud_cantidad.Minimum = 1;
            nud_cantidad.Name = "nud_cantidad";
            nud_cantidad.Size = new Size(100, 31);
            nud_cantidad.ValueChanged += new EventHandler(CalcularImporte);

            label3.AutoSize = true;
            label3.Location = new Point(15, 97);
            label3.Text = "Importe :";

            nud_importe.DecimalPlaces = 2;
            nud_importe.Location = new Point(140, 94);
            nud_importe.Maximum = 99999999;
            nud_importe.Name = "nud_importe";
            nud_importe.Size = new Size(150, 31);

            label4.AutoSize = true;
            label4.Location = new Point(15, 135);
            label4.Text = "Fecha :";

            dtp_fecha.Format = DateTimePickerFormat.Short;
            dtp_fecha.Location = new Point(140, 132);
            dtp_fecha.Name = "dtp_fecha";
            dtp_fecha.Size = new Size(150, 31);

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmConsumos";
            Text = "ADM Consumos";
            Shown += new EventHandler(frm_abmConsumos_Shown);
            p_interiorIzquierdo.ResumeLayout(false);

            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
