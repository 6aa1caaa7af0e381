/*
 * Keeps the service catalog in step between the Servicios table and a static id-keyed map.
 * DevolverLista reads every row sorted by name and passes each new object, with its id and the
 * map, to cBaseDatos.Unico, listing the instance it returns. Guardar and Eliminar write to the
 * table before touching the map, so a failing database call leaves the map unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Services the establishment offers.
    /// </summary>
    public class ctrlServicios
    {
        #region Atributos
        /// <summary>
        /// Static, so every ctrlServicios instance reads and changes this same map.
        /// </summary>
        private static readonly Dictionary<int, cServicio> _servicios = new Dictionary<int, cServicio>();
        #endregion

        public ctrlServicios()
        {
        }

        public List<cServicio> DevolverLista()
        {
            List<cServicio> lista = new List<cServicio>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Servicios ORDER BY nombre").Rows)
            {
                cServicio servicio = new cServicio((string)fila["nombre"]);
                servicio._id = (int)fila["id"];
                lista.Add(cBaseDatos.Unico(_servicios, servicio._id, servicio));
            }
            return lista;
        }

        #region ABM
        public void Guardar(cServicio viejo, cServicio nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del servicio.");
            // With no viejo, id 0 goes to cAbm.Guardar, and the id it returns is set on nuevo
            // before cAbm.EnMemoria updates the map.
            nuevo._id = cAbm.Guardar("Servicios", viejo == null ? 0 : viejo.ID(), "nombre", nuevo.Nombre);
            cAbm.EnMemoria(_servicios, nuevo._id, viejo, nuevo);
        }

        public void Eliminar(cServicio servicio)
        {
            cBaseDatos.Ejecutar("DELETE FROM Servicios WHERE id = @p0", servicio.ID());
            _servicios.Remove(servicio.ID());
        }
        #endregion
    }
}
