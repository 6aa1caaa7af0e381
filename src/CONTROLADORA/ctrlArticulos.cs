using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Artículos del bar.
    /// </summary>
    public class ctrlArticulos
    {
        #region Atributos
        private static readonly Dictionary<int, cArticulo> _articulos = new Dictionary<int, cArticulo>();
        #endregion

        public ctrlArticulos()
        {
        }

        public List<cArticulo> DevolverLista()
        {
            List<cArticulo> lista = new List<cArticulo>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Articulos ORDER BY descripcion").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        internal static cArticulo Traer(int id)
        {
            cArticulo articulo;
            if (_articulos.TryGetValue(id, out articulo)) return articulo;
            return Crear(cBaseDatos.Consultar("SELECT * FROM Articulos WHERE id = @p0", id).Rows[0]);
        }

        private static cArticulo Crear(DataRow fila)
        {
            cArticulo articulo = new cArticulo((string)fila["descripcion"], (decimal)fila["precio"]);
            articulo._id = (int)fila["id"];
            return cBaseDatos.Unico(_articulos, articulo._id, articulo);
        }
    }
}
