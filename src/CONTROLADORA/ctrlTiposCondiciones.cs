using System.Collections.Generic;
using System.Data;
using System.Drawing;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Tipos de condición de las unidades (limpia, sucia…) con su color.
    /// </summary>
    public class ctrlTiposCondiciones
    {
        #region Atributos
        private static readonly Dictionary<int, cTipoCondicion> _tipos = new Dictionary<int, cTipoCondicion>();
        #endregion

        public ctrlTiposCondiciones()
        {
        }

        public List<cTipoCondicion> DevolverLista()
        {
            return Lista("SELECT * FROM TiposCondiciones ORDER BY id");
        }

        #region Carga
        internal static cTipoCondicion Traer(int id)
        {
            cTipoCondicion tipo;
            if (_tipos.TryGetValue(id, out tipo)) return tipo;
            return Lista("SELECT * FROM TiposCondiciones WHERE id = @p0", id)[0];
        }

        private static List<cTipoCondicion> Lista(string sql, params object[] valores)
        {
            List<cTipoCondicion> lista = new List<cTipoCondicion>();
            foreach (DataRow fila in cBaseDatos.Consultar(sql, valores).Rows)
            {
                cTipoCondicion tipo = new cTipoCondicion((string)fila["nombre"], Color.FromArgb((int)fila["color"]));
                tipo._id = (int)fila["id"];
                lista.Add(cBaseDatos.Unico(_tipos, tipo._id, tipo));
            }
            return lista;
        }
        #endregion
    }
}
