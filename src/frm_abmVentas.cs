/*
 * Lets the user add, modify and delete the article sales of a reservation's stays, with a grid of
 * sales and fields for stay, article and quantity. The public constructor covers every stay; the
 * protected one, given a single stay, narrows both the stay combo and the grid to it. Agregar
 * clears _venta and Modificar takes the grid's current row, so the Guardar that follows either
 * creates a sale or replaces the chosen one through ctrlVentas. After each save or delete the grid
 * is reloaded from the controller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Articles sold to the stays of a reservation: add, modify and delete. Base of frm_venta,
    /// which shows the sales of one stay.
    /// </summary>
    public class frm_abmVentas : frm_abmBase
    {
        #region Atributos
        /// <summary>
        /// Single controller used for listing, saving and deleting, so every handler works on the
        /// same instance.
        /// </summary>
        private readonly ctrlVentas _ctrl = new ctrlVentas();
        private readonly cReserva _reserva;
        /// <summary>
        /// When not null, both the stay combo and the listed sales are limited to this stay;
        /// derived forms can read it.
        /// </summary>
        protected readonly cEstadia _estadia;
        /// <summary>
        /// Sale under edit: null after Agregar, so Guardar creates one; the selected row after
        /// Modificar, so Guardar replaces it and keeps its date.
        /// </summary>
        private cVenta _venta;
        #endregion

        #region Constructores
        public frm_abmVentas(cReserva reserva)
            : this(reserva, null)
        {
            // Runs after the chained constructor, so the controls and grid already exist when the
            // title is set.
            Text = "Ventas de la reserva Nro " + reserva.ID();
        }

        /// <summary>
        /// estadia null: every stay of the reservation.
        /// </summary>
        protected frm_abmVentas(cReserva reserva, cEstadia estadia)
        {
            _reserva = reserva;
            _estadia = estadia;
            InitializeComponent();
            // With one stay the combo has a single item, so the user cannot move the sale to
            // another stay.
            cb_estadias.DataSource = estadia == null ? reserva.Estadias().ToArray() : new[] { estadia };
            cb_articulos.DataSource = new ctrlArticulos().DevolverLista();
            ActualizarGrilla();
        }
        #endregion

        #region Privados
        private void ActualizarGrilla()
        {
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverLista(_reserva, _estadia);
        }

        public override void Ver(object o)
        {
            cVenta venta = (cVenta)o;
            // The stay is matched by comparing each stay's ID with the sale's NroOcupacion.
            cb_estadias.SelectedItem = _reserva.Estadias().Find(e => e.ID() == venta.NroOcupacion());
            // The article combo has no DisplayMember, so setting Text selects the item whose
            // ToString equals the article's.
            cb_articulos.Text = venta.Articulo.ToString();
            nud_cantidad.Value = venta.Cantidad;
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _venta = null;
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _venta = (cVenta)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                cArticulo articulo = (cArticulo)cb_articulos.SelectedItem;
                // Total is price times quantity, e.g. price 150 and quantity 3 gives 450; with no
                // article selected it is 0. A modified sale keeps its original date, a new one
                // takes the current time.
                cVenta nueva = new cVenta(((cEstadia)cb_estadias.SelectedItem).ID(), articulo, (int)nud_cantidad.Value,
                    articulo == null ? 0 : articulo.Precio * nud_cantidad.Value, _venta == null ? DateTime.Now : _venta.Fecha);
                // Actualizar is called with null first and then with the value Guardar returns.
                MetodoDeActualizacion.Actualizar(null);
                MetodoDeActualizacion.Actualizar(_ctrl.Guardar(_venta, nueva));
                ActualizarGrilla();
                // Runs the Cancelar button's click handlers as if the user had pressed it.
                btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                // Any exception from building, saving or refreshing is shown with its message, and
                // the form stays open with the fields as entered.
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                MetodoDeActualizacion.Actualizar(null);
                MetodoDeActualizacion.Actualizar(_ctrl.Eliminar((cVenta)dgrid_objetos.CurrentRow.DataBoundItem));
                ActualizarGrilla();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        private ComboBox cb_estadias;
        private ComboBox cb_articulos;
        private NumericUpDown nud_cantidad;

        /// <summary>
        /// Builds the stay, article and quantity rows in the right panel, hides the search panel
        /// and wires the buttons; the stay combo shows each stay's Lugar.
        /// </summary>
        private void InitializeComponent()
        {
            TableLayoutPanel tlp_campos = new TableLayoutPanel { Name = "tlp_campos", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(10), Font = new Font("Segoe UI", 11F) };
            this.cb_estadias = new ComboBox { Name = "cb_estadias", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Lugar", Width = 250 };
            this.cb_articulos = new ComboBox { Name = "cb_articulos", DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
            this.nud_cantidad = new NumericUpDown { Name = "nud_cantidad", Minimum = 1, Maximum = 1000, Width = 250 };
            tlp_campos.Controls.AddRange(new Control[] {
                new Label { Text = "Estadía :", AutoSize = true, Anchor = AnchorStyles.Left }, this.cb_estadias,
                new Label { Text = "Artículo :", AutoSize = true, Anchor = AnchorStyles.Left }, this.cb_articulos,
                new Label { Text = "Cantidad :", AutoSize = true, Anchor = AnchorStyles.Left }, this.nud_cantidad });
            this.p_interiorDerecho.Controls.Add(tlp_campos);
            this.p_buscador.Visible = false;
            this.btn_agregar.Click += new EventHandler(this.btn_agregar_Click);
            this.btn_modificar.Click += new EventHandler(this.btn_modificar_Click);
            this.btn_guardar.Click += new EventHandler(this.btn_guardar_Click);
            this.btn_eliminar.Click += new EventHandler(this.btn_eliminar_Click);
            this.Name = "frm_abmVentas";
        }
        #endregion
    }
}
