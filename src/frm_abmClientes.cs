/*
 * A Windows Forms screen that lists, searches, edits, deletes and exports clients, reusing the
 * grid, text boxes and buttons of the base person form. Lists from ctrlClientes reach the grid
 * through ActualizarGrilla. The modify button stores the selected row in _oCliente, and save
 * passes that client (null when adding) together with a freshly built one to the controller. Both
 * exports read reservations from ctrlReservas over a date range and keep each distinct non-empty
 * client mail once, writing either a desktop text file or a new Excel workbook.
 */
using ObnoRen.Properties;
using CLASES;
using CONTROLADORA;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObnoRen
{
    public class frm_abmClientes : frm_abmPersonas
    {
        #region Atributos

        /// <summary>
        /// Shared instance handed out by AbrirForm until it is disposed.
        /// </summary>
        private static frm_abmClientes frm;
        private ctrlClientes _ctrl = new ctrlClientes();
        /// <summary>
        /// Client being edited: set by btn_modificar_Click and cleared by btn_cancelar_Click, so
        /// null at save time means a new client.
        /// </summary>
        private cCliente _oCliente;
        /// <summary>
        /// True while the search box holds text; a successful save resets it to false.
        /// </summary>
        private bool _busqueda = false;
        private System.ComponentModel.IContainer components = null;   
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtp_nacimiento;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txt_profesion;
        protected CONTROLES.ButtonImages btn_exportarMails;
        protected CONTROLES.ButtonImages btn_exportarExcel;

        public cCliente OCliente
        {
            get
            {
                return _oCliente;
            }
        }

        #endregion

        #region Constructor

        public frm_abmClientes(bool busqueda)
        {
            // The grid is filled in the Shown handler, not here.
            InitializeComponent();
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Builds a new form only when none exists or the previous one was disposed, so repeated
        /// calls return the same window. It focuses the form but does not show it; showing is left
        /// to the caller.
        /// </summary>
        public static frm_abmClientes AbrirForm()
        {
            if (frm == null || frm.IsDisposed)
                frm = new frm_abmClientes(false);
            frm.Focus();
            return frm;
        }

        private void ActualizarGrilla(List<cCliente> _lista)
        {
            // Bound to each new list, not through bs_objetos: under Mono a reused binding source
            // keeps its old position and fails once the list got shorter.
            dgrid_objetos.DataSource = _lista;
        }

        /// <summary>
        /// Copies the client's fields into the editors. The province is looked up from the client's
        /// locality, and both combos are set by text only when a locality exists; otherwise they
        /// keep whatever they already showed.
        /// </summary>
        public override void Ver(object o)
        {
            var oCliente = (cCliente)o;
            txt_dni.Text = oCliente.DNI.ToString();
            txt_nombre.Text = oCliente.Nombre;
            txt_mail.Text = oCliente.Mail();
            txt_tel.Text = oCliente.Telefono();
            txt_cel.Text = oCliente.Celular();
            txt_direccion.Text = oCliente.Direccion();
            if (oCliente.oLocalidad() != null)
            {
                cb_provincias.Text = _ctrlLocalidades.BuscarProvinciaDe(oCliente.oLocalidad()).Nombre;
                cb_localidades.Text = oCliente.oLocalidad().Nombre;
            }
            txt_profesion.Text = oCliente.Profesion();
            dtp_nacimiento.Value = oCliente.FechaNac();
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Takes the client bound to the grid's current row, so a row must be current when this
        /// runs.
        /// </summary>
        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oCliente = (cCliente)dgrid_objetos.CurrentRow.DataBoundItem;
            txt_nombre.Focus();
        }

        /// <summary>
        /// Also triggered through PerformClick after a save, so every save ends with no client in
        /// edit.
        /// </summary>
        public void btn_cancelar_Click(object sender, EventArgs e)
        {
            _oCliente = null;
        }

        private void txt_buscar_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) reruns the same search as TextChanged; setting Handled stops
            // the text box from processing the key further.
            if (e.KeyChar == (char)13)
            {
                ActualizarGrilla(_ctrl.DevolverLista(txt_buscar.Text));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Builds the client from the editors; a DNI that is not a whole number, such as "12a",
        /// makes Convert.ToInt32 throw, and the message is shown in frm_confirmacion.
        /// </summary>
        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                var localidad = (cLocalidad)cb_localidades.SelectedItem;
                var nuevo = new cCliente(Convert.ToInt32(txt_dni.Text), txt_nombre.Text, txt_tel.Text, txt_cel.Text, txt_direccion.Text, txt_mail.Text, localidad, txt_profesion.Text, dtp_nacimiento.Value, "");
                // When editing, the stored client is reloaded by DNI so its Patente is carried
                // over to the new object, which is built with an empty last argument.
                if (_oCliente != null)
                {
                    _oCliente = _ctrl.Buscar(_oCliente.DNI);
                    nuevo.Patente(_oCliente.Patente());
                }
                // Receives the reloaded stored client (or null when adding) and the new object.
                _ctrl.Guardar(_oCliente, nuevo);
                // Reloads the full list even if a search filter was showing.
                ActualizarGrilla(_ctrl.DevolverLista());
                _busqueda = false;
                btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                frm_confirmacion f = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                f.ShowDialog();
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletes the client bound to the current row, then reloads the unfiltered list;
                // controller exceptions are shown in the dialog.
                _ctrl.Eliminar((cCliente)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(_ctrl.DevolverLista());
            }
            catch (Exception ex)
            {
                frm_confirmacion f = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                f.ShowDialog();
            }
        }

        /// <summary>
        /// Runs on every keystroke, filtering the grid by the current search text.
        /// </summary>
        private void txt_busqueda_TextChanged(object sender, EventArgs e)
        {
            try
            {
                ActualizarGrilla(_ctrl.DevolverLista(txt_buscar.Text));
                // Any text in the search box marks the grid as a search result.
                if (txt_buscar.Text == "") _busqueda = false;
                else _busqueda = true;
            }
            catch (Exception ex)
            {
                frm_confirmacion f = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                f.ShowDialog();
            }
        }

        private void frm_abmClientes_Load(object sender, EventArgs e)
        {
           
        }

        private void frm_abmClientes_Shown(object sender, EventArgs e)
        {
            // Loads the full client list the first time the form is shown.
            ActualizarGrilla(_ctrl.DevolverLista());
        }
        #endregion

        /// <summary>
        /// Asks for a start date and writes mails of clients with reservations from that date up to
        /// two years after today. Nothing is written if the date dialog is dismissed without a
        /// choice.
        /// </summary>
        private void btn_exportarMails_Click(object sender, EventArgs e)
        {
            try
            {
                frm_eleccionFechas fechas = new  frm_eleccionFechas("Clientes desde:");
                fechas.ShowDialog();
                if (fechas.Eligio)
                {
                   var ctrlReservas = new ctrlReservas();
                   // Ordinal, case-sensitive set, so "A@x" and "a@x" both get written.
                   var escritos = new HashSet<string>();
                   
                    string escritorio = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                    // Does nothing when the desktop folder already exists.
                    System.IO.Directory.CreateDirectory(escritorio);
                    // The name carries no zero padding: day 5, month 3 gives Mails-5-3-<year>.txt.
                    // An existing file with that name is overwritten.
                    var sw = new System.IO.StreamWriter(System.IO.Path.Combine(escritorio, "Mails-" + fechas.Fecha.Day + "-" + fechas.Fecha.Month + "-" + fechas.Fecha.Year + ".txt"));
                    foreach (cReserva reserva in ctrlReservas.DevolverLista(fechas.Fecha, DateTime.Today.AddYears(2)))
                    {
                        if (reserva.Cliente.Mail() != "" && !escritos.Contains(reserva.Cliente.Mail()))
                        {
                            escritos.Add(reserva.Cliente.Mail());
                            sw.WriteLine(reserva.Cliente.Mail());
                        }
                    }
                    sw.Close();
                    MessageBox.Show("Termino de escribir");
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion f = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                f.ShowDialog();
            }
        }

        /// <summary>
        /// Asks for a start date, then an end date defaulting to one year later, and fills a new
        /// visible Excel workbook with names and mails. Cancelling either dialog stops before Excel
        /// is started.
        /// </summary>
        private void btn_exportar_Click(object sender, EventArgs e)
        {
            try
            {
                frm_eleccionFechas fechas = new frm_eleccionFechas("Clientes desde:");
                fechas.ShowDialog();
                if (fechas.Eligio)
                {
                    frm_eleccionFechas fechas2 = new frm_eleccionFechas("Clientes hasta:",fechas.Fecha.AddYears(1));
                    fechas2.ShowDialog();
                    if (fechas2.Eligio)
                    {                        
                        var ctrlReservas = new ctrlReservas();
                        var escritos = new HashSet<string>();
                        var app = new Microsoft.Office.Interop.Excel.Application();
                        app.Visible = true;
                        Microsoft.Office.Interop.Excel._Workbook workbook = app.Workbooks.Add(Type.Missing);
                        // Row 1 holds the headers; count is increased before each write, so the
                        // first client goes to row 2.
                        int count = 1;
                        Microsoft.Office.Interop.Excel._Worksheet hoja = (Microsoft.Office.Interop.Excel._Worksheet)workbook.ActiveSheet;
                        hoja.Cells[count,1] = "Nombre";
                        hoja.Cells[count, 2] = "Mail";
                        foreach (cReserva reserva in ctrlReservas.DevolverLista(fechas.Fecha, fechas2.Fecha))
                        {
                            if (reserva.Cliente.Mail() != "" && !escritos.Contains(reserva.Cliente.Mail()))
                            {
                                count++;
                                escritos.Add(reserva.Cliente.Mail());
                                hoja.Cells[count,1] = reserva.Cliente.Nombre;
                                hoja.Cells[count,2] = reserva.Cliente.Mail();
                            }
                        }
                        app.Visible = true;
                        // Leaves the workbook open and under the user's control after the handler
                        // returns.
                        app.UserControl = true;
                    }
                }                
            }
            catch (Exception ex)
            {
                // The text shown after "Line:" is the exception's Source.
                var message = "Error: ";
                message += ex.Message;
                message += " Line: ";
                message += ex.Source;
                MessageBox.Show(message, "Error");
            }
        }

        /// <summary>
        /// Disposes the designer container before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: adds the profession and birth date editors to the right panel, docks
        /// both export buttons in the top panel and wires every event handler of this form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_abmClientes));
            this.label1 = new System.Windows.Forms.Label();
            this.dtp_nacimiento = new System.Windows.Forms.DateTimePicker();
            this.label7 = new System.Windows.Forms.Label();
            this.txt_profesion = new System.Windows.Forms.TextBox();
            this.btn_exportarMails = new CONTROLES.ButtonImages();
            this.btn_exportarExcel = new CONTROLES.ButtonImages();
            this.p_izquierdo.SuspendLayout();
            this.p_derecho.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_interiorDerecho.SuspendLayout();
            this.p_abajo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bs_objetos)).BeginInit();
            this.p_abm.SuspendLayout();
            this.p_modElim.SuspendLayout();
            this.p_guardar.SuspendLayout();
            this.p_buscador.SuspendLayout();
            this.SuspendLayout();
            // 
            // cb_localidades
            // 
            this.cb_localidades.Size = new System.Drawing.Size(252, 31);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(18, 271);
            // 
            // txt_mail
            // 
            this.txt_mail.MaxLength = 60;
            // 
            // cb_provincias
            // 
            this.cb_provincias.Size = new System.Drawing.Size(252, 31);
            // 
            // lbl_provincia
            // 
            this.lbl_provincia.Location = new System.Drawing.Point(18, 237);
            // 
            // btn_eliminar
            // 
            this.btn_eliminar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_eliminar.BackgroundImage")));
            this.btn_eliminar.FlatAppearance.BorderSize = 0;
            this.btn_eliminar.Click += new System.EventHandler(this.btn_eliminar_Click);
            // 
            // btn_modificar
            // 
            this.btn_modificar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_modificar.BackgroundImage")));
            this.btn_modificar.FlatAppearance.BorderSize = 0;
            this.btn_modificar.Click += new System.EventHandler(this.btn_modificar_Click);
            // 
            // btn_agregar
            // 
            this.btn_agregar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_agregar.BackgroundImage")));
            this.btn_agregar.FlatAppearance.BorderSize = 0;
            // 
            // btn_salir
            // 
            this.btn_salir.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_salir.BackgroundImage")));
            this.btn_salir.FlatAppearance.BorderSize = 0;
            this.btn_salir.Location = new System.Drawing.Point(588, 0);
            // 
            // p_izquierdo
            // 
            this.p_izquierdo.Size = new System.Drawing.Size(558, 413);
            // 
            // p_derecho
            // 
            this.p_derecho.Location = new System.Drawing.Point(558, 0);
            this.p_derecho.Size = new System.Drawing.Size(394, 413);
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Size = new System.Drawing.Size(538, 393);
            // 
            // p_interiorDerecho
            // 
            this.p_interiorDerecho.Controls.Add(this.label7);
            this.p_interiorDerecho.Controls.Add(this.txt_profesion);
            this.p_interiorDerecho.Controls.Add(this.label1);
            this.p_interiorDerecho.Controls.Add(this.dtp_nacimiento);
            this.p_interiorDerecho.Size = new System.Drawing.Size(374, 393);
            this.p_interiorDerecho.Controls.SetChildIndex(this.lbl_provincia, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.cb_provincias, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.txt_tel, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.label4, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.txt_direccion, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.txt_mail, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.label9, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.label2, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.label5, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.label8, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.label6, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.txt_dni, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.txt_cel, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.label3, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.txt_nombre, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.cb_localidades, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.dtp_nacimiento, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.label1, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.txt_profesion, 0);
            this.p_interiorDerecho.Controls.SetChildIndex(this.label7, 0);
            // 
            // btn_guardar
            // 
            this.btn_guardar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_guardar.BackgroundImage")));
            this.btn_guardar.FlatAppearance.BorderSize = 0;
            this.btn_guardar.Click += new System.EventHandler(this.btn_guardar_Click);
            // 
            // btn_cancelar
            // 
            this.btn_cancelar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_cancelar.BackgroundImage")));
            this.btn_cancelar.FlatAppearance.BorderSize = 0;
            this.btn_cancelar.Click += new System.EventHandler(this.btn_cancelar_Click);
            // 
            // p_abajo
            // 
            this.p_abajo.Location = new System.Drawing.Point(0, 413);
            this.p_abajo.Size = new System.Drawing.Size(952, 57);
            // 
            // txt_buscar
            // 
            this.txt_buscar.Size = new System.Drawing.Size(245, 30);
            this.txt_buscar.TextChanged += new System.EventHandler(this.txt_busqueda_TextChanged);
            this.txt_buscar.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_buscar_KeyPress);
            // 
            // p_abm
            // 
            this.p_abm.Controls.Add(this.btn_exportarMails);
            this.p_abm.Controls.Add(this.btn_exportarExcel);
            this.p_abm.Size = new System.Drawing.Size(698, 37);
            this.p_abm.Controls.SetChildIndex(this.btn_salir, 0);
            this.p_abm.Controls.SetChildIndex(this.btn_agregar, 0);
            this.p_abm.Controls.SetChildIndex(this.p_modElim, 0);
            this.p_abm.Controls.SetChildIndex(this.btn_exportarMails, 0);
            this.p_abm.Controls.SetChildIndex(this.btn_exportarExcel, 0);
            // 
            // p_guardar
            // 
            this.p_guardar.Location = new System.Drawing.Point(708, 10);
            // 
            // p_buscador
            // 
            this.p_buscador.Location = new System.Drawing.Point(0, 345);
            this.p_buscador.Size = new System.Drawing.Size(538, 48);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label1.Location = new System.Drawing.Point(18, 352);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(173, 25);
            this.label1.TabIndex = 201;
            this.label1.Text = "Fecha de nacimiento:";
            // 
            // dtp_nacimiento
            // 
            this.dtp_nacimiento.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.dtp_nacimiento.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_nacimiento.Location = new System.Drawing.Point(235, 351);
            this.dtp_nacimiento.Name = "dtp_nacimiento";
            this.dtp_nacimiento.Size = new System.Drawing.Size(128, 31);
            this.dtp_nacimiento.TabIndex = 210;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label7.Location = new System.Drawing.Point(18, 314);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(87, 25);
            this.label7.TabIndex = 203;
            this.label7.Text = "Profesión:";
            // 
            // txt_profesion
            // 
            this.txt_profesion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.txt_profesion.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_profesion.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_profesion.Location = new System.Drawing.Point(111, 311);
            this.txt_profesion.MaxLength = 100;
            this.txt_profesion.Name = "txt_profesion";
            this.txt_profesion.Size = new System.Drawing.Size(252, 31);
            this.txt_profesion.TabIndex = 200;
            // 
            // btn_exportarMails
            // 
            this.btn_exportarMails.Alineacion = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn_exportarMails.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(70)))), ((int)(((byte)(134)))));
            this.btn_exportarMails.BackcolorEnableFalse = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(204)))), ((int)(((byte)(201)))));
            this.btn_exportarMails.BackcolorMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(53)))), ((int)(((byte)(101)))));
            this.btn_exportarMails.BackcolorOnEnter = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(102)))), ((int)(((byte)(242)))));
            this.btn_exportarMails.BackcolorOnNothing = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(70)))), ((int)(((byte)(134)))));
            this.btn_exportarMails.BackgroundImage = global::ObnoRen.Properties.Resources.salir;
            this.btn_exportarMails.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_exportarMails.Dock = System.Windows.Forms.DockStyle.Left;
            this.btn_exportarMails.FlatAppearance.BorderSize = 0;
            this.btn_exportarMails.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_exportarMails.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btn_exportarMails.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btn_exportarMails.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_exportarMails.ImageEnableFalse = null;
            this.btn_exportarMails.ImageOnMouseDown = global::ObnoRen.Properties.Resources.salir_hover;
            this.btn_exportarMails.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.salir_hover;
            this.btn_exportarMails.ImageOnNothing = global::ObnoRen.Properties.Resources.salir;
            this.btn_exportarMails.Location = new System.Drawing.Point(348, 0);
            this.btn_exportarMails.Name = "btn_exportarMails";
            this.btn_exportarMails.Size = new System.Drawing.Size(145, 37);
            this.btn_exportarMails.TabIndex = 10;
            this.btn_exportarMails.Text = "     Exportar mails";
            this.btn_exportarMails.UseVisualStyleBackColor = false;
            this.btn_exportarMails.Click += new System.EventHandler(this.btn_exportarMails_Click);
            // 
            // btn_exportarExcel
            // 
            this.btn_exportarExcel.Alineacion = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn_exportarExcel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(70)))), ((int)(((byte)(134)))));
            this.btn_exportarExcel.BackcolorEnableFalse = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(204)))), ((int)(((byte)(201)))));
            this.btn_exportarExcel.BackcolorMouseDown = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(53)))), ((int)(((byte)(101)))));
            this.btn_exportarExcel.BackcolorOnEnter = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(102)))), ((int)(((byte)(242)))));
            this.btn_exportarExcel.BackcolorOnNothing = System.Drawing.Color.FromArgb(((int)(((byte)(166)))), ((int)(((byte)(70)))), ((int)(((byte)(134)))));
            this.btn_exportarExcel.BackgroundImage = global::ObnoRen.Properties.Resources.salir;
            this.btn_exportarExcel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_exportarExcel.Dock = System.Windows.Forms.DockStyle.Left;
            this.btn_exportarExcel.FlatAppearance.BorderSize = 0;
            this.btn_exportarExcel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_exportarExcel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btn_exportarExcel.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btn_exportarExcel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_exportarExcel.ImageEnableFalse = null;
            this.btn_exportarExcel.ImageOnMouseDown = global::ObnoRen.Properties.Resources.salir_hover;
            this.btn_exportarExcel.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.salir_hover;
            this.btn_exportarExcel.ImageOnNothing = global::ObnoRen.Properties.Resources.salir;
            this.btn_exportarExcel.Location = new System.Drawing.Point(348, 0);
            this.btn_exportarExcel.Name = "btn_exportarExcel";
            this.btn_exportarExcel.Size = new System.Drawing.Size(145, 37);
            this.btn_exportarExcel.TabIndex = 10;
            this.btn_exportarExcel.Text = "     Exportar Excel";
            this.btn_exportarExcel.UseVisualStyleBackColor = false;
            this.btn_exportarExcel.Click += new System.EventHandler(this.btn_exportar_Click);            
            // 
            // frm_abmClientes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(952, 470);
            this.MinimumSize = new System.Drawing.Size(935, 492);
            this.Name = "frm_abmClientes";
            this.Text = "ADM Clientes";
            this.Load += new System.EventHandler(this.frm_abmClientes_Load);
            this.Shown += new System.EventHandler(this.frm_abmClientes_Shown);
            this.p_izquierdo.ResumeLayout(false);
            this.p_derecho.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorDerecho.ResumeLayout(false);
            this.p_interiorDerecho.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bs_objetos)).EndInit();
            this.p_abm.ResumeLayout(false);
            this.p_modElim.ResumeLayout(false);
            this.p_guardar.ResumeLayout(false);
            this.p_buscador.ResumeLayout(false);
            this.p_buscador.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
