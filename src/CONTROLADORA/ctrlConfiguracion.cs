using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using MySqlConnector;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Abre la conección a HOTEL que usan todas las controladoras y carga cConfiguracion.
    /// </summary>
    public class ctrlConfiguracion
    {
        #region Constructores
        /// <summary>
        /// Usa la conección ya abierta.
        /// </summary>
        public ctrlConfiguracion()
        {
        }

        public ctrlConfiguracion(cConeccionBD coneccion)
        {
            MySqlConnectionStringBuilder cadena = new MySqlConnectionStringBuilder();
            cadena.Server = coneccion.Descripcion;
            cadena.Database = coneccion.BaseDeDatos;
            // Sin usuario es la seguridad integrada: el usuario del sistema operativo.
            cadena.UserID = coneccion.Usuario == "" ? Environment.UserName : coneccion.Usuario;
            Conectar(cadena.ConnectionString);
        }

        /// <summary>
        /// Fichero de conección anterior: su primera línea es la cadena de conección.
        /// </summary>
        public ctrlConfiguracion(string rutaFichero)
        {
            Conectar(File.ReadAllLines(rutaFichero)[0]);
        }
        #endregion

        #region Carga
        private void Conectar(string cadena)
        {
            cBaseDatos.Cadena = cadena;
            Cargar();
        }

        internal static void Cargar()
        {
            DataTable hoteles = cBaseDatos.Consultar("SELECT * FROM Hotel WHERE id IN (1, 2) ORDER BY id");
            cConfiguracion.Hotel = CrearHotel(hoteles.Rows[0]);
            cConfiguracion.Inmobiliaria = CrearHotel(hoteles.Rows[1]);

            DataRow conf = cBaseDatos.Consultar("SELECT * FROM Configuracion WHERE id = 1").Rows[0];
            cConfiguracion.AlturaFilas = (int)conf["alturaFilas"];
            cConfiguracion.Version = (string)conf["version"];
            cConfiguracion.EnviarEmail = (bool)conf["enviarEmail"];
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

        private static cHotel CrearHotel(DataRow fila)
        {
            return new cHotel((string)fila["nombre"], (string)fila["direccion"], (string)fila["telefono"], (string)fila["mail"], (string)fila["web"]);
        }
        #endregion

        #region Guardar
        /// <summary>
        /// Datos del establecimiento (inmobiliaria = false) o de la inmobiliaria; nombre y dirección son obligatorios.
        /// </summary>
        public void GuardarHotel(cHotel datos, bool inmobiliaria)
        {
            if (datos.Nombre.Trim() == "" || datos.Direccion.Trim() == "")
                throw new Exception("Ingrese el nombre y la dirección.");
            cBaseDatos.Ejecutar("UPDATE Hotel SET nombre = @p0, direccion = @p1, telefono = @p2, mail = @p3, web = @p4 WHERE id = @p5",
                datos.Nombre, datos.Direccion, datos.Telefono, datos.Mail, datos.Web, inmobiliaria ? 2 : 1);
            Cargar();
        }

        public void GuardarCorreo(string servidor, int puerto, bool ssl)
        {
            if (servidor.Trim() == "") throw new Exception("Ingrese el servidor de correo.");
            cBaseDatos.Ejecutar("UPDATE Configuracion SET servidorSmtp = @p0, puertoSmtp = @p1, sslSmtp = @p2 WHERE id = 1", servidor.Trim(), puerto, ssl);
            Cargar();
        }

        /// <summary>
        /// La seña y el contra asiento pueden quedar en null (ninguno).
        /// </summary>
        public void GuardarSistema(int alturaFilas, bool enviarEmail, cEstado vencido, cSubconcepto aCuenta, cSubconcepto senia, cFormaDePago contraAsiento)
        {
            if (vencido == null || aCuenta == null) throw new Exception("Elija el estado vencido y el subconcepto a cuenta.");
            cBaseDatos.Ejecutar("UPDATE Configuracion SET alturaFilas = @p0, enviarEmail = @p1, idEstadoVencido = @p2, idSubconceptoACuenta = @p3, idSubconceptoSenia = @p4, idFormaPagoContraAsiento = @p5 WHERE id = 1",
                alturaFilas, enviarEmail, vencido.ID(), aCuenta.ID(), senia?.ID(), contraAsiento?.ID());
            Cargar();
        }

        public void GuardarCheckInOut(TimeSpan entrada, TimeSpan salida)
        {
            cBaseDatos.Ejecutar("UPDATE Configuracion SET horaCheckIn = @p0, horaCheckOut = @p1 WHERE id = 1", entrada, salida);
            Cargar();
        }
        #endregion

        #region Backup
        /// <summary>
        /// Escribe en la carpeta un volcado SQL de la base (HOTEL_aaaaMMdd_HHmmss.sql) con mysqldump.
        /// </summary>
        public void CrearBackup(string carpeta)
        {
            MySqlConnectionStringBuilder cadena = new MySqlConnectionStringBuilder(cBaseDatos.Cadena);
            string fichero = Path.Combine(carpeta, cadena.Database + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".sql");
            ProcessStartInfo info = new ProcessStartInfo("mysqldump", "--host=" + cadena.Server + " --port=" + cadena.Port + " --user=" + cadena.UserID
                + (cadena.Password == "" ? "" : " --password=" + cadena.Password) + " --result-file=\"" + fichero + "\" " + cadena.Database);
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            using (Process proceso = Process.Start(info))
            {
                string error = proceso.StandardError.ReadToEnd();
                proceso.WaitForExit();
                if (proceso.ExitCode != 0) throw new Exception("No se pudo crear el backup: " + error);
            }
        }
        #endregion
    }
}
