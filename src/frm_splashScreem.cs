/*
 * Runs the application's startup check while showing a splash screen with a status label and a
 * progress bar. When the Shown event fires, it looks for a connection file. If none is found, it
 * finds a local SQL Server instance through the registry, makes sure the HOTEL database and its
 * tables exist (running the bundled scripts when they don't), and writes a JSON connection file.
 * It then reads the connection and builds the controllers exposed by the public properties,
 * optionally mails a report, sets ConeccionCorrecta and closes. Every step runs on the UI thread,
 * so the label and the bar repaint themselves explicitly.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;

//CONTROLADORA
using CONTROLADORA;

//CLASES
using CLASES;

namespace ObnoRen
{
    public partial class frm_splashScreem : Form
    {
        //=====================================================================//
        /*______________________PROPIEDADES_PRIVADAS________________________*/
        private ctrlConfiguracion _ctrlConf;
        /// <summary>
        /// Path of the connection file, set either by ExisteFicheroDeConeccion or by
        /// CrearFicheroDeConeccionJSON; whether it contains "JSON" decides how ctrlConfiguracion is
        /// built.
        /// </summary>
        private string _fichero;
        private ctrlUnidades _ctrlUnidades;
        private ctrlReservas _ctrlReservas;
        private ctrlCajas _ctrlCaja;
        private ctrlOcupaciones _Ocupaciones;
        //=====================================================================//
        /*______________________PROPIEDADES_DE_LA_CLASE______________________*/
        private bool _coneccionCorrecta = false;
        /// <summary>
        /// Set by CrearFicheroDeConeccionJSON or LeerFicheroDeConeccionJSON; when it is already
        /// set, the reader skips the selection dialog even if the file lists several connections.
        /// </summary>
        private cConeccionBD _coneccion = null;

        /// <summary>
        /// Instance name used in every local connection string as host\instance; the Shown handler
        /// may replace it with "SQLEXPRESS", with the first installed instance, or with null when
        /// there is none.
        /// </summary>
        private string _instanciaDesignada = "EVDENIX";
        //=====================================================================//
        /*__________________________PROPRIEDADES_PUBLICAS____________________*/
        public bool ConeccionCorrecta { set { _coneccionCorrecta = value; } get { return _coneccionCorrecta; } }

        /// <summary>
        /// These stay null until the Shown handler reaches their step, so they are only complete
        /// once ConeccionCorrecta is true.
        /// </summary>
        public ctrlConfiguracion CtrlConf { get { return _ctrlConf; } }
        public ctrlUnidades CtrlUnidades { get { return _ctrlUnidades; } }
        public ctrlReservas CtrlReservas { get { return _ctrlReservas; } }
        public ctrlCajas CtrlCaja { get { return _ctrlCaja; } }
        public ctrlOcupaciones Ocupaciones { get { return _Ocupaciones; } }
        //=====================================================================//
        /*______________________PROPIEDADES_DE_FUNCIONES______________________*/
        private decimal pixelesPorCiento = 0;
        //=====================================================================//
        /*_______________________CONSTRUCTOR_PPAL_____________________________*/
        public frm_splashScreem()
        {
            InitializeComponent();
        }
        //=====================================================================//
        //=====================================================================//
        /*_____________________METODOS_PRIVADOS________________________*/
        private string[] instanciasInstaladas()
        {
            // InstalledInstances is a multi-string registry value listing the instance names of
            // the local SQL Server installation.
            Microsoft.Win32.RegistryKey instanceKey =
              Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
              @"SOFTWARE\Microsoft\Microsoft SQL Server");
            // An absent registry key or value gives an empty list: no instance installed.
            if (instanceKey == null) return new string[0];
            string[] instances = (string[])instanceKey.GetValue("InstalledInstances");
            return instances ?? new string[0];
        }

        /// <summary>
        /// Returns the first installed instance name and shows it on the label; the loop returns on
        /// its first element, so later names are never looked at. Returns null when the list is
        /// empty.
        /// </summary>
        private string CualquierInstanciaExistente()
        {
            string[] instances = instanciasInstaladas();
            if (instances.Count() > 0)
            {
                foreach (string element in instances)
                {
                    ActualizarLbl(element);
                    return element;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares each installed name with instancia by exact, case-sensitive equality and lists
        /// them all on the label, for example {SQLEXPRESS, EVDENIX} shows
        /// "(local)\SQLEXPRESS,,(local)\EVDENIX,," and returns true for "EVDENIX".
        /// </summary>
        private bool ExisteInstanciaObnoren(string instancia)
        {
            string[] instances = instanciasInstaladas();
            string texto = "";
            bool existe = false;

            if (instances.Count() > 0)
            {
                foreach (string element in instances)
                {
                    texto += @"(local)\" + element + ",,";
                    if (element == instancia) existe = true;
                }
                ActualizarLbl(texto);
            }
            else ActualizarLbl("No hay instancias locales de sql.");

            return existe;
        }

        /// <summary>
        /// Opens master on this host's designated instance with Windows authentication and loads
        /// every row of sysdatabases; column 0 holds the database name, which must equal "HOTEL"
        /// exactly. A failed Open throws to the catch in the Shown handler.
        /// </summary>
        private bool ComprobarBaseDeDatos()
        {
            //PARA COMPROBAR BASE DE DATOS EXISTENTE.
            SqlConnection myConnection = new SqlConnection("data source=" + Dns.GetHostName() + @"\" + _instanciaDesignada + ";database=master;integrated security=yes");
            SqlCommand myCommand = new SqlCommand("SELECT * FROM master.dbo.sysdatabases", myConnection);

            myConnection.Open();
            DataTable myTable = new DataTable();
            myTable.Load(myCommand.ExecuteReader());
            myConnection.Close();

            string texto = "";
            bool existe = false;
            if (myTable.Rows.Count > 0)
            {
                foreach (DataRow row in myTable.Rows)
                {
                    texto += "//" + row[0].ToString();
                    if (row[0].ToString() == "HOTEL") existe = true;
                }
                ActualizarLbl(texto);
            }
            else ActualizarLbl("No hay base de datos");

            return existe;
        }

        /// <summary>
        /// Returns true as soon as HOTEL holds at least one table, so a database with 1 of the 65
        /// tables counts as existing and is not scripted again; the label shows the count against
        /// the fixed 65.
        /// </summary>
        private bool ComprobarTablasExistentes()
        {
            //PARA COMPROBAR TABLAS.
            SqlConnection myConnection = new SqlConnection("data source=" + Dns.GetHostName() + @"\" + _instanciaDesignada + ";database=HOTEL;integrated security=yes");
            SqlCommand myCommand = new SqlCommand("SELECT CAST(table_name as varchar)  FROM INFORMATION_SCHEMA.TABLES", myConnection);

            myConnection.Open();
            DataTable myTable = new DataTable();
            myTable.Load(myCommand.ExecuteReader());
            myConnection.Close();

            if (myTable.Rows.Count > 0)
            {
                ActualizarLbl("Se han encontrado " + myTable.Rows.Count + "/65 tablas");
                return true;
            }
            else ActualizarLbl("No se han encontrado tablas en la base de datos");

            return false;
        }

        private bool ComprobarConeccion()
        {
            //PARA COMPROBAR TABLAS.
            SqlConnection myConnection = new SqlConnection(@"Driver=remoto};Server=203.0.113.10\localhost;Trusted_Connection=Yes;Database=base_remota;");
            SqlCommand myCommand = new SqlCommand("SELECT CAST(table_name as varchar)  FROM INFORMATION_SCHEMA.TABLES", myConnection);

            myConnection.Open();
            DataTable myTable = new DataTable();
            myTable.Load(myCommand.ExecuteReader());
            myConnection.Close();

            if (myTable.Rows.Count > 0)
            {
                ActualizarLbl("Se han encontrado " + myTable.Rows.Count + "/65 tablas");
                return true;
            }
            else ActualizarLbl("No se han encontrado tablas en la base de datos");

            return false;
        }

        /// <summary>
        /// Runs Hotel.sql and then Predefinido.sql from the startup folder, each sent as a single
        /// command text on its own connection.
        /// </summary>
        private void CrearTablas()
        {
            // on our script it has "GO"
            StreamReader STR = System.IO.File.OpenText(Application.StartupPath + "\\Hotel.sql");
            string script = STR.ReadToEnd();
            STR.Close();

            SqlConnection con =
            new SqlConnection("data source=" + Dns.GetHostName() + @"\" + _instanciaDesignada + ";database=HOTEL;integrated security=yes");

            // Only the sequence \n go \r, a lowercase "go" line with CRLF endings, is blanked; the
            // rest of the script is sent as it stands.
            script = script.Replace("\ngo\r", " ");
            ActualizarLbl("Creando tablas");

            SqlCommand command = new SqlCommand(script, con);

            con.Open();

            // execute remaining
            command.ExecuteReader();

            con.Close();
            ActualizarLbl("Se crearon las tablas correctamente.");

            // The second script runs only after the first has completed without an exception,
            // because the table script must exist before the predefined data.
            STR = System.IO.File.OpenText(Application.StartupPath + "\\Predefinido.sql");
            script = STR.ReadToEnd();
            STR.Close();

           
            con =
              new SqlConnection("data source=" + Dns.GetHostName() + @"\" + _instanciaDesignada + ";database=HOTEL;integrated security=yes");

            script = script.Replace("\ngo\r", " ");

            ActualizarLbl("Cargando predefinidos");
            command = new SqlCommand(script, con);

            con.Open();

            // execute remaining
            command.ExecuteReader();

            con.Close();
        }

        /// <summary>
        /// Unlike the other checks, a failure here is shown in a message box and swallowed, so the
        /// start goes on to the table check; finally closes the connection whenever it was opened.
        /// </summary>
        private void CrearBaseDeDatos()
        {
            ActualizarLbl("Creando la base de datos...");

            SqlConnection myConn;
            string myStrConnection;
            SqlCommand myCmd;

            myConn = new SqlConnection("data source=" + Dns.GetHostName() + @"\" + _instanciaDesignada + "; database=master; integrated security=yes");
            myStrConnection = @"CREATE DATABASE HOTEL";
            myCmd = new SqlCommand(myStrConnection, myConn);

            try
            {
                myConn.Open();
                myCmd.ExecuteNonQuery();
                ActualizarLbl("Base de datos creada correctamente");
            }
            catch (Exception ex)
            {
                ActualizarLbl("Error al crear la base de datos");
                MessageBox.Show(ex.Message, "Error al crear la base", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (myConn.State == ConnectionState.Open)
                    myConn.Close();
            }
        }

        /// <summary>
        /// Checks four candidate paths in order, the drive root before the startup folder and the
        /// JSON name before the plain one; the first existing path goes into _fichero.
        /// </summary>
        private bool ExisteFicheroDeConeccion()
        {
            #region "Carga_Barra"
            List<string> listaArchivos = new List<string>();
            listaArchivos.Add(@"C:\\coneccionJSON.txt");
            listaArchivos.Add(@"C:\\coneccion.txt");
            listaArchivos.Add(Application.StartupPath + @"\coneccionJSON.txt");
            listaArchivos.Add(Application.StartupPath + @"\coneccion.txt");

            foreach (string archivo in listaArchivos)
            {
                if (File.Exists(archivo))
                {
                    _fichero = archivo;
                    ActualizarLbl("Archivo de conección comprobado");
                    return true;
                }
            }

            ActualizarLbl("No existe el archivo de conecciÓn");
            return false;
            #endregion
        }

        /// <summary>
        /// Serializes a one-element list without indentation, so the whole array sits on the first
        /// line, which is where LeerFicheroDeConeccionJSON reads it with ReadLine. An existing file
        /// is overwritten.
        /// </summary>
        public void CrearFicheroDeConeccionJSON()
        {
            _coneccion = new cConeccionBD();
            _coneccion.Modo = "Local";
            _coneccion.Descripcion = "NombreUsuario\\" + _instanciaDesignada;
            _coneccion.Usuario = "";
            _coneccion.BaseDeDatos = "HOTEL";

            _fichero = Application.StartupPath + @"\coneccionJSON.txt";

            List<cConeccionBD> listaEstablecimientos = new List<cConeccionBD>();
            listaEstablecimientos.Add(_coneccion);

            JsonSerializer serializer = new JsonSerializer();

            StreamWriter sw = new StreamWriter(_fichero);

            using (JsonWriter writer = new JsonTextWriter(sw))
            {
                serializer.Serialize(writer, listaEstablecimientos);
            }

            sw.Close();
        }

        /// <summary>
        /// The file is read in two parts: its first line is the JSON list of connections, and the
        /// rest may hold an establishment object. If the rest is empty, the deserializer gives null
        /// and the global Establecimiento is left unchanged.
        /// </summary>
        public void LeerFicheroDeConeccionJSON()
        {
            StreamReader sr = new StreamReader(_fichero);
            string coneccionesStr = sr.ReadLine();

            var coneccionesBD = JsonConvert.DeserializeObject<List<cConeccionBD>>(coneccionesStr);

            cEstablecimiento establecimientoBD = JsonConvert.DeserializeObject<cEstablecimiento>(sr.ReadToEnd());

            sr.Close();
            
            if (establecimientoBD != null) cConfiguracion.Establecimiento = establecimientoBD;

            if (coneccionesBD.Count == 1) _coneccion = coneccionesBD[0];
            else
            {
                frm_seleccion frmEstable = new frm_seleccion(coneccionesBD, "Elija el modo de coneccion que desee");
                // Closing the selection dialog without a choice stops the start, through the
                // catch of Frm_Splash_screen_Shown.
                while (_coneccion == null)
                {
                    frmEstable.ShowDialog();
                    if (frmEstable.ObjetoSeleccionado != null)
                        _coneccion = (cConeccionBD)frmEstable.ObjetoSeleccionado;
                    else throw new Exception("No se eligió ningún modo de conección.");
                }
            }
        }

        /// <summary>
        /// Refresh repaints at once, because the Shown handler blocks the message loop until it
        /// finishes and a plain Text change would not show.
        /// </summary>
        private void ActualizarLbl(string texto)
        {
            lbl_unidades.Text = texto;
            lbl_unidades.Refresh();
        }

        /// <summary>
        /// Grows the bar one pixel at a time, repainting after each, until it reaches porcentaje ×
        /// pixelesPorCiento; it never shrinks. For example, a container 876 wide gives 8.76 px per
        /// percent, so 50 gives 438.
        /// </summary>
        private void ActualizarBarra(decimal porcentaje)
        {
            int anchoObjetivo = Convert.ToInt32(Math.Round(porcentaje * pixelesPorCiento));

            while (p_barraDeProgreso.Width < anchoObjetivo)
            {
                p_barraDeProgreso.Width += 1;

                p_barraDeProgreso.Refresh();
            }
        }

        //=====================================================================//
        //=====================================================================//
        /*_____________EVENTOS__________*/

        private void Frm_Splash_screen_Shown(object sender, EventArgs e)
        {
            // Any exception from the file, SQL or controller steps lands in the catch below, which
            // shows it and closes the form with ConeccionCorrecta still false.
            try
            {
                //BARRA DE PROGRESO.
                pixelesPorCiento = p_barraContenedora.Width / 100m;

                ActualizarBarra(0);
                lbl_unidades.Refresh();

                bool existe = false;
                bool existe_bd = false;
                bool existe_tablas = false;

                // An existing connection file skips the whole instance, database and table setup.
                if (ExisteFicheroDeConeccion())
                {
                    existe = true;
                }
                else
                {
                    ActualizarBarra(10);
                    Thread.Sleep(1000);
                    // Instance search order: the designated name, then SQLEXPRESS, then whatever
                    // instance is installed first.
                    existe_bd = ExisteInstanciaObnoren(_instanciaDesignada);
                    if (!existe_bd)
                    {
                        existe_bd = ExisteInstanciaObnoren("SQLEXPRESS");
                        if (existe_bd)
                            _instanciaDesignada = "SQLEXPRESS";
                        else
                        {
                            _instanciaDesignada = CualquierInstanciaExistente();
                            if (_instanciaDesignada != null)
                                existe_bd = true;
                        }
                    }

                    if (existe_bd)
                    {
                        ActualizarBarra(20);
                        //Existe el bd

                        if (!ComprobarBaseDeDatos())
                            CrearBaseDeDatos();
                        else ActualizarLbl("Se a encontrado la base de datos");

                        ActualizarBarra(30);

                        //Existe las tablas
                        existe_tablas = ComprobarTablasExistentes();
                        // Tables are scripted only when the database has no table at all.
                        if (!existe_tablas) CrearTablas();

                        ActualizarBarra(40);

                        // Writing the file here lets the next start take the short path through
                        // ExisteFicheroDeConeccion.
                        CrearFicheroDeConeccionJSON();
                        ActualizarLbl("Se a creado el fichero.");

                        ActualizarBarra(50);

                        existe = true;
                    }
                    else
                    {
                        ActualizarBarra(100);
                        ActualizarLbl("No existe la instancia requerida para el sistema.");
                        MessageBox.Show("Por favor comuniquece con el soporte del programa para resolver este error comun");
                        // existe is still false here, so the block below does not run after Exit.
                        Application.Exit();
                    }
                }

                if (existe)
                {
                    //Existe la base de datos, tablas y se configuro el archivo de conección.
                    ActualizarLbl("Estableciendo conección");
                    ActualizarBarra(60);

                    // A path containing "JSON" is parsed here into _coneccion; any other path is
                    // handed to ctrlConfiguracion as it stands.
                    if (_fichero.Contains("JSON"))
                    {
                        LeerFicheroDeConeccionJSON();
                        _ctrlConf = new ctrlConfiguracion(_coneccion);
                    }
                    else _ctrlConf = new ctrlConfiguracion(_fichero);

                    ActualizarLbl("Cargando unidades");
                    ActualizarBarra(70);
                    // Controllers are created in this fixed order after ctrlConfiguracion, each
                    // step preceded by its label and its bar step from 70 to 100.
                    _ctrlUnidades = new ctrlUnidades();
                    ActualizarLbl("Cargando reservas");
                    ActualizarBarra(80);
                    _ctrlReservas = new ctrlReservas();
                    ActualizarLbl("Cargando operaciones");
                    ActualizarBarra(90);
                    _ctrlCaja = new ctrlCajas();
                    ActualizarLbl("Cargando ocupaciones");
                    ActualizarBarra(100);
                    _Ocupaciones = new ctrlOcupaciones();

                    // A report mail is sent only when ctrlRegistros.EnviarReporteDeInforme returns
                    // true; it carries the last reservation id, the unit count and the last
                    // operation, and a record is added afterwards.
                    if (ctrlRegistros.EnviarReporteDeInforme())
                    {
                        cMail mail = new cMail();

                        mail.EnviarMail("installs@mail.example", "<SMTP_PASSWORD>", "info@mail.example", "Informe de " + cConfiguracion.Hotel.Nombre,
                                        mail.FormularInforme(_ctrlReservas.UltimoID(), _ctrlUnidades.DevolverLista().Count, _ctrlCaja.UltimaOpe()), null);

                        ctrlRegistros.AgregarRegistro(new cRegistro(1, 1, 1, 1, 1, true, true, true));
                    }

                    ConeccionCorrecta = true;
                    Close();
                }
            }
            catch (Exception er)
            {
                frm_confirmacion frm = new frm_confirmacion("Error o aviso", er.Message, true);
                frm.ShowDialog();
                Close();
            }
        }
    }
}
