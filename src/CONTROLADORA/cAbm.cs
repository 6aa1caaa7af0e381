using System;
using System.Collections.Generic;
using System.Linq;

namespace CONTROLADORA
{
    /// <summary>
    /// Adds, updates and checks use of a row by id, for the catalogs. Table and columns are
    /// constants of each controller; the values go as parameters.
    /// </summary>
    internal static class cAbm
    {
        /// <summary>
        /// Inserts (id 0) or updates the row with those values in those columns; returns its id.
        /// </summary>
        internal static int Guardar(string tabla, int id, string columnas, params object[] valores)
        {
            string[] nombres = columnas.Split(',').Select(c => c.Trim()).ToArray();
            if (id == 0)
                return cBaseDatos.Insertar("INSERT INTO " + tabla + " (" + columnas + ") VALUES (" + string.Join(", ", nombres.Select((c, i) => "@p" + i)) + ")", valores);
            cBaseDatos.Ejecutar("UPDATE " + tabla + " SET " + string.Join(", ", nombres.Select((c, i) => c + " = @p" + i)) + " WHERE id = @p" + nombres.Length,
                valores.Concat(new object[] { id }).ToArray());
            return id;
        }

        /// <summary>
        /// Rejects with the message if the query (the id is @p0) counts any row that uses it.
        /// </summary>
        internal static void EnUso(string consulta, int id, string mensaje)
        {
            if (Convert.ToInt64(cBaseDatos.Valor(consulta, id)) > 0) throw new Exception(mensaje);
        }

        /// <summary>
        /// Add: the new one goes into the map; update: it is copied into the old one the screens share.
        /// </summary>
        internal static void EnMemoria<T>(Dictionary<int, T> mapa, int id, T viejo, T nuevo) where T : class
        {
            if (viejo == null) mapa[id] = nuevo;
            else cBaseDatos.Copiar(nuevo, viejo);
        }
    }
}
