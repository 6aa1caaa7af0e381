/*
 * Exercises the main board window as the program builds it, with real controllers. Tablero starts
 * a message loop, runs each test body once the window is shown, and rethrows any failure after the
 * loop ends. The private fields and event handlers of Frm_index are reached by reflection, and
 * modal dialogs are answered through a Dialogos callback such as Si. Fixture rows go straight into
 * the database with dates counted from today, and static fields give each client a distinct dni
 * and keep the last reservation id. Several tests simulate another workstation by changing rows in
 * SQL and adding a Registros entry, then press F5 and check that the board, cached objects and
 * open windows follow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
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
    /// The main window's board: dates, views, search, menus, causes, capture and the changes of
    /// another workstation that F5 brings in (their rows, and their record from another machine).
    /// </summary>
    public class TableroPruebas
    {
        /// <summary>
        /// _nro gives each fixture client a distinct dni, 40000001, 40000002 and so on; _reserva
        /// holds the id of the reservation Reserva inserted last, so callers must read it before
        /// the next call.
        /// </summary>
        private static int _nro, _reserva;
        /// <summary>
        /// Created once and shared by every test in the class.
        /// </summary>
        private static cUsuario _admin;
        /// <summary>
        /// Offsets are in days from today, so Dia(-7) is a week ago and fixtures stay on screen
        /// whatever the run date.
        /// </summary>
        private static DateTime Dia(int d) => DateTime.Today.AddDays(d);

        public TableroPruebas()
        {
            Entorno.Preparar();
            // _admin is static, so the row is inserted only on the first construction; each test
            // logs it in again because some tests replace the logged user.
            if (_admin == null) _admin = ctrlUsuarios.Traer(Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Admin Tablero', 2, 'x', 1, 1)"));
            cConfiguracion.UsuarioLogueado = _admin;
        }

        #region Ayudantes
        // Runs the test on the main window as the program builds it; returns the dialogs seen.
        private static List<string> Tablero(Action<Frm_index> prueba, Func<Form, bool> responder = null)
        {
            // The responder, possibly null, decides which dialogs this test answers; all dialogs
            // seen are returned at the end.
            using (Dialogos dialogos = new Dialogos(responder))
            {
                Frm_index f = new Frm_index(new ctrlConfiguracion(), new ctrlUnidades(), new ctrlReservas(), new ctrlCajas(), new ctrlOcupaciones());
                bool cerrar = false;
                Exception error = null;
                // The trial check closes the window; the test keeps it open.
                f.FormClosing += (s, e) => e.Cancel = !cerrar;
                // The test body is posted with BeginInvoke from Shown, so it runs inside the
                // message loop after the window has finished showing.
                f.Shown += (s, e) => f.BeginInvoke(new Action(() =>
                {
                    // What the login enables for a user with every permission.
                    C<Panel>(f, "p_reservas").Enabled = C<Button>(f, "btn_nuevaCausa").Enabled = true;
                    // An exception thrown inside the loop would not reach xUnit, so it is caught
                    // here and the window still closes, letting Application.Run return.
                    try { prueba(f); }
                    catch (Exception ex) { error = ex; }
                    // Windows the test left open are closed first; ToList copies OpenForms because
                    // closing forms changes that collection.
                    foreach (Form otra in Application.OpenForms.Cast<Form>().Where(o => o != f).ToList()) otra.Close();
                    cerrar = true;
                    f.Close();
                }));
                Application.Run(f);
                // ExceptionDispatchInfo rethrows the original exception with its stack trace, so a
                // failed assertion shows where in the test body it happened.
                if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
                return dialogos.Vistos;
            }
        }

        /// <summary>
        /// Reads a private or public instance field by name; a misspelt name makes GetField return
        /// null and the call throw a NullReferenceException.
        /// </summary>
        private static T C<T>(object o, string campo) => (T)o.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        private static void Llamar(object o, string metodo, params object[] args) => o.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        /// <summary>
        /// Calls the form's KeyDown handler directly with the key, so no focus or real keyboard
        /// input is needed.
        /// </summary>
        private static void Tecla(Frm_index f, Keys tecla) => Llamar(f, "Frm_index_KeyDown", f, new KeyEventArgs(tecla));
        private static ToolStripMenuItem M(Frm_index f, string item) => C<ToolStripMenuItem>(f, item);
        /// <summary>
        /// Single throws when no item has that text, or when more than one does, so a missing
        /// option fails the test at once.
        /// </summary>
        private static void Elegir(ToolStripMenuItem menu, string texto) => menu.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == texto).PerformClick();
        /// <summary>
        /// Buttons match on Name or Text, because the file dialog's button is found by its caption
        /// "Save".
        /// </summary>
        private static void Click(Control c, string boton) => Entorno.Buscar<Button>(c).Single(b => b.Name == boton || b.Text == boton).PerformClick();

        private static void Menu(Frm_index f, string menu, Control fuente)
        {
            ContextMenuStrip cms = C<ContextMenuStrip>(f, menu);
            // A right click: Mono sets SourceControl only on a real one.
            typeof(ContextMenuStrip).GetMethod("SetSourceControl", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(cms, new object[] { fuente });
            // Shows the menu at offset (5, 5) of the control, so the menu's handlers see that
            // control as its source.
            cms.Show(fuente, 5, 5);
        }

        private static ToolStripMenuItem Submenu(Frm_index f, string submenu)
        {
            // Calling the item's MouseEnter handler lets it build its dropdown, as a hover would,
            // before the items are read.
            Llamar(f, submenu + "_MouseEnter", M(f, submenu), EventArgs.Empty);
            return M(f, submenu);
        }

        // Yes to every question; "Ninguno" as the mail's user.
        private static bool Si(Form d)
        {
            // A selection list without a "Ninguno" row is left unanswered by returning false.
            if (d is frm_seleccion)
            {
                DataGridView lista = Entorno.Buscar<DataGridView>(d)[0];
                DataGridViewRow ninguno = lista.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.DataBoundItem.ToString() == "Ninguno");
                if (ninguno == null) return false;
                lista.CurrentCell = ninguno.Cells[0];
            }
            else if (!(d is frm_confirmacion)) return false;
            // Both kinds of accepted dialog confirm through btn_guardar.
            Click(d, "btn_guardar");
            return true;
        }

        private static int Sql(string sql, params object[] valores) => Entorno.Insertar(sql, valores);
        private static int Unidad(string nombre, int armado = 1, int tipo = 1) => Sql("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES (@p0, @p2, 1, @p1)", nombre, armado, tipo);

        // The stay's reservation is left in _reserva.
        private static int Reserva(int lugar, int desde, int noches, int estado = 1, bool cerrada = false, string cliente = "Cliente")
        {
            // The pre-increment makes the first client's dni 40000001, and the reservation below
            // reuses that same number.
            Sql("INSERT INTO Clientes (dni, nombre) VALUES (@p0, @p1)", 40000000 + ++_nro, cliente);
            // The reservation runs from desde to desde + noches. For example, Reserva(lugar, 1, 3)
            // runs from tomorrow to four days from now, and one stay with the same dates is
            // created for it and returned.
            _reserva = Sql("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                "VALUES (@p0, @p1, 1, @p2, @p3, @p4, NOW(), '', '', 0, @p5)", 40000000 + _nro, estado, _admin.ID(), Dia(desde), Dia(desde + noches), cerrada);
            return Estadia(_reserva, lugar, desde, noches);
        }

        /// <summary>
        /// Each stay gets amount 300, two guests and compleja 1.
        /// </summary>
        private static int Estadia(int reserva, int lugar, int desde, int noches) =>
            Sql("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax) VALUES (@p0, @p1, @p2, @p3, 300, 1, 2)", lugar, Dia(desde), Dia(desde + noches), reserva);
        /// <summary>
        /// A cause has compleja 0, a description and no reservation.
        /// </summary>
        private static int Causa(int lugar, int desde, int noches, string texto) =>
            Sql("INSERT INTO Ocupaciones (idLugar, desde, hasta, compleja, descripcion) VALUES (@p0, @p1, @p2, 0, @p3)", lugar, Dia(desde), Dia(desde + noches), texto);
        /// <summary>
        /// An ocupacion of 0 is stored as NULL, giving an operation tied to no stay; senia and
        /// pendiente set the deposit and pending flags, and the due date is nine days ahead.
        /// </summary>
        private static int Operacion(cCaja caja, int ocupacion, bool senia = false, bool pendiente = false) =>
            Sql("INSERT INTO Operaciones (idCaja, idUsuario, idFormaDePago, idSubconcepto, importe, comentario, fecha, esIngreso, vista, idOcupacion, senia, pendiente, vencimiento) " +
                "VALUES (@p0, @p1, 1, 1, 100, '', NOW(), 1, 0, @p2, @p3, @p4, @p5)", caja.ID(), _admin.ID(), ocupacion == 0 ? null : (object)ocupacion, senia, pendiente, Dia(9));

        // The record another workstation saves with its change; flags A, M, E.
        private static void Registro(int ocupacion, int reserva, int operacion, int venta, int lugar, string flags) =>
            Sql("INSERT INTO Registros (ocupacion, reserva, operacion, venta, lugar, agregar, modificar, eliminar, fecha, equipo) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, NOW(3), 'otro puesto')",
                ocupacion, reserva, operacion, venta, lugar, flags.Contains('A'), flags.Contains('M'), flags.Contains('E'));

        /// <summary>
        /// SingleOrDefault gives null when the occupation is not on the board, which tests use to
        /// check that it was never loaded or has been removed.
        /// </summary>
        private static PanelOcupacion Barra(Frm_index f, int ocupacion) => Entorno.Buscar<PanelOcupacion>(f).SingleOrDefault(b => b.Ocupacion.ID() == ocupacion);
        /// <summary>
        /// A bar's parent is the row of its unit, so this returns the unit id the board shows the
        /// bar under.
        /// </summary>
        private static int Fila(Frm_index f, int ocupacion) => ((PanelLugar)Barra(f, ocupacion).Parent).oLugar.ID();
        /// <summary>
        /// Only visible rows, from top to bottom, count as what the board shows.
        /// </summary>
        private static List<PanelLugar> Filas(Frm_index f) => Entorno.Buscar<PanelLugar>(f).Where(p => p.Visible).OrderBy(p => p.Top).ToList();
        /// <summary>
        /// Works only for stays; a cause's bar fails the cast.
        /// </summary>
        private static cReserva DeLaBarra(Frm_index f, int ocupacion) => ((cEstadia)Barra(f, ocupacion).Ocupacion).Reserva();
        private static cReserva Cerrar()
        {
            // Closes the single open frm_reserva and returns its reservation, or returns null when
            // none is open; more than one open window throws.
            frm_reserva ventana = Application.OpenForms.OfType<frm_reserva>().SingleOrDefault();
            ventana?.Close();
            return ventana?.Reserva;
        }

        /// <summary>
        /// Returns the first row's values in column order, for comparison with an expected object
        /// array.
        /// </summary>
        private static object[] Guardado(string sql, int id) => cBaseDatos.Consultar(sql, id).Rows[0].ItemArray;
        #endregion

        [Fact]
        public void LasFlechasHoyYLaFechaMuevenLosDiasYCarganLoQueSeVe()
        {
            // The cause lies 200 days ahead, beyond the initial range, so it has no bar until the
            // dates move.
            int lejos = Causa(Unidad("Fechas 1"), 200, 3, "Pintura");
            Tablero(f =>
            {
                cEstadoGrillaOcupaciones estado = C<cEstadoGrillaOcupaciones>(f, "_estadoGrilla");
                Assert.Null(Barra(f, lejos));
                // F6 moves the range forward to start on Dia(16).
                Tecla(f, Keys.F6);
                Assert.Equal(Dia(16), estado.Desde);
                Tecla(f, Keys.F7);
                C<DateTimePicker>(f, "dtp_fecha").Value = Dia(201);
                // Enter in the date picker loads a range that starts seven days before the chosen
                // date: picking Dia(201) gives Desde Dia(194), which covers the cause from day 200
                // to 203.
                Llamar(f, "dtp_fecha_KeyPress", null, new KeyPressEventArgs('\r'));
                Assert.Equal(Dia(194), estado.Desde);
                Assert.True(Barra(f, lejos).Visible);
                // From its second character on, the first day header holds a line break followed
                // by the day of the month.
                Assert.Equal("\n" + Dia(194).Day, C<Panel>(f, "p_dias").Controls[0].Text.Substring(1));
                // F4 returns to the range starting a week ago; the cause's bar stays loaded but is
                // hidden.
                Tecla(f, Keys.F4);
                Assert.Equal(Dia(-7), estado.Desde);
                Assert.False(Barra(f, lejos).Visible);
            });
        }

        [Fact]
        public void LasOpcionesDeVistaCambianLosDiasLasFilasYLasBarras()
        {
            // Vista 2 and Vista 3 take reservation type 2, which the filter below names Twin;
            // Vista cochera takes place type 3, listed under Cocheras.
            int matrimonial = Unidad("Vista 1"), twin = Unidad("Vista 2", 2), ocupada = Unidad("Vista 3", 2);
            Unidad("Vista cochera", 1, 3);
            // cancelada has state 5, and cerrada has state 3 and is closed; neither shows until
            // its view option is ticked.
            int cancelada = Reserva(matrimonial, 1, 2, 5), cerrada = Reserva(twin, -3, 2, 3, true);
            // Taken on the default dates of Disponibles: the first day shown and two days after.
            Reserva(ocupada, -7, 4);
            Tablero(f =>
            {
                // Sixty days give sixty day headers.
                M(f, "tsmDias60").PerformClick();
                Assert.Equal(60, C<Panel>(f, "p_dias").Controls.Count);
                M(f, "tsmVerCanceladas").PerformClick();
                Assert.True(Barra(f, cancelada).Visible);
                Assert.False(Barra(f, cerrada).Visible);
                M(f, "tsmVistasCerradas").PerformClick();
                Assert.True(Barra(f, cerrada).Visible);
                ToolStripMenuItem mostrar = Submenu(f, "tsm_mostrar");
                Elegir(Submenu(f, "tsmMostrarUnidades"), "Twin");
                Assert.All(Filas(f), p => Assert.Equal("Twin", ((cUnidad)p.oLugar).Condicion.TipoReserva.Nombre));
                Assert.Contains(Filas(f), p => p.oLugar.ID() == twin);
                // The last entry of Mostrar is a group submenu; choosing G-Twin there shows every
                // unit again.
                Elegir((ToolStripMenuItem)mostrar.DropDownItems[mostrar.DropDownItems.Count - 1], "G-Twin");
                Assert.Equal(new ctrlUnidades().DevolverLista().Count, Filas(f).Count);
                Elegir(mostrar, "Cocheras");
                Assert.All(Filas(f), p => Assert.Equal("Cocheras", p.oLugar.oTipoLugar().Descripcion));
                // Extras rows carry no unit menu.
                Assert.All(Filas(f), p => Assert.Null(p.Controls[0].ContextMenuStrip));
                Assert.Contains(Filas(f), p => p.oLugar.Nombre == "Vista cochera");
                // Disponibles hides units taken on its default dates, so Vista 3, booked from a
                // week ago, disappears while Vista 1 stays.
                Elegir(mostrar, "Disponibles");
                Assert.Contains(Filas(f), p => p.oLugar.ID() == matrimonial);
                Assert.DoesNotContain(Filas(f), p => p.oLugar.ID() == ocupada);
            });
        }

        [Fact]
        public void BuscarReservaAbreSuVentanaYAvisaSiNoExiste()
        {
            // Two reservations for clients with the same name, one two days ahead and one 30 days
            // ahead, so only the first has a bar on the initial board.
            int estadia = Reserva(Unidad("Buscar 1"), 2, 2, 1, false, "Rita Buscada");
            Reserva(Unidad("Buscar 2"), 30, 2, 2, false, "Rita Buscada");
            cReserva primera = null, elegida = null;
            List<string> vistos = Tablero(f =>
            {
                // Types into a search box, presses Enter through the same KeyPress handler for
                // both boxes, and returns the reservation window that opened, if any.
                Func<string, string, cReserva> buscar = (caja, texto) =>
                {
                    C<ToolStripTextBox>(f, caja).Text = texto;
                    Llamar(f, "tstb_nroReserva_KeyPress", C<ToolStripTextBox>(f, caja), new KeyPressEventArgs('\r'));
                    return Cerrar();
                };
                primera = DeLaBarra(f, estadia);
                Assert.Same(primera, buscar("tstb_nroReserva", primera.ID().ToString()));
                // An unknown number opens no window and shows a message, which is checked after
                // the loop.
                Assert.Null(buscar("tstb_nroReserva", "999999"));
                // Two clients with that name: the last one is chosen.
                elegida = buscar("tstb_nombre", "Rita Busc");
            }, d =>
            {
                // The responder answers the list of matching clients by picking its last row.
                DataGridView grilla = Entorno.Buscar<DataGridView>(d).FirstOrDefault();
                if (grilla == null) return false;
                grilla.CurrentCell = grilla.Rows[grilla.Rows.Count - 1].Cells[0];
                Click(d, "btn_guardar");
                return true;
            });
            Assert.Contains("Mensaje: No existe la reserva número 999999.", vistos);
            // The chosen reservation must differ from the first, which shows that the name search
            // took the later client.
            Assert.NotEqual(primera, elegida);
        }

        [Fact]
        public void ElMenuDeLaUnidadCambiaSuCondicionYSuArmado()
        {
            int lugar = Unidad("Condicion 1");
            Tablero(f =>
            {
                PanelLugar fila = Filas(f).Single(p => p.oLugar.ID() == lugar);
                Label etiqueta = fila.Controls.OfType<Label>().Single();
                // The menu opens with the unit's label as its source control, as a right click on
                // the label would.
                Menu(f, "cms_opcionesUnidad", etiqueta);
                // The condition submenu offers every condition except the current one.
                Assert.Equal(new ctrlTiposCondiciones().DevolverLista().Count - 1, Submenu(f, "tsm_cambiarCondicion").DropDownItems.Count);
                Elegir(Submenu(f, "tsm_cambiarCondicion"), "Sucia");
                Elegir(Submenu(f, "tsm_cambiaArmado"), "Triple");
                // After the change the label takes the new condition's color, and its tooltip
                // lists the condition and the armado.
                Assert.Equal(((cUnidad)fila.oLugar).Condicion.TipoCondicion.oColor().COLOR.ToArgb(), etiqueta.BackColor.ToArgb());
                Assert.Equal("Condición: Sucia\nArmado: Triple", C<ToolTip>(f, "tt_mensaje").GetToolTip(etiqueta));
            });
            // Both choices are saved at once: idTipoCondicion 2 and idTipoReserva 3 in the unit's
            // row.
            Assert.Equal(new object[] { 2, 3 }, Guardado("SELECT idTipoCondicion, idTipoReserva FROM Lugares WHERE id = @p0", lugar));
        }

        [Fact]
        public void ElMenuDeUnaEstadiaLaVeCambiaSuEstadoYSuLugarYEnviaCorreos()
        {
            int libre = Unidad("Menu 2"), estadia = Reserva(Unidad("Menu 1"), 1, 3);
            // One predefined legend is tied to state 3 and one free legend has no state, so moving
            // to Confirmada offers a mail.
            Sql("INSERT INTO Leyendas (titulo, descripcion, idEstado, idFormaDePago, predefinido) VALUES ('Menu confirmada', 'Gracias', 3, 1, 1), ('Menu particular', 'Hola', NULL, NULL, 0)");
            List<string> vistos = Tablero(f =>
            {
                PanelOcupacion barra = Barra(f, estadia);
                // Occupations without sales: no new sale.
                cConfiguracion.UsuarioLogueado = new cUsuario("Sin ventas", 3, "", "", "", "", null, "x", new cPermiso("Sin ventas", true, true, true, true, true, true, true, true, true, false, true, true), null);
                Menu(f, "cms_opcionesOcupacion", barra);
                Assert.False(M(f, "cmsNuevaVenta").Available);
                cConfiguracion.UsuarioLogueado = _admin;
                Menu(f, "cms_opcionesOcupacion", barra);
                // Both Ver and a double click on the bar must open the window of the bar's own
                // reservation instance.
                M(f, "cmsVer").PerformClick();
                Assert.Same(DeLaBarra(f, estadia), Cerrar());
                f.label_ocupacion_DoubleClick(barra.Controls[0], EventArgs.Empty);
                Assert.Same(DeLaBarra(f, estadia), Cerrar());
                // The current state is left out; only the other four are offered.
                Assert.Equal("Señada Confirmada Vencida Cancelada", string.Join(" ", Submenu(f, "cmsCambiarEstado").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text)));
                Elegir(M(f, "cmsCambiarEstado"), "Confirmada");
                // A new state repaints the bar in that state's color.
                Assert.Equal(DeLaBarra(f, estadia).Estado.Color.ToArgb(), barra.BackColor.ToArgb());
                // Moving the stay to Menu 2 puts its bar in that unit's row.
                Elegir(Submenu(f, "cmsCambiarLugar"), "Menu 2");
                Assert.Equal(libre, Fila(f, estadia));
                M(f, "tsm_deEstado").PerformClick();
                Elegir(M(f, "tsm_enviarCorreo"), "Menu particular");
                // Cancelling asks for a confirmation, which Si accepts, and then hides the bar.
                Elegir(Submenu(f, "cmsCambiarEstado"), "Cancelada");
                Assert.False(barra.Visible);
            }, Si);
            // The mail is offered after the state with a legend and from both mail items.
            Assert.Equal(3, vistos.Count(d => d.Contains("Seleccione mail de usuario")));
            Assert.Contains(vistos, d => d.StartsWith("Confirmación: ¿Esta seguro que desea cancelar"));
            // No step may have raised a plain message.
            Assert.DoesNotContain(vistos, d => d.StartsWith("Mensaje"));
            // The database keeps the move and state 5 for the cancellation.
            Assert.Equal(new object[] { libre, 5 }, Guardado("SELECT o.idLugar, r.idEstado FROM Ocupaciones o JOIN Reservas r ON r.id = o.idReserva WHERE o.id = @p0", estadia));
        }

        [Fact]
        public void LaCausaNuevaBloqueaElLugarSeVeSeModificaYSeElimina()
        {
            int lugar = Unidad("Causa 1"), otro = Unidad("Causa 2");
            // The other unit is booked from day 5 to day 8, which the later move to days 6–8
            // overlaps.
            Reserva(otro, 5, 3);
            int causa = 0;
            string vista = null;
            List<string> vistos = Tablero(f =>
            {
                // Sets unit, dates and description on a cause form and saves it; a null name
                // leaves no unit selected.
                Action<Form, string, int, int, string> guardar = (frm, nombre, desde, hasta, texto) =>
                {
                    ComboBox lugares = Entorno.Buscar<ComboBox>(frm).Single();
                    lugares.SelectedItem = lugares.Items.Cast<cLugar>().SingleOrDefault(l => l.Nombre == nombre);
                    C<DateTimePicker>(frm, "dtp_desde").Value = Dia(desde);
                    C<DateTimePicker>(frm, "dtp_hasta").Value = Dia(hasta);
                    Entorno.Buscar<TextBox>(frm).Single().Text = texto;
                    Click(frm, "btn_guardar");
                };
                // F3 opens a new cause form; the first three saves fail validation and leave it
                // open, and the fourth succeeds and closes it.
                Tecla(f, Keys.F3);
                frm_causa nueva = Application.OpenForms.OfType<frm_causa>().Single();
                guardar(nueva, null, 1, 3, "Pintura");
                guardar(nueva, "Causa 1", 1, 3, " ");
                guardar(nueva, "Causa 1", 3, 1, "Pintura");
                guardar(nueva, "Causa 1", 1, 3, "Pintura");
                PanelOcupacion barra = Entorno.Buscar<PanelOcupacion>(f).Single(b => b.Ocupacion.Lugar.ID() == lugar);
                Assert.True(nueva.IsDisposed && barra.Visible);
                causa = barra.Ocupacion.ID();
                // The saved cause reopens in its own form, which shows its unit; moving it to days
                // 6–8 of Causa 2 clashes with the stay there, and days 10–12 succeed.
                frm_causa ver = new frm_causa((cCausa)barra.Ocupacion);
                ver.Show();
                Assert.Equal("Causa 1", Entorno.Buscar<ComboBox>(ver).Single().Text);
                guardar(ver, "Causa 2", 6, 8, "Pintura general");
                guardar(ver, "Causa 2", 10, 12, "Pintura general");
                Assert.Equal(otro, Fila(f, causa));
                Assert.Equal("Pintura general", barra.Controls[0].Text);
                // idReserva is DBNull because a cause belongs to no reservation.
                Assert.Equal(new object[] { otro, Dia(10), Dia(12), "Pintura general", DBNull.Value }, Guardado("SELECT idLugar, desde, hasta, descripcion, idReserva FROM Ocupaciones WHERE id = @p0", causa));

                Menu(f, "cms_opcionesOcupacion", barra);
                // Causes have no state, so Cambiar estado is hidden for them.
                Assert.False(M(f, "cmsCambiarEstado").Available);
                M(f, "cmsVer").PerformClick();
                // Ver opens the cause form, whose text the responder records; deleting asks for a
                // confirmation and removes the bar.
                M(f, "cms_eliminarOcupacion").PerformClick();
                Assert.Null(Barra(f, causa));
            }, d =>
            {
                if (d is frm_causa) vista = Entorno.Buscar<TextBox>(d).Single().Text;
                return Si(d);
            });
            // Each error text is cut to 14 characters from offset 26, enough to tell the four
            // failures apart in order: no unit, blank description, end before start, and the
            // clash.
            Assert.Equal(new[] { "Elija el lugar", "Ingrese la des", "La fecha hasta", "Causa 2 está o" }, vistos.Where(d => d.StartsWith("Mensaje de error")).Select(d => d.Substring(26, 14)));
            Assert.Equal("Pintura general", vista);
            Assert.Empty(cBaseDatos.Consultar("SELECT id FROM Ocupaciones WHERE id = @p0", causa).Rows);
        }

        /// <summary>
        /// Mono's DrawToBitmap draws no child controls, so the file and its size are checked.
        /// </summary>
        [Fact]
        public void CapturarImagenGuardaLaGrillaDondeElijaElUsuario()
        {
            // A unique temporary path keeps runs apart; the file is deleted at the end.
            string archivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            Size tamaño = Size.Empty;
            Tablero(f =>
            {
                tamaño = C<Panel>(f, "p_reservas").Size;
                M(f, "tsm_capturarImagen").PerformClick();
            }, d =>
            {
                // The file dialog: its name box holds the proposed name.
                ComboBox nombre = Entorno.Buscar<ComboBox>(d).FirstOrDefault(c => c.Text == "Captura de reservas");
                // The responder types the path into the name box and clicks Save; forms without
                // that box are left unanswered.
                if (nombre != null) nombre.Text = archivo;
                if (nombre != null) Click(d, "Save");
                return nombre != null;
            });
            // The saved image must have the size of the reservations panel.
            using (Image imagen = Image.FromFile(archivo))
                Assert.Equal(tamaño, imagen.Size);
            File.Delete(archivo);
        }

        [Fact]
        public void MostrarDejaUnSubconceptoPorUnidadDeTerceros()
        {
            // Place type 2 is what makes this unit a third party's.
            int externa = Unidad("Depto 9", 1, 2);
            Tablero(f => Llamar(f, "btn_mostrar_Click", f, EventArgs.Empty));
            // Mostrar must have created a subconcept under 'Unidades de terceros', named after the
            // unit and linked to it.
            Assert.Equal("Depto 9", cBaseDatos.Valor("SELECT s.descripcion FROM Subconceptos s JOIN Conceptos c ON c.id = s.idConcepto WHERE s.idUnidadExterna = @p0 AND c.descripcion = 'Unidades de terceros'", externa));
        }

        [Fact]
        public void F5MuestraLoQueGuardoOtroPuestoYAvisaLoQueNoPudoAplicar()
        {
            // r1 is read right after Reserva, because the next call overwrites _reserva.
            int u1 = Unidad("Sinc 1"), u2 = Unidad("Sinc 2"), e1 = Reserva(u1, 1, 3), r1 = _reserva;
            // A closed reservation 300 days ahead is never loaded by this board.
            Reserva(Unidad("Lejos 1"), 300, 2, 1, true);
            int lejana = _reserva;
            List<string> vistos = Tablero(f =>
            {
                // The reservation window is opened before the change, so the test can check that
                // it follows.
                frm_reserva.AbrirFormulario(DeLaBarra(f, e1));
                // The other workstation confirms it, books u2, blocks u1 after it and adds a unit.
                Sql("UPDATE Reservas SET idEstado = 3 WHERE id = @p0", r1);
                Registro(0, r1, 3, 0, 0, "M");
                int e2 = Reserva(u2, 2, 2, 2, false, "Sinc Nueva");
                Registro(0, _reserva, 0, 0, 0, "A");
                int causa = Causa(u1, 5, 2, "Sinc arreglo"), nueva = Unidad("Sinc 3");
                Registro(causa, 0, 0, 0, 0, "A");
                // This record names unit 999999, which does not exist; it is the one change the
                // board reports it could not apply.
                Registro(0, 0, 0, 0, 999999, "A");
                Registro(0, 0, 0, 0, nueva, "A");
                // About what this workstation never loaded.
                Registro(0, lejana, 3, 0, 0, "M");
                // Neither these records about the unloaded reservation nor occupation 999998 may
                // load it or raise a message.
                Registro(999998, lejana, 0, 0, 0, "");
                Tecla(f, Keys.F5);
                Assert.Equal(DeLaBarra(f, e1).Estado.Color.ToArgb(), Barra(f, e1).BackColor.ToArgb());
                // The open reservation window must show the new state as well.
                Assert.Equal("Confirmada", C<Label>(Application.OpenForms.OfType<frm_reserva>().Single(), "lbl_estado").Text);
                Assert.True(Barra(f, e2).Visible && Barra(f, causa).Visible);
                Assert.Equal(u2, Fila(f, e2));
                Assert.Equal("Sinc Nueva", Barra(f, e2).Controls[0].Text);
                Assert.Contains(Filas(f), p => p.oLugar.ID() == nueva);
            });
            // The reservation cache must not have picked up the far reservation.
            Assert.False(ctrlReservas._reservas.ContainsKey(lejana));
            // Exactly one message is shown, and it names the missing unit.
            Assert.Contains("Lug: 999999", Assert.Single(vistos, d => d.StartsWith("Mensaje")));
        }

        [Fact]
        public void F5MueveAgregaModificaYQuitaEstadiasYCausasDeOtroPuesto()
        {
            int u1 = Unidad("Est 1"), u2 = Unidad("Est 2"), u3 = Unidad("Est 3");
            // e1 and e3 are two stays of one reservation; the cause blocks Est 3 from day 10.
            int e1 = Reserva(u1, 1, 3), r = _reserva, e3 = Estadia(r, u3, 1, 3), causa = Causa(u3, 10, 2, "Techo");
            Tablero(f =>
            {
                cReserva reserva = DeLaBarra(f, e1);
                // The stay deleted elsewhere is reported with no flags set; after F5 its bar is
                // gone and the reservation lists only e1.
                Sql("DELETE FROM Ocupaciones WHERE id = @p0", e3);
                Registro(e3, r, 0, 0, 0, "");
                Tecla(f, Keys.F5);
                Assert.Null(Barra(f, e3));
                Assert.Equal(new[] { Barra(f, e1).Ocupacion }, reserva.Estadias());
                // e1 moves to Est 2 with a new end date, a new stay e2 joins the same reservation,
                // and the cause moves to Est 1 with new text; a single F5 applies all three.
                Sql("UPDATE Ocupaciones SET idLugar = @p0, hasta = @p1 WHERE id = @p2", u2, Dia(5), e1);
                Registro(e1, r, 0, 0, u2, "M");
                int e2 = Estadia(r, u1, 6, 2);
                Registro(e2, r, 0, 0, 0, "A");
                Sql("UPDATE Ocupaciones SET idLugar = @p0, descripcion = 'Techo y paredes' WHERE id = @p1", u1, causa);
                Registro(causa, 0, 0, 0, u1, "M");
                Tecla(f, Keys.F5);
                Assert.Equal(u2, Fila(f, e1));
                Assert.Equal(Dia(5), Barra(f, e1).Ocupacion.Hasta);
                Assert.True(Barra(f, e2).Visible);
                // The reservation lists its stays in the order e1, e2.
                Assert.Equal(new[] { Barra(f, e1).Ocupacion, Barra(f, e2).Ocupacion }, reserva.Estadias());
                Assert.Equal(u1, Fila(f, causa));
                Assert.Equal("Techo y paredes", Barra(f, causa).Controls[0].Text);
            });
        }

        [Fact]
        public void F5TraeClienteDatosFechasYCierreDeReservasDeOtroPuesto()
        {
            // r2's stay on the same unit starts on day 8, after r1's ends.
            int u = Unidad("Res 1"), e1 = Reserva(u, 1, 3), r1 = _reserva, e2 = Reserva(u, 8, 2), r2 = _reserva;
            Sql("INSERT INTO Clientes (dni, nombre) VALUES (39999999, 'Otro Cliente')");
            Tablero(f =>
            {
                cReserva reserva = DeLaBarra(f, e1);
                // One batch changes r1's client, observations, comments, meal and dates, moves its
                // stays to the new dates, and closes r2.
                Sql("UPDATE Reservas SET dniCliente = 39999999, observaciones = 'Llega tarde', comentarios = 'Hola', comida = 2, desde = @p1, hasta = @p2 WHERE id = @p0; " +
                    "UPDATE Ocupaciones SET desde = @p1, hasta = @p2 WHERE idReserva = @p0; UPDATE Reservas SET cerrada = 1 WHERE id = @p3", r1, Dia(2), Dia(5), r2);
                // The new client's dni goes in the venta column of the record.
                Registro(0, r1, 0, 39999999, 0, "M");
                // The same reservation is also reported with mixed flag sets, and r2 with all
                // three flags.
                foreach (string flags in new[] { "ME", "AE", "AM", "E" }) Registro(0, r1, 0, 0, 0, flags);
                Registro(0, r2, 0, 0, 0, "AME");
                Tecla(f, Keys.F5);
                Control etiqueta = Barra(f, e1).Controls[0];
                Assert.Equal("Otro Cliente", etiqueta.Text);
                Assert.Contains("Llega tarde", C<ToolTip>(f, "tt_mensaje").GetToolTip(etiqueta));
                Assert.Equal("Hola", reserva.Comentarios);
                Assert.Equal((eComida)2, reserva.Comida());
                Assert.Equal(Dia(2), Barra(f, e1).Ocupacion.Desde);
                // r2's bar is hidden once r2 is closed.
                Assert.False(Barra(f, e2).Visible);
            });
        }

        [Fact]
        public void F5TraePagosSeñasVentasOperacionesYCierresDeOtroPuesto()
        {
            ctrlCajas cajas = new ctrlCajas();
            // RutinaDeControl runs before TraerCajaActual, which returns the box the operations
            // below use.
            cajas.RutinaDeControl();
            cCaja caja = cajas.TraerCajaActual();
            // borrada is a pending deposit on the stay; vieja is an operation tied to no stay.
            int e = Reserva(Unidad("Ope 1"), 1, 3), borrada = Operacion(caja, e, true, true), vieja = Operacion(caja, 0);
            Tablero(f =>
            {
                cReserva reserva = DeLaBarra(f, e);
                // A second open box, dated 2000-01-01, is loaded before SQL closes it, so the test
                // can check that the loaded object follows.
                int anterior = Sql("INSERT INTO Cajas (fecha, cerrada) VALUES ('2000-01-01', 0)");
                cCaja cajaAnterior = new ctrlCajas().DevolverListaAbiertas().Single(c => c.ID() == anterior);
                int pago = Operacion(caja, e), senia = Operacion(caja, e, true), nueva = Operacion(caja, 0);
                // Records give the stay in ocupacion and the operation in operacion; the change to
                // state 2 is reported together with the deposit.
                Registro(e, 0, pago, 0, 0, "A");
                Sql("UPDATE Reservas SET idEstado = 2 WHERE id = @p0", reserva.ID());
                Registro(e, 0, senia, 0, 0, "AM");
                Sql("DELETE FROM Operaciones WHERE id = @p0", borrada);
                Registro(e, 0, borrada, 0, 0, "");
                Registro(0, 0, nueva, 0, 0, "A");
                // vieja is marked seen and given a comment, and the old box is closed; the box's
                // close is reported with its id in the operacion column and only eliminar set.
                Sql("UPDATE Operaciones SET vista = 1, comentario = 'Revisada' WHERE id = @p0; UPDATE Cajas SET cerrada = 1 WHERE id = @p1", vieja, anterior);
                Registro(0, 0, vieja, 0, 0, "ME");
                Registro(0, 0, vieja, 0, 0, "M");
                Registro(0, 0, anterior, 0, 0, "E");
                Tecla(f, Keys.F5);
                // The reservation holds the new payment and the new deposit, compared here by id,
                // and no longer holds the deleted one.
                Assert.Equal(new[] { pago, senia }, reserva.Pagos().Select(p => p.ID()).OrderBy(id => id));
                // The last payment is the new deposit, and it is not pending.
                Assert.False(((cSenia)reserva.Pagos().Last()).Pendiente);
                Assert.Equal("Señada", reserva.Estado.Nombre);
                Assert.Equal(reserva.Estado.Color.ToArgb(), Barra(f, e).BackColor.ToArgb());
                Assert.Contains(caja.Operaciones(), o => o.ID() == nueva);
                Assert.DoesNotContain(caja.Operaciones(), o => o.ID() == borrada);
                Assert.Contains(caja.Operaciones(), o => o.ID() == vieja && o.Vista && o.Comentario == "Revisada");
                Assert.True(cajaAnterior.Cerrada);
                // The sale is inserted with a new article and reported with its id, which Sql
                // returns, in the venta column and the stay in ocupacion; after F5 the stay's
                // sales total 50.
                Registro(e, 0, 0, Sql("INSERT INTO Articulos (descripcion, precio) VALUES ('Agua', 50); INSERT INTO Ventas (idOcupacion, idArticulo, cantidad, importe, fecha) VALUES (@p0, LAST_INSERT_ID(), 1, 50, NOW())", e), 0, "A");
                Tecla(f, Keys.F5);
                Assert.Equal(50, reserva.TotalVentas());
            });
        }
    }
}
