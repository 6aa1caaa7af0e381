/*
 * Edits or chooses a client and returns it in Nuevocliente. Without a client, the form starts
 * empty and offers a search by DNI or name. With a client, Mostrar fills the fields, the search is
 * hidden and the fields can be locked. Mostrar also stores the shown client in _cliente. Aceptar
 * passes _cliente and a freshly built client to the clients controller, then returns the existing
 * instance if one was shown, or the new one otherwise. Choosing a province reloads its localities.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Shows or edits a client, or picks one (searched by DNI or name) or creates a new one.
    /// Saving updates the shared client instance.
    /// </summary>
    public class frm_modCliente : frm_abmBaseChico
    {
        #region Atributos
        private readonly ctrlClientes _ctrl = new ctrlClientes();
        private readonly ctrlLocalidades _ctrlLocalidades = new ctrlLocalidades();
        /// <summary>
        /// Null until Mostrar runs; it decides whether Aceptar saves over an existing client or
        /// adds one.
        /// </summary>
        private cCliente _cliente;
        #endregion

        #region Constructores
        /// <summary>
        /// Picks or creates a client.
        /// </summary>
        public frm_modCliente()
        {
            InitializeComponent();
            // When the list is not empty, binding selects the first province, so its localities
            // load through cb_provincias_SelectedIndexChanged.
            cb_provincias.DataSource = _ctrlLocalidades.DevolverListaProvincias();
        }

        /// <summary>
        /// Shows the client; editable lets its data be changed and saved.
        /// </summary>
        public frm_modCliente(cCliente cliente, bool editable)
            : this()
        {
            Mostrar(cliente);
            btn_buscar.Visible = false;
            lbl_argumento.Text = cliente.ToString();
            tlp_campos.Enabled = editable;
            btn_guardar.Visible = editable;
        }
        #endregion

        /// <summary>
        /// The client chosen or saved; null when cancelled.
        /// </summary>
        public cCliente Nuevocliente { get; private set; }

        #region Privados
        private void Mostrar(cCliente cliente)
        {
            _cliente = cliente;
            txt_dni.Text = cliente.DNI.ToString();
            txt_nombre.Text = cliente.Nombre;
            txt_telefono.Text = cliente.Telefono();
            txt_celular.Text = cliente.Celular();
            txt_direccion.Text = cliente.Direccion();
            txt_mail.Text = cliente.Mail();
            if (cliente.oLocalidad() != null)
            {
                // Setting the province's text selects it and reloads the localities, so only after
                // that can the locality be selected by name.
                cb_provincias.Text = _ctrlLocalidades.BuscarProvinciaDe(cliente.oLocalidad()).Nombre;
                cb_localidades.Text = cliente.oLocalidad().Nombre;
            }
            txt_profesion.Text = cliente.Profesion();
            dtp_nacimiento.Value = cliente.FechaNac();
            txt_patente.Text = cliente.Patente();
        }
        #endregion

        #region Eventos
        private void cb_provincias_SelectedIndexChanged(object sender, EventArgs e)
        {
            cb_localidades.DataSource = _ctrlLocalidades.DevolverLista((cProvincia)cb_provincias.SelectedItem);
        }

        /// <summary>
        /// By DNI, else by name (choosing among the matches).
        /// </summary>
        private void btn_buscar_Click(object sender, EventArgs e)
        {
            int dni;
            // A DNI that is not a whole number skips the DNI lookup and goes straight to the name
            // search.
            cCliente cliente = int.TryParse(txt_dni.Text, out dni) ? _ctrl.Buscar(dni) : null;
            if (cliente == null && txt_nombre.Text.Trim() != "")
            {
                // ObjetoSeleccionado is used as is after the dialog closes, so its value alone
                // decides whether fields are filled or the not-found message shows.
                frm_seleccion frm = new frm_seleccion(_ctrl.DevolverLista(txt_nombre.Text.Trim()), "Seleccione el cliente");
                frm.ShowDialog();
                cliente = (cCliente)frm.ObjetoSeleccionado;
            }
            // A found client refills the fields and becomes _cliente, so a later Aceptar saves
            // over it.
            if (cliente != null) Mostrar(cliente);
            else new frm_confirmacion("Mensaje de error o aviso", "No se encontró el cliente: complete sus datos para agregarlo.", true).ShowDialog();
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                int dni;
                // The parse result is not checked: a DNI that is not a number reaches the new
                // client as 0.
                int.TryParse(txt_dni.Text, out dni);
                cCliente nuevo = new cCliente(dni, txt_nombre.Text.Trim(), txt_telefono.Text, txt_celular.Text, txt_direccion.Text, txt_mail.Text,
                    (cLocalidad)cb_localidades.SelectedItem, txt_profesion.Text, dtp_nacimiento.Value.Date, txt_patente.Text);
                // _cliente is null when no client was shown or found; the controller receives both
                // the old and the new data.
                _ctrl.Guardar(_cliente, nuevo);
                // When a client was shown, the caller gets that same instance back, not nuevo.
                Nuevocliente = _cliente ?? nuevo;
                Close();
            }
            catch (Exception ex)
            {
                // Errors from building or saving the client leave the form open with its input.
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        private TableLayoutPanel tlp_campos;
        private TextBox txt_dni, txt_nombre, txt_telefono, txt_celular, txt_direccion, txt_mail, txt_profesion, txt_patente;
        private ComboBox cb_provincias, cb_localidades;
        private DateTimePicker dtp_nacimiento;
        private Button btn_buscar;

        /// <summary>
        /// flp_dni puts the search button beside the DNI box inside one cell of the two-column
        /// table.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlp_campos = new TableLayoutPanel { Name = "tlp_campos", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Font = new Font("Segoe UI", 11F) };
            this.txt_dni = new TextBox { Name = "txt_dni", Width = 150 };
            this.btn_buscar = new Button { Name = "btn_buscar", Text = "Buscar", AutoSize = true, ForeColor = Color.Black };
            this.txt_nombre = new TextBox { Name = "txt_nombre", Width = 280 };
            this.txt_telefono = new TextBox { Name = "txt_telefono", Width = 280 };
            this.txt_celular = new TextBox { Name = "txt_celular", Width = 280 };
            this.txt_direccion = new TextBox { Name = "txt_direccion", Width = 280 };
            this.txt_mail = new TextBox { Name = "txt_mail", Width = 280, MaxLength = 60 };
            this.cb_provincias = new ComboBox { Name = "cb_provincias", DropDownStyle = ComboBoxStyle.DropDownList, Width = 280 };
            this.cb_localidades = new ComboBox { Name = "cb_localidades", DropDownStyle = ComboBoxStyle.DropDownList, Width = 280 };
            this.txt_profesion = new TextBox { Name = "txt_profesion", Width = 280, MaxLength = 100 };
            this.dtp_nacimiento = new DateTimePicker { Name = "dtp_nacimiento", Format = DateTimePickerFormat.Short, Width = 280 };
            this.txt_patente = new TextBox { Name = "txt_patente", Width = 280 };
            FlowLayoutPanel flp_dni = new FlowLayoutPanel { AutoSize = true, Margin = Padding.Empty };
            flp_dni.Controls.AddRange(new Control[] { this.txt_dni, this.btn_buscar });
            this.tlp_campos.Controls.AddRange(new Control[] {
                new Label { Text = "DNI :", AutoSize = true, Anchor = AnchorStyles.Left }, flp_dni,
                new Label { Text = "Nombre :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_nombre,
                new Label { Text = "Teléfono :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_telefono,
                new Label { Text = "Celular :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_celular,
                new Label { Text = "Dirección :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_direccion,
                new Label { Text = "Mail :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_mail,
                new Label { Text = "Provincia :", AutoSize = true, Anchor = AnchorStyles.Left }, this.cb_provincias,
                new Label { Text = "Localidad :", AutoSize = true, Anchor = AnchorStyles.Left }, this.cb_localidades,
                new Label { Text = "Profesión :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_profesion,
                new Label { Text = "Nacimiento :", AutoSize = true, Anchor = AnchorStyles.Left }, this.dtp_nacimiento,
                new Label { Text = "Patente :", AutoSize = true, Anchor = AnchorStyles.Left }, this.txt_patente });
            this.cb_provincias.SelectedIndexChanged += new EventHandler(this.cb_provincias_SelectedIndexChanged);
            this.btn_buscar.Click += new EventHandler(this.btn_buscar_Click);
            this.btn_guardar.Click += new EventHandler(this.btn_guardar_Click);
            this.p_interiorIzquierdo.Controls.Add(this.tlp_campos);
            this.tlp_campos.BringToFront();
            this.lbl_argumento.Text = "Elija o cargue un cliente";
            this.ClientSize = new Size(500, 520);
            this.Name = "frm_modCliente";
            this.Text = "Cliente";
        }
        #endregion
    }
}
