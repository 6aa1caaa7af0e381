/*
 * Reads the cleaning change types from TiposCambios in id order, each with a description and a
 * frequency in days. Each object passes through cBaseDatos.Unico with a static map that every
 * instance shares. Nothing here writes to the table or edits the map directly.
 */
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Types of cleaning change (linens, towels…) with their frequency in days.
    /// </summary>
    public class ctrlTiposCambios
    {
        #region Atributos
        private static readonly Dictionary<int, cTipoCambio> _tipos = new Dictionary<int, cTipoCambio>();
        #endregion

        public ctrlTiposCambios()
        {
        }

        public List<cTipoCambio> DevolverLista()
        {
            List<cTipoCambio> lista = new List<cTipoCambio>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM TiposCambios ORDER BY id").Rows)
            {
                cTipoCambio tipo = new cTipoCambio((string)fila["descripcion"]);
                tipo._id = (int)fila["id"];
                tipo._frecuencia = (int)fila["frecuencia"];
                lista.Add(cBaseDatos.Unico(_tipos, tipo._id, tipo));
            }
            return lista;
        }
    }
}
