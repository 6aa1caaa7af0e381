/*
 * Collects the first step of a new reservation. Chosen units build up in _unidades with the dates
 * in effect when each was added. CargarLugares rebinds the unit combo to free units not yet chosen
 * and refreshes the grid; it runs at load, on each date change, and after each add or remove.
 * Siguiente validates the input, checks availability again, builds the reservation with stays
 * rebuilt on the final dates, hides this form and shows a step-three form that receives it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Step one of a new reservation: the client (an existing one found by DNI or name, or a new
    /// one typed in), the dates, the units with their pax, price and cot, the origin, the meal plan
    /// and the user whose mail sends the confirmation. Siguiente builds the reservation and goes
    /// to frm_paso3operacion, which saves it.
    /// </summary>
    public class frm_paso1reserva : frm_abmBaseChico
    {
        #region Atributos
        private readonly ctrlClientes _ctrlClientes = new ctrlClientes();
        /// <summary>
        /// The units chosen; the reservation's stays are built from them with the final dates.
        /// </summary>
        private readonly List<cEstadiaCompleja> _unidades = new List<cEstadiaCompleja>();
        /// <summary>
        /// Kept so that moving between steps reuses the same step-three form until it is disposed.
        /// </summary>
        private frm_paso3operacion _paso3;
        #endregion

        public frm_paso1reserva()
        {
            InitializeComponent();
            dtp_desde.Value = DateTime.Today;
            // The default range is one night.
            dtp_hasta.Value = DateTime.Today.AddDays(1);
            cb_origenes.DataSource = new ctrlOrigenes().DevolverLista();
            // Lists the Description of each eComida field in declaration order; each field needs a
            // DescriptionAttribute or the [0] index throws. Siguiente casts SelectedIndex back to
            // eComida, so list order must follow the enum values.
            cb_comida.DataSource = typeof(eComida).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => ((DescriptionAttribute)f.GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description).ToList();
            cb_usuarios.DataSource = new ctrlUsuarios().ListaParaComboBoxConNinguno();
            // Picks the entry whose name matches the logged-in user; with no match, the
            // first-bound selection stays.
            cb_usuarios.SelectedItem = cb_usuarios.Items.Cast<cUsuario>().FirstOrDefault(u => u.Nombre == cConfiguracion.UsuarioLogueado?.Nombre) ?? cb_usuarios.SelectedItem;
            CargarLugares();
        }

        #region Disponibles
        /// <summary>
        /// The reservation built by Siguiente, with its stays.
        /// </summary>
        public cReserva Reserva { get; private set; }
        /// <summary>
        /// The stored client with the DNI typed in; null for a new one.
        /// </summary>
        public cCliente Cliente { get; private set; }
        /// <summary>
        /// The client data typed in (saved by CrearReserva when Cliente is null).
        /// </summary>
        public cCliente ClienteNuevo { get; private set; }
        /// <summary>
        /// Sender of the confirmation mail; null for "Ninguno".
        /// </summary>
        public cUsuario UsuarioMail { get; private set; }
        #endregion

        #region Privados
        /// <summary>
        /// Date drops the time, so nights are counted by calendar day.
        /// </summary>
        private DateTime Desde { get { return dtp_desde.Value.Date; } }
        private DateTime Hasta { get { return dtp_hasta.Value.Date; } }

        private void ControlarNoches()
        {
            // Example: in on the 10th and out on the 10th fails; out on the 11th gives one night.
            if (Hasta <= Desde) throw new Exception("Las fechas no abarcan ninguna noche: la salida debe ser posterior al ingreso.");
        }

        /// <summary>
        /// The units free on the dates that are not chosen yet.
        /// </summary>
        private void CargarLugares()
        {
            // Only places whose type has Unidad set and that are not already chosen are offered.
            cb_lugares.DataSource = new ctrlLugares().Disponibles(Desde, Hasta, null).Where(l => l.oTipoLugar().Unidad && !_unidades.Any(u => u.Lugar == l)).ToList();
            // Unbinding and then binding a fresh copy makes the grid redraw, since a List<T>
            // raises no change events.
            dgrid_unidades.DataSource = null;
            dgrid_unidades.DataSource = _unidades.ToList();
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Units already added keep their old dates; Siguiente rebuilds them on the final dates and
        /// checks them again.
        /// </summary>
        private void dtp_ValueChanged(object sender, EventArgs e)
        {
            CargarLugares();
        }

        private void btn_buscar_Click(object sender, EventArgs e)
        {
            int dni;
            // A non-numeric DNI skips the lookup, leaving only the name search.
            cCliente cliente = int.TryParse(txt_dni.Text, out dni) ? _ctrlClientes.Buscar(dni) : null;
            if (cliente == null && txt_nombre.Text.Trim() != "")
            {
                frm_seleccion frm = new frm_seleccion(_ctrlClientes.BuscarPorNombre(txt_nombre.Text.Trim()), "Seleccione el cliente");
                frm.ShowDialog();
                // Null when the picker is closed without choosing a row.
                cliente = (cCliente)frm.ObjetoSeleccionado;
            }
            if (cliente == null)
            {
                // The user then types the client data; Siguiente uses it as a new client.
                new frm_confirmacion("Mensaje de error o aviso", "No se encontró el cliente: complete sus datos para agregarlo.", true).ShowDialog();
                return;
            }
            txt_dni.Text = cliente.DNI.ToString();
            txt_nombre.Text = cliente.Nombre;
            txt_telefono.Text = cliente.Telefono();
            txt_mail.Text = cliente.Mail();
        }

        private void btn_agregarUnidad_Click(object sender, EventArgs e)
        {
            try
            {
                decimal importe;
                ControlarNoches();
                if (cb_lugares.SelectedItem == null) throw new Exception("No hay unidades libres en esas fechas.");
                // Zero is allowed for a unit; negatives are rejected.
                if (!decimal.TryParse(txt_importe.Text, out importe) || importe < 0) throw new Exception("Ingrese el importe de la estadía en la unidad.");
                // A provisional stay with no reservation, kept only until Siguiente rebuilds it.
                _unidades.Add(new cEstadiaCompleja(null, (cLugar)cb_lugares.SelectedItem, Desde, Hasta, importe, (int)nud_pax.Value, chk_cuna.Checked));
                txt_importe.Text = "";
                chk_cuna.Checked = false;
                CargarLugares();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void btn_quitarUnidad_Click(object sender, EventArgs e)
        {
            if (dgrid_unidades.CurrentRow == null) return;
            // The grid's copy holds the same objects as _unidades, so Remove finds the row's item.
            _unidades.Remove((cEstadiaCompleja)dgrid_unidades.CurrentRow.DataBoundItem);
            CargarLugares();
        }

        /// <summary>
        /// Builds the reservation in the first state, with one stay per unit over its dates.
        /// </summary>
        private void btn_siguiente_Click(object sender, EventArgs e)
        {
            try
            {
                int dni;
                // Example: "0" or "12a" as DNI is rejected.
                if (!int.TryParse(txt_dni.Text, out dni) || dni <= 0 || txt_nombre.Text.Trim() == "") throw new Exception("Ingrese el DNI y el nombre del cliente.");
                ControlarNoches();
                if (_unidades.Count == 0) throw new Exception("Agregue al menos una unidad a la reserva.");
                // Checked again because availability or the dates may have changed since units
                // were added.
                List<cLugar> libres = new ctrlLugares().Disponibles(Desde, Hasta, null);
                cEstadiaCompleja ocupada = _unidades.FirstOrDefault(u => !libres.Contains(u.Lugar));
                if (ocupada != null) throw new Exception(ocupada.Lugar.Nombre + " no está libre en esas fechas.");
                // The stored client is used if found; ClienteNuevo is always built from the typed
                // fields.
                Cliente = _ctrlClientes.Buscar(dni);
                ClienteNuevo = new cCliente(dni, txt_nombre.Text.Trim(), txt_telefono.Text, "", "", txt_mail.Text, null, "", DateTime.Today, "");
                // The reservation starts in the first state that ctrlEstados returns.
                Reserva = new cReserva(Cliente ?? ClienteNuevo, Desde, Hasta, new ctrlEstados().DevolverLista()[0], (cOrigen)cb_origenes.SelectedItem,
                    (eComida)cb_comida.SelectedIndex, "", "", cConfiguracion.UsuarioLogueado);
                foreach (cEstadiaCompleja unidad in _unidades)
                    Reserva.Estadias().Add(new cEstadiaCompleja(Reserva, unidad.Lugar, Desde, Hasta, unidad.Importe, unidad.Pax, unidad.Cuna()));
                // The "Ninguno" entry leaves UsuarioMail null, so no mail sender is set.
                UsuarioMail = cb_usuarios.SelectedItem.ToString() == "Ninguno" ? null : (cUsuario)cb_usuarios.SelectedItem;
                if (_paso3 == null || _paso3.IsDisposed) _paso3 = new frm_paso3operacion(this);
                // The form is hidden, not closed, so step three can still read its properties.
                Hide();
                _paso3.Show();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        private TextBox txt_dni, txt_nombre, txt_telefono, txt_mail, txt_importe;
        private Button btn_buscar, btn_agregarUnidad, btn_quitarUnidad;
        private DateTimePicker dtp_desde, dtp_hasta;
        private ComboBox cb_lugares, cb_origenes, cb_comida, cb_usuarios;
        private NumericUpDown nud_pax;
        private CheckBox chk_cuna;
        private DataGridView dgrid_unidades;

        /// <summary>
        /// Builds the fields in code and routes the base save button to btn_siguiente_Click. The
        /// grid is brought to front last so that, with the table docked Top and the grid Fill, the
        /// grid fills the space below the fields.
        /// </summary>
        private void InitializeComponent()
        {
            TableLayoutPanel tlp_campos = new TableLayoutPanel { Name = "tlp_campos", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 4, Font = new Font("Segoe UI", 11F) };
            this.txt_dni = new TextBox { Name = "txt_dni", Width = 200 };
            this.btn_buscar = new Button { Name = "btn_buscar", Text = "Buscar cliente", AutoSize = true, ForeColor = Color.Black };
            this.txt_nombre = new TextBox { Name = "txt_nombre", Width = 200 };
            this.txt_telefono = new TextBox { Name = "txt_telefono", Width = 200 };
            this.txt_mail = new TextBox { Name = "txt_mail", Width = 200, MaxLength = 60 };
            this.dtp_desde = new DateTimePicker { Name = "dtp_desde", Format = DateTimePickerFormat.Short, Width = 200 };
            this.dtp_hasta = new DateTimePicker { Name = "dtp_hasta", Format = DateTimePickerFormat.Short, Width = 200 };
            this.cb_origenes = new ComboBox { Name = "cb_origenes", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            this.cb_comida = new ComboBox { Name = "cb_comida", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            this.cb_usuarios = new ComboBox { Name = "cb_usuarios", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            this.cb_lugares = new ComboBox { Name = "cb_lugares", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            this.nud_pax = new NumericUpDown { Name = "nud_pax", Minimum = 1, Maximum = 20, Value = 2, Width = 200 };
            this.txt_importe = new TextBox { Name = "txt_importe", Width = 200 };
            this.chk_cuna = new CheckBox { Name = "chk_cuna", Text = "Con cuna", AutoSize = true };
            this.btn_agregarUnidad = new Button { Name = "btn_agregarUnidad", Text = "Agregar unidad", AutoSize = true, ForeColor = Color.Black };
            this.btn_quitarUnidad = new Button { Name = "btn_quitarUnidad", Text = "Quitar unidad", AutoSize = true, ForeColor = Color.Black };
            this.dgrid_unidades = new DataGridView { Name = "dgrid_unidades", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = Color.FromArgb(64, 64, 64), ForeColor = Color.Black };
            tlp_campos.Controls.AddRange(new Control[] {
                new Label { Text = "DNI :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_dni, this.btn_buscar, new Label(),
                new Label { Text = "Nombre :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_nombre,
                new Label { Text = "Teléfono :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_telefono,
                new Label { Text = "Mail :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_mail,
                new Label { Text = "Origen :", AutoSize = true, Anchor = AnchorStyles.Left }, this.cb_origenes,
                new Label { Text = "Desde :", AutoSize = true, Anchor = AnchorStyles.Left }, this.dtp_desde,
                new Label { Text = "Hasta :", AutoSize = true, Anchor = AnchorStyles.Left }, this.dtp_hasta,
                new Label { Text = "Régimen :", AutoSize = true, Anchor = AnchorStyles.Left }, this.cb_comida,
                new Label { Text = "Mail de :", AutoSize = true, Anchor = AnchorStyles.Left }, this.cb_usuarios,
                new Label { Text = "Unidad :", AutoSize = true, Anchor = AnchorStyles.Left }, this.cb_lugares,
                new Label { Text = "Pax :", AutoSize = true, Anchor = AnchorStyles.Left }, this.nud_pax,
                new Label { Text = "Importe :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_importe,
                this.chk_cuna, this.btn_agregarUnidad, this.btn_quitarUnidad });
            this.dtp_desde.ValueChanged += new EventHandler(this.dtp_ValueChanged);
            this.dtp_hasta.ValueChanged += new EventHandler(this.dtp_ValueChanged);
            this.btn_buscar.Click += new EventHandler(this.btn_buscar_Click);
            this.btn_agregarUnidad.Click += new EventHandler(this.btn_agregarUnidad_Click);
            this.btn_quitarUnidad.Click += new EventHandler(this.btn_quitarUnidad_Click);
            this.btn_guardar.Click += new EventHandler(this.btn_siguiente_Click);
            this.btn_guardar.Text = "      Siguiente";
            this.btn_guardar.Width = 140;
            this.btn_guardar.Left -= 30;
            this.p_interiorIzquierdo.Controls.Add(this.dgrid_unidades);
            this.p_interiorIzquierdo.Controls.Add(tlp_campos);
            tlp_campos.BringToFront();
            this.dgrid_unidades.BringToFront();
            this.lbl_argumento.Text = "Nueva reserva";
            this.ClientSize = new Size(720, 600);
            this.Name = "frm_paso1reserva";
            this.Text = "Nueva reserva - Paso 1";
        }
        #endregion
    }
}
