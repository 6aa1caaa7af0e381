/*
 * Drives the real login, logout, notes and first-run wizard windows without a user and checks both
 * the in-memory session and the rows written to the database. Each test resets the environment
 * through Entorno.Preparar, then builds Frm_index and clicks its menu items, which it reads by
 * reflection. A Dialogos scope answers each modal form the click raises, through a callback that
 * returns true for the forms it handled. The session user and the open forms are process-wide, so
 * tests set cConfiguracion.UsuarioLogueado themselves and close any notes window they open. The
 * wizard test runs in a fresh AppDomain against a separate database built from the SQL scripts, so
 * its static state starts empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using CONTROLES;
using MySqlConnector;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// Logging in and out, notes between users and the first-run wizard.
    /// </summary>
    public class SesionPruebas
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so this constructor runs before each one
        /// and every test starts from the state Entorno.Preparar sets up.
        /// </summary>
        public SesionPruebas()
        {
            Entorno.Preparar();
        }

        #region Ayudas
        /// <summary>
        /// Menu items are private fields of Frm_index, so they are read by reflection; a misspelt
        /// name makes GetField return null and the call throw a NullReferenceException.
        /// </summary>
        internal static ToolStripMenuItem Menu(Frm_index principal, string nombre)
        {
            return (ToolStripMenuItem)typeof(Frm_index).GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(principal);
        }

        /// <summary>
        /// Searches child controls recursively and clicks the first button with that name; an
        /// IndexOutOfRangeException means the form has no such control.
        /// </summary>
        internal static void Clic(Form f, string boton)
        {
            ((Button)f.Controls.Find(boton, true)[0]).PerformClick();
        }

        /// <summary>
        /// Inserts the user row and loads it back by the new id; the login test later expects this
        /// very instance to become the logged user. The password defaults to "x" for users that
        /// never log in.
        /// </summary>
        internal static cUsuario Usuario(string nombre, string clave = "x")
        {
            return new ctrlUsuarios().Buscar(Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, mail, clave, idPermiso, idInterfaz) VALUES (@p0, 1, 'u@example.com', @p1, 1, 1)", nombre, clave));
        }

        /// <summary>
        /// Login: picks the user in the list and types the password.
        /// </summary>
        private static void Ingresar(Frm_index principal, string usuario, string clave)
        {
            // The callback fills whichever of the two login dialogs is showing and confirms it; it
            // returns false for any other form and leaves that form unanswered.
            using (new Dialogos(f =>
            {
                if (f is frm_seleccion)
                {
                    DataGridView grilla = Entorno.Buscar<DataGridView>(f)[0];
                    // Rows are matched on the bound item's ToString, which must equal the user
                    // name; First throws if no listed user matches.
                    grilla.CurrentCell = grilla.Rows.Cast<DataGridViewRow>().First(r => r.DataBoundItem.ToString() == usuario).Cells[0];
                }
                else if (f is frm_clave) Entorno.Buscar<TextBox>(f)[0].Text = clave;
                else return false;
                // Both login dialogs name their confirm button btn_guardar, so one click confirms
                // either.
                Clic(f, "btn_guardar");
                return true;
            }))
                Menu(principal, "ts_login").PerformClick();
        }

        /// <summary>
        /// Nueva in the notes window, writing in frm_abmNotas; returns the notices.
        /// </summary>
        private static Dialogos Escribir(frm_notas ventana, string para, string texto)
        {
            // The notes window's own btn_guardar opens frm_abmNotas, which this callback fills and
            // saves. The Dialogos is returned after it has left its using block, and callers only
            // read the dialogs it recorded in Vistos.
            using (Dialogos dialogos = new Dialogos(f =>
            {
                if (!(f is frm_abmNotas)) return false;
                // A null recipient leaves the combo as it is, so the note keeps the form's default
                // receiver, which the maintenance test expects to be the logged user.
                if (para != null) f.Controls.Find("cb_receptores", true)[0].Text = para;
                f.Controls.Find("txt_nota", true)[0].Text = texto;
                Clic(f, "btn_guardar");
                return true;
            }))
            {
                Clic(ventana, "btn_guardar");
                return dialogos;
            }
        }

        /// <summary>
        /// The notes window holds one grid; the tests read each row's Tag as its cNota, cell 1 as
        /// the sender and cell 2 as the text.
        /// </summary>
        private static DataGridViewRow[] Filas(frm_notas ventana)
        {
            return Entorno.Buscar<DataGridView>(ventana)[0].Rows.Cast<DataGridViewRow>().ToArray();
        }
        #endregion

        [Fact]
        public void IngresaConLaClaveCorrectaYAbreLasNovedadesConOtraNo()
        {
            cUsuario usuario = Usuario("Login Prueba", "secreta");
            // UsuarioLogueado is static and may still hold an earlier test's user, so it is
            // cleared before building the window so the test starts logged out.
            cConfiguracion.UsuarioLogueado = null;
            Frm_index principal = new Frm_index(null, null, null, null, null);
            // Notes windows from earlier tests may still be in Application.OpenForms, so the
            // current count serves as a baseline instead of zero.
            int novedades = Application.OpenForms.OfType<frm_notas>().Count();

            // A wrong password must leave no user, keep the permission-gated menus disabled and
            // open no Novedades window.
            Ingresar(principal, "Login Prueba", "equivocada");
            Assert.Null(cConfiguracion.UsuarioLogueado);
            Assert.False(Menu(principal, "ts_reservas").Enabled);
            Assert.Equal(novedades, Application.OpenForms.OfType<frm_notas>().Count());

            // The right password stores the exact instance Usuario returned, enables the menus and
            // opens one Novedades window, which is then closed so later counts are not skewed.
            Ingresar(principal, "Login Prueba", "secreta");
            Assert.Same(usuario, cConfiguracion.UsuarioLogueado);
            Assert.True(Menu(principal, "ts_reservas").Enabled && Menu(principal, "ts_configuracion").Enabled);
            Assert.Equal(novedades + 1, Application.OpenForms.OfType<frm_notas>().Count());
            Application.OpenForms.OfType<frm_notas>().Last().Close();
        }

        [Fact]
        public void CerrarSesionDejaSinUsuarioYLosMenusDeshabilitados()
        {
            Usuario("Salida Prueba", "clave");
            cConfiguracion.UsuarioLogueado = null;
            Frm_index principal = new Frm_index(null, null, null, null, null);
            // Logging in opens the Novedades window; it is closed at once so that only the menu
            // state is under test.
            Ingresar(principal, "Salida Prueba", "clave");
            Application.OpenForms.OfType<frm_notas>().Last().Close();
            Assert.True(Menu(principal, "ts_caja").Enabled);

            // Cerrar sesión must clear the user, restore the "Login" caption and disable each menu
            // the login enabled.
            Menu(principal, "tsm_cerrarSesion").PerformClick();

            Assert.Null(cConfiguracion.UsuarioLogueado);
            Assert.Equal("Login", Menu(principal, "ts_login").Text);
            Assert.DoesNotContain(new[] { "ts_reservas", "ts_caja", "ts_configuracion", "ts_usuarios" }, m => Menu(principal, m).Enabled);
        }

        /// <summary>
        /// Login ▸ Novedades: Ana writes to Beto, who sees it in his Novedades, not in Mantenimientos.
        /// </summary>
        [Fact]
        public void UnaNotaEnviadaLaVeSuReceptor()
        {
            // Ana logs in through the static setter and skips the login dialogs; Beto only needs
            // to exist as a recipient.
            cConfiguracion.UsuarioLogueado = Usuario("Ana Notas");
            cUsuario beto = Usuario("Beto Notas");
            cConfiguracion.UltimoRegistro = DateTime.Now;
            // tsm_notas opens the received-notes view; as the tests use it, BuscarForm(false)
            // returns the Novedades window and BuscarForm(true) the Mantenimientos window.
            Menu(new Frm_index(null, null, null, null, null), "tsm_notas").PerformClick();
            frm_notas deAna = (frm_notas)ctrlFormsNotas.Activa().BuscarForm(false);

            Escribir(deAna, "Beto Notas", "Revisar la caldera");
            deAna.Close();

            // Saving a note writes one Registros row that holds the note id in the venta column,
            // with only agregar set; for a note with id 42 the row has venta = 42.
            int id = (int)cBaseDatos.Valor("SELECT id FROM Notas WHERE nota = 'Revisar la caldera'");
            Assert.Equal(1L, cBaseDatos.Valor("SELECT COUNT(*) FROM Registros WHERE venta = @p0 AND agregar = 1 AND ocupacion = 0 AND reserva = 0 AND operacion = 0", id));
            // Logged in as Beto, a new Novedades window must list the note exactly once, with Ana
            // in the sender cell, while his Mantenimientos window stays empty.
            cConfiguracion.UsuarioLogueado = beto;
            Assert.Equal("Ana Notas", Assert.Single(Filas(new frm_notas(false)), f => (string)f.Cells[2].Value == "Revisar la caldera").Cells[1].Value);
            Assert.Empty(Filas(new frm_notas(true)));
        }

        /// <summary>
        /// Login ▸ Mantenimientos: an empty note is not saved; the saved one goes to the same user,
        /// and if another workstation modifies it, the same instance and the open window reload.
        /// </summary>
        [Fact]
        public void LaNotaQueModificaOtroPuestoSeRecargaEnLaVentanaAbierta()
        {
            cConfiguracion.UsuarioLogueado = Usuario("Caro Notas");
            Menu(new Frm_index(null, null, null, null, null), "tsm_mantenimiento").PerformClick();
            frm_notas ventana = (frm_notas)ctrlFormsNotas.Activa().BuscarForm(true);

            // A note that is only a space is rejected with the "Escriba la nota." message; the
            // message is found in the Vistos list of the returned Dialogos.
            Assert.Contains(Escribir(ventana, null, " ").Vistos, d => d.Contains("Escriba la nota."));
            // With no recipient chosen, the saved note is the window's only row and its receiver
            // is the logged user.
            Escribir(ventana, null, "Cambiar la lámpara");
            cNota nota = (cNota)Assert.Single(Filas(ventana)).Tag;
            Assert.Same(cConfiguracion.UsuarioLogueado, nota.Receptor());

            // Simulates another workstation: the row is changed directly in SQL, bypassing the
            // cNota this process holds.
            cBaseDatos.Ejecutar("UPDATE Notas SET nota = 'Lámpara cambiada' WHERE id = @p0", nota.ID());
            // UltimoRegistro is moved one second back, so the record inserted next, stamped with
            // NOW(3), falls after it and the refresh picks it up.
            cConfiguracion.UltimoRegistro = DateTime.Now.AddSeconds(-1);
            // The record carries the note id in venta, with modificar set and a different equipo
            // name, as a change saved on another machine.
            Entorno.Insertar("INSERT INTO Registros (ocupacion, reserva, operacion, venta, lugar, agregar, modificar, eliminar, fecha, equipo) VALUES (0, 0, 0, @p0, 0, 0, 1, 0, NOW(3), 'otro puesto')", nota.ID());
            // Actualizar(null) runs the refresh pass directly. It must update the existing cNota
            // in place, the same instance, and the open window's grid cell.
            MetodoDeActualizacion.Actualizar(null);

            Assert.Equal("Lámpara cambiada", nota.Nota);
            Assert.Equal("Lámpara cambiada", Assert.Single(Filas(ventana)).Cells[2].Value);
            ventana.Close();
        }

        /// <summary>
        /// Without users, the login runs the wizard; in a domain of its own (new static state) on
        /// an empty database of its own.
        /// </summary>
        [Fact]
        public void ElAsistenteInicialDejaUsuarioHotelPropietarioCuentaContratoYUnidad()
        {
            // A fresh AppDomain has its own copy of every static field, so the wizard sees no
            // logged user, configuration or cached lists from other tests. ApplicationBase points
            // at the test output folder, so the same assemblies and SQL scripts load there.
            AppDomain dominio = AppDomain.CreateDomain("asistente", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                // Asistente runs inside the new domain and turns any exception into an "error"
                // string there, because only data passed through SetData is read back here. A
                // non-null value fails the assertion and shows the full exception text.
                dominio.DoCallBack(Asistente);
                Assert.Null(dominio.GetData("error"));
            }
            finally
            {
                // Unloading in finally releases the domain even when the assertion fails.
                AppDomain.Unload(dominio);
            }
        }

        /// <summary>
        /// Fills an ABM form the wizard shows (in add mode when agregar), saves and, if it is still
        /// open, closes it; combos keep their first item.
        /// </summary>
        private static void Llenar(Form f, bool agregar, params string[] campos)
        {
            // In add mode btn_agregar is clicked first to start a new record, as the account and
            // unit forms require.
            if (agregar) Clic(f, "btn_agregar");
            // campos alternates control names and texts, so its length must be even; an odd count
            // throws on campos[i + 1]. For example, {"txt_nombre", "001"} sets one field.
            for (int i = 0; i < campos.Length; i += 2)
                f.Controls.Find(campos[i], true)[0].Text = campos[i + 1];
            // The loop touches only drop-down lists that have items and nothing selected, so
            // combos the wizard already preset keep their value.
            foreach (ComboBox combo in Entorno.Buscar<ComboBox>(f).Where(c => c.DropDownStyle == ComboBoxStyle.DropDownList && c.SelectedIndex < 0 && c.Items.Count > 0))
                combo.SelectedIndex = 0;
            Clic(f, "btn_guardar");
            // Saving may already have closed and disposed the form; otherwise it is closed here so
            // the wizard can move on.
            if (!f.IsDisposed) f.Close();
        }

        private static void Asistente()
        {
            try
            {
                // Called before anything can send mail, since the test later reads the bodies of
                // sent messages through Correo.Cuerpos.
                Correo.Iniciar();
                // The Ticks suffix makes the hotel name unique to this run, and with it the mail
                // subject "Instalación de ..." that is looked up later.
                string base_ = Entorno.Base + "_asistente", hotel = "Hotel Asistente " + DateTime.Now.Ticks, carpeta = AppDomain.CurrentDomain.BaseDirectory;
                using (MySqlConnection con = new MySqlConnection("Server=127.0.0.1;User ID=hotel"))
                {
                    con.Open();
                    // One command drops and recreates the wizard's database, then runs the schema
                    // script and the predefined-data script from the output folder against it, so
                    // each run starts from the scripts alone.
                    new MySqlCommand("DROP DATABASE IF EXISTS " + base_ + "; CREATE DATABASE " + base_ + " CHARACTER SET utf8mb4 COLLATE utf8mb4_spanish_ci; USE " + base_ + ";"
                        + File.ReadAllText(Path.Combine(carpeta, "Hotel.sql")) + File.ReadAllText(Path.Combine(carpeta, "Predefinido.sql")), con).ExecuteNonQuery();
                }
                // Constructing ctrlConfiguracion with these settings is what points this domain at
                // the new database; the instance itself is not kept.
                new ctrlConfiguracion(new cConeccionBD { Modo = "Local", Descripcion = "127.0.0.1", Usuario = "hotel", BaseDeDatos = base_ });
                using (Dialogos dialogos = new Dialogos(f =>
                {
                    // The wizard's forms, filled as a new user would: the administrator, the account, the first unit.
                    if (f is frm_abmUsuarios)
                        Llenar(f, false, "txt_dni", "20111222", "txt_nombre", "Admin Asistente", "txt_direccion", "Colón 1", "txt_mail", "admin@example.com", "txt_clave", "clave");
                    else if (f is frm_abmCuentas)
                        Llenar(f, true, "cb_bancos", "Banco", "txt_numero", "123-4");
                    else if (f is frm_abmUnidades)
                        Llenar(f, true, "txt_nombre", "001");
                    else if (f is frm_configHotel)
                    {
                        f.Controls.Find("txt_nombre", true)[0].Text = hotel;
                        f.Controls.Find("txt_direccion", true)[0].Text = "Costanera 1";
                        Clic(f, "btn_guardar");
                        return true;
                    }
                    // Every question is answered yes: bank assistant, owner from the user, automatic contract.
                    else if (f is frm_confirmacion && f.Controls.Find("btn_cancelar", true)[0].Visible)
                    {
                        Clic(f, "btn_guardar");
                        return true;
                    }
                    else return false;
                    // Reached only after one of the three ABM branches above, which fill and close
                    // their own forms.
                    return true;
                }))
                {
                    // With the fresh database, Login runs the whole wizard; its closing dialog
                    // "¡Hemos terminado!" must have been seen.
                    Menu(new Frm_index(null, null, null, null, null), "ts_login").PerformClick();
                    Assert.Contains(dialogos.Vistos, d => d.Contains("¡Hemos terminado!"));
                }

                Assert.Equal("Admin Asistente", cConfiguracion.UsuarioLogueado.Nombre);
                Assert.Equal("Costanera 1", cConfiguracion.Hotel.Direccion);
                // The owner's dni is taken from the administrator entered in the wizard, 20111222.
                Assert.Equal(20111222, cBaseDatos.Valor("SELECT dni FROM Propietarios"));
                // The account's text joins bank, number and the owner's name.
                Assert.Equal("Banco 123-4 - Admin Asistente", Assert.Single(new ctrlCuentas().DevolverLista()).ToString());
                Assert.Equal("Creado por el sistema", Assert.Single(new ctrlContratos().DevolverLista()).Descripcion);
                // Exactly one mail carries this run's installation subject, and its body reports
                // zero as the last reservation.
                Assert.Contains("Última reserva: 0", Correo.Cuerpos("Instalación de " + hotel).Single());

                // The board of the next start shows the unit.
                Frm_index tablero = new Frm_index(new ctrlConfiguracion(), new ctrlUnidades(), new ctrlReservas(), new ctrlCajas(), new ctrlOcupaciones());
                // Closing is cancelled until cerrar is set, so the board cannot close before its
                // rows have been collected in Shown.
                bool cerrar = false;
                PanelLugar[] filas = null;
                tablero.FormClosing += (s, e) => e.Cancel = !cerrar;
                tablero.Shown += (s, e) =>
                {
                    filas = Entorno.Buscar<PanelLugar>(tablero).ToArray();
                    cerrar = true;
                    // Close is posted with BeginInvoke, so it runs after the Shown handler returns
                    // and Application.Run then exits normally.
                    tablero.BeginInvoke(new Action(tablero.Close));
                };
                // Application.Run gives the board a real message loop, so Load and Shown fire;
                // dialogs it shows fall to a Dialogos scope that has no responder.
                using (new Dialogos())
                    Application.Run(tablero);
                // The board must show a single row, the unit "001" the wizard created.
                Assert.Equal("001", Assert.Single(filas).oLugar.Nombre);
            }
            catch (Exception ex)
            {
                AppDomain.CurrentDomain.SetData("error", ex.ToString());
            }
        }
    }
}
