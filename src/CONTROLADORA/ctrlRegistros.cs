using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Log of changes shared by the workstations on the same database. Each workstation saves
    /// its own and applies those of the others (MetodoDeActualizacion).
    /// </summary>
    public static class ctrlRegistros
    {
        #region Atributos
        /// <summary>
        /// Identifies this workstation (this run of the program) in the Registros table.
        /// </summary>
        private static readonly string _equipo = Guid.NewGuid().ToString();
        private static int _ultimoId;
        #endregion

        #region Registro
        public static void AgregarRegistro(cRegistro registro)
        {
            if (registro == null) return;
            registro.ID = cBaseDatos.Insertar("INSERT INTO Registros (ocupacion, reserva, operacion, venta, lugar, agregar, modificar, eliminar, fecha, equipo) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                registro.Ocupacion, registro.Reserva, registro.Operacion, registro.Venta, registro.Lugar, registro.Agregar, registro.Modificar, registro.Eliminar, DateTime.Now, _equipo);
        }

        private const string _pendientes = " FROM Registros WHERE id > @p0 AND fecha >= @p1 AND equipo <> @p2";

        /// <summary>
        /// Records of other workstations saved since UltimoRegistro, not yet applied by this one.
        /// </summary>
        public static List<cRegistro> NuevosRegistros()
        {
            List<cRegistro> lista = new List<cRegistro>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT *" + _pendientes + " ORDER BY id", _ultimoId, cConfiguracion.UltimoRegistro, _equipo).Rows)
            {
                cRegistro registro = new cRegistro((int)fila["ocupacion"], (int)fila["reserva"], (int)fila["operacion"], (int)fila["venta"], (int)fila["lugar"],
                    (bool)fila["agregar"], (bool)fila["modificar"], (bool)fila["eliminar"]);
                registro.ID = (int)fila["id"];
                _ultimoId = registro.ID;
                lista.Add(registro);
            }
            return lista;
        }

        public static bool FaltaActualizar()
        {
            return Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*)" + _pendientes, _ultimoId, cConfiguracion.UltimoRegistro, _equipo)) > 0;
        }

        /// <summary>
        /// The usage report is sent once a month; when it answers yes, it is marked as sent.
        /// </summary>
        public static bool EnviarReporteDeInforme()
        {
            object ultimo = cBaseDatos.Valor("SELECT ultimoInforme FROM Configuracion WHERE id = 1");
            DateTime mes = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            if (!(ultimo is DBNull) && (DateTime)ultimo >= mes) return false;
            cBaseDatos.Ejecutar("UPDATE Configuracion SET ultimoInforme = @p0 WHERE id = 1", DateTime.Now);
            return true;
        }
        #endregion

        #region Aplicar registros
        // Each one reloads from the database what another workstation changed into the objects
        // this one keeps in memory (the identity maps the board and the open windows show).

        public static cOcupacion ModificarOcupacionComun(cOcupacion ocupacion, cRegistro registro)
        {
            ocupacion = ctrlOcupaciones.Recargar(registro.Ocupacion);
            if (ocupacion is cEstadia) ctrlReservas.Recargar(((cEstadia)ocupacion).Reserva().ID());
            return ocupacion;
        }

        /// <summary>
        /// Loads the new stay into memory and into its reservation's stays.
        /// </summary>
        public static cOcupacion AgregarEstadiaComun(cRegistro registro)
        {
            CargarReserva(registro.Reserva);
            return ctrlOcupaciones.Traer(registro.Ocupacion);
        }

        public static cOcupacion AgregarCausaComun(cRegistro registro)
        {
            return ctrlOcupaciones.Traer(registro.Ocupacion);
        }

        /// <summary>
        /// Removes it from memory and from its reservation; null if not loaded on this workstation.
        /// </summary>
        public static cOcupacion EliminarOcupacionComun(cRegistro registro)
        {
            cOcupacion ocupacion = new ctrlOcupaciones().BuscarEnMemoria(registro.Ocupacion);
            if (ocupacion == null) return null;
            ctrlOcupaciones._ocupaciones.Remove(registro.Ocupacion);
            if (ocupacion is cEstadia) ((cEstadia)ocupacion).Reserva()._estadias.Remove((cEstadia)ocupacion);
            return ocupacion;
        }

        /// <summary>
        /// The deposit's stay with its reservation (state and payments) reread; null if not loaded.
        /// </summary>
        public static cOcupacion ConfirmarSeña(cRegistro registro)
        {
            ctrlCajas.Recargar(registro.Operacion);
            return RecargarEstadia(registro.Ocupacion);
        }

        public static void ModificarEliminarSeña(cRegistro registro)
        {
            // The same reload: the operation (gone if deleted) and its reservation's payments.
            ConfirmarSeña(registro);
        }

        /// <summary>
        /// Loads the new operation into its register and, if a payment, into the payments of its
        /// reservation, whose state is not reread here: CambiarEstadoPendiente compares it later.
        /// </summary>
        public static cOperacion AgregarOperacionYPago(cRegistro registro)
        {
            cOperacion operacion = ctrlCajas.Recargar(registro.Operacion);
            cReserva reserva = TraerReserva(operacion);
            if (reserva != null) new ctrlReservas().CargarPagos(reserva);
            return operacion;
        }

        /// <summary>
        /// The payment's loaded reservation; null if not a payment or this workstation lacks it.
        /// </summary>
        public static cReserva TraerReserva(cOperacion operacion)
        {
            cReserva reserva = null;
            if (operacion is cPago) ctrlReservas._reservas.TryGetValue(((cPago)operacion)._nroReserva, out reserva);
            return reserva;
        }

        public static void abmVenta(cRegistro registro)
        {
            RecargarEstadia(registro.Ocupacion);
        }

        public static cReserva CambiarCliente(cRegistro registro)
        {
            return CargarReserva(registro.Reserva);
        }

        public static cReserva CambiarEstado(cRegistro registro)
        {
            return ctrlReservas.Recargar(registro.Reserva);
        }

        public static cReserva CerrarReserva(cRegistro registro)
        {
            return ctrlReservas.Recargar(registro.Reserva);
        }

        public static cReserva CambiarObservacion(cRegistro registro)
        {
            return ctrlReservas.Recargar(registro.Reserva);
        }

        public static cReserva CambiarComentarios(cRegistro registro)
        {
            return ctrlReservas.Recargar(registro.Reserva);
        }

        public static cReserva CambiarDesayuno(cRegistro registro)
        {
            return ctrlReservas.Recargar(registro.Reserva);
        }

        public static cReserva abmReserva(cRegistro registro)
        {
            return CargarReserva(registro.Reserva);
        }

        /// <summary>
        /// The reservation and the dates of all its stays.
        /// </summary>
        public static cReserva CambiarFechas(cRegistro registro)
        {
            cReserva reserva = ctrlReservas.Recargar(registro.Reserva);
            if (reserva != null)
                foreach (cEstadia estadia in reserva.Estadias()) ctrlOcupaciones.Recargar(estadia.ID());
            return reserva;
        }

        /// <summary>
        /// Venta carries the contract id; rereading all contracts includes it.
        /// </summary>
        public static void Contratos(cRegistro registro)
        {
            new ctrlContratos().DevolverLista();
        }

        public static void VerificarYDesverificar(cRegistro registro)
        {
            ctrlCajas.Recargar(registro.Operacion);
        }

        public static void ModificarComentario(cRegistro registro)
        {
            ctrlCajas.Recargar(registro.Operacion);
        }

        /// <summary>
        /// Operacion has the register id; rereading registers marks it closed and loads the new one.
        /// </summary>
        public static void CerrarCaja(cRegistro registro)
        {
            new ctrlCajas().DevolverTodas();
        }

        public static void Notas(cRegistro registro)
        {
            ctrlNotas.Recargar(registro.Venta);
        }

        public static cLugar AgregarLugar(int idLugar)
        {
            return ctrlLugares.Traer(idLugar);
        }

        /// <summary>
        /// The reservation reread, or loaded if this workstation did not have it yet.
        /// </summary>
        private static cReserva CargarReserva(int id)
        {
            return ctrlReservas.Recargar(id) ?? ctrlReservas.Traer(id);
        }

        /// <summary>
        /// The loaded stay with its reservation reread; null if this workstation does not have it.
        /// </summary>
        private static cEstadia RecargarEstadia(int idOcupacion)
        {
            cEstadia estadia = new ctrlOcupaciones().BuscarEnMemoria(idOcupacion) as cEstadia;
            if (estadia != null) ctrlReservas.Recargar(estadia.Reserva().ID());
            return estadia;
        }
        #endregion
    }
}
