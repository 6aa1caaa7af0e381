using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Conceptos contables con sus subconceptos.
    /// </summary>
    public class ctrlConceptos
    {
        #region Atributos
        private static readonly Dictionary<int, cConcepto> _conceptos = new Dictionary<int, cConcepto>();
        private static readonly Dictionary<int, cSubconcepto> _subconceptos = new Dictionary<int, cSubconcepto>();
        #endregion

        public ctrlConceptos()
        {
        }

        #region Conceptos
        public List<cConcepto> DevolverLista()
        {
            List<cConcepto> lista = new List<cConcepto>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Conceptos ORDER BY descripcion").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        internal static cConcepto Traer(int id)
        {
            cConcepto concepto;
            if (_conceptos.TryGetValue(id, out concepto)) return concepto;
            return Crear(cBaseDatos.Consultar("SELECT * FROM Conceptos WHERE id = @p0", id).Rows[0]);
        }

        /// <summary>
        /// El concepto queda en el mapa antes de cargar sus subconceptos, que lo buscan con Traer.
        /// </summary>
        private static cConcepto Crear(DataRow fila)
        {
            cConcepto concepto = new cConcepto((string)fila["descripcion"]);
            concepto._id = (int)fila["id"];
            concepto = cBaseDatos.Unico(_conceptos, concepto._id, concepto);
            List<cSubconcepto> subconceptos = new List<cSubconcepto>();
            foreach (DataRow sub in cBaseDatos.Consultar("SELECT * FROM Subconceptos WHERE idConcepto = @p0 ORDER BY descripcion", concepto._id).Rows)
                subconceptos.Add(CrearSubconcepto(sub));
            concepto._subconceptos = subconceptos;
            return concepto;
        }
        #endregion

        #region Subconceptos
        /// <summary>
        /// Un subconcepto "Todos" del concepto, de ID() -1, seguido de sus subconceptos.
        /// </summary>
        public List<cSubconcepto> ListaParaComboBoxConTodos(cConcepto concepto)
        {
            cSubconcepto todos = new cSubconcepto(concepto, "Todos", false, null);
            todos._id = -1;
            List<cSubconcepto> lista = new List<cSubconcepto> { todos };
            lista.AddRange(concepto.Subconceptos());
            return lista;
        }

        internal static cSubconcepto TraerSubconcepto(int id)
        {
            cSubconcepto subconcepto;
            if (_subconceptos.TryGetValue(id, out subconcepto)) return subconcepto;
            return CrearSubconcepto(cBaseDatos.Consultar("SELECT * FROM Subconceptos WHERE id = @p0", id).Rows[0]);
        }

        private static cSubconcepto CrearSubconcepto(DataRow fila)
        {
            cSubconcepto subconcepto = new cSubconcepto(Traer((int)fila["idConcepto"]), (string)fila["descripcion"], (bool)fila["ca"],
                fila["idUnidadExterna"] is DBNull ? null : (cUnidadExterna)ctrlLugares.Traer((int)fila["idUnidadExterna"]));
            subconcepto._id = (int)fila["id"];
            return cBaseDatos.Unico(_subconceptos, subconcepto._id, subconcepto);
        }
        #endregion
    }
}
