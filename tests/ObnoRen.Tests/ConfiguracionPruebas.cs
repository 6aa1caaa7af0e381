/*
 * Tests the settings forms, backup and restore, and the mails the program sends, using a local
 * SMTP server whose output goes to a text file. Correo records the file's length on its first
 * Iniciar, so Cuerpos reads only mail that arrived after that point, and it starts the server only
 * when nothing already answers on port 2525. Each test fills a form through Guardar and reloads
 * the settings from the database with Reiniciar. It then opens a new form or reads cConfiguracion
 * to check that the values came back. Some tests change shared state such as PuertoSmtp,
 * UsuarioLogueado or the system settings, and they put it back with Reiniciar or in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using MySqlConnector;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// The local SMTP server of scripts/start.sh (Python's smtpd), which the test starts if it is
    /// not running. Only mails that arrived since its first use in the run count.
    /// </summary>
    internal static class Correo
    {
        /// <summary>
        /// The server appends to this file across runs, so older mail stays in it and is skipped by
        /// offset.
        /// </summary>
        private static readonly string _fichero = Path.Combine(Path.GetTempPath(), "correo", "correos.txt");
        /// <summary>
        /// The value -1 means no offset has been taken yet. Once set, later Iniciar calls keep it,
        /// so the window of counted mail starts at the first use in the process.
        /// </summary>
        private static int _desde = -1;

        private static bool Escucha()
        {
            try { new TcpClient("127.0.0.1", 2525).Close(); return true; }
            catch (SocketException) { return false; }
        }

        /// <summary>
        /// The offset is taken before the server is started. When a server is already listening it
        /// is reused as it is. Otherwise the method waits up to 50 × 100 ms = 5 s for a new one and
        /// returns quietly even if it never answers.
        /// </summary>
        internal static void Iniciar()
        {
            // The server writes only ASCII, so a length in bytes is one in chars.
            if (_desde < 0) _desde = File.Exists(_fichero) ? (int)new FileInfo(_fichero).Length : 0;
            if (Escucha()) return;
            // The shell redirect appends to the file, so its folder must exist first.
            Directory.CreateDirectory(Path.GetDirectoryName(_fichero));
            // exec makes the shell become the python process. -u turns off buffering so each
            // message reaches the file promptly for Cuerpos. stdin comes from /dev/null and stderr
            // is discarded. The process is neither awaited nor stopped.
            Process.Start(new ProcessStartInfo("sh", "-c \"exec python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 >> '" + _fichero + "' 2>/dev/null </dev/null\"") { UseShellExecute = false });
            for (int i = 0; i < 50 && !Escucha(); i++) System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// The bodies of the mails that arrived with that subject.
        /// </summary>
        internal static List<string> Cuerpos(string asunto)
        {
            // Gives the server 300 ms to write a message that was just sent before the file is
            // read.
            System.Threading.Thread.Sleep(300);
            List<string> cuerpos = new List<string>();
            // Iniciar must have run first, because with _desde still -1 Substring throws. The
            // server prints the marker before each message, so Skip(1) drops the text before the
            // first one.
            foreach (string mensaje in File.ReadAllText(_fichero).Substring(_desde).Split(new[] { "MESSAGE FOLLOWS" }, StringSplitOptions.None).Skip(1))
            {
                // Each line is a Python bytes literal b'...'; an empty one ends the headers; the body is base64.
                List<string> lineas = mensaje.Split('\n').Where(l => l.StartsWith("b")).Select(l => l.Substring(2, l.TrimEnd().Length - 3)).ToList();
                // The first empty entry splits header lines from body lines.
                int blanco = lineas.IndexOf("");
                // Header lines that start with a space are continuations and are joined to the
                // line before them. This lets a Subject folded over several lines be matched as
                // one line.
                string cabecera = string.Concat(lineas.Take(blanco).Select(l => l.StartsWith(" ") ? l : "\n" + l));
                // Multiline lets ^ and $ match each header line. A mail with no Subject yields an
                // empty string and never matches.
                string codificado = Regex.Match(cabecera, "^Subject: (.*)$", RegexOptions.Multiline).Groups[1].Value;
                // Non-ASCII subjects come as =?utf-8?Q?...?= words.
                string texto = Regex.Replace(codificado, @"=\?utf-8\?Q\?(.*?)\?=\s*", m => Regex.Replace(m.Groups[1].Value.Replace('_', ' '), "=([0-9A-F]{2})",
                    h => ((char)Convert.ToByte(h.Groups[1].Value, 16)).ToString()), RegexOptions.IgnoreCase);
                // Each =XX was turned into one char holding a byte, so casting the chars back to
                // bytes and decoding as UTF-8 rebuilds the text. For example "=C3=B3" becomes
                // chars 0xC3 and 0xB3, which decode to "ó". The body lines are joined and decoded
                // from base64.
                if (Encoding.UTF8.GetString(texto.Select(c => (byte)c).ToArray()) == asunto)
                    cuerpos.Add(Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(lineas.Skip(blanco + 1)))));
            }
            // Bodies come back in arrival order. The list is empty when no subject matched.
            return cuerpos;
        }
    }

    /// <summary>
    /// Settings saved and read back on restart, backup restored and mails that arrive.
    /// </summary>
    public class ConfiguracionPruebas
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the environment is prepared and the mail
        /// server checked before each one.
        /// </summary>
        public ConfiguracionPruebas()
        {
            Entorno.Preparar();
            Correo.Iniciar();
        }

        private static Control Campo(Form f, string nombre)
        {
            // The search includes nested controls, and the first match is taken. A missing name
            // throws on [0].
            return f.Controls.Find(nombre, true)[0];
        }

        /// <summary>
        /// Shows the form as the menu does, fills it and presses Guardar; returns the notices.
        /// </summary>
        private static List<string> Guardar(Form f, Action llenar)
        {
            // Vistos is read inside the using, before the Dialogos scope is disposed, so it holds
            // every notice raised while filling and saving.
            using (Dialogos dialogos = new Dialogos())
            {
                f.Show();
                llenar();
                SesionPruebas.Clic(f, "btn_guardar");
                // The form is closed right after saving, so each later check needs a new instance.
                f.Close();
                return dialogos.Vistos;
            }
        }

        /// <summary>
        /// As at start-up: cConfiguracion is loaded again from the database.
        /// </summary>
        private static void Reiniciar()
        {
            Entorno.Conectar();
        }

        [Fact]
        public void LaInformacionDelHotelSeGuardaYSeLeeAlReiniciarSinNombreNo()
        {
            frm_configHotel frm = new frm_configHotel();
            // A single space as the name must be refused like an empty one, and the other fields
            // stay blank.
            Assert.Contains(Guardar(frm, () => Campo(frm, "txt_nombre").Text = " "), d => d.Contains("Ingrese el nombre y la dirección."));
            string[] campos = { "txt_nombre", "txt_direccion", "txt_telefono", "txt_mail", "txt_web" };
            string[] valores = { "Hotel Configurado", "Costanera 100", "0223-4445555", "hotel@example.com", "www.hotel.example" };
            frm = new frm_configHotel();
            // The field names and values are paired by index, so the two arrays must stay the same
            // length and order.
            Guardar(frm, () => { for (int i = 0; i < 5; i++) Campo(frm, campos[i]).Text = valores[i]; });
            Reiniciar();

            frm = new frm_configHotel();
            // The values are read from a new form after the reload, which shows they came from the
            // database and not from the closed form.
            Assert.Equal(valores, campos.Select(c => Campo(frm, c).Text));
            Assert.Equal("Hotel Configurado", cConfiguracion.Hotel.Nombre);
        }

        [Fact]
        public void LosDatosDeCorreoSonLosQueUsaElEnvio()
        {
            frm_configMails frm = new frm_configMails();
            // Saves localhost:2599 so the next send uses a server and port other than the test
            // SMTP server.
            Guardar(frm, () => { Campo(frm, "txt_servidor").Text = "localhost"; ((NumericUpDown)Campo(frm, "nud_puerto")).Value = 2599; });
            Reiniciar();
            frm = new frm_configMails();
            Assert.Equal("localhost", Campo(frm, "txt_servidor").Text);
            Assert.Equal(2599, ((NumericUpDown)Campo(frm, "nud_puerto")).Value);
            // The send must fail, which shows that cMail uses the saved server and port.
            Assert.False(new cMail().EnviarMail("a@example.com", "", "b@example.com", "Puerto equivocado", "x", null));

            // Back to the local SMTP server.
            Guardar(frm, () => { Campo(frm, "txt_servidor").Text = "127.0.0.1"; ((NumericUpDown)Campo(frm, "nud_puerto")).Value = 2525; });
            Reiniciar();
            Assert.True(new cMail().EnviarMail("a@example.com", "", "b@example.com", "Puerto del formulario", "<p>Llegó</p>", null));
            // Single also checks that exactly one mail with this subject arrived since Iniciar.
            Assert.Equal("<p>Llegó</p>", Correo.Cuerpos("Puerto del formulario").Single());
        }

        [Fact]
        public void LosDatosDelSistemaSeGuardanYSeLeenAlReiniciar()
        {
            // The current system settings are kept in this order so the finally block can restore
            // them.
            object[] antes = { cConfiguracion.AlturaFilas, cConfiguracion.EstadoVencido, cConfiguracion.SubconceptoACuenta, cConfiguracion.SubconpetoSenia, cConfiguracion.ContraAsiento };
            string[] combos = { "cb_vencido", "cb_aCuenta", "cb_senia", "cb_contraAsiento" };
            string[] valores = { "Cancelada", "Pago total", "Ninguno", "Ninguno" };
            try
            {
                frm_configSistem frm = new frm_configSistem();
                Guardar(frm, () =>
                {
                    ((NumericUpDown)Campo(frm, "nud_altura")).Value = 31;
                    ((CheckBox)Campo(frm, "chk_enviarEmail")).Checked = false;
                    // The combos are set through their Text, so each value must match an item's
                    // text exactly.
                    for (int i = 0; i < 4; i++) Campo(frm, combos[i]).Text = valores[i];
                });
                Reiniciar();

                Assert.Equal(31, cConfiguracion.AlturaFilas);
                // Choosing "Ninguno" for the counter entry stores no payment method, and it reads
                // back as null.
                Assert.Null(cConfiguracion.ContraAsiento);
                frm = new frm_configSistem();
                Assert.False(((CheckBox)Campo(frm, "chk_enviarEmail")).Checked);
                Assert.Equal(valores, combos.Select(c => Campo(frm, c).Text));
            }
            finally
            {
                // Restores the saved values with the argument order of GuardarSistema. The e-mail
                // flag goes back to true, not to whatever it was before.
                new ctrlConfiguracion().GuardarSistema((int)antes[0], true, (cEstado)antes[1], (cSubconcepto)antes[2], (cSubconcepto)antes[3], (cFormaDePago)antes[4]);
            }
        }

        [Fact]
        public void CheckInOutEInmobiliariaSeGuardanYSeLeenAlReiniciar()
        {
            frm_configCheckInOut frm = new frm_configCheckInOut();
            Guardar(frm, () =>
            {
                ((DateTimePicker)Campo(frm, "dtp_checkIn")).Value = DateTime.Today.AddHours(13.5);
                ((DateTimePicker)Campo(frm, "dtp_checkOut")).Value = DateTime.Today.AddHours(9.25);
            });
            frm_configInmobiliaria inmo = new frm_configInmobiliaria();
            Guardar(inmo, () => { Campo(inmo, "txt_nombre").Text = "Inmobiliaria Costa"; Campo(inmo, "txt_direccion").Text = "Rivadavia 200"; });
            Reiniciar();

            frm = new frm_configCheckInOut();
            Assert.Equal(new TimeSpan(13, 30, 0), ((DateTimePicker)Campo(frm, "dtp_checkIn")).Value.TimeOfDay);
            Assert.Equal(new TimeSpan(9, 15, 0), ((DateTimePicker)Campo(frm, "dtp_checkOut")).Value.TimeOfDay);
            inmo = new frm_configInmobiliaria();
            Assert.Equal("Rivadavia 200", Campo(inmo, "txt_direccion").Text);
            // The real-estate name is stored on its own and must not replace the hotel name.
            Assert.NotEqual("Inmobiliaria Costa", cConfiguracion.Hotel.Nombre);
        }

        [Fact]
        public void ElBackupSeEscribeEnLaCarpetaYSeRestaura()
        {
            // The folder name comes from the test database name, and the restore goes into a
            // separate database with the suffix _restaurada.
            string carpeta = Path.Combine(Path.GetTempPath(), "backup_" + Entorno.Base), restaurada = Entorno.Base + "_restaurada";
            // The folder is emptied first so that Assert.Single sees only the dump written by this
            // call.
            if (Directory.Exists(carpeta)) Directory.Delete(carpeta, true);
            Directory.CreateDirectory(carpeta);
            // A marker row that must appear in the restored copy.
            Entorno.Insertar("INSERT INTO Origenes (descripcion) VALUES ('Origen del backup')");

            new ctrlConfiguracion().CrearBackup(carpeta);

            string fichero = Assert.Single(Directory.GetFiles(carpeta));
            // The connection names no database, so the restore target can be dropped and created.
            using (MySqlConnection con = new MySqlConnection("Server=127.0.0.1;User ID=hotel"))
            {
                con.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS " + restaurada + "; CREATE DATABASE " + restaurada, con).ExecuteNonQuery();
                // The README's restore command.
                Process mysql = Process.Start(new ProcessStartInfo("sh", "-c \"mysql --host=127.0.0.1 --user=hotel " + restaurada + " < '" + fichero + "'\"") { UseShellExecute = false });
                // The restore must finish before the count. COUNT(*) comes back as a long, hence
                // 1L.
                mysql.WaitForExit();
                Assert.Equal(1L, new MySqlCommand("SELECT COUNT(*) FROM " + restaurada + ".Origenes WHERE descripcion = 'Origen del backup'", con).ExecuteScalar());
            }
        }

        [Fact]
        public void ElInformeDeUsoLlegaAlIniciarCuandoToca()
        {
            string asunto = "Informe de " + cConfiguracion.Hotel.Nombre;
            // Other tests in the same run may already have sent a report, so only the increase is
            // checked.
            int antes = Correo.Cuerpos(asunto).Count;
            // Clearing ultimoInforme makes the report due when the splash screen starts.
            cBaseDatos.Ejecutar("UPDATE Configuracion SET ultimoInforme = NULL");
            using (new Dialogos())
                Application.Run(new frm_splashScreem());

            List<string> informes = Correo.Cuerpos(asunto);
            Assert.Equal(antes + 1, informes.Count);
            // The report body must state the current number of units.
            Assert.Contains("Unidades: " + new ctrlUnidades().DevolverLista().Count, informes.Last());
        }

        /// <summary>
        /// Login ▸ Mensaje a soporte; if sending fails, the notice says so and the program goes on.
        /// </summary>
        [Fact]
        public void ElMensajeASoporteLlegaYSiFallaSoloAvisa()
        {
            cConfiguracion.UsuarioLogueado = SesionPruebas.Usuario("Soporte Prueba");
            // Only the support menu handler is used here, so the controllers are passed as null.
            Frm_index principal = new Frm_index(null, null, null, null, null);
            // Returns true only for the frm_texto dialog, which it fills and accepts. Every other
            // form gets false.
            Func<Form, bool> escribir = f =>
            {
                if (!(f is frm_texto)) return false;
                Campo(f, "txt_descripcion").Text = "Necesito ayuda";
                SesionPruebas.Clic(f, "btn_aceptar");
                return true;
            };
            using (Dialogos dialogos = new Dialogos(escribir))
            {
                SesionPruebas.Menu(principal, "tsm_soporte").PerformClick();
                Assert.Contains(dialogos.Vistos, d => d.Contains("El mensaje se envio correctamente"));
            }
            // The support body is the hotel data followed by the message heading.
            Assert.Contains(new cMail().FormularDatosHotel() + "<h4>Mensaje: Necesito ayuda</h4>", Correo.Cuerpos("Consulta soporte de " + cConfiguracion.Hotel.Nombre));

            // Only the value in memory changes, so the send fails. Reiniciar reloads the saved
            // port afterwards.
            cConfiguracion.PuertoSmtp = 2599;
            using (Dialogos dialogos = new Dialogos(escribir))
            {
                SesionPruebas.Menu(principal, "tsm_soporte").PerformClick();
                Assert.Contains(dialogos.Vistos, d => d.Contains("El mensaje no se pudo enviar"));
            }
            Reiniciar();
        }

        /// <summary>
        /// A record of another workstation that fails to apply is reported and sent to support.
        /// </summary>
        [Fact]
        public void ElErrorDeSincronizacionLlegaPorCorreo()
        {
            cConfiguracion.UsuarioLogueado = SesionPruebas.Usuario("Sincro Prueba");
            // Set one second back, so the record inserted next, stamped NOW(3), comes after it.
            cConfiguracion.UltimoRegistro = DateTime.Now.AddSeconds(-1);
            // The record of a note that does not exist.
            int registro = Entorno.Insertar("INSERT INTO Registros (ocupacion, reserva, operacion, venta, lugar, agregar, modificar, eliminar, fecha, equipo) VALUES (0, 0, 0, 987654, 0, 1, 0, 0, NOW(3), 'otro puesto')");
            using (Dialogos dialogos = new Dialogos())
            {
                // Runs one synchronisation pass directly, and its notices are collected by the
                // Dialogos scope.
                MetodoDeActualizacion.Actualizar(null);
                Assert.Contains(dialogos.Vistos, d => d.StartsWith("Mensaje de sincronización") && d.Contains("Reg:" + registro));
            }
            // The mail must name both the record and the logged-in user.
            Assert.Contains(Correo.Cuerpos("Error individual"), c => c.Contains("Reg:" + registro) && c.Contains("Usuario: Sincro Prueba"));
        }

        [Fact]
        public void LaLeyendaSeCompletaConLaReservaYLlegaAlCliente()
        {
            int lugar = Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES ('Correo 1', 1, 1, 1)");
            Entorno.Insertar("INSERT INTO Clientes (dni, nombre, mail) VALUES (30555666, 'Eva Correo', 'eva@example.com')");
            cUsuario usuario = SesionPruebas.Usuario("Correo Prueba");
            int reserva = Entorno.Insertar("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                "VALUES (30555666, 1, 1, @p0, @p1, @p2, NOW(), '', '', 0, 0)", usuario.ID(), DateTime.Today, DateTime.Today.AddDays(2));
            Entorno.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, @p1, @p2, @p3, 450, 1, 2, 0)",
                lugar, DateTime.Today, DateTime.Today.AddDays(2), reserva);
            // The asserts below show the mapping: #<1> becomes an h3 heading, #<2> a yellow
            // highlight, and #DatosReserva and #DatosOperaciones expand to the reservation and
            // operation data.
            cLeyenda leyenda = new cLeyenda("Confirmación", "#<1>Hola Eva\n#DatosReserva\n#<2>Aviso\n#DatosOperaciones");

            new cMail().FormularMailyEnviar(ctrlReservas.Traer(reserva), leyenda, usuario, true);

            // The subject is the legend's title followed by the reservation number.
            string cuerpo = Correo.Cuerpos("Confirmación - Reserva " + reserva).Single();
            foreach (string parte in new[] { "<h3>Hola Eva</h3>", "Reserva Nro: " + reserva, "Cliente: Eva Correo", "Correo 1: ", "<span style=\"background-color:yellow\">Aviso</span>", "Resta: $", new cMail().FormularDatosHotel() })
                Assert.Contains(parte, cuerpo);
        }
    }
}
