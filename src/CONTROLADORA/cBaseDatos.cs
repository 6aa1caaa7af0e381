using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using MySqlConnector;

namespace CONTROLADORA
{
    /// <summary>
    /// Access to the HOTEL database. ctrlConfiguracion sets the connection string that all
    /// controllers use afterwards. Values go as parameters @p0, @p1… in order.
    /// </summary>
    internal static class cBaseDatos
    {
        internal static string Cadena { get; set; }

        private static MySqlCommand Comando(MySqlConnection con, string sql, object[] valores)
        {
            MySqlCommand cmd = new MySqlCommand(sql, con);
            for (int i = 0; i < valores.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
            return cmd;
        }

        internal static DataTable Consultar(string sql, params object[] valores)
        {
            using (MySqlConnection con = new MySqlConnection(Cadena))
            {
                con.Open();
                DataTable tabla = new DataTable();
                using (MySqlDataReader lector = Comando(con, sql, valores).ExecuteReader())
                    tabla.Load(lector);
                return tabla;
            }
        }

        internal static int Ejecutar(string sql, params object[] valores)
        {
            using (MySqlConnection con = new MySqlConnection(Cadena))
            {
                con.Open();
                return Comando(con, sql, valores).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts and returns the new auto-increment id.
        /// </summary>
        internal static int Insertar(string sql, params object[] valores)
        {
            using (MySqlConnection con = new MySqlConnection(Cadena))
            {
                con.Open();
                MySqlCommand cmd = Comando(con, sql, valores);
                cmd.ExecuteNonQuery();
                return (int)cmd.LastInsertedId;
            }
        }

        internal static object Valor(string sql, params object[] valores)
        {
            using (MySqlConnection con = new MySqlConnection(Cadena))
            {
                con.Open();
                return Comando(con, sql, valores).ExecuteScalar();
            }
        }

        /// <summary>
        /// One instance per id: if the map already has one of the same type, copies the new one's
        /// data into it and returns the one that was there.
        /// </summary>
        internal static T Unico<T>(Dictionary<int, T> mapa, int id, T nuevo) where T : class
        {
            T actual;
            if (!mapa.TryGetValue(id, out actual) || actual.GetType() != nuevo.GetType())
            {
                mapa[id] = nuevo;
                return nuevo;
            }
            Copiar(nuevo, actual);
            return actual;
        }

        /// <summary>
        /// Copies every field of origen into destino (same type), to update in place the instance
        /// shared by the forms.
        /// </summary>
        internal static void Copiar(object origen, object destino)
        {
            for (Type t = origen.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo campo in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    campo.SetValue(destino, campo.GetValue(origen));
        }
    }
}
