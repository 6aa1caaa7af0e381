/*
 * Keeps the place types in TiposLugares and a static id-keyed map, each flagged as an own unit, a
 * third-party unit, or neither. Reads go through the private Lista, whose SQL picks the rows, and
 * each built object passes through cBaseDatos.Unico with the map. Traer checks the map before
 * querying. Types can only be added here, with no edit or delete.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Place types: of own units, of third-party units or of additional items.
    /// </summary>
    public class ctrlTiposLugares
    {
        #region Atributos
        private static readonly Dictionary<int, cTipoLugar> _tipos = new Dictionary<int, cTipoLugar>();
        #endregion

        public ctrlTiposLugares()
        {
        }

        #region Listas
        public List<cTipoLugar> DevolverLista()
        {
            return Lista("SELECT * FROM TiposLugares ORDER BY id");
        }

        public List<cTipoLugar> ListaSoloUnidades()
        {
            // The boolean column unidad is the whole filter, so this returns every type marked as
            // a unit, whatever its unidadExterna flag.
            return Lista("SELECT * FROM TiposLugares WHERE unidad ORDER BY id");
        }
        #endregion

        #region ABM
        public void Agregar(cTipoLugar tipo)
        {
            if (tipo.Descripcion.Trim() == "") throw new Exception("Ingrese la descripción del tipo de lugar.");
            tipo._id = cBaseDatos.Insertar("INSERT INTO TiposLugares (descripcion, unidad, unidadExterna) VALUES (@p0, @p1, @p2)",
                tipo.Descripcion, tipo.Unidad, tipo.UnidadExterna);
            // The indexer assignment replaces any entry already under this id instead of throwing.
            _tipos[tipo._id] = tipo;
        }
        #endregion

        #region Carga
        internal static cTipoLugar Traer(int id)
        {
            cTipoLugar tipo;
            if (_tipos.TryGetValue(id, out tipo)) return tipo;
            return Lista("SELECT * FROM TiposLugares WHERE id = @p0", id)[0];
        }

        private static List<cTipoLugar> Lista(string sql, params object[] valores)
        {
            List<cTipoLugar> lista = new List<cTipoLugar>();
            foreach (DataRow fila in cBaseDatos.Consultar(sql, valores).Rows)
            {
                cTipoLugar tipo = new cTipoLugar((string)fila["descripcion"], (bool)fila["unidad"], (bool)fila["unidadExterna"]);
                tipo._id = (int)fila["id"];
                lista.Add(cBaseDatos.Unico(_tipos, tipo._id, tipo));
            }
            return lista;
        }
        #endregion
    }
}
