using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Armados de las unidades (matrimonial, twin…).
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

        #region Carga
        internal static cTipoReserva Traer(int id)
        {
            cTipoReserva tipo;
            if (_tipos.TryGetValue(id, out tipo)) return tipo;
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
