using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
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
    /// El servidor SMTP local (el smtpd de Python, como en scripts/start.sh): cada correo queda
    /// en correo/correos.txt de la carpeta temporal. Si no está corriendo, lo inicia. Solo cuentan
    /// los correos llegados desde que la corrida lo usó por primera vez.
    /// </summary>
    internal static class Correo
    {
        internal static readonly string Fichero = Path.Combine(Path.GetTempPath(), "correo", "correos.txt");
        private static int _desde = -1;

        private static bool Escucha()
        {
            try { new TcpClient("127.0.0.1", 2525).Close(); return true; }
            catch (SocketException) { return false; }
        }

        internal static void Iniciar()
        {
            // The server writes only ASCII (Python bytes literals), so a length in bytes is one in chars.
            if (_desde < 0) _desde = File.Exists(Fichero) ? (int)new FileInfo(Fichero).Length : 0;
            if (Escucha()) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Fichero));
            Process.Start(new ProcessStartInfo("sh", "-c \"exec python3 -u -m smtpd -n -c DebuggingServer 127.0.0.1:2525 >> '" + Fichero + "' 2>/dev/null </dev/null\"") { UseShellExecute = false });
            for (int i = 0; i < 50 && !Escucha(); i++) System.Threading.Thread.Sleep(100);
        }

        /// <summary>
        /// Asunto y cuerpo (decodificados) de los correos recibidos con ese texto en el asunto.
        /// </summary>
        internal static List<Tuple<string, string>> Buscar(string enAsunto)
        {
            System.Threading.Thread.Sleep(300);
            List<Tuple<string, string>> lista = new List<Tuple<string, string>>();
            foreach (string mensaje in File.ReadAllText(Fichero).Substring(_desde).Split(new[] { "MESSAGE FOLLOWS" }, StringSplitOptions.None).Skip(1))
            {
                // The server prints each line as a Python bytes literal: b'...'.
                List<string> lineas = mensaje.Split('\n').Where(l => l.StartsWith("b'") || l.StartsWith("b\"")).Select(l => l.Substring(2, l.TrimEnd().Length - 3)).ToList();
                int blanco = lineas.IndexOf("");
                string cabecera = string.Join("\n", lineas.Take(blanco)).Replace("\n ", " ").Replace("\n\t", " ");
                string asunto = Regex.Match(cabecera, "^Subject: (.*)$", RegexOptions.Multiline).Groups[1].Value;
                asunto = Regex.Replace(Regex.Replace(asunto, @"\?=\s+=\?", "?==?"), @"=\?utf-8\?([BQ])\?(.*?)\?=", m => m.Groups[1].Value.ToUpper() == "B"
                    ? Encoding.UTF8.GetString(Convert.FromBase64String(m.Groups[2].Value))
                    : Encoding.UTF8.GetString(Regex.Replace(m.Groups[2].Value.Replace('_', ' '), "=([0-9A-F]{2})", h => ((char)Convert.ToByte(h.Groups[1].Value, 16)).ToString()).Select(c => (byte)c).ToArray()), RegexOptions.IgnoreCase);
                string cuerpo = string.Join(cabecera.Contains("base64") ? "" : "\n", lineas.Skip(blanco + 1));
                if (asunto.Contains(enAsunto))
                    lista.Add(Tuple.Create(asunto, cabecera.Contains("base64") ? Encoding.UTF8.GetString(Convert.FromBase64String(cuerpo)) : cuerpo));
            }
            return lista;
        }
    }

    /// <summary>
    /// Los formularios de configuración guardan en HOTEL y se leen igual al volver a cargar; el
    /// backup se restaura; los correos llegan al servidor SMTP local.
    /// </summary>
    public class ConfiguracionPruebas
    {
        public ConfiguracionPruebas()
        {
            Entorno.Preparar();
            Correo.Iniciar();
        }

        private static Control Campo(Form f, string nombre)
        {
            return f.Controls.Find(nombre, true)[0];
        }

        /// <summary>
        /// Muestra el formulario como lo hace el menú, deja que la prueba lo llene y pulsa Guardar.
        /// </summary>
        private static Dialogos Guardar(Form f, Action llenar)
        {
            Dialogos dialogos = new Dialogos();
            f.Show();
            llenar();
            ((Button)Campo(f, "btn_guardar")).PerformClick();
            f.Close();
            dialogos.Dispose();
            return dialogos;
        }

        [Fact]
        public void LaInformacionDelHotelSeGuardaYSeLeeAlReiniciarSinNombreNo()
        {
            frm_configHotel frm = new frm_configHotel();
            Dialogos rechazo = Guardar(frm, () => Campo(frm, "txt_nombre").Text = " ");
            Assert.Contains(rechazo.Vistos, d => d.Contains("Ingrese el nombre y la dirección."));

            frm = new frm_configHotel();
            Guardar(frm, () =>
            {
                Campo(frm, "txt_nombre").Text = "Hotel Configurado";
                Campo(frm, "txt_direccion").Text = "Costanera 100";
                Campo(frm, "txt_telefono").Text = "0223-4445555";
                Campo(frm, "txt_mail").Text = "hotel@example.com";
                Campo(frm, "txt_web").Text = "www.hotel.example";
            });
            Entorno.Conectar();

            frm = new frm_configHotel();
            Assert.Equal(new[] { "Hotel Configurado", "Costanera 100", "0223-4445555", "hotel@example.com", "www.hotel.example" },
                new[] { "txt_nombre", "txt_direccion", "txt_telefono", "txt_mail", "txt_web" }.Select(n => Campo(frm, n).Text));
            Assert.Equal("Hotel Configurado", cConfiguracion.Hotel.Nombre);
        }

        [Fact]
        public void LosDatosDeCorreoSonLosQueUsaElEnvio()
        {
            frm_configMails frm = new frm_configMails();
            Guardar(frm, () =>
            {
                Campo(frm, "txt_servidor").Text = "localhost";
                ((NumericUpDown)Campo(frm, "nud_puerto")).Value = 2599;
            });
            Entorno.Conectar();
            frm = new frm_configMails();
            Assert.Equal("localhost", Campo(frm, "txt_servidor").Text);
            Assert.Equal(2599, ((NumericUpDown)Campo(frm, "nud_puerto")).Value);
            Assert.False(new cMail().EnviarMail("a@example.com", "", "b@example.com", "Puerto equivocado", "x", null));

            // Back to the local SMTP server.
            Guardar(frm, () =>
            {
                Campo(frm, "txt_servidor").Text = "127.0.0.1";
                ((NumericUpDown)Campo(frm, "nud_puerto")).Value = 2525;
            });
            Entorno.Conectar();
            Assert.True(new cMail().EnviarMail("a@example.com", "", "b@example.com", "Puerto del formulario", "<p>Llegó</p>", null));
            Assert.Equal("<p>Llegó</p>", Correo.Buscar("Puerto del formulario").Last().Item2);
        }

        [Fact]
        public void LosDatosDelSistemaSeGuardanYSeLeenAlReiniciar()
        {
            cEstado vencido = cConfiguracion.EstadoVencido;
            cSubconcepto aCuenta = cConfiguracion.SubconceptoACuenta, senia = cConfiguracion.SubconpetoSenia;
            cFormaDePago contra = cConfiguracion.ContraAsiento;
            int altura = cConfiguracion.AlturaFilas;
            try
            {
                frm_configSistem frm = new frm_configSistem();
                Guardar(frm, () =>
                {
                    ((NumericUpDown)Campo(frm, "nud_altura")).Value = 31;
                    ((CheckBox)Campo(frm, "chk_enviarEmail")).Checked = false;
                    ((ComboBox)Campo(frm, "cb_vencido")).Text = "Cancelada";
                    ((ComboBox)Campo(frm, "cb_aCuenta")).Text = "Pago total";
                    ((ComboBox)Campo(frm, "cb_senia")).Text = "Ninguno";
                    ((ComboBox)Campo(frm, "cb_contraAsiento")).Text = "Ninguno";
                });
                Entorno.Conectar();

                Assert.Equal(31, cConfiguracion.AlturaFilas);
                Assert.False(cConfiguracion.EnviarEmail);
                Assert.Equal("Cancelada", cConfiguracion.EstadoVencido.Nombre);
                Assert.Equal("Pago total", cConfiguracion.SubconceptoACuenta.Descripcion);
                Assert.Null(cConfiguracion.SubconpetoSenia);
                Assert.Null(cConfiguracion.ContraAsiento);
                frm = new frm_configSistem();
                Assert.Equal(new[] { "Cancelada", "Pago total", "Ninguno", "Ninguno" }, new[] { "cb_vencido", "cb_aCuenta", "cb_senia", "cb_contraAsiento" }.Select(n => Campo(frm, n).Text));
            }
            finally
            {
                new ctrlConfiguracion().GuardarSistema(altura, true, vencido, aCuenta, senia, contra);
            }
        }

        [Fact]
        public void CheckInOutEInmobiliariaSeGuardanYSeLeenAlReiniciar()
        {
            frm_configCheckInOut frm = new frm_configCheckInOut();
            Guardar(frm, () =>
            {
                ((DateTimePicker)Campo(frm, "dtp_checkIn")).Value = DateTime.Today.AddHours(13).AddMinutes(30);
                ((DateTimePicker)Campo(frm, "dtp_checkOut")).Value = DateTime.Today.AddHours(9).AddMinutes(15);
            });
            frm_configInmobiliaria inmo = new frm_configInmobiliaria();
            Guardar(inmo, () =>
            {
                Campo(inmo, "txt_nombre").Text = "Inmobiliaria Costa";
                Campo(inmo, "txt_direccion").Text = "Rivadavia 200";
            });
            Entorno.Conectar();

            frm = new frm_configCheckInOut();
            Assert.Equal(new TimeSpan(13, 30, 0), ((DateTimePicker)Campo(frm, "dtp_checkIn")).Value.TimeOfDay);
            Assert.Equal(new TimeSpan(9, 15, 0), ((DateTimePicker)Campo(frm, "dtp_checkOut")).Value.TimeOfDay);
            inmo = new frm_configInmobiliaria();
            Assert.Equal("Inmobiliaria Costa", Campo(inmo, "txt_nombre").Text);
            Assert.Equal("Rivadavia 200", Campo(inmo, "txt_direccion").Text);
            Assert.NotEqual("Inmobiliaria Costa", cConfiguracion.Hotel.Nombre);
        }

        [Fact]
        public void ElBackupSeEscribeEnLaCarpetaYSeRestaura()
        {
            string carpeta = Path.Combine(Path.GetTempPath(), "backup_" + Entorno.Base);
            Directory.CreateDirectory(carpeta);
            foreach (string viejo in Directory.GetFiles(carpeta)) File.Delete(viejo);
            Entorno.Insertar("INSERT INTO Origenes (descripcion) VALUES ('Origen del backup')");

            new ctrlConfiguracion().CrearBackup(carpeta);

            string fichero = Assert.Single(Directory.GetFiles(carpeta));
            string restaurada = Entorno.Base + "_restaurada";
            using (MySqlConnection con = new MySqlConnection("Server=127.0.0.1;User ID=hotel"))
            {
                con.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS " + restaurada + "; CREATE DATABASE " + restaurada, con).ExecuteNonQuery();
                // The restore command the README gives.
                Process mysql = Process.Start(new ProcessStartInfo("sh", "-c \"mysql --host=127.0.0.1 --user=hotel " + restaurada + " < '" + fichero + "'\"") { UseShellExecute = false });
                mysql.WaitForExit();
                Assert.Equal(0, mysql.ExitCode);
                Assert.Equal(1L, new MySqlCommand("SELECT COUNT(*) FROM " + restaurada + ".Origenes WHERE descripcion = 'Origen del backup'", con).ExecuteScalar());
                new MySqlCommand("DROP DATABASE " + restaurada, con).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Al iniciar, si toca, la pantalla de inicio manda el informe de uso.
        /// </summary>
        [Fact]
        public void ElInformeDeUsoLlegaAlIniciarUnaVezPorMes()
        {
            string asunto = "Informe de " + cConfiguracion.Hotel.Nombre;
            int antes = Correo.Buscar(asunto).Count;
            cBaseDatos.Ejecutar("UPDATE Configuracion SET ultimoInforme = NULL");
            using (new Dialogos())
            {
                for (int i = 0; i < 2; i++)
                {
                    frm_splashScreem inicio = new frm_splashScreem();
                    Application.Run(inicio);
                    Assert.True(inicio.ConeccionCorrecta);
                }
            }
            List<Tuple<string, string>> informes = Correo.Buscar(asunto);
            Assert.Equal(antes + 1, informes.Count);
            Assert.Contains("Unidades: " + new ctrlUnidades().DevolverLista().Count, informes.Last().Item2);
            Assert.Contains("Versión: " + cConfiguracion.Version, informes.Last().Item2);
        }

        /// <summary>
        /// Login ▸ Mensaje a soporte: el texto llega con los datos del hotel; si no se puede enviar,
        /// el aviso lo dice y el programa sigue.
        /// </summary>
        [Fact]
        public void ElMensajeASoporteLlegaYSiFallaSoloAvisa()
        {
            cConfiguracion.UsuarioLogueado = new ctrlUsuarios().Buscar(Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, mail, clave, idPermiso, idInterfaz) VALUES ('Soporte Prueba', 5, 'soporte@example.com', 'x', 1, 1)"));
            Frm_index principal = new Frm_index(null, null, null, null, null);
            ToolStripMenuItem soporte = (ToolStripMenuItem)typeof(Frm_index).GetField("tsm_soporte", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(principal);
            Func<Form, bool> escribir = f =>
            {
                if (!(f is frm_texto)) return false;
                Campo(f, "txt_descripcion").Text = "Necesito ayuda " + Entorno.Base;
                ((Button)Campo(f, "btn_no")).PerformClick();
                return true;
            };
            using (Dialogos dialogos = new Dialogos(escribir))
            {
                soporte.PerformClick();
                Assert.Contains(dialogos.Vistos, d => d.Contains("El mensaje se envio correctamente"));
            }
            Tuple<string, string> mensaje = Correo.Buscar("Consulta soporte de " + cConfiguracion.Hotel.Nombre).Last(m => m.Item2.Contains("Necesito ayuda " + Entorno.Base));
            Assert.Contains(new cMail().FormularDatosHotel(), mensaje.Item2);

            cConfiguracion.PuertoSmtp = 2599;
            try
            {
                using (Dialogos dialogos = new Dialogos(escribir))
                {
                    soporte.PerformClick();
                    Assert.Contains(dialogos.Vistos, d => d.Contains("El mensaje no se pudo enviar"));
                }
            }
            finally
            {
                Entorno.Conectar();
                principal.Dispose();
            }
        }

        /// <summary>
        /// Un registro de otro puesto que falla al aplicarse se avisa y se manda a soporte.
        /// </summary>
        [Fact]
        public void ElErrorDeSincronizacionLlegaPorCorreo()
        {
            cConfiguracion.UsuarioLogueado = new ctrlUsuarios().Buscar(Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Sincro Prueba', 6, 'x', 1, 1)"));
            cConfiguracion.UltimoRegistro = DateTime.Now.AddSeconds(-1);
            // A note record whose note does not exist.
            int registro = Entorno.Insertar("INSERT INTO Registros (ocupacion, reserva, operacion, venta, lugar, agregar, modificar, eliminar, fecha, equipo) VALUES (0, 0, 0, 987654, 0, 1, 0, 0, NOW(3), 'otro puesto')");
            using (Dialogos dialogos = new Dialogos())
            {
                MetodoDeActualizacion.Actualizar(null);
                Assert.Contains(dialogos.Vistos, d => d.StartsWith("Mensaje de sincronización") && d.Contains("Reg:" + registro));
            }
            Tuple<string, string> error = Correo.Buscar("Error individual").Last(m => m.Item2.Contains("Reg:" + registro));
            Assert.Contains("Usuario: Sincro Prueba", error.Item2);
        }

        /// <summary>
        /// La leyenda se completa con los datos de la reserva y se manda al cliente.
        /// </summary>
        [Fact]
        public void LaLeyendaSeCompletaConLaReservaYLlegaAlCliente()
        {
            int lugar = Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES ('Correo 1', 1, 1, 1)");
            Entorno.Insertar("INSERT INTO Clientes (dni, nombre, mail) VALUES (30555666, 'Eva Correo', 'eva@example.com')");
            int usuario = Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, mail, clave, idPermiso, idInterfaz) VALUES ('Correo Prueba', 7, 'reservas@example.com', 'x', 1, 1)");
            int reserva = Entorno.Insertar("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                "VALUES (30555666, 1, 1, @p0, @p1, @p2, NOW(), '', '', 0, 0)", usuario, DateTime.Today, DateTime.Today.AddDays(2));
            Entorno.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, @p1, @p2, @p3, 450, 1, 2, 0)",
                lugar, DateTime.Today, DateTime.Today.AddDays(2), reserva);
            cLeyenda leyenda = new cLeyenda("Confirmación " + reserva, "#<1>Hola Eva\nSus datos:\n#DatosReserva\n#<2>Aviso importante\n#DatosOperaciones");

            new cMail().FormularMailyEnviar(ctrlReservas.Traer(reserva), leyenda, new ctrlUsuarios().Buscar(usuario), true);

            Tuple<string, string> mail = Assert.Single(Correo.Buscar("Confirmación " + reserva + " - Reserva " + reserva));
            Assert.Contains("<h3>Hola Eva</h3>", mail.Item2);
            Assert.Contains("Reserva Nro: " + reserva, mail.Item2);
            Assert.Contains("Cliente: Eva Correo", mail.Item2);
            Assert.Contains("Correo 1: ", mail.Item2);
            Assert.Contains("<span style=\"background-color:yellow\">Aviso importante</span>", mail.Item2);
            Assert.Contains("Resta: $", mail.Item2);
            Assert.Contains(new cMail().FormularDatosHotel(), mail.Item2);
        }
    }
}
