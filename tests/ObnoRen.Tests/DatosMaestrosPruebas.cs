/*
 * Runs the program's ABM forms inside a real WinForms message loop, changing records through their
 * controls, then checks the outcome in a freshly opened window and in the database. Each test
 * passes a form to Abrir, whose steps run once the form is shown and use Agregar, Modificar and
 * Eliminar. These find controls by name, fill them with Poner and press the form's buttons. A
 * Dialogos instance collects the dialog texts shown meanwhile, which Aviso searches. AlReabrir
 * reads a new window's grid filtered by each test's name prefix, and Fila reads the first row of a
 * SQL query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// ABM of users, permissions, interfaces, localities, clients, owners, banks, accounts,
    /// contracts, payment methods, concepts, articles and consumptions, through their forms: two
    /// additions, one modification, one deletion and an addition missing a required field; then a
    /// new window and the database show the result.
    /// </summary>
    public class DatosMaestrosPruebas
    {
        /// <summary>
        /// xUnit builds a new instance for each Fact, so this runs before every test.
        /// </summary>
        public DatosMaestrosPruebas()
        {
            Entorno.Preparar();
            // Only this workstation's own records from now on: no pending changes of other tests.
            cConfiguracion.UltimoRegistro = DateTime.Now;
        }

        #region Ayudas
        /// <summary>
        /// Shows the form, runs the steps while it is open and closes it.
        /// </summary>
        private static void Abrir(Form f, Action<Form> pasos)
        {
            // An exception thrown inside the posted callback would not reach the test method, so
            // it is kept here and rethrown after Application.Run returns, with the original as the
            // inner exception.
            Exception error = null;
            // BeginInvoke queues the steps, so they run after the Shown handlers finish, on the
            // form's own message loop.
            f.Shown += (s, e) => f.BeginInvoke(new Action(() =>
            {
                try { pasos(f); }
                catch (Exception ex) { error = ex; }
                // Closing the form ends Application.Run below. The IsDisposed check skips forms
                // already closed by the steps.
                if (!f.IsDisposed) f.Close();
            }));
            // Application.Run blocks until the form closes, so Abrir returns only after every step
            // has run.
            Application.Run(f);
            if (error != null) throw new Exception("Con el formulario abierto", error);
        }

        /// <summary>
        /// Find with searchAllChildren true also looks inside panels and group boxes. Single throws
        /// if the name matches no control or several, so a renamed control fails the test.
        /// PerformClick runs the same Click handler a user would.
        /// </summary>
        private static void Click(Form f, string boton)
        {
            ((Button)f.Controls.Find(boton, true).Single()).PerformClick();
        }

        /// <summary>
        /// Pairs of control name, value.
        /// </summary>
        private static void Poner(Form f, object[] campos)
        {
            // Reads the array two at a time, so an odd length throws on campos[i + 1]. The type
            // checks run in order: a Button gets a Color as BackColor, and a string goes to Text
            // on any other control, which lets a combo box be typed into. Any other value is cast
            // to ComboBox and selected as an item.
            for (int i = 0; i < campos.Length; i += 2)
            {
                Control c = f.Controls.Find((string)campos[i], true).Single();
                object v = campos[i + 1];
                // Convert.ToDecimal accepts both the int and the double literals the tests pass,
                // e.g. 15000.5 becomes 15000.5M.
                if (c is NumericUpDown) ((NumericUpDown)c).Value = Convert.ToDecimal(v);
                else if (c is CheckBox) ((CheckBox)c).Checked = (bool)v;
                else if (c is DateTimePicker) ((DateTimePicker)c).Value = (DateTime)v;
                else if (c is Button) c.BackColor = (Color)v;
                else if (v is string) c.Text = (string)v;
                else ((ComboBox)c).SelectedItem = v;
            }
        }

        private static List<T> Grilla<T>(Form f)
        {
            // Reads the objects bound through DataSource rather than the cell texts. Cast throws
            // if any item is not a T.
            return ((IList)((DataGridView)f.Controls.Find("dgrid_objetos", true).Single()).DataSource).Cast<T>().ToList();
        }

        private static T Elegir<T>(Form f, Func<T, bool> cual)
        {
            DataGridView grilla = (DataGridView)f.Controls.Find("dgrid_objetos", true).Single();
            // Single requires the predicate to match exactly one row of the grid.
            T elegido = Grilla<T>(f).Single(cual);
            // The row index is the object's position in the bound list, and the first visible cell
            // is used because WinForms throws when CurrentCell is set to a hidden cell. Moving
            // CurrentCell is what makes the form's buttons act on that row.
            grilla.CurrentCell = grilla.Rows[Grilla<T>(f).IndexOf(elegido)].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            return elegido;
        }

        private static void Agregar(Form f, params object[] campos)
        {
            // Order matters: agregar first puts the form into adding, then the fields are filled,
            // then guardar saves.
            Click(f, "btn_agregar");
            Poner(f, campos);
            Click(f, "btn_guardar");
        }

        /// <summary>
        /// Returns the object chosen before saving, so a caller can check that this same instance
        /// was changed, as Interfaces does.
        /// </summary>
        private static T Modificar<T>(Form f, Func<T, bool> cual, params object[] campos)
        {
            T elegido = Elegir(f, cual);
            Click(f, "btn_modificar");
            Poner(f, campos);
            Click(f, "btn_guardar");
            return elegido;
        }

        private static void Eliminar<T>(Form f, Func<T, bool> cual)
        {
            // A refused deletion does not throw here; its notice is found later through Aviso.
            Elegir(f, cual);
            Click(f, "btn_eliminar");
        }

        /// <summary>
        /// The rows starting with the prefix in a new window, as when the program restarts.
        /// </summary>
        private static List<string> AlReabrir<T>(Form f, string prefijo, Func<T, string> texto)
        {
            // lista is assigned inside the callback and read only after Abrir returns. The prefix
            // keeps only the rows this test created in the shared database, e.g. "U4".
            List<string> lista = null;
            Abrir(f, g => lista = Grilla<T>(g).Select(texto).Where(t => t.StartsWith(prefijo)).ToList());
            return lista;
        }

        /// <summary>
        /// The first row of the query, its values separated by spaces.
        /// </summary>
        private static string Fila(string sql, params object[] valores)
        {
            // Rows[0] throws if the query returns nothing. Values are joined through their
            // ToString, so bit columns read "True"/"False", as in "True False True".
            return string.Join(" ", cBaseDatos.Consultar(sql, valores).Rows[0].ItemArray);
        }

        private static object[] Marcar(string nombre, int cuantos, params int[] marcados)
        {
            // Marcar("chk_permiso", 12, 0, 5) gives chk_permiso0, true, chk_permiso1, false …
            // chk_permiso5, true … chk_permiso11, false. That is 24 entries setting every box, so
            // unlisted boxes are cleared.
            return Enumerable.Range(0, cuantos).SelectMany(i => new object[] { nombre + i, marcados.Contains(i) }).ToArray();
        }

        private static void Aviso(Dialogos dialogos, string texto)
        {
            // Passes if any dialog seen so far has the error-or-notice title and contains the
            // text. Order and count are not checked.
            Assert.Contains(dialogos.Vistos, d => d.StartsWith("Mensaje de error o aviso") && d.Contains(texto));
        }
        #endregion

        #region Usuarios
        /// <summary>
        /// Two additions, one rename with a new password, one deletion, then three rejected
        /// additions.
        /// </summary>
        [Fact]
        public void Usuarios()
        {
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(frm_abmUsuarios.AbrirForm(), f =>
                {
                    Agregar(f, "txt_dni", "401", "txt_nombre", "U4 Marta", "txt_clave", "m1", "txt_mail", "marta@example.com");
                    Agregar(f, "txt_dni", "402", "txt_nombre", "U4 Pedro", "txt_clave", "p1");
                    Modificar<cUsuario>(f, u => u.Nombre == "U4 Pedro", "txt_nombre", "U4 Pedro Gil", "txt_clave", "p2");
                    Eliminar<cUsuario>(f, u => u.Nombre == "U4 Marta");
                    // Rejected in turn for the empty name, the reserved name "Ninguno" and a
                    // duplicate of the renamed user. DNI 403 can repeat because none of these is
                    // saved.
                    foreach (string nombre in new[] { "", "Ninguno", "U4 Pedro Gil" })
                        Agregar(f, "txt_dni", "403", "txt_nombre", nombre);
                });
                Aviso(dialogos, "nombre del usuario");
                Aviso(dialogos, "Ninguno está reservado");
                Aviso(dialogos, "Ya existe un usuario");
            }
            // Marta was deleted and the three rejected additions left nothing, so only the renamed
            // user remains.
            Assert.Equal(new[] { "U4 Pedro Gil" }, AlReabrir<cUsuario>(frm_abmUsuarios.AbrirForm(), "U4", u => u.Nombre));
            // The DNI stays 402 and the clave column holds the new value p2.
            Assert.Equal("402 p2", Fila("SELECT dni, clave FROM Usuarios WHERE nombre = 'U4 Pedro Gil'"));
        }

        /// <summary>
        /// As Frm_index's wizard does: it opens adding, with the administrator profile, and
        /// closes on saving.
        /// </summary>
        [Fact]
        public void PrimerIngresoCreaAlAdministrador()
        {
            // Built directly instead of through Abrir, because saving closes this form on its own.
            frm_abmUsuarios f = new frm_abmUsuarios(true);
            f.Shown += (s, e) => f.BeginInvoke(new Action(() =>
            {
                Poner(f, new object[] { "txt_dni", "30999888", "txt_nombre", "Aa Admin U4", "txt_clave", "admin" });
                Click(f, "btn_guardar");
            }));
            // ShowDialog returns once the form hides itself after saving.
            f.ShowDialog();
            Assert.False(f.Visible);
            // No profile was set in the form, yet the saved user holds the Administrador
            // permission.
            cUsuario admin = new ctrlUsuarios().DevolverLista().Single(u => u.Nombre == "Aa Admin U4");
            Assert.Equal("Administrador", admin.Permiso.Nombre);
            Assert.True(new ctrlUsuarios().Login(admin, "admin"));
        }

        /// <summary>
        /// A profile change must reach the user already logged in, not only the database.
        /// </summary>
        [Fact]
        public void PermisosCambianLosDelUsuarioLogueado()
        {
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(frm_abmPermisos.AbrirForm(), f =>
                {
                    // 0 Reservas, 5 Cajas, 8 Bar.
                    Agregar(f, new object[] { "txt_nombre", "P4 Conserje" }.Concat(Marcar("chk_permiso", 12, 0, 5)).ToArray());
                    // Mucama gets only box 8, Bar.
                    Agregar(f, new object[] { "txt_nombre", "P4 Mucama" }.Concat(Marcar("chk_permiso", 12, 8)).ToArray());
                    // The permission comes from the grid, so the logged user holds the same
                    // cPermiso object the form edits.
                    cUsuario usuario = new cUsuario("P4 Usuario", 404, "", "", "", "", null, "x", Grilla<cPermiso>(f).Single(p => p.Nombre == "P4 Conserje"),
                        new ctrlUsuarios().DevolverListaInterfaces()[0]);
                    new ctrlUsuarios().Guardar(null, usuario);
                    cConfiguracion.UsuarioLogueado = usuario;
                    // New marks 0 and 8 clear Cajas and set Bar, which the next two asserts read
                    // through the logged user's permission.
                    Modificar<cPermiso>(f, p => p.Nombre == "P4 Conserje", Marcar("chk_permiso", 12, 0, 8));
                    Assert.False(cConfiguracion.UsuarioLogueado.Permiso.Cajas());
                    Assert.True(cConfiguracion.UsuarioLogueado.Permiso.Bar());
                    // Refused, because the saved user has this profile. Mucama's deletion goes
                    // through, and the blank " " name is rejected like an empty one.
                    Eliminar<cPermiso>(f, p => p.Nombre == "P4 Conserje");
                    Eliminar<cPermiso>(f, p => p.Nombre == "P4 Mucama");
                    Agregar(f, "txt_nombre", " ");
                });
                Aviso(dialogos, "perfil P4 Conserje porque lo usan");
                Aviso(dialogos, "nombre del perfil");
            }
            Assert.Equal(new[] { "P4 Conserje" }, AlReabrir<cPermiso>(frm_abmPermisos.AbrirForm(), "P4", p => p.Nombre));
            // reservas, cajas, bar match marks 0 and 8 from the modification.
            Assert.Equal("True False True", Fila("SELECT reservas, cajas, bar FROM Permisos WHERE nombre = 'P4 Conserje'"));
        }

        [Fact]
        public void Interfaces()
        {
            // Captured by the closure so the instance can be checked after the window closes.
            cInterfaz oscura = null;
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(frm_abmInterfaces.AbrirForm(), f =>
                {
                    // Poner sets a Button's BackColor for a Color. Per the asserts, btn_color0
                    // maps to fondo and btn_color1 to grilla.
                    Agregar(f, "txt_nombre", "I4 Oscura", "btn_color0", Color.DimGray, "btn_color1", Color.Gray);
                    Agregar(f, "txt_nombre", "I4 Clara", "btn_color0", Color.White);
                    oscura = Modificar<cInterfaz>(f, i => i.Nombre == "I4 Oscura", "btn_color0", Color.Black);
                    Eliminar<cInterfaz>(f, i => i.Nombre == "I4 Clara");
                    Agregar(f, "txt_nombre", "");
                });
                Aviso(dialogos, "nombre de la interfaz");
            }
            // The shared instance, the one its users hold, has the new colour.
            Assert.Equal(Color.Black.ToArgb(), oscura.Fondo().COLOR.ToArgb());
            Assert.Equal(new[] { "I4 Oscura" }, AlReabrir<cInterfaz>(frm_abmInterfaces.AbrirForm(), "I4", i => i.Nombre));
            // fondo is stored as the ARGB integer of Black, and grilla keeps the Gray set at
            // creation because the modification only touched color0.
            Assert.Equal(Color.Black.ToArgb() + " " + Color.Gray.ToArgb(), Fila("SELECT fondo, grilla FROM Interfaces WHERE nombre = 'I4 Oscura'"));
        }

        [Fact]
        public void LocalidadesYProvincias()
        {
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(new frm_abmLocalidades(false), f =>
                {
                    // An existing province is chosen by its text. A new name typed in, as on the
                    // next line, creates the province with the locality.
                    Agregar(f, "txt_nombre", "L4 Tandil", "cb_provincias", "Buenos Aires");
                    Agregar(f, "txt_nombre", "L4 Ushuaia", "cb_provincias", "L4 Tierra del Fuego");
                    Assert.Equal("1", Fila("SELECT COUNT(*) FROM Provincias WHERE nombre = 'L4 Tierra del Fuego'"));
                    // The lowercase "santa fe" ends up as the existing Santa Fe, as the assert
                    // after reopening shows.
                    cLocalidad ushuaia = Modificar<cLocalidad>(f, l => l.Nombre == "L4 Ushuaia", "cb_provincias", "santa fe");
                    // A client pointing at Ushuaia makes its deletion below be refused.
                    Entorno.Insertar("INSERT INTO Clientes (dni, nombre, idLocalidad) VALUES (27444009, 'L4 Cliente', @p0)", ushuaia.ID());
                    Eliminar<cLocalidad>(f, l => l.Nombre == "L4 Ushuaia");
                    Eliminar<cLocalidad>(f, l => l.Nombre == "L4 Tandil");
                    Agregar(f, "txt_nombre", "", "cb_provincias", "Buenos Aires");
                });
                Aviso(dialogos, "L4 Ushuaia porque la usan");
                Aviso(dialogos, "nombre de la localidad");
            }
            // Tandil was deleted, and Ushuaia remains under its new province.
            Assert.Equal(new[] { "L4 Ushuaia, Santa Fe" }, AlReabrir<cLocalidad>(new frm_abmLocalidades(false), "L4", l => l.Nombre + ", " + l.oProvincia().Nombre));
            // The province left without localities is gone.
            Assert.Equal("0", Fila("SELECT COUNT(*) FROM Provincias WHERE nombre = 'L4 Tierra del Fuego'"));
        }
        #endregion

        #region Clientes y propietarios
        /// <summary>
        /// Adds a three-day reservation for the client. If the table has no users it first inserts
        /// one, because the reservation takes the lowest user id. Returns Entorno.Insertar's
        /// result, which ConsumosDeUnaEstadia uses as the reservation id.
        /// </summary>
        private static int Reservar(int dni, DateTime desde)
        {
            if (Fila("SELECT COUNT(*) FROM Usuarios") == "0")
                Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('R4 Usuario', 405, 'x', 1, 1)");
            return Entorno.Insertar("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                "VALUES (@p0, 2, 1, (SELECT MIN(id) FROM Usuarios), @p1, @p2, NOW(), '', '', 0, 0)", dni, desde, desde.AddDays(3));
        }

        /// <summary>
        /// Returns true so it can end the &amp;&amp; in the Dialogos predicate after answering the
        /// date dialog.
        /// </summary>
        private static bool Fechas(Form f, DateTime fecha)
        {
            Poner(f, new object[] { "dtp_fecha", fecha });
            Click(f, "btn_guardar");
            return true;
        }

        [Fact]
        public void ClientesConSusExportaciones()
        {
            // A fresh folder per run, so the single .csv and the mails file read at the end can
            // only come from this test.
            string carpeta = Path.Combine(Path.GetTempPath(), "clientes4-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("EXCEL_STANDIN_DIR", carpeta);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", carpeta);
            // Inserted directly with a plate that the form never sets, to check that a
            // modification keeps it.
            Entorno.Insertar("INSERT INTO Clientes (dni, nombre, mail, idLocalidad, patente) VALUES (27444003, 'C4 Carla', 'carla4@example.com', 1, 'AB123CD')");
            // The export range desde to desde + 10 covers the reservations at +1, +2 and +5 added
            // below.
            DateTime desde = DateTime.Today.AddDays(400);
            // Answers the date dialogs of the exports: from desde to desde + 10.
            using (Dialogos dialogos = new Dialogos(d => d is frm_eleccionFechas && Fechas(d, d.Text.Contains("desde") ? desde : desde.AddDays(10))))
            {
                Abrir(frm_abmClientes.AbrirForm(), f =>
                {
                    Agregar(f, "txt_dni", "", "txt_nombre", "C4 Sin DNI");
                    // Exactly one notice so far: the addition without a DNI.
                    Assert.Single(dialogos.Vistos, d => d.StartsWith("Mensaje de error o aviso"));
                    Agregar(f, "txt_dni", "27444001", "txt_nombre", "C4 Ana", "txt_mail", "ana4@example.com");
                    Agregar(f, "txt_dni", "27444002", "txt_nombre", "C4 Beto", "txt_mail", "beto4@example.com");
                    Modificar<cCliente>(f, c => c.DNI == 27444003, "txt_nombre", "C4 Carla Paz");
                    Eliminar<cCliente>(f, c => c.DNI == 27444001);
                    // Deleting the last row leaves the grid usable.
                    Agregar(f, "txt_dni", "27444099", "txt_nombre", "Zz C4 Último");
                    Eliminar<cCliente>(f, c => c.DNI == 27444099);
                    // Beto's reservation makes his deletion below be refused. It and Carla's two
                    // reservations fall inside the export range.
                    Reservar(27444002, desde.AddDays(1));
                    Reservar(27444003, desde.AddDays(2));
                    Reservar(27444003, desde.AddDays(5));
                    Eliminar<cCliente>(f, c => c.DNI == 27444002);
                    Click(f, "btn_exportarExcel");
                    Click(f, "btn_exportarMails");
                });
                Aviso(dialogos, "C4 Beto porque tiene reservas");
            }
            // Ana and the added-then-deleted client are gone. Beto stays because his deletion was
            // refused.
            Assert.Equal(new[] { "C4 Beto", "C4 Carla Paz" }, AlReabrir<cCliente>(frm_abmClientes.AbrirForm(), "C4", c => c.Nombre));
            // The plate of the modified client is kept.
            Assert.Equal("AB123CD", Fila("SELECT patente FROM Clientes WHERE dni = 27444003"));
            // Header plus the two clients with reservations in the range, each line ending in
            // CRLF.
            Assert.Equal("Nombre;Mail\r\nC4 Beto;beto4@example.com\r\nC4 Carla Paz;carla4@example.com\r\n", File.ReadAllText(Directory.GetFiles(carpeta, "*.csv").Single()));
            // The file name takes desde as day-month-year, without leading zeros, behind "Mails-".
            Assert.Equal(new[] { "beto4@example.com", "carla4@example.com" }, File.ReadAllLines(Path.Combine(carpeta, desde.ToString("'Mails-'d-M-yyyy'.txt'"))));
        }

        [Fact]
        public void Propietarios()
        {
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(new frm_abmPropietarios(), f =>
                {
                    Agregar(f, "txt_dni", "20444001", "txt_nombre", "Q4 Juan", "txt_tel", "111");
                    Agregar(f, "txt_dni", "20444002", "txt_nombre", "Q4 Rosa");
                    Modificar<cPropietario>(f, p => p.Nombre == "Q4 Rosa", "txt_nombre", "Q4 Rosa Díaz", "txt_tel", "222");
                    Eliminar<cPropietario>(f, p => p.Nombre == "Q4 Juan");
                    Agregar(f, "txt_dni", "", "txt_nombre", "Q4 Sin DNI");
                });
                Aviso(dialogos, "DNI del propietario");
            }
            // Juan was deleted and the addition without a DNI rejected, so only Rosa remains, with
            // the new phone.
            Assert.Equal(new[] { "Q4 Rosa Díaz 222" }, AlReabrir<cPropietario>(new frm_abmPropietarios(), "Q4", p => p.Nombre + " " + p.Telefono()));
        }
        #endregion

        #region Bancarias
        [Fact]
        public void BancosYCuentas()
        {
            // Inserted directly and read back as an object, because the accounts form selects
            // owners by item, not by text.
            Entorno.Insertar("INSERT INTO Propietarios (dni, nombre) VALUES (20444003, 'O4 Cuentas')");
            cPropietario propietario = ((List<cPropietario>)new ctrlPropietarios().DevolverLista()).Single(p => p.Nombre == "O4 Cuentas");
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(frm_abmBancos.AbrirForm(), f =>
                {
                    Agregar(f, "txt_nombre", "B4 Nación");
                    Agregar(f, "txt_nombre", "B4 Galicia");
                    Modificar<cBanco>(f, b => b.Nombre == "B4 Galicia", "txt_nombre", "B4 Galicia SA");
                    Eliminar<cBanco>(f, b => b.Nombre == "B4 Nación");
                    Agregar(f, "txt_nombre", "");
                });
                Abrir(frm_abmCuentas.AbrirForm(), f =>
                {
                    // cb_bancos gets the bank's name as text, while cb_propietarios gets the
                    // cPropietario object.
                    Agregar(f, "cb_bancos", "B4 Galicia SA", "txt_numero", "4-001", "cb_propietarios", propietario, "chk_propia", true);
                    // A bank typed in is added with the account.
                    Agregar(f, "cb_bancos", "B4 Macro", "txt_numero", "4-002", "cb_propietarios", propietario, "chk_propia", false);
                    Modificar<cCuenta>(f, c => c.Numero == "4-001", "txt_numero", "4-001/5", "txt_sucursal", "Centro");
                    Eliminar<cCuenta>(f, c => c.Numero == "4-002");
                    // Rejected for the empty number.
                    Agregar(f, "cb_bancos", "B4 Macro", "txt_numero", "", "cb_propietarios", propietario);
                });
                // A separate window. Galicia SA still has account 4-001/5, so this deletion is
                // refused.
                Abrir(frm_abmBancos.AbrirForm(), f => Eliminar<cBanco>(f, b => b.Nombre == "B4 Galicia SA"));
                Aviso(dialogos, "nombre del banco");
                Aviso(dialogos, "número de la cuenta");
                Aviso(dialogos, "B4 Galicia SA porque tiene cuentas");
            }
            // Macro, created by typing it with account 4-002, stays after that account is deleted.
            Assert.Equal(new[] { "B4 Galicia SA", "B4 Macro" }, AlReabrir<cBanco>(frm_abmBancos.AbrirForm(), "B4", b => b.Nombre));
            Assert.Equal(new[] { "B4 Galicia SA 4-001/5 - O4 Cuentas" }, AlReabrir<cCuenta>(frm_abmCuentas.AbrirForm(), "B4", c => c.ToString()));
            // sucursal was set by the modification. propia keeps the true it was created with.
            Assert.Equal("Centro True", Fila("SELECT sucursal, propia FROM Cuentas WHERE numero = '4-001/5'"));
        }

        [Fact]
        public void ContratosAvisanAOtrosPuestos()
        {
            // Owner, bank and account are inserted directly, and the account is then read back by
            // its id so it can be selected in the combo.
            int propietario = Entorno.Insertar("INSERT INTO Propietarios (dni, nombre) VALUES (20444004, 'O4 Contratos')");
            int banco = Entorno.Insertar("INSERT INTO Bancos (nombre) VALUES ('B4 Contratos')");
            int id = Entorno.Insertar("INSERT INTO Cuentas (idBanco, numero, idPropietario, propia) VALUES (@p0, '4-100', @p1, 1)", banco, propietario);
            cCuenta cuenta = new ctrlCuentas().DevolverLista().Single(c => c.ID() == id);
            DateTime hoy = DateTime.Today;
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(frm_abmContratos.AbrirForm(), f =>
                {
                    Agregar(f, "cb_cuentas", cuenta, "txt_descripcion", "K4 Alquiler", "dtp_desde", hoy, "dtp_hasta", hoy.AddYears(1), "nud_limiteMensual", 1000, "nud_limiteTotal", 12000, "chk_cerrado", false);
                    Agregar(f, "cb_cuentas", cuenta, "txt_descripcion", "K4 Expensas", "dtp_desde", hoy, "dtp_hasta", hoy.AddMonths(6), "nud_limiteMensual", 50, "nud_limiteTotal", 300, "chk_cerrado", false);
                    // Decimal 15000.5 reads back below as "15000,50", with a decimal comma and two
                    // places.
                    Modificar<cContrato>(f, c => c.Descripcion == "K4 Alquiler", "nud_limiteTotal", 15000.5, "chk_cerrado", true);
                    Eliminar<cContrato>(f, c => c.Descripcion == "K4 Expensas");
                    // Rejected for the empty description.
                    Agregar(f, "cb_cuentas", cuenta, "txt_descripcion", "", "dtp_desde", hoy, "dtp_hasta", hoy.AddYears(1));
                });
                Aviso(dialogos, "descripción del contrato");
            }
            Assert.Equal(new[] { "K4 Alquiler 15000,50 True" }, AlReabrir<cContrato>(frm_abmContratos.AbrirForm(), "K4", c => c.Descripcion + " " + c.LimiteTotal + " " + c.Cerrado));
            int alquiler = new ctrlContratos().DevolverLista(1).Single(c => c.Descripcion == "K4 Alquiler").ID();
            // Two added, one modified, one deleted: (0, 0, contract, contract, 0, A/M/E) for the other workstations.
            Assert.Equal("2 1 1 4 2", Fila("SELECT SUM(agregar), SUM(modificar), SUM(eliminar), COUNT(*), SUM(operacion = @p0) FROM Registros " +
                "WHERE ocupacion = 0 AND reserva = 0 AND lugar = 0 AND operacion = venta AND operacion >= @p0", alquiler));
        }
        #endregion

        #region Operaciones y bar
        [Fact]
        public void FormasDePago()
        {
            // Adds, modifies and deletes payment methods. The deletion of one in use and a
            // duplicate name must be refused.
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(frm_abmFormasDePago.AbrirForm(), f =>
                {
                    // 0 AlteraCaja, 1 VerCuentas, 2 EnviarDatos … 7 Egreso.
                    Agregar(f, new object[] { "txt_nombre", "F4 Cheque" }.Concat(Marcar("chk_opcion", 8, 1, 2, 6)).ToArray());
                    // Vale gets only box 0, AlteraCaja.
                    Agregar(f, new object[] { "txt_nombre", "F4 Vale" }.Concat(Marcar("chk_opcion", 8, 0)).ToArray());
                    // Boxes 1, 6 and 7 leave AlteraCaja and EnviarDatos false and set VerCuentas
                    // and Egreso, read back as "FalseTrueFalseTrue".
                    Modificar<cFormaDePago>(f, p => p.Nombre == "F4 Cheque", Marcar("chk_opcion", 8, 1, 6, 7));
                    Eliminar<cFormaDePago>(f, p => p.Nombre == "F4 Vale");
                    // Refused, because "Contra asiento" is in use.
                    Eliminar<cFormaDePago>(f, p => p.Nombre == "Contra asiento");
                    Agregar(f, "txt_nombre", "");
                    // Lowercase "efectivo" is still rejected as an existing payment method.
                    Agregar(f, "txt_nombre", "efectivo");
                });
                Aviso(dialogos, "Contra asiento porque la usan");
                Aviso(dialogos, "nombre de la forma de pago");
                Aviso(dialogos, "Ya existe la forma de pago");
            }
            Assert.Equal(new[] { "F4 Cheque FalseTrueFalseTrue" }, AlReabrir<cFormaDePago>(frm_abmFormasDePago.AbrirForm(), "F4", p => p.Nombre + " " + p.AlteraCaja + p.VerCuentas + p.EnviarDatos + p.Egreso));
        }

        [Fact]
        public void ConceptosYSubconceptos()
        {
            // The place is inserted directly and then read as a cUnidadExterna with the same id,
            // to be selected in cb_unidades.
            int propietario = Entorno.Insertar("INSERT INTO Propietarios (dni, nombre) VALUES (20444005, 'O4 Depto')");
            int lugar = Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva, descripcion, idPropietario) VALUES ('S4 Depto', 2, 1, 1, 'Frente', @p0)", propietario);
            cUnidadExterna depto = new ctrlUnidadesExternas().DevolverLista().Single(u => u.ID() == lugar);
            cConcepto extras = null;
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(frm_abmConceptos.AbrirForm(), f =>
                {
                    // A new concept is typed in with its first subconcept.
                    Agregar(f, "cb_conceptos", "K4 Extras", "txt_descripcion", "S4 Propinas", "chk_ca", false, "cb_unidades", "Ninguna");
                    // Typing the same concept name again adds a second subconcept to it. This time
                    // the unit is the object, not the "Ninguna" text.
                    Agregar(f, "cb_conceptos", "K4 Extras", "txt_descripcion", "S4 Regalos", "chk_ca", true, "cb_unidades", depto);
                    // Read after both additions, so its Subconceptos list can be checked once the
                    // window closes.
                    extras = new ctrlConceptos().DevolverLista().Single(c => c.Descripcion == "K4 Extras");
                    Modificar<cSubconcepto>(f, s => s.Descripcion == "S4 Regalos", "txt_descripcion", "S4 Regalos al dueño");
                    Eliminar<cSubconcepto>(f, s => s.Descripcion == "S4 Propinas");
                    // Refused, because "Seña" is in use.
                    Eliminar<cSubconcepto>(f, s => s.Descripcion == "Seña");
                    Agregar(f, "cb_conceptos", "K4 Extras", "txt_descripcion", "");
                });
                Aviso(dialogos, "Seña porque lo usan");
                Aviso(dialogos, "descripción del subconcepto");
            }
            // Single passes only if Propinas was deleted and Regalos kept.
            cSubconcepto regalos = extras.Subconceptos().Single();
            Assert.True(regalos.CA);
            // The subconcept holds the same cUnidadExterna instance the test selected, not a copy.
            Assert.Same(depto, regalos.DerivacionAUnidad);
            Assert.Equal(new[] { "K4 Extras S4 Regalos al dueño" }, AlReabrir<cSubconcepto>(frm_abmConceptos.AbrirForm(), "K4", s => s.oConcepto() + " " + s));
            // The concept goes with its last subconcept.
            new ctrlConceptos().EliminarSubconcepto(regalos);
            // With no subconcepts left, the concept row is gone too.
            Assert.Equal("0", Fila("SELECT COUNT(*) FROM Conceptos WHERE descripcion = 'K4 Extras'"));
        }

        [Fact]
        public void Articulos()
        {
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(frm_abmArticulos.AbrirForm(), f =>
                {
                    // nud_precio takes the double 2.5 through Convert.ToDecimal in Poner.
                    Agregar(f, "txt_nombre", "A4 Agua", "nud_precio", 2.5);
                    Agregar(f, "txt_nombre", "A4 Soda", "nud_precio", 3);
                    Modificar<cArticulo>(f, a => a.Descripcion == "A4 Soda", "nud_precio", 3.75);
                    Eliminar<cArticulo>(f, a => a.Descripcion == "A4 Agua");
                    Agregar(f, "txt_nombre", "", "nud_precio", 1);
                });
                Aviso(dialogos, "descripción del artículo");
            }
            // Price 3.75 prints as "3,75", with a decimal comma.
            Assert.Equal(new[] { "A4 Soda 3,75" }, AlReabrir<cArticulo>(frm_abmArticulos.AbrirForm(), "A4", a => a.Descripcion + " " + a.Precio));
        }

        [Fact]
        public void ConsumosDeUnaEstadia()
        {
            // Builds a client, a reservation starting today, a place and an occupation of that
            // place, so that OcupacionesDelDia finds the stay today.
            Entorno.Insertar("INSERT INTO Clientes (dni, nombre) VALUES (27444010, 'V4 Huésped')");
            int reserva = Reservar(27444010, DateTime.Today);
            int lugar = Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES ('V4 101', 1, 1, 1)");
            int ocupacion = Entorno.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, @p1, @p2, @p3, 0, 1, 2, 0)",
                lugar, DateTime.Today, DateTime.Today.AddDays(3), reserva);
            ctrlArticulos articulos = new ctrlArticulos();
            // Price 4, used in the amount checks below.
            cArticulo cerveza = new cArticulo("V4 Cerveza", 4);
            articulos.Guardar(null, cerveza);
            cEstadia estadia = new ctrlReservas().OcupacionesDelDia(DateTime.Today).Single(e => e.ID() == ocupacion);
            using (Dialogos dialogos = new Dialogos())
            {
                Abrir(new frm_abmConsumos(), f =>
                {
                    // The stay and the article are set before any button is pressed, and stay in
                    // place for the first addition.
                    Poner(f, new object[] { "cb_estadias", estadia, "cb_articulos", cerveza });
                    // The amount follows price × quantity.
                    Agregar(f, "nud_cantidad", 2);
                    // 4 × 2 = 8.
                    Assert.Equal(8M, Grilla<cVenta>(f).Single().Importe);
                    // The amount is typed in after the quantity, 3.5 for one unit, and later
                    // deleted.
                    Agregar(f, "cb_articulos", cerveza, "nud_cantidad", 1, "nud_importe", 3.5);
                    // Raising the quantity to 3 gives 4 × 3 = 12, read back as "3 12,00".
                    Modificar<cVenta>(f, v => v.Cantidad == 2, "nud_cantidad", 3);
                    Eliminar<cVenta>(f, v => v.Cantidad == 1);
                });
            }
            // Throws<Exception> passes only for that exact type. A sale without an article is
            // refused.
            Assert.Throws<Exception>(() => articulos.GuardarConsumo(null, new cVenta(ocupacion, null, 1, 1, DateTime.Today)));
            Assert.Equal("3 12,00", string.Join(" ", articulos.DevolverConsumos(estadia).Select(v => v.Cantidad + " " + v.Importe)));
            // Refused, because the article still has a consumption.
            Assert.Throws<Exception>(() => articulos.Eliminar(cerveza));
            // Each change is a sale record (stay, 0, 0, sale) for the other workstations.
            Assert.Equal("4", Fila("SELECT COUNT(*) FROM Registros WHERE ocupacion = @p0 AND reserva = 0 AND operacion = 0 AND venta <> 0", ocupacion));
        }
        #endregion
    }
}
