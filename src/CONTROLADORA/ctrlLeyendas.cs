/*
 * Reads and writes the Leyendas table, where a null idEstado marks a standalone legend and a
 * non-null one a cLeyendaEstado tied to a state and a payment method. Every read goes through
 * Crear, which picks the class from idEstado, resolves the state and payment method through the
 * other controllers' Traer and shares instances through the static map. Both Guardar overloads
 * validate, insert or update, then call GuardarEnMemoria so the map or the old instance reflects
 * the change. LeyendaCorrespondiente picks one legend for a reservation with a single ordered
 * query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Legends (mail templates): standalone ones, without a state, or of a state and payment method.
    /// </summary>
    public class ctrlLeyendas
    {
        #region Atributos
        /// <summary>
        /// Static map of legends by id; it holds both standalone and state legends.
        /// </summary>
        private static readonly Dictionary<int, cLeyenda> _leyendas = new Dictionary<int, cLeyenda>();
        #endregion

        public ctrlLeyendas()
        {
        }

        /// <summary>
        /// The legend of the reservation's state for the payment method of its last payment; if there
        /// is none, that state's predefined one; if neither, null.
        /// </summary>
        public cLeyenda LeyendaCorrespondiente(cReserva reserva)
        {
            // The last payment is the one with the latest Fecha, ties broken by the highest id;
            // null when there are no payments.
            cPago ultimo = reserva.Pagos().OrderBy(p => p.Fecha).ThenBy(p => p.ID()).LastOrDefault();
            // Rows of the state qualify if they match the payment method or are predefined;
            // sorting by the match descending puts a match first, then the lowest id. Example:
            // with method 4, legend 7 (method 4) wins over predefined legend 3. With no payments
            // @p1 is null, the comparison is never true, and only predefined rows remain.
            DataTable tabla = cBaseDatos.Consultar("SELECT * FROM Leyendas WHERE idEstado = @p0 AND (idFormaDePago = @p1 OR predefinido)"
                + " ORDER BY idFormaDePago = @p1 DESC, id LIMIT 1", reserva.Estado.ID(), ultimo == null ? (object)null : ultimo.FormaPago.ID());
            return tabla.Rows.Count == 0 ? null : Crear(tabla.Rows[0]);
        }

        #region Particulares
        public List<cLeyenda> DevolverListaParticulares()
        {
            return DevolverListaParticulares("");
        }

        /// <summary>
        /// Those with the filter in the title or in the text.
        /// </summary>
        public List<cLeyenda> DevolverListaParticulares(string filtro)
        {
            // A null idEstado selects standalone legends only.
            return Lista("idEstado IS NULL", filtro).ToList();
        }

        public void Guardar(cLeyenda viejo, cLeyenda nuevo)
        {
            if (nuevo.Titulo.Trim() == "") throw new Exception("Ingrese el título de la leyenda.");
            // Standalone legends are always stored with predefinido FALSE and no state or payment
            // method.
            if (viejo == null)
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Leyendas (titulo, descripcion, predefinido) VALUES (@p0, @p1, FALSE)", nuevo.Titulo, nuevo.Descripcion);
            else
                cBaseDatos.Ejecutar("UPDATE Leyendas SET titulo = @p0, descripcion = @p1 WHERE id = @p2", nuevo.Titulo, nuevo.Descripcion, viejo.ID());
            GuardarEnMemoria(viejo, nuevo);
        }

        public void Eliminar(cLeyenda leyenda)
        {
            // Removes the row with no usage check, then the map entry.
            cBaseDatos.Ejecutar("DELETE FROM Leyendas WHERE id = @p0", leyenda.ID());
            _leyendas.Remove(leyenda.ID());
        }
        #endregion

        #region De estados
        public List<cLeyendaEstado> DevolverListaEstadosLeyendas()
        {
            return DevolverListaEstadosLeyendas("");
        }

        public List<cLeyendaEstado> DevolverListaEstadosLeyendas(string filtro)
        {
            // The cast holds because Crear builds a cLeyendaEstado for every row with a non-null
            // idEstado.
            return Lista("idEstado IS NOT NULL", filtro).Cast<cLeyendaEstado>().ToList();
        }

        public void Guardar(cLeyendaEstado viejo, cLeyendaEstado nuevo)
        {
            // -1 is the unsaved item that ctrlFormasDePagos.ListaParaComboBox appends.
            if (nuevo.FormaPago.ID() == -1) throw new Exception("Elija una forma de pago.");
            if (nuevo.Titulo.Trim() == "") throw new Exception("Ingrese el título de la leyenda.");
            if (viejo == null)
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Leyendas (titulo, descripcion, idEstado, idFormaDePago, predefinido) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    nuevo.Titulo, nuevo.Descripcion, nuevo.Estado.ID(), nuevo.FormaPago.ID(), nuevo.Predefinido);
            else
                cBaseDatos.Ejecutar("UPDATE Leyendas SET titulo = @p0, descripcion = @p1, idEstado = @p2, idFormaDePago = @p3, predefinido = @p4 WHERE id = @p5",
                    nuevo.Titulo, nuevo.Descripcion, nuevo.Estado.ID(), nuevo.FormaPago.ID(), nuevo.Predefinido, viejo.ID());
            GuardarEnMemoria(viejo, nuevo);
        }

        public void Eliminar(cLeyendaEstado leyenda)
        {
            // The cast selects the cLeyenda overload; without it the call would resolve to this
            // same method and recurse.
            Eliminar((cLeyenda)leyenda);
        }
        #endregion

        #region Carga
        /// <summary>
        /// New: adds it to the map; modified: copies the new one into the old one, shared by the grids.
        /// </summary>
        private static void GuardarEnMemoria(cLeyenda viejo, cLeyenda nuevo)
        {
            if (viejo == null)
                _leyendas[nuevo._id] = nuevo;
            else
            {
                // nuevo takes viejo's id before its data is copied into viejo, the instance kept
                // in the map.
                nuevo._id = viejo._id;
                cBaseDatos.Copiar(nuevo, viejo);
            }
        }

        private static IEnumerable<cLeyenda> Lista(string condicion, string filtro)
        {
            // The condition is one of two fixed strings from this class and the filter is a
            // parameter matched against title or text. Being an iterator, the query runs only when
            // the result is enumerated, as ToList does.
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Leyendas WHERE " + condicion
                + " AND (INSTR(titulo, @p0) > 0 OR INSTR(descripcion, @p0) > 0) ORDER BY titulo", filtro).Rows)
                yield return Crear(fila);
        }

        private static cLeyenda Crear(DataRow fila)
        {
            // The class depends only on idEstado; a state legend must also have a non-null
            // idFormaDePago for the cast.
            cLeyenda leyenda = fila["idEstado"] is DBNull
                ? new cLeyenda((string)fila["titulo"], (string)fila["descripcion"])
                : new cLeyendaEstado(ctrlEstados.Traer((int)fila["idEstado"]), ctrlFormasDePagos.Traer((int)fila["idFormaDePago"]),
                    (bool)fila["predefinido"], (string)fila["titulo"], (string)fila["descripcion"]);
            leyenda._id = (int)fila["id"];
            // Returns the map's instance for the id.
            return cBaseDatos.Unico(_leyendas, leyenda._id, leyenda);
        }
        #endregion
    }
}
