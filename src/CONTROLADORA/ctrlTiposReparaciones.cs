/*
 * Maintains the repair type catalog in the TiposReparaciones table and a static id-keyed map
 * shared by every instance. DevolverLista reads all rows sorted by name and passes each through
 * cBaseDatos.Unico. Guardar checks the name, saves through cAbm.Guardar and then updates the map
 * through cAbm.EnMemoria. Eliminar deletes the row before it drops the map entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Repair types of the units.
    /// </summary>
    public class ctrlTiposReparaciones
    {
        #region Atributos
        private static readonly Dictionary<int, cTipoReparacion> _tipos = new Dictionary<int, cTipoReparacion>();
        #endregion

        public ctrlTiposReparaciones()
        {
        }

        public List<cTipoReparacion> DevolverLista()
        {
            List<cTipoReparacion> lista = new List<cTipoReparacion>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM TiposReparaciones ORDER BY nombre").Rows)
            {
                cTipoReparacion tipo = new cTipoReparacion((string)fila["nombre"]);
                tipo._id = (int)fila["id"];
                lista.Add(cBaseDatos.Unico(_tipos, tipo._id, tipo));
            }
            return lista;
        }

        #region ABM
        public void Guardar(cTipoReparacion viejo, cTipoReparacion nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del tipo de reparación.");
            // With no viejo, id 0 is passed, and the id that comes back is set on nuevo before the
            // map is updated.
            nuevo._id = cAbm.Guardar("TiposReparaciones", viejo == null ? 0 : viejo.ID(), "nombre", nuevo.Nombre);
            cAbm.EnMemoria(_tipos, nuevo._id, viejo, nuevo);
        }

        public void Eliminar(cTipoReparacion tipo)
        {
            cBaseDatos.Ejecutar("DELETE FROM TiposReparaciones WHERE id = @p0", tipo.ID());
            _tipos.Remove(tipo.ID());
        }
        #endregion
    }
}
