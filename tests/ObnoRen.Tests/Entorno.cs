using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObnoRen.Tests
{
    /// <summary>
    /// The test database (HOTEL_PRUEBAS, or another one via the HOTEL_PRUEBAS variable), created
    /// once per run with Hotel.sql and Predefinido.sql, and the connection file beside the program
    /// pointing at it.
    /// </summary>
    internal static class Entorno
    {
        internal static readonly string Base = Environment.GetEnvironmentVariable("HOTEL_PRUEBAS") ?? "HOTEL_PRUEBAS";
        private static bool _lista;

        internal static void Preparar()
        {
            if (_lista) return;
            string carpeta = AppDomain.CurrentDomain.BaseDirectory;
            using (MySqlConnection con = new MySqlConnection("Server=127.0.0.1;User ID=hotel"))
            {
                con.Open();
                new MySqlCommand("DROP DATABASE IF EXISTS " + Base + "; CREATE DATABASE " + Base + " CHARACTER SET utf8mb4 COLLATE utf8mb4_spanish_ci; USE " + Base + ";"
                    + File.ReadAllText(Path.Combine(carpeta, "Hotel.sql")) + File.ReadAllText(Path.Combine(carpeta, "Predefinido.sql")), con).ExecuteNonQuery();
            }
            Conectar();
            _lista = true;
        }

        /// <summary>
        /// Points the connection file and the program's connection at the test database.
        /// </summary>
        internal static void Conectar()
        {
            EscribirConeccion("127.0.0.1");
            new ctrlConfiguracion(new cConeccionBD { Modo = "Local", Descripcion = "127.0.0.1", Usuario = "hotel", BaseDeDatos = Base });
        }

        /// <summary>
        /// The file the splash screen looks for beside the program.
        /// </summary>
        internal static void EscribirConeccion(string servidor)
        {
            File.WriteAllText(Path.Combine(Application.StartupPath, "coneccionJSON.txt"),
                "[{\"Modo\":\"Local\",\"Descripcion\":\"" + servidor + "\",\"Usuario\":\"hotel\",\"BaseDeDatos\":\"" + Base + "\"}]\n{\"Hotel\":true}\n");
        }

        internal static int Insertar(string sql, params object[] valores)
        {
            return cBaseDatos.Insertar(sql, valores);
        }

        /// <summary>
        /// All the controls of a type inside another one.
        /// </summary>
        internal static List<T> Buscar<T>(Control raiz) where T : Control
        {
            List<T> lista = new List<T>();
            foreach (Control c in raiz.Controls)
            {
                if (c is T) lista.Add((T)c);
                lista.AddRange(Buscar<T>(c));
            }
            return lista;
        }
    }

    /// <summary>
    /// Answers the modal dialogs the program opens: records their title and texts and closes
    /// them, unless the test's responder handles them.
    /// </summary>
    internal sealed class Dialogos : IDisposable
    {
        private readonly Timer _reloj = new Timer { Interval = 100 };
        private readonly Func<Form, bool> _responder;
        internal readonly List<string> Vistos = new List<string>();

        internal Dialogos(Func<Form, bool> responder = null)
        {
            _responder = responder;
            _reloj.Tick += Revisar;
            _reloj.Start();
        }

        private void Revisar(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                Vistos.Add(f.Text + ": " + string.Join(" ", Entorno.Buscar<Label>(f).Select(l => l.Text)));
                if (_responder == null || !_responder(f)) f.Close();
            }
        }

        public void Dispose()
        {
            _reloj.Dispose();
        }
    }
}
