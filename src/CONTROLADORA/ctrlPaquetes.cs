/*
 * Keeps the stay packages: lists them by name, saves them and deletes them. A static map keyed by
 * id holds the loaded instances. Saving checks the name, writes through cAbm and updates the map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Stay packages the establishment offers.
    /// </summary>
    public class ctrlPaquetes
    {
        #region Atributos
        /// <summary>
        /// Static, so every ctrlPaquetes instance sees the same loaded packages.
        /// </summary>
        private static readonly Dictionary<int, cPaquete> _paquetes = new Dictionary<int, cPaquete>();
        #endregion

        public ctrlPaquetes()
        {
        }

        public List<cPaquete> DevolverLista()
        {
            List<cPaquete> lista = new List<cPaquete>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Paquetes ORDER BY nombre").Rows)
            {
                cPaquete paquete = new cPaquete((string)fila["nombre"]);
                paquete._id = (int)fila["id"];
                // The listed package is what cBaseDatos.Unico returns for the id, so it may be an
                // instance already in the map.
                lista.Add(cBaseDatos.Unico(_paquetes, paquete._id, paquete));
            }
            return lista;
        }

        #region ABM
        public void Guardar(cPaquete viejo, cPaquete nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del paquete.");
            // When viejo is null, id 0 is passed. nuevo takes the returned id before
            // cAbm.EnMemoria runs.
            nuevo._id = cAbm.Guardar("Paquetes", viejo == null ? 0 : viejo.ID(), "nombre", nuevo.Nombre);
            cAbm.EnMemoria(_paquetes, nuevo._id, viejo, nuevo);
        }

        public void Eliminar(cPaquete paquete)
        {
            cBaseDatos.Ejecutar("DELETE FROM Paquetes WHERE id = @p0", paquete.ID());
            // Removed from the map after the row is deleted.
            _paquetes.Remove(paquete.ID());
        }
        #endregion
    }
}
