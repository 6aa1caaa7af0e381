using System;
using System.Collections.Generic;
using System.Linq;

namespace CONTROLADORA
{
    /// <summary>
    /// Alta, modificación y control de uso de una fila por id, para los catálogos. Tabla y
    /// columnas son constantes de cada controladora; los valores van como parámetros.
    /// </summary>
    internal static class cAbm
    {
        /// <summary>
        /// Inserta (id 0) o modifica la fila con esos valores en esas columnas; devuelve su id.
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
        /// Rechaza con el mensaje si la consulta (el id es @p0) cuenta alguna fila que lo usa.
        /// </summary>
        internal static void EnUso(string consulta, int id, string mensaje)
        {
            if (Convert.ToInt64(cBaseDatos.Valor(consulta, id)) > 0) throw new Exception(mensaje);
        }

        /// <summary>
        /// Alta: la nueva entra al mapa; modificación: se copia en la vieja, que comparten las pantallas.
        /// </summary>
        internal static void EnMemoria<T>(Dictionary<int, T> mapa, int id, T viejo, T nuevo) where T : class
        {
            if (viejo == null) mapa[id] = nuevo;
            else cBaseDatos.Copiar(nuevo, viejo);
        }
    }
}
