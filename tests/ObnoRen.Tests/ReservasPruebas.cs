/*
 * Drives the program's reservation screens against a database, with the main window open through
 * ConTablero, and checks each outcome three ways: on the window's labels and grids, on the board's
 * occupation panels and with direct SQL. Each test inserts its own places, articles or
 * reservations with unique DNIs, so tests do not share rows. Buttons are clicked, controls are
 * filled by name, and private fields and handlers are reached through reflection. Modal dialogs
 * are answered by a Dialogos scope whose callback forwards to a captured responder delegate that
 * each step replaces before acting. Recargar drops the controllers' cached objects, so a reload
 * can be compared with what the window changed in memory.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using CONTROLES;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// Reservations: the wizard, the reservation window, sales, the registration card, the lists
    /// and expiry at start-up, with the board open as in the program.
    /// </summary>
    public class ReservasPruebas
    {
        /// <summary>
        /// Static because xUnit builds a new instance of the class for every test: the first
        /// constructor inserts the user row and every later one reuses it, so the user is inserted
        /// once per process.
        /// </summary>
        private static cUsuario _usuario;
        /// <summary>
        /// Used for every reflective lookup below; Public is included so a member is found whatever
        /// its access, while statics are left out.
        /// </summary>
        private const BindingFlags Privado = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Runs before each test, so every test starts with Entorno prepared and this user logged
        /// in.
        /// </summary>
        public ReservasPruebas()
        {
            Entorno.Preparar();
            // Buscar turns the inserted row's id into the cUsuario that Crear and the deposit test
            // attach to what they store.
            if (_usuario == null)
                _usuario = new ctrlUsuarios().Buscar(Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz, mail) VALUES ('Usuario Reservas', 7, 'x', 1, 1, 'reservas@example.com')"));
            // Set on every construction, not only on creation, so each test runs as this user
            // whatever was logged in before.
            cConfiguracion.UsuarioLogueado = _usuario;
        }

        #region Ayudas
        /// <summary>
        /// Keeps dates relative to the run day: with today as the 1st, Dia(10) is the 11th and
        /// Dia(-3) is three days ago.
        /// </summary>
        private static DateTime Dia(int dias) { return DateTime.Today.AddDays(dias); }

        /// <summary>
        /// Returns the new place's id; condition and reservation type are always 1, and tipo is 1
        /// unless a test passes another type, as the extras do with 3.
        /// </summary>
        private static int Lugar(string nombre, int tipo = 1)
        {
            return Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES (@p0, @p1, 1, 1)", nombre, tipo);
        }

        // Saved as the wizard saves it: a new client and one unit stay.
        private static cReserva Crear(int dni, int desde, int hasta, int lugar, decimal importe)
        {
            // Each caller passes its own dni, which also becomes the client's name, for example
            // "Cliente 40200300"; the tests look for that text on the board and in the
            // registration card.
            cCliente cliente = new cCliente(dni, "Cliente " + dni, "", "", "", "c" + dni + "@example.com", null, "", DateTime.Today, "");
            // State 1, origin 1 and no half board are the starting values that the label test and
            // the expiry test later compare against.
            cReserva reserva = new cReserva(cliente, Dia(desde), Dia(hasta), ctrlEstados.Traer(1), ctrlOrigenes.Traer(1), eComida.SinMedia, "", "", _usuario);
            // One complex stay covers the whole reservation with 2 pax, so Crear(…, 20, 23, a,
            // 300) books three nights on a for 300.
            reserva.Estadias().Add(new cEstadiaCompleja(reserva, ctrlLugares.Traer(lugar), Dia(desde), Dia(hasta), importe, 2, false));
            // After this call reserva.ID() holds the stored id that the tests query by and that
            // Recargar evicts.
            new ctrlProcesosReserva().CrearReserva(reserva, null, cliente);
            return reserva;
        }

        // As after a restart: the reservation and its stays read again from the database.
        private static cReserva Recargar(cReserva reserva)
        {
            // Removing the reservation and each stay from the controllers' static caches makes
            // Traer read them from the database, so the result shows what was stored, not what the
            // open window changed in memory.
            ctrlReservas._reservas.Remove(reserva.ID());
            foreach (cEstadia estadia in reserva.Estadias()) ctrlOcupaciones._ocupaciones.Remove(estadia.ID());
            return ctrlReservas.Traer(reserva.ID());
        }

        private static object Valor(string sql, params object[] p) { return cBaseDatos.Valor(sql, p); }

        // The main window as Program.Main opens it (without the splash); the test runs once the
        // board is drawn, with the user logged in.
        private static void ConTablero(Action<Frm_index> prueba)
        {
            // The connection settings name Entorno.Base, so the window's configuration points at
            // the same database that Valor and the inserts use.
            Frm_index principal = new Frm_index(new ctrlConfiguracion(new cConeccionBD { Modo = "Local", Descripcion = "127.0.0.1", Usuario = "hotel", BaseDeDatos = Entorno.Base }),
                new ctrlUnidades(), new ctrlReservas(), new ctrlCajas(), new ctrlOcupaciones());
            // Until the test body ends, FormClosing cancels every close of the main window, so
            // code under test cannot end the message loop early.
            bool cerrar = false;
            // An exception thrown inside Shown is kept here instead of escaping the message loop.
            Exception error = null;
            principal.FormClosing += (s, e) => e.Cancel = !cerrar;
            principal.Shown += (s, e) =>
            {
                // Forced on, whatever state the board leaves it in, so the wizard tests can click
                // it.
                C<Button>(principal, "btn_nuevaReserva").Enabled = true;
                try { prueba(principal); }
                catch (Exception ex) { error = ex; }
                // Closes every other form (wizard steps, reservation windows, reports) before the
                // main window, so none survives into the next test; ToList copies the list first
                // because closing changes OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != principal).ToList()) f.Close();
                cerrar = true;
                // cerrar is set before the close is posted, so FormClosing lets it through once
                // Shown has returned, and Application.Run then returns.
                principal.BeginInvoke(new Action(principal.Close));
            };
            Application.Run(principal);
            // Rethrows on the test thread with the original stack trace, so xUnit reports the line
            // of the test that failed.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        // Lets pending events (Shown) run.
        private static void Eventos() { for (int i = 0; i < 5; i++) Application.DoEvents(); }

        /// <summary>
        /// Searches the whole subtree and takes the first match: a name that is not found throws
        /// IndexOutOfRangeException, and a control of another type throws InvalidCastException.
        /// </summary>
        private static T C<T>(Control raiz, string nombre) where T : Control { return (T)raiz.Controls.Find(nombre, true)[0]; }

        // Fills controls in order: name, value, name, value...
        private static void Poner(Control raiz, params object[] pares)
        {
            // Steps two at a time, so an odd count throws on pares[i + 1]; controls are set in the
            // order given, and each change fires its own events before the next.
            for (int i = 0; i < pares.Length; i += 2)
            {
                Control c = raiz.Controls.Find((string)pares[i], true)[0];
                object valor = pares[i + 1];
                // Each value is cast to what its control takes: a DateTime for pickers, any number
                // for NumericUpDown, and a string Text for the rest. For a combo an int is read as
                // a place id through ctrlLugares.Traer, and any other object, such as a cArticulo,
                // is selected as it is.
                if (c is DateTimePicker) ((DateTimePicker)c).Value = (DateTime)valor;
                else if (c is NumericUpDown) ((NumericUpDown)c).Value = Convert.ToDecimal(valor);
                else if (c is ComboBox) ((ComboBox)c).SelectedItem = valor is int ? ctrlLugares.Traer((int)valor) : valor;
                else c.Text = (string)valor;
            }
        }

        private static T Campo<T>(object objeto, string nombre)
        {
            // Walks up the base types, because GetField with these flags finds no private field
            // declared on a base class; the loop has no exit of its own, so an unknown name ends
            // in a NullReferenceException once t passes object.
            for (Type t = objeto.GetType(); ; t = t.BaseType)
                if (t.GetField(nombre, Privado) != null) return (T)t.GetField(nombre, Privado).GetValue(objeto);
        }

        /// <summary>
        /// Runs the button's Click handler synchronously, including any modal dialog it opens,
        /// before the test goes on.
        /// </summary>
        private static void Clic(Control raiz, string boton) { C<Button>(raiz, boton).PerformClick(); }

        /// <summary>
        /// OpenForms keeps forms in opening order, so Last gives the newest of the type; it throws
        /// if none is open.
        /// </summary>
        private static T Abierto<T>() where T : Form { return Application.OpenForms.OfType<T>().Last(); }

        private static frm_reserva Ventana(cReserva reserva)
        {
            // Opens the window the way the program does, lets its pending events run, then takes
            // the instance from the active ctrlFormsReservas registry.
            frm_reserva.AbrirFormulario(reserva);
            Eventos();
            return (frm_reserva)ctrlFormsReservas.Activa().BuscarForm(reserva);
        }

        // Stays, extras, sales, paid and owed as the window shows them.
        private static string[] Totales(frm_reserva ventana) { return C<Label>(ventana, "lbl_totalEstadias").Text.Split('\n'); }

        /// <summary>
        /// Single throws unless exactly one panel on the board shows o, so it also checks that a
        /// stay is drawn once.
        /// </summary>
        private static PanelOcupacion Barra(Frm_index principal, cOcupacion o) { return Entorno.Buscar<PanelOcupacion>(principal).Single(p => p.Ocupacion == o); }

        private static void Fila(DataGridView grilla, Func<object, bool> cual)
        {
            // The grid's current row is the one the window's menu handlers act on; cual sees each
            // row's bound object, so tests match by reference or by a DataRowView column.
            grilla.CurrentCell = grilla.Rows.Cast<DataGridViewRow>().First(r => cual(r.DataBoundItem)).Cells[0];
        }

        /// <summary>
        /// For selection dialogs inside a responder: picks the matching row in the form's first
        /// grid and saves.
        /// </summary>
        private static bool Elegir(Form f, Func<object, bool> cual) { Fila(Entorno.Buscar<DataGridView>(f)[0], cual); return Si(f); }

        /// <summary>
        /// Always returns true, so a responder can chain it after a type check with &amp;&amp; and
        /// report the dialog as handled.
        /// </summary>
        private static bool Si(Form f) { Clic(f, "btn_guardar"); return true; }

        /// <summary>
        /// Fills one text box and saves, for example a new client name in frm_modCliente.
        /// </summary>
        private static bool Texto(Form f, string caja, string texto) { Poner(f, caja, texto); return Si(f); }

        // Right click on the control (Mono sets SourceControl first), then the item.
        private static void Menu(Form ventana, string menu, Control fuente, string item)
        {
            // A grid is also made the form's active control before its menu opens.
            if (fuente is DataGridView) ventana.ActiveControl = fuente;
            // The strip is a component field of the form, not a child control, so it is read by
            // name through Campo.
            ContextMenuStrip cms = Campo<ContextMenuStrip>(ventana, menu);
            // SourceControl has no public setter, so the non-public SetSourceControl is invoked
            // before Show, and the item's handler then sees the label, grid or panel it was opened
            // on.
            typeof(ContextMenuStrip).GetMethod("SetSourceControl", Privado).Invoke(cms, new object[] { fuente });
            cms.Show(fuente, Point.Empty);
            Item(ventana, item);
        }

        /// <summary>
        /// Menu items are not in the Controls tree, so they are fetched as fields of the form
        /// before PerformClick.
        /// </summary>
        private static void Item(Form ventana, string item) { Campo<ToolStripMenuItem>(ventana, item).PerformClick(); }

        /// <summary>
        /// Calls a handler directly with EventArgs.Empty when there is no simple control to click;
        /// sender carries whatever the handler reads from it, such as a menu item whose Tag holds a
        /// state or a place type.
        /// </summary>
        private static void Invocar(Form f, string manejador, object sender) { f.GetType().GetMethod(manejador, Privado).Invoke(f, new object[] { sender, EventArgs.Empty }); }

        /// <summary>
        /// Fills the stay or extra dialog in order (place, pax, amount) and saves; a pax of 0
        /// leaves the field untouched, as the extra in the stays test does.
        /// </summary>
        private static bool Incluir(Form f, int lugar, string importe, int pax)
        {
            Poner(f, "cb_lugares", lugar);
            if (pax > 0) Poner(f, "nud_pax", pax);
            return Texto(f, "txt_importe", importe);
        }

        // Saves after the answering tick, so that an error message (another modal) is answered
        // too; a refused dialog is closed.
        private static bool Operacion(Form f, string importe)
        {
            // The Tag marks a form already answered, so a second call for the same form returns at
            // once, and its amount is filled and its save posted only once.
            if (f.Tag as string == "contestado") return true;
            f.Tag = "contestado";
            Poner(f, "txt_importe", importe);
            // Posting the save lets the responder return first; if the click leaves the form
            // visible, as an empty payment amount does in the payments test, closing it ends the
            // dialog so the calling menu handler goes on.
            f.BeginInvoke(new Action(() =>
            {
                Clic(f, "btn_guardar");
                if (f.Visible) f.Close();
            }));
            return true;
        }

        // One value of a report with Dato and Valor columns.
        private static string Dato(Form reporte, string dato)
        {
            // Takes the first row whose first cell equals dato exactly and returns its second cell
            // as text: after a payment of 400 on 1000, Dato(recibo, "Saldo") gives "600,00".
            return Entorno.Buscar<DataGridView>(reporte)[0].Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == dato).Cells[1].Value.ToString();
        }
        #endregion

        /// <summary>
        /// Amounts are typed with a comma decimal: 300 and "450,50" make the 750.5 stored across
        /// the two stays.
        /// </summary>
        [Fact]
        public void NuevaReservaConDosUnidadesYSeniaQuedaEnLaBaseLaGrillaYSuVentana()
        {
            int a = Lugar("Paso 101"), b = Lugar("Paso 102");
            // The first state's legend makes the confirmation mail; removed after the test.
            int leyenda = Entorno.Insertar("INSERT INTO Leyendas (titulo, descripcion, idEstado, idFormaDePago, predefinido) VALUES ('Confirmación Paso', 'Gracias #DatosReserva', 1, 1, 1)");
            // Mail capture starts before the wizard runs, so Correo.Cuerpos can return the
            // confirmation after the board closes.
            Correo.Iniciar();
            int id = 0;
            // The finally removes the legend even when an assertion fails, so later tests do not
            // find a predefined legend for the first state.
            try
            {
                using (Dialogos dialogos = new Dialogos())
                    ConTablero(principal =>
                    {
                        Clic(principal, "btn_nuevaReserva");
                        frm_paso1reserva paso1 = Abierto<frm_paso1reserva>();
                        Poner(paso1, "txt_dni", "40100200", "txt_nombre", "Ana Paso", "txt_mail", "ana.paso@example.com", "dtp_hasta", Dia(13), "dtp_desde", Dia(10));
                        Poner(paso1, "cb_lugares", a, "txt_importe", "300");
                        Clic(paso1, "btn_agregarUnidad");
                        Poner(paso1, "cb_lugares", b, "nud_pax", 3, "txt_importe", "450,50");
                        Clic(paso1, "btn_agregarUnidad");
                        Clic(paso1, "btn_guardar");
                        frm_paso3operacion paso3 = Abierto<frm_paso3operacion>();
                        // Lets the pending events of the operation step run before its amount is
                        // filled.
                        Eventos();
                        Poner(paso3, "txt_importe", "200");
                        Clic(paso3, "btn_guardar");

                        // Only dialogs whose text starts with "Periodo" are allowed; any other
                        // text means a step refused something.
                        Assert.Empty(dialogos.Vistos.Where(d => !d.StartsWith("Periodo")));
                        id = Convert.ToInt32(Valor("SELECT id FROM Reservas WHERE dniCliente = 40100200"));
                        Assert.Equal("Ana Paso", Valor("SELECT nombre FROM Clientes WHERE dni = 40100200"));
                        // Both stays span exactly Dia(10) to Dia(13), and their amounts add to 300
                        // + 450.50 = 750.5.
                        Assert.Equal(750.5m, Valor("SELECT SUM(importe) FROM Ocupaciones WHERE idReserva = @p0 AND desde = @p1 AND hasta = @p2", id, Dia(10), Dia(13)));
                        // The 200 is stored as a deposit that is still pending, reached through
                        // one of the reservation's stays.
                        Assert.Equal(200m, Valor("SELECT o.importe FROM Operaciones o JOIN Ocupaciones c ON c.id = o.idOcupacion WHERE c.idReserva = @p0 AND o.senia AND o.pendiente", id));
                        cReserva reserva = new ctrlReservas().DevolverReservaPorID(id);
                        // Each stay has exactly one panel on the board, and the places drawn are a
                        // and b.
                        Assert.Equal(new[] { a, b }, reserva.Estadias().Select(e => Barra(principal, e).Ocupacion.Lugar.ID()).OrderBy(x => x));
                        frm_reserva ventana = Ventana(reserva);
                        // The five lines are stays, extras, sales, paid and owed; the pending 200
                        // deposit is not counted as paid, so owed equals the 750,50 of stays.
                        Assert.Equal(new[] { "750,50", "0", "0", "0", "750,50" }, Totales(ventana));
                    });
            }
            finally
            {
                // Runs after ConTablero has returned, so the legend is removed only once the board
                // has closed.
                cBaseDatos.Ejecutar("DELETE FROM Leyendas WHERE id = @p0", leyenda);
            }
            // From the logged user's account, with the reservation's data.
            Assert.Contains("Ana Paso", Assert.Single(Correo.Cuerpos("Confirmación Paso - Reserva " + id)));
        }

        /// <summary>
        /// Covers the wizard's refusals, the search for an existing client and a deposit that fails
        /// after the booking is stored.
        /// </summary>
        [Fact]
        public void NuevaReservaRechazaRangoSinNochesEImporteVacioYUsaElClienteExistente()
        {
            int ocupada = Lugar("Regla 1001"), libre = Lugar("Regla 1002");
            // ocupada is booked from Dia(5) to Dia(8), so a range starting at Dia(6) overlaps it.
            Crear(40201100, 5, 8, ocupada, 100);
            // The name search opens a selection dialog, answered here with the client that Crear
            // stored.
            Func<Form, bool> responder = f => f is frm_seleccion && Elegir(f, o => ((cCliente)o).DNI == 40201100);
            using (Dialogos dialogos = new Dialogos(f => responder(f)))
                ConTablero(principal =>
                {
                    Clic(principal, "btn_nuevaReserva");
                    frm_paso1reserva paso1 = Abierto<frm_paso1reserva>();
                    // desde equals hasta, so the range has no nights, but the place list is
                    // already filtered by it.
                    Poner(paso1, "dtp_desde", Dia(6), "dtp_hasta", Dia(6));
                    // The overlapping booked place is not offered.
                    Assert.DoesNotContain(ctrlLugares.Traer(ocupada), C<ComboBox>(paso1, "cb_lugares").Items.Cast<cLugar>());
                    // Adding with zero nights is refused with the "ninguna noche" message.
                    Poner(paso1, "cb_lugares", libre, "txt_importe", "100");
                    Clic(paso1, "btn_agregarUnidad");
                    // One night now, but an empty amount, refused with "Ingrese el importe".
                    Poner(paso1, "dtp_hasta", Dia(7), "cb_lugares", libre, "txt_importe", "");
                    Clic(paso1, "btn_agregarUnidad");
                    Assert.Contains(dialogos.Vistos, d => d.Contains("ninguna noche"));
                    Assert.Contains(dialogos.Vistos, d => d.Contains("Ingrese el importe"));

                    // One night at 100 is accepted.
                    Poner(paso1, "txt_importe", "100");
                    Clic(paso1, "btn_agregarUnidad");
                    Poner(paso1, "txt_nombre", "Cliente 40201100");
                    // The search finds the stored client by name and copies its DNI into the
                    // wizard.
                    Clic(paso1, "btn_buscar");
                    Assert.Equal("40201100", C<TextBox>(paso1, "txt_dni").Text);
                    Clic(paso1, "btn_guardar");
                    frm_paso3operacion paso3 = Abierto<frm_paso3operacion>();
                    // An empty deposit is refused by the operation step with an error message.
                    Poner(paso3, "txt_importe", "");
                    int vistos = dialogos.Vistos.Count;
                    Clic(paso3, "btn_guardar");
                    Assert.Contains(dialogos.Vistos.Skip(vistos), d => d.StartsWith("Mensaje de error o aviso"));
                    // The booking is nonetheless already stored once, before the deposit was
                    // checked.
                    Assert.Equal(1L, Valor("SELECT COUNT(*) FROM Reservas WHERE dniCliente = 40201100"));

                    // The register closed meanwhile on another workstation: the deposit fails
                    // after the booking is stored, and saving again does not store it twice.
                    cCaja caja = (cCaja)C<ComboBox>(paso3, "cb_cajas").SelectedItem;
                    // The register is closed only in the cached object and reopened right after
                    // the click, so later saves see it open.
                    caja.Cerrada = true;
                    Poner(paso3, "txt_importe", "50");
                    Clic(paso3, "btn_guardar");
                    caja.Cerrada = false;
                    Assert.Contains(dialogos.Vistos, d => d.Contains("está cerrada"));
                    // The failed deposit left a second stored booking for the client.
                    Assert.Equal(2L, Valor("SELECT COUNT(*) FROM Reservas WHERE dniCliente = 40201100"));
                    // From here the "Seña" question is answered yes, and an amount of 0 finishes
                    // the step.
                    responder = f => f.Text == "Seña" && Si(f);
                    Poner(paso3, "txt_importe", "0");
                    Clic(paso3, "btn_guardar");
                    Assert.Equal(2L, Valor("SELECT COUNT(*) FROM Reservas WHERE dniCliente = 40201100"));
                    // No operation was stored on place libre: not the refused empty deposit, not
                    // the one at the closed register and not the zero one.
                    Assert.Equal(0L, Valor("SELECT COUNT(*) FROM Operaciones o JOIN Ocupaciones c ON c.id = o.idOcupacion WHERE c.idLugar = @p0", libre));
                });
        }

        /// <summary>
        /// Adds, modifies and deletes stays and extras from the reservation window, checking
        /// totals, the board and the database after each step.
        /// </summary>
        [Fact]
        public void VentanaAgregaModificaYEliminaEstadiasYAdicionales()
        {
            int a = Lugar("Estadia 201"), b = Lugar("Estadia 202"), cochera = Lugar("Cochera 201", 3);
            // Three nights on a for 300.
            cReserva reserva = Crear(40200300, 20, 23, a, 300);
            // Every dialog is declined until a step sets its own answer.
            Func<Form, bool> responder = f => false;
            using (new Dialogos(f => responder(f)))
                ConTablero(principal =>
                {
                    frm_reserva ventana = Ventana(reserva);
                    DataGridView estadias = C<DataGridView>(ventana, "dgrid_estadias"), adicionales = C<DataGridView>(ventana, "dgrid_adicionales");
                    // The new unit b for 600 makes the stays total 300 + 600 = 900.
                    responder = f => f is frm_incluirEstadiaCompleja && Incluir(f, b, "600", 3);
                    Item(ventana, "cmsUnidad");
                    cEstadiaCompleja nueva = reserva.EstadiasComplejas().Single(e => e.Lugar.ID() == b);
                    Assert.Equal(2, estadias.Rows.Count);
                    Assert.Equal("900", Totales(ventana)[0]);
                    // The board draws a panel for the new stay, labelled with the client's name.
                    Assert.Equal("Cliente 40200300", Barra(principal, nueva).Controls[0].Text);

                    // The right click makes its row the one the menu acts on.
                    Fila(estadias, o => o != nueva);
                    // The current row is first put on the other stay, so only the handler can move
                    // it to nueva; the event arguments carry the right button and nueva's row
                    // index.
                    ventana.GetType().GetMethod("dgrid_estadias_CellMouseClick", Privado).Invoke(ventana, new object[] { estadias,
                        new DataGridViewCellMouseEventArgs(0, estadias.Rows.Cast<DataGridViewRow>().Single(r => r.DataBoundItem == nueva).Index, 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0)) });
                    responder = f => f is frm_incluirEstadiaCompleja && Incluir(f, b, "500", 4);
                    Menu(ventana, "cms_opciones", estadias, "cmsModificar");
                    // Modify changes the same stay object: amount 500 and pax 4, so the stays
                    // total 800.
                    Assert.Equal(new object[] { 500m, 4 }, new object[] { nueva.Importe, nueva.Pax });

                    responder = f => f is frm_incluirAdicional && Incluir(f, cochera, "90", 0);
                    // The handler gets as sender a menu item holding the place type in its Tag.
                    Invocar(ventana, "cmsAdicionales_Click", new ToolStripMenuItem { Tag = ctrlTiposLugares.Traer(3) });
                    // Stays 800 plus the extra 90, so owed is 890.
                    Assert.Equal(new[] { "800", "90", "0", "0", "890" }, Totales(ventana));
                    Fila(adicionales, o => true);
                    // Deleting asks "Eliminar estadia", answered yes, and only the extra goes.
                    responder = f => f.Text == "Eliminar estadia" && Si(f);
                    Menu(ventana, "cms_opciones", adicionales, "cmsEliminar");
                    Assert.Equal(new[] { "800", "0", "0", "0", "800" }, Totales(ventana));
                    // The modified pax reached the database.
                    Assert.Equal(4, Valor("SELECT pax FROM Ocupaciones WHERE id = @p0", nueva.ID()));

                    // The last row of the stays goes and the window goes on.
                    Fila(estadias, o => o == nueva);
                    // The responder still answers "Eliminar estadia", now for nueva.
                    Menu(ventana, "cms_opciones", estadias, "cmsEliminar");
                    Assert.Equal(new[] { "300", "0", "0", "0", "300" }, Totales(ventana));
                    // After a reload only the stay on a remains.
                    Assert.Equal(new[] { a }, Recargar(reserva).Estadias().Select(e => e.Lugar.ID()));
                });
        }

        /// <summary>
        /// Changes the window's dates, prorating the stay and widening its board panel, then
        /// refuses a range with no nights without touching stored values.
        /// </summary>
        [Fact]
        public void VentanaCambiaLasFechasProrrateandoYRechazaUnRangoSinNoches()
        {
            // Three nights from Dia(3) to Dia(6) for 300.
            cReserva reserva = Crear(40200400, 3, 6, Lugar("Fechas 301"), 300);
            // An extra of no night keeps its amount; deleted at the end.
            Entorno.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja) VALUES (@p0, @p1, @p1, @p2, 40, 0)", Lugar("Cochera 301", 3), Dia(3), reserva.ID());
            // Reloaded so the extra inserted straight into the database is part of the
            // reservation.
            reserva = Recargar(reserva);
            using (Dialogos dialogos = new Dialogos(f => (f.Text == "Actualizar el importe" || f.Text == "Eliminar estadia") && Si(f)))
                ConTablero(principal =>
                {
                    frm_reserva ventana = Ventana(reserva);
                    cEstadia estadia = reserva.EstadiasComplejas()[0];
                    // Panel width before the change, as the base for the width check.
                    int ancho = Barra(principal, estadia).Width;
                    // Moving hasta to Dia(9) doubles the nights from 3 to 6, so the prorated
                    // amount is 300 × 6 / 3 = 600 and the panel is about twice as wide, within 2
                    // pixels.
                    Poner(ventana, "dtp_hasta", Dia(9));
                    Clic(ventana, "btn_guardarFechas");
                    Assert.Equal(new object[] { 600m, Dia(9) }, new object[] { estadia.Importe, estadia.Hasta });
                    Assert.InRange(Barra(principal, estadia).Width, 2 * ancho - 2, 2 * ancho + 2);
                    Assert.Equal(600m, C<DataGridView>(ventana, "dgrid_estadias").Rows[0].Cells["Importe"].Value);
                    // The extra keeps its 40 because it spans no night; it shows with two
                    // decimals, while the stays total does not.
                    Assert.Equal(new[] { "600", "40,00" }, Totales(ventana).Take(2));

                    // hasta equal to desde: refused with a message asking for a later date.
                    Poner(ventana, "dtp_hasta", Dia(3));
                    Clic(ventana, "btn_guardarFechas");
                    Assert.Contains(dialogos.Vistos, d => d.StartsWith("Mensaje de error o aviso") && d.Contains("posterior"));
                    Assert.Equal(600m, estadia.Importe);
                    cReserva fresca = Recargar(reserva);
                    // The stored dates and amount are still those of the accepted change.
                    Assert.Equal(new object[] { Dia(3), Dia(9), 600m }, new object[] { fresca.Desde, fresca.Hasta, fresca.EstadiasComplejas()[0].Importe });
                    // The inserted extra is deleted through the window, answering "Eliminar
                    // estadia", so it leaves no row behind.
                    Fila(C<DataGridView>(ventana, "dgrid_adicionales"), o => true);
                    Menu(ventana, "cms_opciones", C<DataGridView>(ventana, "dgrid_adicionales"), "cmsEliminar");
                });
        }

        /// <summary>
        /// Payments, verification, reprinting and deposits from the window's payments menu.
        /// </summary>
        [Fact]
        public void VentanaCobraVerificaReimprimeYManejaSenias()
        {
            // Two nights for 1000.
            cReserva reserva = Crear(40200500, 40, 42, Lugar("Pagos 401"), 1000);
            Func<Form, bool> responder = f => false;
            // Selection dialogs that follow a deposit are answered "Ninguno".
            Func<Form, bool> ninguno = f => f is frm_seleccion && Elegir(f, o => o.ToString() == "Ninguno");
            using (Dialogos dialogos = new Dialogos(f => responder(f)))
                ConTablero(principal =>
                {
                    frm_reserva ventana = Ventana(reserva);
                    DataGridView pagos = C<DataGridView>(ventana, "dgrid_pagos");
                    // An empty amount brings a message and stores no payment.
                    responder = f => f is frm_opePago && Operacion(f, "");
                    Item(ventana, "tsm_nuevoPago");
                    Assert.Contains(dialogos.Vistos, v => v.Contains("Ingrese el importe del pago"));
                    Assert.Empty(reserva.Pagos());

                    // 400 paid on 1000 leaves 600, shown in the receipt and in the owed line.
                    responder = f => f is frm_opePago && Operacion(f, "400");
                    Item(ventana, "tsm_nuevoPago");
                    REPORTES.PagoFrm recibo = Abierto<REPORTES.PagoFrm>();
                    Assert.Equal(new[] { "400,00", "600,00" }, new[] { Dato(recibo, "Importe"), Dato(recibo, "Saldo") });
                    Assert.Equal("600", Totales(ventana)[4]);
                    cPago pago = Assert.IsType<cPago>(Assert.Single(reserva.Pagos()));
                    Fila(pagos, o => o == pago);
                    responder = f => f is frm_confirmacion && Si(f);
                    // Verifying the selected payment, confirmed, sets its vista column.
                    Item(ventana, "tsm_verificar");
                    Assert.Equal(true, Valor("SELECT vista FROM Operaciones WHERE id = @p0", pago.ID()));
                    Item(ventana, "tsm_comprobantePago");
                    // Reprinting opens a second receipt beside the first.
                    Assert.Equal(2, Application.OpenForms.OfType<REPORTES.PagoFrm>().Count());

                    // A deposit dialog that saved nothing: nothing follows it.
                    responder = f => f is frm_opeSenia ? Operacion(f, "") : ninguno(f);
                    // A deposit dialog that saved nothing is not followed by a selection dialog.
                    Item(ventana, "tsm_nuevaSenia");
                    Assert.DoesNotContain(dialogos.Vistos, v => v.StartsWith("Selección"));
                    responder = f => f is frm_opeSenia ? Operacion(f, "150") : ninguno(f);
                    Item(ventana, "tsm_nuevaSenia");
                    cSenia senia = reserva.Pagos().OfType<cSenia>().Single();
                    Fila(pagos, o => o == senia);
                    responder = f => f is frm_opeSenia || f.Text == "Confirmación" ? Si(f) : ninguno(f);
                    // Confirming the 150 deposit makes it paid: 550 = 400 + 150 paid, and 1000 −
                    // 550 = 450 owed.
                    Item(ventana, "tsm_confirmarSenia");
                    Assert.Equal(false, Valor("SELECT pendiente FROM Operaciones WHERE id = @p0", senia.ID()));
                    Assert.Equal(new[] { "1000", "0", "0", "550", "450" }, Totales(ventana));

                    // A second deposit of 80 stays pending, so Single with Pendiente picks it out
                    // from the confirmed one.
                    responder = f => f is frm_opeSenia ? Operacion(f, "80") : ninguno(f);
                    Item(ventana, "tsm_nuevaSenia");
                    cSenia otra = reserva.Pagos().OfType<cSenia>().Single(s => s.Pendiente);
                    Fila(pagos, o => o == otra);
                    responder = f => f is frm_opeSenia && Operacion(f, "120");
                    // The modify dialog changes the pending deposit to 120.
                    Item(ventana, "tsm_modificarSenia");
                    Assert.Equal(120m, Valor("SELECT importe FROM Operaciones WHERE id = @p0 AND pendiente", otra.ID()));
                    responder = f => f is frm_confirmacion && Si(f);
                    // Deleting it removes its row.
                    Item(ventana, "tsm_eliminarSenia");
                    Assert.Equal(0L, Valor("SELECT COUNT(*) FROM Operaciones WHERE id = @p0", otra.ID()));
                    // It was the last row: no error follows.
                    Assert.DoesNotContain(dialogos.Vistos, v => v.StartsWith("Mensaje:"));
                    // The reload counts only the 400 payment and the confirmed 150.
                    Assert.Equal(550m, Recargar(reserva).TotalPagos());
                });
        }

        /// <summary>
        /// Sales, the account statement, and closing and reopening a reservation from its window.
        /// </summary>
        [Fact]
        public void VentanaVendeMuestraElEstadoDeCuentaYCierraYReabre()
        {
            // Price 25, so two units are 50.
            int agua = Entorno.Insertar("INSERT INTO Articulos (descripcion, precio) VALUES ('Agua reserva', 25)");
            // Past dates: two nights ending yesterday, for 200.
            cReserva reserva = Crear(40200600, -3, -1, Lugar("Ventas 501"), 200);
            // Answers the sales dialog by adding two waters, saving and closing the dialog itself,
            // so btn_ventas returns.
            Func<Form, bool> responder = f =>
            {
                if (!(f is frm_abmVentas)) return false;
                Clic(f, "btn_agregar");
                Poner(f, "cb_articulos", ctrlArticulos.Traer(agua), "nud_cantidad", 2);
                Si(f);
                f.Close();
                return true;
            };
            using (new Dialogos(f => responder(f)))
                ConTablero(principal =>
                {
                    frm_reserva ventana = Ventana(reserva);
                    Clic(ventana, "btn_ventas");
                    // 2 × 25 = 50, recorded against the reservation's stay.
                    Assert.Equal(50m, Valor("SELECT importe FROM Ventas WHERE idOcupacion = @p0 AND cantidad = 2", reserva.Estadias()[0].ID()));
                    Clic(ventana, "btn_estadoCuenta");
                    DataGridView resumen = Entorno.Buscar<DataGridView>(Abierto<REPORTES.ResumenDeCuentaFrm>())[0];
                    // Charges 200 for the stay and 50 for the sale, leaving a balance of 250 on
                    // the second row.
                    Assert.Equal(new object[] { 200m, 50m }, resumen.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Cargo"].Value));
                    Assert.Equal(250m, resumen.Rows[1].Cells["Saldo"].Value);

                    // Paying the 250 before closing leaves nothing owed.
                    responder = f => f is frm_opePago && Operacion(f, "250");
                    Item(ventana, "tsm_nuevoPago");
                    responder = f => f.Text == "Confirmación" && Si(f);
                    // Closing, once confirmed, disposes the window.
                    Clic(ventana, "btn_cerrarReserva");
                    Assert.True(ventana.IsDisposed);
                    Assert.Equal(true, Valor("SELECT cerrada FROM Reservas WHERE id = @p0", reserva.ID()));
                    ventana = Ventana(reserva);
                    // A closed reservation opens with sales and date changes disabled.
                    Assert.False(C<Button>(ventana, "btn_ventas").Enabled || C<Button>(ventana, "btn_guardarFechas").Enabled);
                    // The same button reopens it, as the reload shows.
                    Clic(ventana, "btn_cerrarReserva");
                    Assert.False(Recargar(reserva).Cerrada());
                });
        }

        /// <summary>
        /// Changes client, texts, regime, origin and state from the labels' context menu, checking
        /// the board and a reload.
        /// </summary>
        [Fact]
        public void VentanaCambiaClienteTextosRegimenOrigenYEstadoDesdeSusEtiquetas()
        {
            cReserva reserva = Crear(40200700, 4, 6, Lugar("Datos 601"), 100);
            Func<Form, bool> responder = f => false;
            using (new Dialogos(f => responder(f)))
                ConTablero(principal =>
                {
                    frm_reserva ventana = Ventana(reserva);
                    PanelOcupacion barra = Barra(principal, reserva.Estadias()[0]);
                    // Each label is the strip's source control, so the same item edits the field
                    // of whichever label it was opened on.
                    Action<string, string> menu = (etiqueta, item) => Menu(ventana, "cms_modReserva", C<Label>(ventana, etiqueta), item);
                    responder = f => f is frm_modCliente && Texto(f, "txt_nombre", "Cliente Editado");
                    // Editing the client updates the database and the board panel's caption.
                    menu("lbl_cliente", "tsm_modReserva");
                    Assert.Equal("Cliente Editado", Valor("SELECT nombre FROM Clientes WHERE dni = 40200700"));
                    Assert.Equal("Cliente Editado", barra.Controls[0].Text);

                    responder = f => f is frm_modTexto && Texto(f, "txt_texto", "Llega tarde");
                    menu("lbl_comentario", "tsm_modReserva");
                    responder = f => f is frm_modTexto && Texto(f, "txt_texto", "Pidió planta baja");
                    menu("lbl_observacion", "tsm_modReserva");
                    // Runs with the responder left for text dialogs; the regime ends as
                    // ConAlmuerzo, checked on the label and after the reload.
                    menu("lbl_mediaPension", "tsm_modReserva");
                    Assert.Equal("Media pensión con almuerzo", C<Label>(ventana, "lbl_mediaPension").Text);
                    responder = f => f is frm_seleccion && Elegir(f, o => o.ToString() == "Teléfono");
                    menu("lbl_origen", "tsm_modReserva");
                    // The state's legend, if some test gave it one, offers the mail: "Ninguno" sends none.
                    responder = f => f is frm_seleccion && Elegir(f, o => o.ToString() == "Confirmada" || o.ToString() == "Ninguno");
                    menu("lbl_estado", "tsm_modReserva");
                    // The panel's colour follows the new state's colour.
                    Assert.Equal(reserva.Estado.Color.ToArgb(), barra.BackColor.ToArgb());

                    responder = f =>
                    {
                        // The client is swapped for a new DNI, 40200701, named "Otro Cliente".
                        if (f is frm_modCliente) Poner(f, "txt_dni", "40200701");
                        return f is frm_modCliente && Texto(f, "txt_nombre", "Otro Cliente");
                    };
                    menu("lbl_cliente", "tsm_cambiarCliente");
                    Assert.Equal("Otro Cliente", barra.Controls[0].Text);

                    // The reload checks that each change was stored.
                    cReserva fresca = Recargar(reserva);
                    Assert.Equal(new object[] { 40200701, "Llega tarde", "Pidió planta baja", eComida.ConAlmuerzo, "Teléfono", "Confirmada" },
                        new object[] { fresca.Cliente.DNI, fresca.Comentarios, fresca.Observaciones, fresca.Comida(), fresca.Origen.Descripcion, fresca.Estado.Nombre });
                });
        }

        /// <summary>
        /// A sale opened from the board's panel for a stay, and its effect on the reservation's
        /// totals.
        /// </summary>
        [Fact]
        public void VentaDesdeLaGrillaAbreUnaVentanaPorEstadiaYSumaEnLaReserva()
        {
            // Price 30, so three units are 90.
            int cafe = Entorno.Insertar("INSERT INTO Articulos (descripcion, precio) VALUES ('Café reserva', 30)");
            cReserva reserva = Crear(40200800, 1, 3, Lugar("Bar 701"), 100);
            using (new Dialogos())
                ConTablero(principal =>
                {
                    PanelOcupacion barra = Barra(principal, reserva.Estadias()[0]);
                    Menu(principal, "cms_opcionesOcupacion", barra, "cmsNuevaVenta");
                    frm_venta venta = Abierto<frm_venta>();
                    Clic(venta, "btn_agregar");
                    Poner(venta, "cb_articulos", ctrlArticulos.Traer(cafe), "nud_cantidad", 3);
                    Clic(venta, "btn_guardar");
                    // A second sale, the last row, is deleted.
                    Clic(venta, "btn_agregar");
                    // The second sale is saved with the form left as it is.
                    Clic(venta, "btn_guardar");
                    DataGridView ventas = Entorno.Buscar<DataGridView>(venta)[0];
                    // Row 1 is the second sale, the one to delete.
                    ventas.CurrentCell = ventas.Rows[1].Cells[0];
                    Clic(venta, "btn_eliminar");
                    // Only the 3 × 30 = 90 sale remains.
                    Assert.Equal(90m, ((cVenta)Assert.Single(ventas.Rows.Cast<DataGridViewRow>()).DataBoundItem).Importe);
                    // Opening the sale again for the same stay keeps the one frm_venta that is
                    // already open.
                    Menu(principal, "cms_opcionesOcupacion", barra, "cmsNuevaVenta");
                    Assert.Same(venta, Assert.Single(Application.OpenForms.OfType<frm_venta>()));
                    Assert.Equal(90m, Valor("SELECT importe FROM Ventas WHERE idOcupacion = @p0", reserva.Estadias()[0].ID()));
                    Assert.Equal("90,00", Totales(Ventana(reserva))[2]);
                    // Remaining is the 100 stay plus the 90 of sales, with nothing paid.
                    Assert.Equal(190m, Recargar(reserva).TotalRestante());
                });
        }

        /// <summary>
        /// The registration card opened from the stay's panel shows that stay's guest.
        /// </summary>
        [Fact]
        public void TarjetaDeRegistroMuestraAlHuespedDeLaEstadia()
        {
            cReserva reserva = Crear(40200850, 1, 4, Lugar("Tarjeta 751"), 100);
            using (new Dialogos())
                ConTablero(principal =>
                {
                    Menu(principal, "cms_opcionesOcupacion", Barra(principal, reserva.Estadias()[0]), "cmsTarjetaDeRegistro");
                    REPORTES.TarjetaRegistroFrm tarjeta = Abierto<REPORTES.TarjetaRegistroFrm>();
                    // The values come from Crear: place, client name and DNI, end date Dia(4), 2
                    // pax and no half board.
                    Assert.Equal(new[] { "Tarjeta 751", "Cliente 40200850", "40200850", Dia(4).ToShortDateString(), "2", "Sin media pensión" },
                        new[] { "Unidad", "Apellido y nombre", "DNI", "Egreso", "Pasajeros", "Régimen" }.Select(d => Dato(tarjeta, d)));
                });
        }

        /// <summary>
        /// Each reservation list opens the chosen reservation in its window, and the expired list
        /// holds only expired ones.
        /// </summary>
        [Fact]
        public void ListasDeReservasAbrenLaElegidaEnSuVentana()
        {
            cReserva abierta = Crear(40200900, 60, 62, Lugar("Lista 801"), 100), vencida = Crear(40200901, 63, 65, Lugar("Lista 802"), 100);
            // The second reservation is moved to the expired state.
            new ctrlReservas().ModificarEstado(vencida, cConfiguracion.EstadoVencido);
            // Lists bind either DataRowViews whose first column is the id or the reservation
            // objects themselves, and this matches both.
            Func<object, bool> esAbierta = o => o is DataRowView ? Convert.ToInt32(((DataRowView)o)[0]) == abierta.ID() : o == abierta;
            using (new Dialogos(f => f is frm_seleccion && Elegir(f, esAbierta)))
                ConTablero(principal =>
                {
                    // Calls a list handler, lets the reservation window open, then closes it; a
                    // list that opened nothing makes BuscarForm return nothing and Close fail.
                    Action<string, object> abrir = (manejador, item) =>
                    {
                        Invocar(principal, manejador, item);
                        Eventos();
                        ctrlFormsReservas.Activa().BuscarForm(abierta).Close();
                    };
                    // The open-reservations list is reached through the tsm_abiertas item as
                    // sender.
                    abrir("tsm_consultaEstadosClick", Campo<ToolStripMenuItem>(principal, "tsm_abiertas"));
                    abrir("tsm_consultaEstadosClick", new ToolStripMenuItem { Tag = abierta.Estado });
                    abrir("tsm_misReservas_Click", null);
                    abrir("tsm_reservasDeudas_Click", null);

                    // The expired state opens frm_consultaVencidas instead of a selection dialog.
                    Invocar(principal, "tsm_consultaEstadosClick", new ToolStripMenuItem { Tag = cConfiguracion.EstadoVencido });
                    frm_consultaVencidas vencidas = Abierto<frm_consultaVencidas>();
                    DataRowView[] filas = Entorno.Buscar<DataGridView>(vencidas)[0].Rows.Cast<DataGridViewRow>().Select(r => (DataRowView)r.DataBoundItem).ToArray();
                    // The reservation that is still open is not listed as expired.
                    Assert.DoesNotContain(filas, r => (int)r["Reserva"] == abierta.ID());
                    // Ver opens the expired reservation's own window.
                    vencidas.Ver(filas.Single(r => (int)r["Reserva"] == vencida.ID()));
                    Eventos();
                    Assert.NotNull(ctrlFormsReservas.Activa().BuscarForm(vencida));
                });
        }

        /// <summary>
        /// Opening the board moves reservations whose deposit is past due to the expired state.
        /// </summary>
        [Fact]
        public void AlIniciarPasanAVencidasLasReservasConSeniaVencida()
        {
            // The register control routine runs before the reservations are stored.
            new ctrlCajas().RutinaDeControl();
            cReserva atrasada = Crear(40201000, 70, 72, Lugar("Vence 901"), 100), alDia = Crear(40201001, 73, 75, Lugar("Vence 902"), 100);
            // Both deposits are 50 and dated Dia(-8); the only argument that differs is Dia(-1)
            // for atrasada against Dia(1) for alDia.
            foreach (cReserva reserva in new[] { atrasada, alDia })
                new ctrlProcesosReserva().CrearSenia(reserva, new cSenia(_usuario, ctrlFormasDePagos.Traer(1), ctrlConceptos.TraerSubconcepto(1), 50, "Reserva nro: X", Dia(-8),
                    true, false, null, true, reserva == atrasada ? Dia(-1) : Dia(1), null));
            using (new Dialogos())
                ConTablero(principal => { });
            // The cached object and the stored row both end in the expired state.
            Assert.Same(cConfiguracion.EstadoVencido, atrasada.Estado);
            Assert.Equal(cConfiguracion.EstadoVencido.ID(), Valor("SELECT idEstado FROM Reservas WHERE id = @p0", atrasada.ID()));
            // The reservation whose deposit is not yet due keeps state 1.
            Assert.Equal(1, Valor("SELECT idEstado FROM Reservas WHERE id = @p0", alDia.ID()));
        }
    }
}
