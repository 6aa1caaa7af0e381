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
            DataRow hotel = cBaseDatos.Consultar("SELECT * FROM Hotel WHERE id = 1").Rows[0];
            cConfiguracion.Hotel = new cHotel((string)hotel["nombre"], (string)hotel["direccion"], (string)hotel["telefono"], (string)hotel["mail"], (string)hotel["web"]);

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
