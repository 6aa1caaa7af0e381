using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Orígenes o canales de las reservas.
    /// </summary>
    public class ctrlOrigenes
    {
        #region Atributos
        private static readonly Dictionary<int, cOrigen> _origenes = new Dictionary<int, cOrigen>();
        #endregion

        public ctrlOrigenes()
        {
        }

        public List<cOrigen> DevolverLista()
        {
            return Lista("SELECT * FROM Origenes ORDER BY id");
        }

        #region Carga
        internal static cOrigen Traer(int id)
        {
            cOrigen origen;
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
                lista.Add(cBaseDatos.Unico(_origenes, origen._id, origen));
            }
            return lista;
        }
        #endregion
    }
}
