/*
 * Points the shared cBaseDatos connection string at the database and fills the static
 * cConfiguracion from the Hotel and Configuracion tables. Each constructor that takes an argument
 * goes through Conectar, which sets the string before Cargar queries with it; the parameterless
 * constructor assumes it is already set. Each Guardar method validates its input, runs one UPDATE
 * and then calls Cargar, so after a successful save cConfiguracion matches the stored rows.
 * CrearBackup takes the same connection string and passes its parts to mysqldump.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using MySqlConnector;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Opens the connection to HOTEL that all controllers use and loads cConfiguracion.
    /// </summary>
    public class ctrlConfiguracion
    {
        #region Constructores
        /// <summary>
        /// Uses the connection already open.
        /// </summary>
        public ctrlConfiguracion()
        {
        }

        public ctrlConfiguracion(cConeccionBD coneccion)
        {
            // Only server, database and user are set here, so every other setting, including the
            // port, keeps the builder's default.
            MySqlConnectionStringBuilder cadena = new MySqlConnectionStringBuilder();
            cadena.Server = coneccion.Descripcion;
            cadena.Database = coneccion.BaseDeDatos;
            // No user means integrated security: the operating-system user.
            cadena.UserID = coneccion.Usuario == "" ? Environment.UserName : coneccion.Usuario;
            Conectar(cadena.ConnectionString);
        }

        /// <summary>
        /// Previous connection file: its first line is the connection string.
        /// </summary>
        public ctrlConfiguracion(string rutaFichero)
        {
            // Only the first line is read. An empty file makes the index throw and a missing file
            // makes ReadAllLines throw, so in both cases no connection string is set.
            Conectar(File.ReadAllLines(rutaFichero)[0]);
        }
        #endregion

        #region Carga
        private void Conectar(string cadena)
        {
            // The string must be stored first because Cargar and every later query read it from
            // cBaseDatos.Cadena.
            cBaseDatos.Cadena = cadena;
            Cargar();
        }

        internal static void Cargar()
        {
            // ORDER BY id puts row 1 at index 0 and row 2 at index 1, which are the ids
            // GuardarHotel writes. If either row is absent, Rows[1] throws.
            DataTable hoteles = cBaseDatos.Consultar("SELECT * FROM Hotel WHERE id IN (1, 2) ORDER BY id");
            cConfiguracion.Hotel = CrearHotel(hoteles.Rows[0]);
            cConfiguracion.Inmobiliaria = CrearHotel(hoteles.Rows[1]);

            DataRow conf = cBaseDatos.Consultar("SELECT * FROM Configuracion WHERE id = 1").Rows[0];
            // Columns read with a plain cast must not be NULL, because a DBNull value makes the
            // cast throw.
            cConfiguracion.AlturaFilas = (int)conf["alturaFilas"];
            cConfiguracion.Version = (string)conf["version"];
            cConfiguracion.EnviarEmail = (bool)conf["enviarEmail"];
            // These four keys may be NULL, which becomes null. Otherwise the object is fetched
            // through its controller's Traer.
            cConfiguracion.EstadoVencido = conf["idEstadoVencido"] is DBNull ? null : ctrlEstados.Traer((int)conf["idEstadoVencido"]);
            cConfiguracion.SubconceptoACuenta = conf["idSubconceptoACuenta"] is DBNull ? null : ctrlConceptos.TraerSubconcepto((int)conf["idSubconceptoACuenta"]);
            cConfiguracion.SubconpetoSenia = conf["idSubconceptoSenia"] is DBNull ? null : ctrlConceptos.TraerSubconcepto((int)conf["idSubconceptoSenia"]);
            cConfiguracion.ContraAsiento = conf["idFormaPagoContraAsiento"] is DBNull ? null : ctrlFormasDePagos.Traer((int)conf["idFormaPagoContraAsiento"]);
            cConfiguracion.ServidorSmtp = (string)conf["servidorSmtp"];
            cConfiguracion.PuertoSmtp = (int)conf["puertoSmtp"];
            cConfiguracion.SslSmtp = (bool)conf["sslSmtp"];
            cConfiguracion.HoraCheckIn = (TimeSpan)conf["horaCheckIn"];
            cConfiguracion.HoraCheckOut = (TimeSpan)conf["horaCheckOut"];
        }

        /// <summary>
        /// Every column is cast to string, so a NULL phone, mail or web throws, while an empty
        /// string is accepted.
        /// </summary>
        private static cHotel CrearHotel(DataRow fila)
        {
            return new cHotel((string)fila["nombre"], (string)fila["direccion"], (string)fila["telefono"], (string)fila["mail"], (string)fila["web"]);
        }
        #endregion

        #region Guardar
        /// <summary>
        /// Data of the establishment (inmobiliaria = false) or of the real-estate agency; name and address are required.
        /// </summary>
        public void GuardarHotel(cHotel datos, bool inmobiliaria)
        {
            // Only name and address are checked, after trimming, so a value made only of spaces is
            // rejected. The untrimmed values are what get stored.
            if (datos.Nombre.Trim() == "" || datos.Direccion.Trim() == "")
                throw new Exception("Ingrese el nombre y la dirección.");
            // @p5 picks row 2 for the agency and row 1 for the establishment, the same rows Cargar
            // reads back.
            cBaseDatos.Ejecutar("UPDATE Hotel SET nombre = @p0, direccion = @p1, telefono = @p2, mail = @p3, web = @p4 WHERE id = @p5",
                datos.Nombre, datos.Direccion, datos.Telefono, datos.Mail, datos.Web, inmobiliaria ? 2 : 1);
            Cargar();
        }

        public void GuardarCorreo(string servidor, int puerto, bool ssl)
        {
            if (servidor.Trim() == "") throw new Exception("Ingrese el servidor de correo.");
            // Unlike GuardarHotel, this stores the trimmed server. The port is not range-checked.
            cBaseDatos.Ejecutar("UPDATE Configuracion SET servidorSmtp = @p0, puertoSmtp = @p1, sslSmtp = @p2 WHERE id = 1", servidor.Trim(), puerto, ssl);
            Cargar();
        }

        /// <summary>
        /// The deposit and the counter-entry can be left null (none).
        /// </summary>
        public void GuardarSistema(int alturaFilas, bool enviarEmail, cEstado vencido, cSubconcepto aCuenta, cSubconcepto senia, cFormaDePago contraAsiento)
        {
            // Only these two are required. A failed check throws before anything is written.
            if (vencido == null || aCuenta == null) throw new Exception("Elija el estado vencido y el subconcepto a cuenta.");
            // The ?. operator turns a missing deposit or counter-entry into a null argument
            // instead of calling ID() on null.
            cBaseDatos.Ejecutar("UPDATE Configuracion SET alturaFilas = @p0, enviarEmail = @p1, idEstadoVencido = @p2, idSubconceptoACuenta = @p3, idSubconceptoSenia = @p4, idFormaPagoContraAsiento = @p5 WHERE id = 1",
                alturaFilas, enviarEmail, vencido.ID(), aCuenta.ID(), senia?.ID(), contraAsiento?.ID());
            Cargar();
        }

        public void GuardarCheckInOut(TimeSpan entrada, TimeSpan salida)
        {
            // No check relates the two times, so a check-out earlier than the check-in is stored
            // as given.
            cBaseDatos.Ejecutar("UPDATE Configuracion SET horaCheckIn = @p0, horaCheckOut = @p1 WHERE id = 1", entrada, salida);
            Cargar();
        }
        #endregion

        #region Backup
        /// <summary>
        /// Writes into the folder an SQL dump of the database (HOTEL_yyyyMMdd_HHmmss.sql) with mysqldump.
        /// </summary>
        public void CrearBackup(string carpeta)
        {
            // The builder parses the live connection string, so the dump targets the same server,
            // port, user and database the program uses.
            MySqlConnectionStringBuilder cadena = new MySqlConnectionStringBuilder(cBaseDatos.Cadena);
            string fichero = Path.Combine(carpeta, cadena.Database + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".sql");
            // The password flag is left out when the string has none. The result path is quoted so
            // that a folder containing spaces stays a single argument.
            ProcessStartInfo info = new ProcessStartInfo("mysqldump", "--host=" + cadena.Server + " --port=" + cadena.Port + " --user=" + cadena.UserID
                + (cadena.Password == "" ? "" : " --password=" + cadena.Password) + " --result-file=\"" + fichero + "\" " + cadena.Database);
            // Redirecting standard error requires UseShellExecute to be false. mysqldump is then
            // started as an executable, and Process.Start throws if it cannot be found.
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            using (Process proceso = Process.Start(info))
            {
                // Standard error is read to the end before WaitForExit, so a full pipe cannot
                // block the child process while the parent waits.
                string error = proceso.StandardError.ReadToEnd();
                proceso.WaitForExit();
                // A nonzero exit code throws, carrying mysqldump's error text.
                if (proceso.ExitCode != 0) throw new Exception("No se pudo crear el backup: " + error);
            }
        }
        #endregion
    }
}
