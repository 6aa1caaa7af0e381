/*
 * Keeps reservation states in a static map by id, rebuilt from the Estados and EstadosSiguientes
 * tables. DevolverLista loads every state first and only then links each one to its next states
 * through the map, so the second pass relies on the first having put every id into _estados.
 * Guardar writes the state row, replaces all its next-state rows and then updates the map.
 * Eliminar checks usage, removes links on both sides, deletes the row and drops the state from the
 * map and from every other state's next list. Traer, used by other controllers, reloads the whole
 * list only when an id is missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Reservation states and the states each one can move to. A single instance per state:
    /// cConfiguracion.EstadoVencido is compared by reference.
    /// </summary>
    public class ctrlEstados
    {
        #region Atributos
        /// <summary>
        /// Static, so every ctrlEstados instance and the static Traer share it.
        /// </summary>
        private static readonly Dictionary<int, cEstado> _estados = new Dictionary<int, cEstado>();
        #endregion

        public ctrlEstados()
        {
        }

        #region Listas
        /// <summary>
        /// All states, reloaded with their next states.
        /// </summary>
        public List<cEstado> DevolverLista()
        {
            List<cEstado> lista = new List<cEstado>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Estados ORDER BY id").Rows)
            {
                // The color is stored as an ARGB int, the same form Guardar writes with
                // Color.ToArgb().
                cEstado estado = new cEstado((string)fila["nombre"], Color.FromArgb((int)fila["color"]), (bool)fila["cancelada"]);
                estado._id = (int)fila["id"];
                // Unico copies the new (empty) list of next states into the shared instance.
                lista.Add(cBaseDatos.Unico(_estados, estado._id, estado));
            }
            // Every referenced id must already be in _estados, or the indexer throws
            // KeyNotFoundException. The first pass empties each next list, so repeated reloads do
            // not duplicate links.
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM EstadosSiguientes ORDER BY idEstado, idSiguiente").Rows)
                _estados[(int)fila["idEstado"]]._siguientes.Add(_estados[(int)fila["idSiguiente"]]);
            return lista;
        }

        public List<cEstado> DevolverEstadosCorrespondientes(cEstado estado)
        {
            // Called only to refresh the map; its returned list is ignored.
            DevolverLista();
            // Uses the shared instance for the id, not the passed object, so the next states come
            // from the reload.
            return Traer(estado.ID()).Siguientes();
        }
        #endregion

        #region ABM
        /// <summary>
        /// Also saves the next states that nuevo.Siguientes() holds.
        /// </summary>
        public void Guardar(cEstado viejo, cEstado nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del estado.");
            nuevo._id = cAbm.Guardar("Estados", viejo == null ? 0 : viejo.ID(), "nombre, color, cancelada", nuevo.Nombre, nuevo.Color.ToArgb(), nuevo.Cancelada);
            // Deleting and reinserting replaces the whole set of links; an empty Siguientes()
            // leaves the state with none.
            cBaseDatos.Ejecutar("DELETE FROM EstadosSiguientes WHERE idEstado = @p0", nuevo._id);
            foreach (cEstado siguiente in nuevo.Siguientes())
                cBaseDatos.Ejecutar("INSERT INTO EstadosSiguientes (idEstado, idSiguiente) VALUES (@p0, @p1)", nuevo._id, siguiente.ID());
            cAbm.EnMemoria(_estados, nuevo._id, viejo, nuevo);
        }

        public void Eliminar(cEstado estado)
        {
            cAbm.EnUso("SELECT (SELECT COUNT(*) FROM Reservas WHERE idEstado = @p0) + (SELECT COUNT(*) FROM Leyendas WHERE idEstado = @p0)"
                + " + (SELECT COUNT(*) FROM Configuracion WHERE idEstadoVencido = @p0)", estado.ID(), "El estado está en uso (reservas, leyendas o configuración); no se puede eliminar.");
            // Links where the state is either the source or the target go, so no link points to a
            // deleted row.
            cBaseDatos.Ejecutar("DELETE FROM EstadosSiguientes WHERE idEstado = @p0 OR idSiguiente = @p0", estado.ID());
            cBaseDatos.Ejecutar("DELETE FROM Estados WHERE id = @p0", estado.ID());
            _estados.Remove(estado.ID());
            // Removal by reference works because each id has a single instance.
            foreach (cEstado otro in _estados.Values) otro._siguientes.Remove(estado);
        }
        #endregion

        internal static cEstado Traer(int id)
        {
            // A missing id reloads everything; an id absent from the table still throws at the
            // indexer below.
            if (!_estados.ContainsKey(id)) new ctrlEstados().DevolverLista();
            return _estados[id];
        }
    }
}
