/*
 * Exercises the cash-register features through the real WinForms windows and the database that
 * `Entorno` prepares. The constructor logs in one shared cashier and runs the start-up routine, so
 * every test starts with a current register. The helpers do three things: insert rows with SQL,
 * save operations through `ctrlCajas.GuardarOperacion`, and open or close register windows. They
 * reach private fields and handlers by reflection. The `Dialogos` objects take handlers that
 * receive each shown form and return whether they dealt with it, and `Vistos` holds the texts of
 * the dialogs seen. `Esperar` pumps the message loop so that windows opened later exist before a
 * test looks them up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using CONTROLES;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// Cajas: the window, its operations, the closing, reports and charts, money on account, the
    /// start-up routine and the statistics.
    /// </summary>
    public class CajasPruebas
    {
        /// <summary>
        /// Static, so the cashier row is inserted only by the first test instance and reused
        /// afterwards; xUnit builds a new instance, and so runs the constructor, for every test.
        /// </summary>
        private static cUsuario _usuario;
        /// <summary>
        /// Covers private members that are either instance or static: form fields, event handlers,
        /// and the static maps of `ctrlCajas` that the restart test clears.
        /// </summary>
        private const BindingFlags _privado = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public CajasPruebas()
        {
            Entorno.Preparar();
            _usuario = _usuario ?? new ctrlUsuarios().Buscar(Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Cajero', 2, 'x', 1, 1)"));
            // The windows read this user. The closing test swaps it for a user without the
            // registers permission and then puts this one back.
            cConfiguracion.UsuarioLogueado = _usuario;
            // As at start-up (Frm_index_Shown); records of other classes are not applied.
            new ctrlCajas().RutinaDeControl();
            cConfiguracion.UltimoRegistro = DateTime.Now;
        }

        #region Ayudas
        /// <summary>
        /// Reads a private field by name. An unknown name makes `GetField` return null, and the
        /// test then fails with a `NullReferenceException`.
        /// </summary>
        private static T Campo<T>(object o, string nombre) => (T)o.GetType().GetField(nombre, _privado).GetValue(o);
        /// <summary>
        /// Calls a private handler directly. This is how the tests reach handlers of hidden
        /// buttons, of buttons wired to no control, and of mouse and key events.
        /// </summary>
        private static void Llamar(object o, string metodo, params object[] args) => o.GetType().GetMethod(metodo, _privado).Invoke(o, args);
        /// <summary>
        /// `Single` makes a missing or repeated control name fail the test instead of acting on the
        /// wrong control.
        /// </summary>
        private static T Control<T>(Control raiz, string nombre) where T : Control => Entorno.Buscar<T>(raiz).Single(c => c.Name == nombre);
        private static void Clic(Control raiz, string boton) => Control<Button>(raiz, boton).PerformClick();
        private static void Menu(object o, string item) => Campo<ToolStripMenuItem>(o, item).PerformClick();
        private static DataGridView Grilla(Control f) => Entorno.Buscar<DataGridView>(f).Single();
        /// <summary>
        /// The objects bound to the grid rows, in display order. Tests compare them with the lists
        /// the controllers return.
        /// </summary>
        private static List<object> Items(Control f) => Grilla(f).Rows.Cast<DataGridViewRow>().Select(r => r.DataBoundItem).ToList();
        /// <summary>
        /// Flattens every cell of every row, in row order. For example, the summary report's three
        /// rows of five cells become one 15-item array.
        /// </summary>
        private static object[] Celdas(Form reporte) => ((DataTable)Grilla(reporte).DataSource).Rows.Cast<DataRow>().SelectMany(r => r.ItemArray).ToArray();
        /// <summary>
        /// Formats amounts with the current culture. The expected texts, such as "Efectivo
        /// 1300,00", need a culture whose decimal separator is a comma.
        /// </summary>
        private static List<string> Texto(System.Collections.IEnumerable subtotales) => subtotales.Cast<cSubtotal>().Select(s => s.FormaDePago + " " + s.Importe.ToString("0.00")).ToList();
        /// <summary>
        /// Parses whatever follows the first '$' of the balance label. A text such as "Saldo:
        /// $1500" gives 1500.
        /// </summary>
        private static decimal Saldo(frm_caja v) => decimal.Parse(Control<Label>(v, "lbl_saldoCaja").Text.Split('$')[1]);

        private static void Esperar()
        {
            // A fixed 300 ms of message pumping, not a wait on a condition, so that windows and
            // dialogs opened asynchronously get created before the next lookup.
            for (DateTime fin = DateTime.Now.AddMilliseconds(300); DateTime.Now < fin;) Application.DoEvents();
        }

        private static T Abierto<T>() where T : Form
        {
            Esperar();
            // Takes the form of that type opened most recently.
            return Application.OpenForms.OfType<T>().Last();
        }

        /// <summary>
        /// Each call inserts a new concept and a subconcept named after it. `ca` is stored in the
        /// subconcept's `ca` column, and the counter-entry test sets it. The list is fetched again
        /// after the inserts and before the new id is looked up.
        /// </summary>
        private static cSubconcepto Subconcepto(string nombre, bool ca = false)
        {
            int concepto = Entorno.Insertar("INSERT INTO Conceptos (descripcion) VALUES (@p0)", nombre);
            int id = Entorno.Insertar("INSERT INTO Subconceptos (idConcepto, descripcion, ca) VALUES (@p0, @p1, @p2)", concepto, nombre + " sub", ca);
            new ctrlConceptos().DevolverLista();
            return ctrlConceptos.TraerSubconcepto(id);
        }

        /// <summary>
        /// Builds a bank, an owner and an own account (`propia` = 1), all named after `nombre`. On
        /// that account it opens a contract whose validity covers every date these tests use.
        /// </summary>
        private static cContrato Contrato(string nombre)
        {
            int cuenta = Entorno.Insertar("INSERT INTO Cuentas (idBanco, numero, idPropietario, propia) VALUES (@p0, '123', @p1, 1)",
                Entorno.Insertar("INSERT INTO Bancos (nombre) VALUES (@p0)", nombre), Entorno.Insertar("INSERT INTO Propietarios (dni, nombre) VALUES (1, @p0)", nombre));
            return ctrlContratos.Traer(Entorno.Insertar("INSERT INTO Contratos (idCuenta, descripcion, desde, hasta, limiteMensual, limiteTotal, cerrado) VALUES (@p0, @p1, '2000-01-01', '2099-01-01', 0, 0, 0)", cuenta, nombre));
        }

        // A stay of a new reservation of the client with that DNI.
        private static int Estadia(int dni)
        {
            // The DNI is the key the reservation points at, so each caller passes a DNI not used
            // before. The return value is the occupation id, which a `cPago` takes as its stay.
            Entorno.Insertar("INSERT INTO Clientes (dni, nombre, mail) VALUES (@p0, @p1, '')", dni, "Cliente " + dni);
            int reserva = Entorno.Insertar("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                "VALUES (@p0, 3, 1, @p1, '2001-01-01', '2001-01-05', NOW(), '', '', 0, 0)", dni, _usuario.ID());
            return Entorno.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, '2001-01-01', '2001-01-05', @p1, 5000, 1, 2, 0)",
                Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES (@p0, 1, 1, 1)", "Caja " + dni), reserva);
        }

        /// <summary>
        /// `estadia` 0 builds a plain operation; any other value builds a `cPago` on that
        /// occupation. The null first argument matches the controllers' `Guardar(null, x)` calls
        /// that add a new item.
        /// </summary>
        private static cOperacion Operacion(cCaja caja, cSubconcepto sub, int forma, decimal importe, bool ingreso, DateTime fecha, cContrato contrato = null, int estadia = 0)
        {
            cOperacion o = estadia == 0 ? new cOperacion(_usuario, ctrlFormasDePagos.Traer(forma), sub, importe, "", fecha, ingreso, false, contrato, caja)
                : new cPago(_usuario, ctrlFormasDePagos.Traer(forma), sub, importe, "", fecha, ingreso, false, contrato, caja, estadia);
            new ctrlCajas().GuardarOperacion(null, o);
            return o;
        }

        // A register of its own month opening with $500 cash and $1000 by transfer, with a cash payment
        // of a stay (1000, day 5), a cash expense (200, day 5), a transfer in (700, day 6) and out (100, day 7).
        private static cCaja CajaConOperaciones(DateTime mes, string nombre)
        {
            // Operations fall on `mes` plus 4, 5 and 6 days, that is days 5, 6 and 7. Balances:
            // cash 500 + 1000 - 200 = 1300, transfer 1000 + 700 - 100 = 1600, total 2900.
            int id = Entorno.Insertar("INSERT INTO Cajas (fecha, cerrada) VALUES (@p0, 0)", mes);
            Entorno.Insertar("INSERT INTO SaldosIniciales (idCaja, idFormaDePago, importe) VALUES (@p0, 1, 500), (@p0, 2, 1000)", id);
            cCaja caja = ctrlCajas.Traer(id);
            cSubconcepto sub = Subconcepto(nombre);
            cContrato contrato = Contrato(nombre);
            // `48000000 + id` gives each register's payment a client DNI of its own.
            Operacion(caja, sub, 1, 1000, true, mes.AddDays(4), null, Estadia(48000000 + id));
            Operacion(caja, sub, 1, 200, false, mes.AddDays(4));
            Operacion(caja, sub, 2, 700, true, mes.AddDays(5), contrato);
            Operacion(caja, sub, 2, 100, false, mes.AddDays(6), contrato);
            return caja;
        }

        /// <summary>
        /// Closes any window already registered for this register, so the caller always gets a
        /// freshly built one.
        /// </summary>
        private static frm_caja Ventana(cCaja caja)
        {
            // A window a failed test left open would only be focused.
            if (ctrlFormsCajas.Activa().BuscarForm(caja) != null) Cerrar((frm_caja)ctrlFormsCajas.Activa().BuscarForm(caja));
            // The window is not returned. It is looked up through `ctrlFormsCajas` after the loop
            // has been pumped.
            frm_caja.AbrirFormulario(caja);
            Esperar();
            return (frm_caja)ctrlFormsCajas.Activa().BuscarForm(caja);
        }

        // Mono leaves the context menu of a closed window undisposed: its text box, finalized at exit,
        // crashes the run.
        private static void Cerrar(frm_caja ventana)
        {
            ventana.Close();
            Campo<ToolStripTextBox>(ventana, "tstb_numOperacion").Dispose();
        }

        /// <summary>
        /// Each point becomes "curve label, day/month of X, Y". X is read as an XDate, so a point
        /// on 5 March with Y 800 in the "Graficos" curve reads "Graficos 05/03 800".
        /// </summary>
        private static List<string> Puntos(Form grafico) => Entorno.Buscar<ZedGraph.ZedGraphControl>(grafico).Single().GraphPane.CurveList
            .SelectMany(c => Enumerable.Range(0, c.Points.Count).Select(i => c.Label.Text + " " + ZedGraph.XDate.XLDateToDateTime(c.Points[i].X).ToString("dd/MM") + " " + c.Points[i].Y)).ToList();

        // Answers the dialogs of type T.
        private static Func<Form, bool> Con<T>(Action<T> accion) where T : Form => f =>
        {
            // Returns true only for a T, so `||` can chain handlers and any other form falls
            // through.
            if (f is T) accion((T)f);
            return f is T;
        };

        // Saves after the timer's tick: Mono fires no tick while one runs, so a message shown from
        // inside it would never be answered.
        private static void Guardar(Form f) => f.BeginInvoke(new Action(() => Clic(f, "btn_guardar")));

        /// <summary>
        /// Fills the operation dialog, then saves through `Guardar`. Concept, subconcept and
        /// payment method are chosen by their displayed text; the contract is chosen by object.
        /// </summary>
        private static Func<Form, bool> Cargar(cSubconcepto sub, string forma, string importe, bool ingreso, cContrato contrato = null) => Con<frm_opeComun>(f =>
        {
            Control<ComboBox>(f, "cb_conceptos").Text = sub.oConcepto().ToString();
            Control<ComboBox>(f, "cb_subconceptos").Text = sub.ToString();
            Control<ComboBox>(f, "cb_formasDePago").Text = forma;
            if (contrato != null) Control<ComboBox>(f, "cb_contratos").SelectedItem = contrato;
            Control<TextBox>(f, "txt_importe").Text = importe;
            Control<RadioButton>(f, ingreso ? "rb_ingreso" : "rb_egreso").Checked = true;
            Guardar(f);
        });

        /// <summary>
        /// Answers only confirmations that show a cancel button, that is questions, by pressing
        /// save. Every other form makes it return false.
        /// </summary>
        private static bool Si(Form f) => f is frm_confirmacion && Control<Button>(f, "btn_cancelar").Visible && Con<Form>(Guardar)(f);

        private static void Elegir(Control grilla, object item)
        {
            // Sets both the grid's current cell and the row's selection to the row bound to
            // `item`. `Single` fails if the item is absent.
            DataGridViewRow fila = Grilla(grilla).Rows.Cast<DataGridViewRow>().Single(r => r.DataBoundItem == item);
            Grilla(grilla).CurrentCell = fila.Cells[0];
            fila.Selected = true;
        }
        #endregion

        [Fact]
        public void AbreLaCajaActualLasAbiertasYLasCerradasUnaVentanaPorCaja()
        {
            // Only the register controller is given; the other constructor arguments are null.
            Frm_index principal = new Frm_index(null, null, null, new ctrlCajas(), null);
            cCaja actual = new ctrlCajas().TraerCajaActual(), cerrada = CajaConOperaciones(new DateTime(2002, 1, 1), "Cerrada");
            // A closed register from another month, so the closed-registers menu has an entry to
            // open.
            new ctrlCajas().Cerrar(cerrada);
            using (Dialogos dialogos = new Dialogos())
            {
                Menu(principal, "tsm_verCajaActual");
                Esperar();
                frm_caja ventana = (frm_caja)ctrlFormsCajas.Activa().BuscarForm(actual);
                // The grid lists exactly `OperacionesConcretadas(false)`, in the same order.
                Assert.Equal(actual.OperacionesConcretadas(false), Items(ventana));
                Assert.StartsWith(actual.ToString(), ventana.Text);

                // The two drop-downs are filled when the mouse enters them, so their handlers are
                // called before the items are read.
                foreach (string lista in new[] { "tsm_cajasAbiertas", "tsm_cajasCerradas" })
                    Llamar(principal, lista + "_MouseEnter", Campo<ToolStripMenuItem>(principal, lista), EventArgs.Empty);
                ToolStripItemCollection abiertas = Campo<ToolStripMenuItem>(principal, "tsm_cajasAbiertas").DropDownItems;
                // The open registers appear in the reverse of the order `DevolverListaAbiertas`
                // gives.
                Assert.Equal(new ctrlCajas().DevolverListaAbiertas().Select(c => c.ToString()).Reverse(), abiertas.Cast<ToolStripItem>().Select(i => i.Text));
                abiertas.Cast<ToolStripItem>().Single(i => i.Text == actual.ToString()).PerformClick();
                Campo<ToolStripMenuItem>(principal, "tsm_cajasCerradas").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == cerrada.ToString()).PerformClick();
                Esperar();
                // Opening the current register a second time from the menu adds no second window
                // for it.
                Assert.Single(ctrlFormsCajas.Activa().Abiertos(), f => f.Tag == actual);
                frm_caja vCerrada = (frm_caja)ctrlFormsCajas.Activa().BuscarForm(cerrada);
                // The four operations that `CajaConOperaciones` saved.
                Assert.Equal(4, Items(vCerrada).Count);
                // A closed register's window offers neither adding nor closing.
                Assert.False(Control<Button>(vCerrada, "btn_agregar").Visible || Control<Button>(vCerrada, "btn_cerrarCaja").Visible);
                Cerrar(ventana);
                Cerrar(vCerrada);
                // The whole sequence showed no dialog.
                Assert.Empty(dialogos.Vistos);
            }
        }

        [Fact]
        public void LasOperacionesDeLaVentanaSeGuardanYLaGrillaYElSaldoLasSiguenTambienAlReiniciar()
        {
            cSubconcepto sub = Subconcepto("Ventana"), ca = Subconcepto("Ventana CA", true);
            cContrato contrato = Contrato("Ventana");
            int estadia = Estadia(30500001);
            cCaja caja = new ctrlCajas().TraerCajaActual();
            cPago pago = (cPago)Operacion(caja, sub, 1, 400, true, DateTime.Now, null, estadia);
            frm_caja ventana = Ventana(caja);
            // The label before the new operations, used as the base for the later checks.
            decimal efectivo = Saldo(ventana);
            using (new Dialogos(Cargar(sub, "Efectivo", "1000", true)))
                Clic(ventana, "btn_agregar");
            cOperacion ingreso = caja.Operaciones().Last();
            Assert.Equal(new object[] { sub, "Efectivo", 1000m, true }, new object[] { ingreso.Subconcepto, ingreso.FormaPago.Nombre, ingreso.Importe, ingreso.EsIngreso() });
            // The transfer checked below leaves this at the same value, so the label follows the
            // cash balance only.
            Assert.Equal(efectivo + 1000, Saldo(ventana));

            // A transfer out of a contract, in a subconcept that needs a counter entry on a chosen contract.
            using (new Dialogos(f => Cargar(ca, "Transferencia", "300", false, contrato)(f) || Con<frm_seleccion>(s => { Elegir(s, contrato); Guardar(s); })(f)))
                Clic(ventana, "btn_agregar");
            // The counter entry is saved right after the transfer out: the expense is
            // second-to-last and the counter entry is last.
            cOperacion egreso = caja.Operaciones()[caja.Operaciones().Count - 2], contra = caja.Operaciones().Last();
            Assert.Equal(new object[] { "Transferencia", 300m, false, contrato }, new object[] { egreso.FormaPago.Nombre, egreso.Importe, egreso.EsIngreso(), egreso.Contrato });
            // The counter entry is an income of the same 300 on the same contract, with
            // `cConfiguracion.ContraAsiento` as its payment method.
            Assert.Equal(new object[] { cConfiguracion.ContraAsiento, 300m, true, contrato }, new object[] { contra.FormaPago, contra.Importe, contra.EsIngreso(), contra.Contrato });
            Assert.Equal(caja.OperacionesConcretadas(false), Items(ventana));
            Assert.Equal(efectivo + 1000, Saldo(ventana));

            Elegir(ventana, ingreso);
            using (new Dialogos(Con<frm_modTexto>(f => { Control<TextBox>(f, "txt_texto").Text = "Cobro en mano"; Guardar(f); })))
                Menu(ventana, "cms_cambiarComentario");
            Assert.Equal("Cobro en mano", ingreso.Comentario);

            // Found by its number and verified; unverified from the grid's menu.
            ToolStripTextBox buscar = Campo<ToolStripTextBox>(ventana, "tstb_numOperacion");
            // The search box takes the operation number; Enter ('\r') below runs the lookup.
            buscar.Text = ingreso.Nro.ToString();
            using (Dialogos dialogos = new Dialogos(Si))
            {
                Llamar(ventana, "tstb_numOperacion_KeyPress", buscar, new KeyPressEventArgs('\r'));
                // The question starts with "Operación N: "; answering it through `Si` marks the
                // operation as verified.
                Assert.StartsWith("Operación " + ingreso.Nro + ": ", dialogos.Vistos.Single());
            }
            Assert.True(ingreso.Vista);
            // The right click picks its row, not the current one.
            Elegir(ventana, pago);
            // The event points at the row of `ingreso` while the current row is `pago`. After the
            // menu item, `ingreso` is unverified again and `pago` stays unverified.
            Llamar(ventana, "dgrid_operaciones_CellMouseClick", Grilla(ventana), new DataGridViewCellMouseEventArgs(0, Items(ventana).IndexOf(ingreso), 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0)));
            Menu(ventana, "tsm_verificar");
            Campo<ContextMenuStrip>(ventana, "cms_grilla").Close();
            Assert.False(ingreso.Vista || pago.Vista);

            // A double click on a payment opens its reservation.
            Elegir(ventana, pago);
            Llamar(ventana, "dgrid_operaciones_MouseDoubleClick", Grilla(ventana), new MouseEventArgs(MouseButtons.Left, 2, 5, 34, 0));
            Esperar();
            // The reservation window is found through the reservation of the payment's occupation,
            // then closed.
            ctrlFormsReservas.Activa().BuscarForm(new ctrlReservas().DevolverReservaPorOcupacion(estadia)).Close();

            // A restart loads the same from the database.
            Func<string> grilla = () => string.Join("|", Items(ventana).Cast<cOperacion>().Select(o => o.Nro + " " + o.Importe.ToString("0.00") + " " + o.Comentario + " " + o.Vista + " " + o.FormaPago));
            string antes = grilla();
            decimal saldo = Saldo(ventana);
            Cerrar(ventana);
            // Empties the three static maps of `ctrlCajas`, so the reopened window must load
            // registers and operations again from the database.
            foreach (string mapa in new[] { "_cajas", "_operaciones", "_cargadas" })
            {
                object o = typeof(ctrlCajas).GetField(mapa, _privado).GetValue(null);
                o.GetType().GetMethod("Clear").Invoke(o, null);
            }
            ventana = Ventana(new ctrlCajas().TraerCajaActual());
            Assert.Equal(antes, grilla());
            Assert.Equal(saldo, Saldo(ventana));
            Cerrar(ventana);
        }

        [Fact]
        public void UnImporteVacioNoNumericoOCeroSeRechazaConUnMensajeYNoSeGuardaNada()
        {
            cSubconcepto sub = Subconcepto("Importes");
            cCaja caja = new ctrlCajas().TraerCajaActual();
            cOperacion vieja = Operacion(caja, sub, 1, 50, true, DateTime.Now);
            frm_caja ventana = Ventana(caja);
            int antes = caja.Operaciones().Count;
            // "" and "abc" are tried once each. While a visible confirmation is up, the operation
            // form is reported as handled without acting. Once the queue is empty the handler
            // returns false for it.
            Queue<string> importes = new Queue<string>(new[] { "", "abc" });
            // Each try is refused and leaves the dialog open; then the user closes it.
            using (Dialogos dialogos = new Dialogos(f => f is frm_opeComun &&
                (Application.OpenForms.OfType<frm_confirmacion>().Any(c => c.Visible) || importes.Count > 0 && Cargar(sub, "Efectivo", importes.Dequeue(), true)(f))))
            {
                Clic(ventana, "btn_agregar");
                // One refusal each for the empty amount and the non-numeric one.
                Assert.Equal(2, dialogos.Vistos.Count(v => v.StartsWith("Mensaje de error o aviso")));
                // Editing (btn_modificar_Click, wired to no control) shows the refusal alone too.
                importes.Enqueue("");
                Elegir(ventana, vieja);
                Llamar(ventana, "btn_modificar_Click", null, EventArgs.Empty);
                Assert.Equal(3, dialogos.Vistos.Count(v => v.StartsWith("Mensaje de error o aviso")));
            }
            using (Dialogos dialogos = new Dialogos(Cargar(sub, "Efectivo", "0", true)))
            {
                Clic(ventana, "btn_agregar");
                // A zero amount gets its own message, which contains "mayor a cero".
                Assert.Contains(dialogos.Vistos, v => v.Contains("mayor a cero"));
            }
            // Neither the refused additions nor the refused edit saved anything.
            Assert.Equal(antes, caja.Operaciones().Count);
            // The refused edit left the old operation's 50 unchanged.
            Assert.Equal(50, vieja.Importe);
            Cerrar(ventana);
        }

        [Fact]
        public void AlCerrarLaCajaActualSeAbreLaSiguienteConSusSaldosYLaCerradaNoTomaOperaciones()
        {
            // A database whose registers are all closed: the start-up routine opens this month's.
            cBaseDatos.Ejecutar("UPDATE Cajas SET cerrada = 1 WHERE cerrada = 0");
            ctrlCajas cajas = new ctrlCajas();
            cajas.RutinaDeControl();
            cCaja caja = cajas.TraerCajaActual();
            cSubconcepto sub = Subconcepto("Cierre");
            Operacion(caja, sub, 1, 800, true, DateTime.Now);
            Operacion(caja, sub, 2, 300, false, DateTime.Now, Contrato("Cierre"));
            // Captured before closing. The next register must start with these subtotals as its
            // initial balances.
            List<string> subtotales = Texto(caja.Subtotales());

            // A user without the registers permission is not offered the closing.
            int permiso = Entorno.Insertar("INSERT INTO Permisos (nombre, reservas, unidades, usuarios, ocupaciones, cuentas, cajas, operaciones, configuracion, bar, ventas, verificador, estadisticas) " +
                "VALUES ('Sin cajas', 1, 1, 1, 1, 1, 0, 1, 1, 1, 1, 1, 1)");
            cConfiguracion.UsuarioLogueado = new ctrlUsuarios().Buscar(Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Sin cajas', 3, 'x', @p0, 1)", permiso));
            frm_caja ventana = Ventana(caja);
            Assert.False(Control<Button>(ventana, "btn_cerrarCaja").Visible);
            cConfiguracion.UsuarioLogueado = _usuario;

            // Back with the cashier; `Ventana` closes the previous window and builds one that
            // offers the closing.
            ventana = Ventana(caja);
            using (new Dialogos(Si))
                Clic(ventana, "btn_cerrarCaja");
            // Checked both on the object and in the `Cajas` row.
            Assert.True(caja.Cerrada && (bool)cBaseDatos.Valor("SELECT cerrada FROM Cajas WHERE id = @p0", caja.ID()));
            cCaja siguiente = cajas.TraerCajaActual();
            // The next register is dated exactly one month after the closed one.
            Assert.Equal(caja.Fecha.AddMonths(1), siguiente.Fecha);
            Assert.Equal(subtotales, Texto(siguiente.SaldosIniciales()));
            // Saving into a closed register throws, with "cerrada" in the message.
            Assert.Contains("cerrada", Assert.Throws<Exception>(() => Operacion(caja, sub, 1, 10, true, DateTime.Now)).Message);
            ventana = Ventana(caja);
            Assert.False(Control<Button>(ventana, "btn_agregar").Visible || Control<Button>(ventana, "btn_cerrarCaja").Visible);
            Cerrar(ventana);
        }

        [Fact]
        public void LosReportesSaldosYDuplicadasDeLaCajaMuestranSusCifras()
        {
            DateTime mes = new DateTime(2003, 3, 1);
            cCaja caja = CajaConOperaciones(mes, "Reportes");
            frm_caja ventana = Ventana(caja);
            Menu(ventana, "tsm_facturacion");
            // Only the stay payment is billed: day 5, 1000, with an empty cell and a total row of
            // 1000.
            Assert.Equal(new object[] { mes.AddDays(4), "Reportes", 1000m, DBNull.Value, "Total", 1000m }, Celdas(Abierto<REPORTES.FacturacionMensualFrm>()));
            Menu(ventana, "tsm_resumen");
            // Per payment method: initial, ins, outs, final. Cash 500, 1000, 200, 1300; transfer
            // 1000, 700, 100, 1600; totals 1500, 1700, 300, 2900.
            Assert.Equal(new object[] { "Efectivo", 500m, 1000m, 200m, 1300m, "Transferencia", 1000m, 700m, 100m, 1600m, "Total", 1500m, 1700m, 300m, 2900m },
                Celdas(Abierto<REPORTES.CajaMensualResumenFrm>()));
            Menu(ventana, "tsm_detalle");
            DataTable detalle = (DataTable)Grilla(Abierto<REPORTES.CajaMensualFrm>()).DataSource;
            // Running balance from the 1500 initial total: +1000 = 2500, -200 = 2300, +700 = 3000,
            // -100 = 2900.
            Assert.Equal(new[] { 1500m, 2500m, 2300m, 3000m, 2900m }, detalle.Rows.Cast<DataRow>().Select(f => (decimal)f["Saldo"]));

            // The day's sheet: the cash operations of the chosen day.
            using (new Dialogos(Con<frm_eleccionFechas>(f => { Control<DateTimePicker>(f, "dtp_fecha").Value = mes.AddDays(4); Guardar(f); })))
                Clic(ventana, "btn_cajaDiaria");
            DataTable dia = (DataTable)Grilla(Abierto<REPORTES.ConsultaOperacionesFrm>()).DataSource;
            // Day 5 holds only the two cash operations, the 1000 in and the 200 out.
            Assert.Equal(new object[] { "Efectivo", true, 1000m, "Efectivo", false, 200m }, dia.Rows.Cast<DataRow>().SelectMany(f => new[] { f["FormaDePago"], f["Ingreso"], f["Importe"] }));

            List<object> cuentas = null, subtotales = null;
            // The assignment captures the dialog's grid items. `Items` never returns null, so the
            // handler always returns false.
            using (new Dialogos(f => (cuentas = Items(f)) == null))
                Menu(ventana, "tsm_saldosCuentas");
            // The contract's account nets 700 - 100 = 600.
            Assert.Equal(new[] { caja.Operaciones()[2].Contrato.Cuenta + " 600" }, cuentas.Select(c => c.GetType().GetProperty("Cuenta").GetValue(c) + " " + c.GetType().GetProperty("Saldo").GetValue(c)));
            using (new Dialogos(f => (subtotales = Items(f)) == null))
                Menu(ventana, "tsm_saldosSubtotales");
            Assert.Equal(new[] { "Efectivo 1300,00", "Transferencia 1600,00" }, Texto(subtotales));

            // A payment and an expense entered twice are listed, with the columns of an operation.
            List<cOperacion> dobles = new List<cOperacion> { caja.Operaciones()[0], null, caja.Operaciones()[1], null };
            dobles[1] = Operacion(caja, dobles[0].Subconcepto, 1, 1000, true, mes.AddDays(4), null, ((cPago)dobles[0]).NroOcupacion());
            dobles[3] = Operacion(caja, dobles[2].Subconcepto, 1, 200, false, mes.AddDays(4));
            // Its button is hidden (frm_caja.Designer.cs:345).
            using (new Dialogos())
                Llamar(ventana, "btn_saldosAnteriores_Click", null, EventArgs.Empty);
            frm_seleccion duplicadas = Abierto<frm_seleccion>();
            // The list holds the originals and their repeats in the order built above.
            Assert.Equal(dobles, Items(duplicadas));
            Assert.DoesNotContain(Grilla(duplicadas).Columns.Cast<DataGridViewColumn>(), c => c.Name == "Saldo");
            duplicadas.Close();
            // Closes every report window this test opened.
            foreach (Form f in Application.OpenForms.OfType<REPORTES.ReporteFrm>().ToList()) f.Close();
            Cerrar(ventana);
        }

        [Fact]
        public void LosGraficosDeLaCajaMuestranSusCifrasPorDia()
        {
            cCaja caja = CajaConOperaciones(new DateTime(2004, 3, 1), "Graficos");
            frm_caja ventana = Ventana(caja);
            // The account name is the label of the accounts chart's curve.
            string cuenta = caja.Operaciones()[2].Contrato.Cuenta.ToString();
            foreach (KeyValuePair<string, string[]> grafico in new Dictionary<string, string[]>
            {
                { "tsm_grafOperaciones", new[] { "Graficos 05/03 800", "Graficos 06/03 700", "Graficos 07/03 -100" } },
                { "tsm_grafIngresos", new[] { "Graficos 05/03 1000", "Graficos 06/03 700" } },
                { "tsm_grafEgresos", new[] { "Graficos 05/03 200", "Graficos 07/03 100" } },
                { "tsm_grafCuentas", new[] { cuenta + " 06/03 700", cuenta + " 07/03 -100" } },
            })
            {
                Menu(ventana, grafico.Key);
                frm_grafico frm = Abierto<frm_grafico>();
                Assert.Equal(grafico.Value, Puntos(frm));
                frm.Close();
            }
            Cerrar(ventana);
        }

        [Fact]
        public void LaPlataACuentaListaLosPagosACuentaConSuTotal()
        {
            int estadia = Estadia(30600001);
            // A cash payment of 250 on the stay, in the configured "on account" subconcept.
            Operacion(new ctrlCajas().TraerCajaActual(), cConfiguracion.SubconceptoACuenta, 1, 250, true, DateTime.Now, null, estadia);
            Menu(new Frm_index(null, null, null, new ctrlCajas(), null), "tsm_plataAcuenta");
            frm_consultaBase consulta = Abierto<frm_consultaBase>();
            List<DataRowView> filas = Items(consulta).Cast<DataRowView>().ToList();
            Assert.Contains(filas, f => (int)f["Reserva"] == new ctrlReservas().DevolverReservaPorOcupacion(estadia).ID() && (string)f["Cliente"] == "Cliente 30600001" && (decimal)f["Importe"] == 250);
            // The label shows the sum of the Importe column of every listed row.
            Assert.Equal("Total: $ " + filas.Sum(f => (decimal)f["Importe"]), Control<Label>(consulta, "lbl_busqueda").Text);
            consulta.Close();
        }

        [Fact]
        public void LaRutinaDeInicioAbreLaCajaDelMesConLosSaldosDeLaUltimaCerradaSiNoHayAbierta()
        {
            // The last register (by date) and every other one are closed.
            CajaConOperaciones((DateTime)cBaseDatos.Valor("SELECT MAX(fecha) FROM Cajas"), "Rutina");
            cBaseDatos.Ejecutar("UPDATE Cajas SET cerrada = 1 WHERE cerrada = 0");
            ctrlCajas cajas = new ctrlCajas();
            cajas.RutinaDeControl();
            cCaja actual = cajas.TraerCajaActual();
            // The opened register is dated on the first day of the current month.
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), actual.Fecha);
            Assert.Equal(new[] { "Efectivo 1300,00", "Transferencia 1600,00" }, Texto(actual.SaldosIniciales()));
            // At the next start there is a current register: nothing is opened.
            object cantidad = cBaseDatos.Valor("SELECT COUNT(*) FROM Cajas");
            cajas.RutinaDeControl();
            Assert.Equal(cantidad, cBaseDatos.Valor("SELECT COUNT(*) FROM Cajas"));
            // The second run adds no row and returns the very same register object.
            Assert.Same(actual, cajas.TraerCajaActual());
        }

        [Fact]
        public void LasEstadisticasDeCajasMuestranLasCerradasGraficanYExportanLaGrilla()
        {
            cCaja caja = CajaConOperaciones(new DateTime(2005, 3, 1), "Estadisticas");
            new ctrlCajas().Cerrar(caja);
            // The billing of that single month holds only the 1000 stay payment.
            Assert.Equal(1000m, new ctrlCajas().Facturaciones(caja, caja, false).Rows[0]["Importe"]);
            string carpeta = Path.Combine(Path.GetTempPath(), "excel-cajas-" + Guid.NewGuid());
            // The export below writes into this fresh folder, which the last assertion reads.
            Environment.SetEnvironmentVariable("EXCEL_STANDIN_DIR", carpeta);
            Frm_index principal = new Frm_index(null, null, null, new ctrlCajas(), null);
            Menu(principal, "tsm_estadisticasCajas");
            // The window runs on its own thread: the test acts on it through Invoke.
            frm_estadisticasCajas estadisticas = Campo<frm_estadisticasCajas>(principal, "_frm");
            while (!estadisticas.IsHandleCreated || Control<ComboBox>(estadisticas, "cb_cajasHasta").Items.Count == 0) System.Threading.Thread.Sleep(50);
            List<string> filas = null, puntos = null;
            estadisticas.Invoke(new Action(() =>
            {
                // The same register as both the start and the end of the range.
                Control<ComboBox>(estadisticas, "cb_cajasDesde").Text = Control<ComboBox>(estadisticas, "cb_cajasHasta").Text = caja.ToString();
                Clic(estadisticas, "btn_mostrar");
                filas = Grilla(estadisticas).Rows.Cast<DataGridViewRow>().Select(f => string.Join(";", f.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value)))).ToList();
                Clic(estadisticas, "btn_grafico");
                frm_grafico grafico = Application.OpenForms.OfType<frm_grafico>().Last();
                puntos = Puntos(grafico);
                Clic(estadisticas, "btn_reporte");
                grafico.Close();
                estadisticas.Close();
            }));
            // 1400 equals the month's ins less its outs, 1700 - 300.
            Assert.Equal(new[] { new DateTime(2005, 3, 1) + ";Estadisticas;1400,00" }, filas);
            Assert.Equal(new[] { "Estadisticas 01/03 1400" }, puntos);
            // The single exported file holds a header line and then the grid rows, with cells
            // separated by ';'.
            Assert.Equal(new[] { "Fecha;Concepto;Importe" }.Concat(filas), File.ReadAllLines(Directory.GetFiles(carpeta).Single()));
        }
    }
}
