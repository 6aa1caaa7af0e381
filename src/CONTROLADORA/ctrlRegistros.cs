using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Registro de cambios que comparten los puestos sobre la misma base. Cada puesto guarda los
    /// suyos y aplica los de los demás (MetodoDeActualizacion).
    /// </summary>
    public static class ctrlRegistros
    {
        #region Atributos
        /// <summary>
        /// Identifica a este puesto (esta ejecución del programa) en la tabla Registros.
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
        /// Registros de otros puestos guardados desde UltimoRegistro que este todavía no aplicó.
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
        /// El informe de uso se envía una vez por mes; al decir que sí queda marcado como enviado.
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
        public static cOcupacion ModificarOcupacionComun(cOcupacion ocupacion, cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cOcupacion AgregarEstadiaComun(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cOcupacion AgregarCausaComun(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cOcupacion EliminarOcupacionComun(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cOcupacion ConfirmarSeña(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static void ModificarEliminarSeña(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cOperacion AgregarOperacionYPago(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cReserva TraerReserva(cOperacion operacion)
        {
            throw new NotImplementedException();
        }

        public static void abmVenta(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cReserva CambiarCliente(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cReserva CambiarEstado(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cReserva CerrarReserva(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cReserva CambiarObservacion(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cReserva CambiarComentarios(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cReserva CambiarDesayuno(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cReserva abmReserva(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static cReserva CambiarFechas(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static void Contratos(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static void VerificarYDesverificar(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static void ModificarComentario(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static void CerrarCaja(cRegistro registro)
        {
            throw new NotImplementedException();
        }

        public static void Notas(cRegistro registro)
        {
            ctrlNotas.Recargar(registro.Venta);
        }

        public static cLugar AgregarLugar(int idLugar)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
