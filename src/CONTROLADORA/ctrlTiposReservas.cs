/*
 * Manages unit setups by name in TiposReservas and a static id-keyed map. All reads pass through
 * the private Lista and cBaseDatos.Unico. Traer lets other controllers in the assembly resolve a
 * setup id from the map before querying. Saving checks the name and then writes through cAbm.
 * Deleting first runs a usage check against Lugares.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Setups of the units (double, twin…).
    /// </summary>
    public class ctrlTiposReservas
    {
        #region Atributos
        private static readonly Dictionary<int, cTipoReserva> _tipos = new Dictionary<int, cTipoReserva>();
        #endregion

        public ctrlTiposReservas()
        {
        }

        public List<cTipoReserva> DevolverLista()
        {
            return Lista("SELECT * FROM TiposReservas ORDER BY id");
        }

        #region ABM
        public void Guardar(cTipoReserva viejo, cTipoReserva nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del armado.");
            nuevo._id = cAbm.Guardar("TiposReservas", viejo == null ? 0 : viejo.ID(), "nombre", nuevo.Nombre);
            cAbm.EnMemoria(_tipos, nuevo._id, viejo, nuevo);
        }

        public void Eliminar(cTipoReserva tipo)
        {
            // Runs before the DELETE. It passes cAbm.EnUso the count query over places that
            // reference this setup, the setup's id, and the message for that case.
            cAbm.EnUso("SELECT COUNT(*) FROM Lugares WHERE idTipoReserva = @p0", tipo.ID(), "Hay unidades con este armado; cámbielo antes de eliminarlo.");
            cBaseDatos.Ejecutar("DELETE FROM TiposReservas WHERE id = @p0", tipo.ID());
            _tipos.Remove(tipo.ID());
        }
        #endregion

        #region Carga
        internal static cTipoReserva Traer(int id)
        {
            cTipoReserva tipo;
            if (_tipos.TryGetValue(id, out tipo)) return tipo;
            // Only an uncached id reaches the database. An id with no row makes the [0] index
            // throw rather than return null.
            return Lista("SELECT * FROM TiposReservas WHERE id = @p0", id)[0];
        }

        private static List<cTipoReserva> Lista(string sql, params object[] valores)
        {
            List<cTipoReserva> lista = new List<cTipoReserva>();
            foreach (DataRow fila in cBaseDatos.Consultar(sql, valores).Rows)
            {
                cTipoReserva tipo = new cTipoReserva((string)fila["nombre"]);
                tipo._id = (int)fila["id"];
                lista.Add(cBaseDatos.Unico(_tipos, tipo._id, tipo));
            }
            return lista;
        }
        #endregion
    }
}
