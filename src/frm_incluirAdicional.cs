/*
 * Collects a place, two dates and an amount for one extra item of a reservation and returns the
 * result through oItemAdicional. The public constructors set the place filter: the edited item's
 * type, or a given type. The protected constructor seeds the pickers from the item or from the
 * reservation, then fills the combo. Changing either date reloads the free places from the places
 * controller, and the current choice is kept while it is still offered. On Aceptar the input is
 * checked, Crear builds the item and Igual decides whether the edited instance comes back
 * unchanged. Subclasses override Crear and Igual to carry more fields.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Adds or edits an extra item of a reservation: a place of its type free on the dates, the
    /// dates and the price. Base of frm_incluirEstadiaCompleja, which adds pax and cot.
    /// </summary>
    public class frm_incluirAdicional : frm_abmBaseChico
    {
        #region Atributos
        protected readonly cReserva _reserva;
        protected readonly cEstadia _estadia;
        /// <summary>
        /// Applied to the places controller's result, so it narrows the free places to the wanted
        /// kind; it is assigned before InitializeComponent because the date handlers use it.
        /// </summary>
        private readonly Func<cLugar, bool> _delTipo;
        #endregion

        #region Constructores
        /// <summary>
        /// Edits estadia.
        /// </summary>
        public frm_incluirAdicional(cEstadia estadia, cReserva reserva)
            : this(reserva, estadia, l => l.oTipoLugar() == estadia.Lugar.oTipoLugar())
        {
            lbl_argumento.Text = estadia.Lugar.oTipoLugar().Descripcion;
        }

        /// <summary>
        /// New item of that type; centro is the unit it goes with ("" for none).
        /// </summary>
        public frm_incluirAdicional(cTipoLugar tipo, cReserva reserva, string centro)
            : this(reserva, null, l => l.oTipoLugar() == tipo)
        {
            lbl_argumento.Text = centro == "" ? tipo.Descripcion : tipo.Descripcion + " para " + centro;
        }

        /// <summary>
        /// estadia null = new; delTipo picks the places offered among the free ones.
        /// </summary>
        protected frm_incluirAdicional(cReserva reserva, cEstadia estadia, Func<cLugar, bool> delTipo)
        {
            _reserva = reserva;
            _estadia = estadia;
            _delTipo = delTipo;
            InitializeComponent();
            // Each assignment that changes a date fires dtp_ValueChanged and so CargarLugares; the
            // fields it reads are already set above.
            dtp_desde.Value = estadia == null ? reserva.Desde : estadia.Desde;
            dtp_hasta.Value = estadia == null ? reserva.Hasta : estadia.Hasta;
            txt_importe.Text = estadia == null ? "" : estadia.Importe.ToString();
            // Loads the list even when neither picker value changed and no ValueChanged fired.
            CargarLugares();
            // Selecting the item's place only works once the list holds it, hence after
            // CargarLugares.
            if (estadia != null) cb_lugares.SelectedItem = estadia.Lugar;
        }
        #endregion

        /// <summary>
        /// null when cancelled; the edited instance itself when nothing changed, else a new one.
        /// </summary>
        public cEstadia oItemAdicional { get; private set; }

        #region Privados
        protected virtual cEstadia Crear(cLugar lugar, DateTime desde, DateTime hasta, decimal importe)
        {
            return new cEstadia(_reserva, lugar, desde, hasta, importe);
        }

        protected virtual bool Igual(cEstadia nueva)
        {
            // Compared field by field against the edited item; btn_guardar_Click calls this only
            // when _estadia is set.
            return nueva.Lugar == _estadia.Lugar && nueva.Desde == _estadia.Desde && nueva.Hasta == _estadia.Hasta && nueva.Importe == _estadia.Importe;
        }

        /// <summary>
        /// Places free on the dates (this item's own place counts as free), keeping the chosen one.
        /// </summary>
        private void CargarLugares()
        {
            // Saved before DataSource is replaced, because rebinding moves the selection to the
            // new list.
            object elegido = cb_lugares.SelectedItem;
            cb_lugares.DataSource = new ctrlLugares().Disponibles(dtp_desde.Value.Date, dtp_hasta.Value.Date, _estadia).Where(_delTipo).ToList();
            // If the chosen place is not in the new list, the combo keeps whatever the rebinding
            // selected.
            if (elegido != null && cb_lugares.Items.Contains(elegido)) cb_lugares.SelectedItem = elegido;
        }
        #endregion

        #region Eventos
        private void dtp_ValueChanged(object sender, EventArgs e)
        {
            CargarLugares();
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                decimal importe;
                // Departure on or before arrival is refused: the item must end at least one day
                // after it starts.
                if (dtp_hasta.Value.Date <= dtp_desde.Value.Date) throw new Exception("La fecha de salida debe ser posterior a la de ingreso.");
                // Empty or non-numeric text fails TryParse; 0 is accepted, negative amounts are
                // not.
                if (!decimal.TryParse(txt_importe.Text, out importe) || importe < 0) throw new Exception("Ingrese un importe válido.");
                if (cb_lugares.SelectedItem == null) throw new Exception("No hay lugares libres en esas fechas.");
                cEstadia nueva = Crear((cLugar)cb_lugares.SelectedItem, dtp_desde.Value.Date, dtp_hasta.Value.Date, importe);
                // An unchanged edit returns the original instance, so a caller can detect it by
                // reference; any change gives a new instance.
                oItemAdicional = _estadia != null && Igual(nueva) ? _estadia : nueva;
                Close();
            }
            catch (Exception ex)
            {
                // Any exception, including the three checks above, leaves the form open with its
                // input as it was.
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        protected TableLayoutPanel tlp_campos;
        private ComboBox cb_lugares;
        private DateTimePicker dtp_desde;
        private DateTimePicker dtp_hasta;
        private TextBox txt_importe;

        /// <summary>
        /// The two-column table pairs each label with the control added after it, row by row;
        /// BringToFront gives it index 0, so it docks after the panel's other controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlp_campos = new TableLayoutPanel { Name = "tlp_campos", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Font = new Font("Segoe UI", 11F) };
            this.cb_lugares = new ComboBox { Name = "cb_lugares", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            this.dtp_desde = new DateTimePicker { Name = "dtp_desde", Format = DateTimePickerFormat.Short, Width = 200 };
            this.dtp_hasta = new DateTimePicker { Name = "dtp_hasta", Format = DateTimePickerFormat.Short, Width = 200 };
            this.txt_importe = new TextBox { Name = "txt_importe", Width = 200 };
            this.tlp_campos.Controls.AddRange(new Control[] {
                new Label { Text = "Lugar :", AutoSize = true, Anchor = AnchorStyles.Left }, this.cb_lugares,
                new Label { Text = "Desde :", AutoSize = true, Anchor = AnchorStyles.Left }, this.dtp_desde,
                new Label { Text = "Hasta :", AutoSize = true, Anchor = AnchorStyles.Left }, this.dtp_hasta,
                new Label { Text = "Importe :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_importe });
            this.dtp_desde.ValueChanged += new EventHandler(this.dtp_ValueChanged);
            this.dtp_hasta.ValueChanged += new EventHandler(this.dtp_ValueChanged);
            this.btn_guardar.Click += new EventHandler(this.btn_guardar_Click);
            this.p_interiorIzquierdo.Controls.Add(this.tlp_campos);
            this.tlp_campos.BringToFront();
            this.ClientSize = new Size(363, 280);
            this.Name = "frm_incluirAdicional";
            this.Text = "Item adicional";
        }
        #endregion
    }
}
