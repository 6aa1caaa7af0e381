using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Ocupaciones (estadías y causas). El mapa estático es la única instancia de cada ocupación:
    /// la que dibuja la grilla y la que tiene su reserva en Estadias().
    /// </summary>
    public class ctrlOcupaciones
    {
        #region Atributos
        internal static readonly Dictionary<int, cOcupacion> _ocupaciones = new Dictionary<int, cOcupacion>();
        private static bool _cargadas;
        #endregion

        /// <summary>
        /// La primera vez carga las ocupaciones de dos meses antes a dos meses después de hoy.
        /// </summary>
        public ctrlOcupaciones()
        {
            if (_cargadas) return;
            CargarDesde(DateTime.Today.AddDays(-60), DateTime.Today.AddDays(60));
            _cargadas = true;
        }

        #region Memoria
        /// <summary>
        /// Carga las ocupaciones que se superponen con [desde, hasta) y devuelve las que no estaban
        /// cargadas antes.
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
        /// Todas las ocupaciones cargadas (copia de la lista), para la grilla.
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
        /// Vuelve a leer de la base la ocupación que cambió otro puesto, en la misma instancia; si
        /// no estaba cargada, la carga.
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
        /// Guarda una estadía nueva de una reserva ya guardada (le da su id) y la deja en memoria.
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
        /// Sólo en memoria: el cambio ya está guardado (lo hizo otro puesto).
        /// </summary>
        public void ActualizarUbicacion(cOcupacion ocupacion, int idLugar)
        {
            ocupacion.Lugar = ctrlLugares.Traer(idLugar);
        }
        #endregion
    }
}
