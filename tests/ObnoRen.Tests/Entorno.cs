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
    /// Base de las pruebas (HOTEL_PRUEBAS, u otra con la variable HOTEL_PRUEBAS), creada una vez
    /// por corrida con Hotel.sql y Predefinido.sql, y el fichero de conección junto al programa
    /// apuntando a ella.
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
        /// Deja el fichero de conección y la conección del programa en la base de las pruebas.
        /// </summary>
        internal static void Conectar()
        {
            EscribirConeccion("127.0.0.1");
            new ctrlConfiguracion(new cConeccionBD { Modo = "Local", Descripcion = "127.0.0.1", Usuario = "hotel", BaseDeDatos = Base });
        }

        /// <summary>
        /// El fichero que busca la pantalla de inicio junto al programa.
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
        /// Todos los controles de un tipo dentro de otro.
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
    /// Contesta los diálogos modales que abre el programa: anota su título y sus textos y los
    /// cierra, salvo que el responder de la prueba los atienda.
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
