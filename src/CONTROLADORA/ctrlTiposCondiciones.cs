/*
 * Manages unit condition types, each a name and a color, in the TiposCondiciones table and a
 * static id-keyed map. Every read goes through the private Lista, which builds the objects and
 * passes them through cBaseDatos.Unico with that map. Traer lets other controllers in the assembly
 * resolve an id, trying the map first. Eliminar runs the usage check through cAbm.EnUso and then
 * deletes the row and the map entry, in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Condition types of the units (clean, dirty…) with their color.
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

        #region ABM
        public void Guardar(cTipoCondicion viejo, cTipoCondicion nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre de la condición.");
            // The color is stored as its 32-bit ARGB value. Opaque red, for example, is
            // 0xFFFF0000, which reads back as -65536, and Color.FromArgb in Lista rebuilds it.
            nuevo._id = cAbm.Guardar("TiposCondiciones", viejo == null ? 0 : viejo.ID(), "nombre, color", nuevo.Nombre, nuevo.oColor().COLOR.ToArgb());
            cAbm.EnMemoria(_tipos, nuevo._id, viejo, nuevo);
        }

        public void Eliminar(cTipoCondicion tipo)
        {
            cAbm.EnUso("SELECT COUNT(*) FROM Lugares WHERE idTipoCondicion = @p0", tipo.ID(), "Hay unidades en esta condición; cámbiela antes de eliminarla.");
            cBaseDatos.Ejecutar("DELETE FROM TiposCondiciones WHERE id = @p0", tipo.ID());
            _tipos.Remove(tipo.ID());
        }
        #endregion

        #region Carga
        internal static cTipoCondicion Traer(int id)
        {
            cTipoCondicion tipo;
            if (_tipos.TryGetValue(id, out tipo)) return tipo;
            // Only an uncached id reaches the database. If no row matches, indexing the empty list
            // throws instead of returning null.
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
