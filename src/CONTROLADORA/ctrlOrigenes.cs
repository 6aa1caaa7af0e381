/*
 * Keeps the reservation origins: lists them, saves them and deletes them. Loaded origins are kept
 * by id in a static map shared by every instance and by Traer, which ctrlReservas calls when it
 * builds a reservation. Guardar checks the description and then hands the row to cAbm. Eliminar
 * asks cAbm.EnUso about reservations before it deletes the row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Origins or channels of the reservations.
    /// </summary>
    public class ctrlOrigenes
    {
        #region Atributos
        /// <summary>
        /// Keyed by the row id; it is static, so it outlives any one controller instance.
        /// </summary>
        private static readonly Dictionary<int, cOrigen> _origenes = new Dictionary<int, cOrigen>();
        #endregion

        public ctrlOrigenes()
        {
        }

        public List<cOrigen> DevolverLista()
        {
            return Lista("SELECT * FROM Origenes ORDER BY id");
        }

        #region ABM
        public void Guardar(cOrigen viejo, cOrigen nuevo)
        {
            if (nuevo.Descripcion.Trim() == "") throw new Exception("Ingrese el nombre del origen.");
            // When viejo is null, id 0 is passed as the new-row case. The id that comes back is
            // set on nuevo before the map is updated.
            nuevo._id = cAbm.Guardar("Origenes", viejo == null ? 0 : viejo.ID(), "descripcion", nuevo.Descripcion);
            cAbm.EnMemoria(_origenes, nuevo._id, viejo, nuevo);
        }

        public void Eliminar(cOrigen origen)
        {
            cAbm.EnUso("SELECT COUNT(*) FROM Reservas WHERE idOrigen = @p0", origen.ID(), "Hay reservas con este origen; no se puede eliminar.");
            cBaseDatos.Ejecutar("DELETE FROM Origenes WHERE id = @p0", origen.ID());
            // The row is deleted first, and only then is the origin dropped from the map.
            _origenes.Remove(origen.ID());
        }
        #endregion

        #region Carga
        internal static cOrigen Traer(int id)
        {
            cOrigen origen;
            // A map hit avoids the query. On a miss, element 0 is taken, so an id with no row
            // throws ArgumentOutOfRangeException.
            if (_origenes.TryGetValue(id, out origen)) return origen;
            return Lista("SELECT * FROM Origenes WHERE id = @p0", id)[0];
        }

        private static List<cOrigen> Lista(string sql, params object[] valores)
        {
            List<cOrigen> lista = new List<cOrigen>();
            foreach (DataRow fila in cBaseDatos.Consultar(sql, valores).Rows)
            {
                cOrigen origen = new cOrigen((string)fila["descripcion"]);
                origen._id = (int)fila["id"];
                // The list holds whatever cBaseDatos.Unico returns for this id and the new object,
                // not necessarily the new object.
                lista.Add(cBaseDatos.Unico(_origenes, origen._id, origen));
            }
            return lista;
        }
        #endregion
    }
}
