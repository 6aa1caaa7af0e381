/*
 * Loads concepts and their subconcepts into two static maps keyed by id. Reading a concept also
 * reads all of its subconcepts, and each subconcept resolves its concept through Traer, so a
 * concept must be in its map before its subconcepts are built. Saving a subconcept inserts its
 * concept first if it is unsaved. Each subconcept save or delete ends in Recargar, which deletes a
 * concept left with no subconcepts or rebuilds its list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Accounting concepts with their subconcepts.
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
            // On a miss, Crear builds the concept and also loads its subconcepts; an id with no
            // row makes Rows[0] throw.
            return Crear(cBaseDatos.Consultar("SELECT * FROM Conceptos WHERE id = @p0", id).Rows[0]);
        }

        /// <summary>
        /// The concept goes into the map before loading its subconcepts, which look it up with Traer.
        /// </summary>
        private static cConcepto Crear(DataRow fila)
        {
            cConcepto concepto = new cConcepto((string)fila["descripcion"]);
            concepto._id = (int)fila["id"];
            // From here on the object in use is whatever Unico returns for this id, so the
            // subconcept list is set on that instance.
            concepto = cBaseDatos.Unico(_conceptos, concepto._id, concepto);
            List<cSubconcepto> subconceptos = new List<cSubconcepto>();
            foreach (DataRow sub in cBaseDatos.Consultar("SELECT * FROM Subconceptos WHERE idConcepto = @p0 ORDER BY descripcion", concepto._id).Rows)
                subconceptos.Add(CrearSubconcepto(sub));
            // The list is replaced rather than merged, so rereading drops subconcepts that were
            // deleted or moved to another concept.
            concepto._subconceptos = subconceptos;
            return concepto;
        }
        #endregion

        #region Subconceptos
        /// <summary>
        /// A "Todos" subconcept of the concept, with ID() -1, followed by its subconcepts.
        /// </summary>
        public List<cSubconcepto> ListaParaComboBoxConTodos(cConcepto concepto)
        {
            cSubconcepto todos = new cSubconcepto(concepto, "Todos", false, null);
            todos._id = -1;
            List<cSubconcepto> lista = new List<cSubconcepto> { todos };
            lista.AddRange(concepto.Subconceptos());
            return lista;
        }

        /// <summary>
        /// All subconcepts, by concept.
        /// </summary>
        public List<cSubconcepto> DevolverListaSubconceptos()
        {
            List<cSubconcepto> lista = new List<cSubconcepto>();
            // Each row's concept comes from Traer, which on a miss also builds that concept's
            // whole subconcept list.
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT s.* FROM Subconceptos s JOIN Conceptos c ON c.id = s.idConcepto ORDER BY c.descripcion, s.descripcion").Rows)
                lista.Add(CrearSubconcepto(fila));
            return lista;
        }

        /// <summary>
        /// viejo null adds the new subconcept; otherwise saves it in place of viejo and copies its
        /// data into viejo. An unsaved concept (ID() 0) is added first, and one left without
        /// subconcepts is deleted; the concepts touched reload their subconcept list.
        /// </summary>
        public void GuardarSubconcepto(cSubconcepto viejo, cSubconcepto nuevo)
        {
            if (nuevo.Descripcion.Trim() == "") throw new Exception("Ingrese la descripción del subconcepto.");
            cConcepto concepto = nuevo.oConcepto();
            if (concepto.Descripcion.Trim() == "") throw new Exception("Ingrese el concepto del subconcepto.");
            // ID() 0 marks a concept not yet in the table; it is inserted and mapped first so the
            // subconcept row can carry its id.
            if (concepto.ID() == 0)
            {
                concepto._id = cBaseDatos.Insertar("INSERT INTO Conceptos (descripcion) VALUES (@p0)", concepto.Descripcion);
                _conceptos[concepto._id] = concepto;
            }
            // @p4, the old id, is read only by the UPDATE; the INSERT uses @p0 to @p3.
            object[] valores = { concepto.ID(), nuevo.Descripcion, nuevo.CA, nuevo.DerivacionAUnidad?.ID(), viejo?.ID() };
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Subconceptos (idConcepto, descripcion, ca, idUnidadExterna) VALUES (@p0, @p1, @p2, @p3)", valores);
                _subconceptos[nuevo._id] = nuevo;
            }
            else
            {
                cBaseDatos.Ejecutar("UPDATE Subconceptos SET idConcepto = @p0, descripcion = @p1, ca = @p2, idUnidadExterna = @p3 WHERE id = @p4", valores);
                // Taken before Copiar changes viejo, so the concept held before the edit is still
                // known. Moving the only subconcept of concept A to B deletes A here and reloads B
                // below.
                cConcepto anterior = viejo.oConcepto();
                nuevo._id = viejo._id;
                cBaseDatos.Copiar(nuevo, viejo);
                Recargar(anterior);
            }
            Recargar(concepto);
        }

        public void EliminarSubconcepto(cSubconcepto subconcepto)
        {
            // One scalar adds both counts, with @p0 used three times; any use in an operation or
            // in either configuration field blocks the delete.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT (SELECT COUNT(*) FROM Operaciones WHERE idSubconcepto = @p0)" +
                " + (SELECT COUNT(*) FROM Configuracion WHERE idSubconceptoACuenta = @p0 OR idSubconceptoSenia = @p0)", subconcepto.ID())) > 0)
                throw new Exception("No se puede eliminar " + subconcepto.Descripcion + " porque lo usan operaciones o la configuración.");
            cBaseDatos.Ejecutar("DELETE FROM Subconceptos WHERE id = @p0", subconcepto.ID());
            _subconceptos.Remove(subconcepto.ID());
            // If the concept is now empty, Recargar deletes it.
            Recargar(subconcepto.oConcepto());
        }

        /// <summary>
        /// Deletes the concept if it was left without subconcepts; otherwise reloads its list.
        /// </summary>
        private static void Recargar(cConcepto concepto)
        {
            // The DELETE only removes a concept that no subconcept references, and a result above
            // zero from Ejecutar is taken as that happening. Otherwise Crear rereads the row and
            // rebuilds the subconcept list.
            if (cBaseDatos.Ejecutar("DELETE FROM Conceptos WHERE id = @p0 AND NOT EXISTS (SELECT * FROM Subconceptos WHERE idConcepto = @p0)", concepto.ID()) > 0)
                _conceptos.Remove(concepto.ID());
            else
                Crear(cBaseDatos.Consultar("SELECT * FROM Conceptos WHERE id = @p0", concepto.ID()).Rows[0]);
        }

        internal static cSubconcepto TraerSubconcepto(int id)
        {
            cSubconcepto subconcepto;
            if (_subconceptos.TryGetValue(id, out subconcepto)) return subconcepto;
            return CrearSubconcepto(cBaseDatos.Consultar("SELECT * FROM Subconceptos WHERE id = @p0", id).Rows[0]);
        }

        private static cSubconcepto CrearSubconcepto(DataRow fila)
        {
            // The concept resolves through Traer. A non-null idUnidadExterna is loaded by
            // ctrlLugares.Traer and cast to cUnidadExterna, and the cast throws if that place is
            // of another type.
            cSubconcepto subconcepto = new cSubconcepto(Traer((int)fila["idConcepto"]), (string)fila["descripcion"], (bool)fila["ca"],
                fila["idUnidadExterna"] is DBNull ? null : (cUnidadExterna)ctrlLugares.Traer((int)fila["idUnidadExterna"]));
            subconcepto._id = (int)fila["id"];
            return cBaseDatos.Unico(_subconceptos, subconcepto._id, subconcepto);
        }
        #endregion
    }
}
