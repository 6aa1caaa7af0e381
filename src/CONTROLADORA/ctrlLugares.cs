using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Places of the grid. Holds the only map of places: by its type, each one is a
    /// cUnidadExterna, a cUnidad or a cLugar (additional item).
    /// </summary>
    public class ctrlLugares
    {
        #region Atributos
        private static readonly Dictionary<int, cLugar> _lugares = new Dictionary<int, cLugar>();
        #endregion

        public ctrlLugares()
        {
        }

        /// <summary>
        /// Free places in [desde, hasta). The given occupation does not count as occupying and, if not
        /// null, only places of its same kind (units or additionals) are returned.
        /// </summary>
        public List<cLugar> Disponibles(DateTime desde, DateTime hasta, cOcupacion ocupacion)
        {
            return Lista("WHERE (@p2 IS NULL OR t.unidad = @p2) AND NOT EXISTS (SELECT 1 FROM Ocupaciones o"
                + " LEFT JOIN Reservas r ON r.id = o.idReserva LEFT JOIN Estados e ON e.id = r.idEstado"
                + " WHERE o.idLugar = l.id AND o.desde < @p1 AND o.hasta > @p0 AND o.id <> @p3 AND NOT COALESCE(e.cancelada, FALSE))",
                desde, hasta, ocupacion == null ? (object)null : ocupacion.Lugar.oTipoLugar().Unidad, ocupacion == null ? 0 : ocupacion.ID());
        }

        #region ABM
        /// <summary>
        /// Add (viejo null) or update of a place by its kind: unit with condition and setup,
        /// third-party unit also with description and owner, or additional item. The add returns
        /// the record with which the other workstations add the row; the update, null.
        /// </summary>
        public cRegistro Guardar(cLugar viejo, cLugar nuevo)
        {
            cUnidad unidad = nuevo as cUnidad;
            cUnidadExterna externa = nuevo as cUnidadExterna;
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre.");
            if (unidad != null && (unidad.Condicion.TipoCondicion == null || unidad.Condicion.TipoReserva == null))
                throw new Exception("Elija la condición y el armado de la unidad.");
            if (externa != null && externa.oPropietario() == null) throw new Exception("Elija el propietario de la unidad.");
            nuevo._id = cAbm.Guardar("Lugares", viejo == null ? 0 : viejo.ID(), "nombre, idTipoLugar, idTipoCondicion, idTipoReserva, descripcion, idPropietario",
                nuevo.Nombre, nuevo.oTipoLugar().ID(), unidad?.Condicion.TipoCondicion.ID(), unidad?.Condicion.TipoReserva.ID(), externa?.Descripcion, externa?.oPropietario().ID());
            cAbm.EnMemoria(_lugares, nuevo._id, viejo, nuevo);
            return viejo == null ? new cRegistro(0, 0, 0, 0, nuevo._id, true, false, false) : null;
        }

        public void Eliminar(cLugar lugar)
        {
            cAbm.EnUso("SELECT (SELECT COUNT(*) FROM Ocupaciones WHERE idLugar = @p0) + (SELECT COUNT(*) FROM Subconceptos WHERE idUnidadExterna = @p0)",
                lugar.ID(), "El lugar tiene ocupaciones o subconceptos; no se puede eliminar.");
            cBaseDatos.Ejecutar("DELETE FROM Lugares WHERE id = @p0", lugar.ID());
            _lugares.Remove(lugar.ID());
        }
        #endregion

        #region Carga
        internal static cLugar Traer(int id)
        {
            cLugar lugar;
            if (_lugares.TryGetValue(id, out lugar)) return lugar;
            return Lista("WHERE l.id = @p0", id)[0];
        }

        /// <summary>
        /// Places (l) that meet the condition on them and their type (t), ordered by name.
        /// </summary>
        internal static List<cLugar> Lista(string condicion, params object[] valores)
        {
            List<cLugar> lista = new List<cLugar>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT l.* FROM Lugares l JOIN TiposLugares t ON t.id = l.idTipoLugar "
                + condicion + " ORDER BY l.nombre", valores).Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        private static cLugar Crear(DataRow fila)
        {
            cTipoLugar tipo = ctrlTiposLugares.Traer((int)fila["idTipoLugar"]);
            string nombre = (string)fila["nombre"];
            cLugar lugar;
            if (tipo.Unidad || tipo.UnidadExterna)
            {
                cCondicion condicion = null;
                if (!(fila["idTipoCondicion"] is DBNull && fila["idTipoReserva"] is DBNull))
                    condicion = new cCondicion(fila["idTipoCondicion"] is DBNull ? null : ctrlTiposCondiciones.Traer((int)fila["idTipoCondicion"]),
                        fila["idTipoReserva"] is DBNull ? null : ctrlTiposReservas.Traer((int)fila["idTipoReserva"]));
                if (tipo.UnidadExterna)
                    lugar = new cUnidadExterna(nombre, tipo, condicion, fila["descripcion"] is DBNull ? "" : (string)fila["descripcion"],
                        fila["idPropietario"] is DBNull ? null : ctrlPropietarios.Traer((int)fila["idPropietario"]));
                else
                    lugar = new cUnidad(nombre, tipo, condicion);
            }
            else
                lugar = new cLugar(nombre, tipo);
            lugar._id = (int)fila["id"];
            return cBaseDatos.Unico(_lugares, lugar._id, lugar);
        }
        #endregion
    }
}
