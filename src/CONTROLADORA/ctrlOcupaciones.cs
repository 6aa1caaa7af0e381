using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Occupations (stays and blocking ones). The static map holds the only instance of each
    /// occupation: the one the board draws and the one its reservation holds in Estadias().
    /// </summary>
    public class ctrlOcupaciones
    {
        #region Atributos
        internal static readonly Dictionary<int, cOcupacion> _ocupaciones = new Dictionary<int, cOcupacion>();
        private static bool _cargadas;
        #endregion

        /// <summary>
        /// The first time, loads the occupations from two months before to two months after today.
        /// </summary>
        public ctrlOcupaciones()
        {
            if (_cargadas) return;
            CargarDesde(DateTime.Today.AddDays(-60), DateTime.Today.AddDays(60));
            _cargadas = true;
        }

        #region Memoria
        /// <summary>
        /// Loads the occupations that overlap [desde, hasta) and returns those that were not
        /// loaded before.
        /// </summary>
        public List<cOcupacion> CargarDesde(DateTime desde, DateTime hasta)
        {
            HashSet<int> cargadas = new HashSet<int>(_ocupaciones.Keys);
            List<cOcupacion> nuevas = new List<cOcupacion>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Ocupaciones WHERE desde < @p1 AND hasta > @p0 ORDER BY desde, id", desde.Date, hasta.Date).Rows)
            {
                int id = (int)fila["id"];
                if (cargadas.Contains(id)) continue;
                cOcupacion ocupacion;
                // Loading one stay's reservation may already have loaded the other stays of the range.
                nuevas.Add(_ocupaciones.TryGetValue(id, out ocupacion) ? ocupacion : Crear(fila));
            }
            return nuevas;
        }

        public cOcupacion BuscarEnMemoria(int id)
        {
            cOcupacion ocupacion;
            return _ocupaciones.TryGetValue(id, out ocupacion) ? ocupacion : null;
        }

        /// <summary>
        /// All loaded occupations (a copy of the list), for the board.
        /// </summary>
        internal static List<cOcupacion> EnMemoria()
        {
            return new List<cOcupacion>(_ocupaciones.Values);
        }

        internal static cOcupacion Traer(int id)
        {
            cOcupacion ocupacion;
            if (_ocupaciones.TryGetValue(id, out ocupacion)) return ocupacion;
            DataTable tabla = cBaseDatos.Consultar("SELECT * FROM Ocupaciones WHERE id = @p0", id);
            return tabla.Rows.Count == 0 ? null : Crear(tabla.Rows[0]);
        }

        /// <summary>
        /// Rereads from the database the occupation another workstation changed, into the same
        /// instance; if it was not loaded, loads it.
        /// </summary>
        internal static cOcupacion Recargar(int id)
        {
            cOcupacion ocupacion;
            if (!_ocupaciones.TryGetValue(id, out ocupacion)) return Traer(id);
            _ocupaciones.Remove(id);
            cOcupacion nueva = Traer(id);
            _ocupaciones[id] = ocupacion;
            cBaseDatos.Copiar(nueva, ocupacion);
            return ocupacion;
        }

        private static cOcupacion Crear(DataRow fila)
        {
            int id = (int)fila["id"];
            cLugar lugar = ctrlLugares.Traer((int)fila["idLugar"]);
            DateTime desde = (DateTime)fila["desde"], hasta = (DateTime)fila["hasta"];
            cOcupacion ocupacion;
            if (fila["idReserva"] is DBNull)
                ocupacion = new cCausa(lugar, desde, hasta, fila["descripcion"] as string ?? "");
            else
            {
                // A reservation not yet loaded loads all its stays, this one included.
                cReserva reserva = ctrlReservas.Traer((int)fila["idReserva"]);
                if (_ocupaciones.TryGetValue(id, out ocupacion)) return ocupacion;
                decimal importe = fila["importe"] is DBNull ? 0 : (decimal)fila["importe"];
                if ((bool)fila["compleja"])
                    ocupacion = new cEstadiaCompleja(reserva, lugar, desde, hasta, importe, fila["pax"] is DBNull ? 0 : (int)fila["pax"], fila["cuna"] is DBNull ? false : (bool)fila["cuna"]);
                else
                    ocupacion = new cEstadia(reserva, lugar, desde, hasta, importe);
            }
            ocupacion._id = id;
            _ocupaciones[id] = ocupacion;
            return ocupacion;
        }

        /// <summary>
        /// Saves a new stay of an already saved reservation (gives it its id); keeps it in memory.
        /// </summary>
        internal static void Insertar(cEstadia estadia)
        {
            cEstadiaCompleja compleja = estadia as cEstadiaCompleja;
            estadia._id = cBaseDatos.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                estadia.Lugar.ID(), estadia.Desde.Date, estadia.Hasta.Date, estadia.Reserva().ID(), estadia.Importe, compleja != null, compleja?.Pax, compleja?.Cuna());
            _ocupaciones[estadia._id] = estadia;
        }
        #endregion

        #region Ubicacion
        public cRegistro CambiarUbicacion(cOcupacion ocupacion, cLugar nuevo)
        {
            cBaseDatos.Ejecutar("UPDATE Ocupaciones SET idLugar = @p0 WHERE id = @p1", nuevo.ID(), ocupacion.ID());
            ActualizarUbicacion(ocupacion, nuevo.ID());
            if (ocupacion is cEstadia)
                return new cRegistro(ocupacion.ID(), ((cEstadia)ocupacion).Reserva().ID(), 0, 0, nuevo.ID(), false, false, false);
            return new cRegistro(ocupacion.ID(), 0, 0, 0, nuevo.ID(), false, true, false);
        }

        /// <summary>
        /// Memory only: the change is already saved (by another workstation, or CambiarUbicacion).
        /// </summary>
        public void ActualizarUbicacion(cOcupacion ocupacion, int idLugar)
        {
            ocupacion.Lugar = ctrlLugares.Traer(idLugar);
        }
        #endregion
    }
}
