using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Cash registers (one per month, Fecha = its first day) with opening balances and operations.
    /// Open registers always have their operations loaded; closed ones, only after
    /// CargarOperaciones (ctrlConsultas.CargarCajaCerrada) or Traer.
    /// </summary>
    public class ctrlCajas
    {
        #region Atributos
        private static readonly Dictionary<int, cCaja> _cajas = new Dictionary<int, cCaja>();
        private static readonly Dictionary<int, cOperacion> _operaciones = new Dictionary<int, cOperacion>();
        /// <summary>
        /// Registers whose operations and opening balances are already in memory.
        /// </summary>
        private static readonly HashSet<int> _cargadas = new HashSet<int>();
        private static bool _iniciado;

        private const string _selectOperaciones = "SELECT o.*, oc.idReserva FROM Operaciones o LEFT JOIN Ocupaciones oc ON oc.id = o.idOcupacion";
        #endregion

        /// <summary>
        /// The first time, loads the open registers with their operations; then reuses the same ones.
        /// </summary>
        public ctrlCajas()
        {
            if (_iniciado) return;
            Listar(" WHERE cerrada = 0");
            _iniciado = true;
        }

        #region Cajas
        /// <summary>
        /// The most recent open register; null if none is open.
        /// </summary>
        public cCaja TraerCajaActual()
        {
            DataTable tabla = cBaseDatos.Consultar("SELECT * FROM Cajas WHERE cerrada = 0 ORDER BY fecha DESC, id DESC LIMIT 1");
            return tabla.Rows.Count == 0 ? null : Crear(tabla.Rows[0]);
        }

        public List<cCaja> DevolverListaAbiertas()
        {
            return Listar(" WHERE cerrada = 0");
        }

        public List<cCaja> DevolverListaCerradas()
        {
            return Listar(" WHERE cerrada = 1");
        }

        public List<cCaja> DevolverTodas()
        {
            return Listar("");
        }

        /// <summary>
        /// If no register is open, opens the current month's with the balances of the last closed one.
        /// </summary>
        public void RutinaDeControl()
        {
            if (TraerCajaActual() != null) return;
            DataTable ultima = cBaseDatos.Consultar("SELECT id FROM Cajas WHERE cerrada = 1 ORDER BY fecha DESC, id DESC LIMIT 1");
            IList saldos = ultima.Rows.Count == 0 ? new List<cSubtotal>() : Traer((int)ultima.Rows[0]["id"]).Subtotales();
            Abrir(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), saldos);
        }

        /// <summary>
        /// Open, with a user having cash register permission and its period already started.
        /// </summary>
        public bool PermitirCerrar(cCaja caja)
        {
            return !caja.Cerrada && cConfiguracion.UsuarioLogueado != null && cConfiguracion.UsuarioLogueado.Permiso.Cajas() && caja.Fecha <= DateTime.Today;
        }

        /// <summary>
        /// Closes the register; if current, opens the next one with its subtotals as opening balances.
        /// </summary>
        public cRegistro Cerrar(cCaja caja)
        {
            if (caja.Cerrada) throw new Exception("La caja " + caja + " ya está cerrada.");
            if (!PermitirCerrar(caja)) throw new Exception("No se puede cerrar la caja " + caja + ": hace falta permiso de cajas y que su período haya empezado.");
            cCaja actual = TraerCajaActual();
            cBaseDatos.Ejecutar("UPDATE Cajas SET cerrada = 1 WHERE id = @p0", caja.ID());
            caja.Cerrada = true;
            if (actual != null && actual.ID() == caja.ID())
            {
                DateTime siguiente = new DateTime(caja.Fecha.Year, caja.Fecha.Month, 1).AddMonths(1);
                DateTime esteMes = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                Abrir(siguiente > esteMes ? siguiente : esteMes, caja.Subtotales());
            }
            return new cRegistro(0, 0, caja.ID(), 0, 0, false, false, true);
        }

        private static cCaja Abrir(DateTime fecha, IList saldos)
        {
            cCaja caja = new cCaja(fecha);
            caja._id = cBaseDatos.Insertar("INSERT INTO Cajas (fecha, cerrada) VALUES (@p0, 0)", fecha);
            foreach (cSubtotal saldo in saldos)
            {
                cBaseDatos.Ejecutar("INSERT INTO SaldosIniciales (idCaja, idFormaDePago, importe) VALUES (@p0, @p1, @p2)", caja._id, saldo.FormaDePago.ID(), saldo.Importe);
                caja._saldosIniciales.Add(new cSubtotal(saldo.FormaDePago, saldo.Importe));
            }
            _cajas[caja._id] = caja;
            _cargadas.Add(caja._id);
            return caja;
        }

        private static List<cCaja> Listar(string condicion)
        {
            List<cCaja> lista = new List<cCaja>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Cajas" + condicion + " ORDER BY fecha, id").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        internal static cCaja Traer(int id)
        {
            cCaja caja;
            if (_cajas.TryGetValue(id, out caja) && _cargadas.Contains(id)) return caja;
            caja = Crear(cBaseDatos.Consultar("SELECT * FROM Cajas WHERE id = @p0", id).Rows[0]);
            if (!_cargadas.Contains(id)) CargarOperaciones(caja);
            return caja;
        }

        /// <summary>
        /// The register's single instance, with Cerrada up to date; an open register is loaded whole.
        /// </summary>
        private static cCaja Crear(DataRow fila)
        {
            int id = (int)fila["id"];
            cCaja caja;
            if (!_cajas.TryGetValue(id, out caja))
            {
                caja = new cCaja((DateTime)fila["fecha"]);
                caja._id = id;
                _cajas[id] = caja;
            }
            caja.Cerrada = (bool)fila["cerrada"];
            if (!caja.Cerrada && !_cargadas.Contains(id)) CargarOperaciones(caja);
            return caja;
        }

        /// <summary>
        /// Loads into the same register its opening balances and its operations.
        /// </summary>
        internal static void CargarOperaciones(cCaja caja)
        {
            caja._saldosIniciales.Clear();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM SaldosIniciales WHERE idCaja = @p0 ORDER BY idFormaDePago", caja.ID()).Rows)
                caja._saldosIniciales.Add(new cSubtotal(ctrlFormasDePagos.Traer((int)fila["idFormaDePago"]), (decimal)fila["importe"]));
            caja._operaciones.Clear();
            foreach (DataRow fila in cBaseDatos.Consultar(_selectOperaciones + " WHERE o.idCaja = @p0 ORDER BY o.fecha, o.id", caja.ID()).Rows)
                caja._operaciones.Add(CrearOperacion(fila, caja));
            _cargadas.Add(caja.ID());
        }
        #endregion

        #region Operaciones
        public int UltimaOpe()
        {
            object ultima = cBaseDatos.Valor("SELECT MAX(id) FROM Operaciones");
            return ultima is DBNull ? 0 : Convert.ToInt32(ultima);
        }

        /// <summary>
        /// vieja null: adds nueva to its register. Otherwise saves nueva's data in vieja's row and
        /// copies it into vieja, which keeps its id (it is the instance the windows show).
        /// </summary>
        public cRegistro GuardarOperacion(cOperacion vieja, cOperacion nueva)
        {
            if (nueva.Caja() == null) nueva.Caja(TraerCajaActual());
            if (nueva.Importe <= 0) throw new Exception("El importe de la operación debe ser mayor a cero.");
            if (nueva.Caja().Cerrada) throw new Exception("La caja " + nueva.Caja() + " está cerrada: no se le pueden cargar operaciones.");
            cPago pago = nueva as cPago;
            cSenia senia = nueva as cSenia;
            object ocupacion = pago == null || pago.NroOcupacion() == 0 ? null : (object)pago.NroOcupacion();
            object contrato = nueva.oContrato() == null ? null : (object)nueva.oContrato().ID();
            if (vieja == null)
            {
                nueva._id = cBaseDatos.Insertar("INSERT INTO Operaciones (idCaja, idUsuario, idFormaDePago, idSubconcepto, idContrato, importe, comentario, fecha, esIngreso, vista, idOcupacion, senia, pendiente, vencimiento) " +
                    "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                    nueva.Caja().ID(), nueva.Usuario.ID(), nueva.FormaPago.ID(), nueva.Subconcepto.ID(), contrato, nueva.Importe, nueva.Comentario ?? "", nueva.Fecha,
                    nueva.EsIngreso(), nueva.Vista, ocupacion, senia != null, senia != null && senia.Pendiente, senia == null ? null : (object)senia.Vencimiento.Date);
                _operaciones[nueva._id] = nueva;
                nueva.Caja()._operaciones.Add(nueva);
                if (ocupacion == null) return new cRegistro(0, 0, nueva._id, 0, 0, true, false, false);
                cReserva reserva = ReservaDe(pago.NroOcupacion());
                pago._nroReserva = reserva.ID();
                if (!reserva.Pagos().Contains(pago)) reserva.Pagos().Add(pago);
                return new cRegistro(pago.NroOcupacion(), 0, nueva._id, 0, 0, true, false, false);
            }

            cBaseDatos.Ejecutar("UPDATE Operaciones SET idCaja = @p0, idUsuario = @p1, idFormaDePago = @p2, idSubconcepto = @p3, idContrato = @p4, importe = @p5, " +
                "comentario = @p6, fecha = @p7, esIngreso = @p8, vista = @p9 WHERE id = @p10",
                nueva.Caja().ID(), nueva.Usuario.ID(), nueva.FormaPago.ID(), nueva.Subconcepto.ID(), contrato, nueva.Importe, nueva.Comentario ?? "", nueva.Fecha,
                nueva.EsIngreso(), nueva.Vista, vieja.ID());
            if (pago != null)
                cBaseDatos.Ejecutar("UPDATE Operaciones SET idOcupacion = @p0, senia = @p1, pendiente = @p2, vencimiento = @p3 WHERE id = @p4",
                    ocupacion, senia != null, senia != null && senia.Pendiente, senia == null ? null : (object)senia.Vencimiento.Date, vieja.ID());

            // nueva takes what only vieja knows before being copied into it.
            cCaja cajaAnterior = vieja.Caja();
            nueva._id = vieja._id;
            if (pago != null && vieja is cPago)
            {
                pago._nroReserva = ((cPago)vieja)._nroReserva;
                pago.Saldo = ((cPago)vieja).Saldo;
            }
            cBaseDatos.Copiar(nueva, vieja);
            if (cajaAnterior != vieja.Caja())
            {
                if (cajaAnterior != null) cajaAnterior._operaciones.Remove(vieja);
                vieja.Caja()._operaciones.Add(vieja);
            }
            if (vieja is cSenia) return new cRegistro(((cSenia)vieja).NroOcupacion(), 0, vieja._id, 0, 0, false, false, false);
            return new cRegistro(0, 0, vieja._id, 0, 0, false, true, false);
        }

        /// <summary>
        /// Deletes the operation (a deposit) and takes it out of its register and reservation payments.
        /// </summary>
        public cRegistro EliminarOperacion(cOperacion operacion)
        {
            cBaseDatos.Ejecutar("DELETE FROM Operaciones WHERE id = @p0", operacion.ID());
            _operaciones.Remove(operacion.ID());
            if (operacion.Caja() != null) operacion.Caja()._operaciones.Remove(operacion);
            int ocupacion = operacion is cPago ? ((cPago)operacion).NroOcupacion() : 0;
            if (ocupacion != 0) ReservaDe(ocupacion).Pagos().Remove((cPago)operacion);
            return new cRegistro(ocupacion, 0, operacion.ID(), 0, 0, false, false, false);
        }

        public cRegistro CambiarVerificacion(cOperacion operacion)
        {
            cBaseDatos.Ejecutar("UPDATE Operaciones SET vista = @p0 WHERE id = @p1", !operacion.Vista, operacion.ID());
            operacion.Vista = !operacion.Vista;
            return new cRegistro(0, 0, operacion.ID(), 0, 0, false, true, true);
        }

        public cRegistro CambiarComentario(cOperacion operacion, string comentario)
        {
            cBaseDatos.Ejecutar("UPDATE Operaciones SET comentario = @p0 WHERE id = @p1", comentario, operacion.ID());
            operacion.Comentario = comentario;
            return new cRegistro(0, 0, operacion.ID(), 0, 0, false, true, false);
        }

        /// <summary>
        /// The register's operations that share day, amount, subconcept and payment method.
        /// </summary>
        public IList CompararDuplicas(cCaja caja)
        {
            return new cCaja.Lista(caja.Operaciones().GroupBy(o => new { o.Fecha.Date, o.Importe, o.Subconcepto, o.FormaPago })
                .Where(g => g.Count() > 1).SelectMany(g => g));
        }

        public cOperacion BuscarOperacion(int nro)
        {
            cOperacion operacion = TraerOperacion(nro);
            if (operacion == null) throw new Exception("No existe la operación número " + nro + ".");
            return operacion;
        }

        /// <summary>
        /// The operation with that id (with its register loaded), or null if it does not exist.
        /// </summary>
        internal static cOperacion TraerOperacion(int id)
        {
            cOperacion operacion;
            if (_operaciones.TryGetValue(id, out operacion)) return operacion;
            DataTable tabla = cBaseDatos.Consultar(_selectOperaciones + " WHERE o.id = @p0", id);
            if (tabla.Rows.Count == 0) return null;
            cCaja caja = Traer((int)tabla.Rows[0]["idCaja"]);
            if (_operaciones.TryGetValue(id, out operacion)) return operacion;
            // Added by another workstation to a register that was already in memory.
            operacion = CrearOperacion(tabla.Rows[0], caja);
            caja._operaciones.Add(operacion);
            return operacion;
        }

        /// <summary>
        /// Rereads from the database the operation another workstation changed, in the same instance
        /// and the register it now has; if it was not loaded, loads it. null if it no longer exists.
        /// </summary>
        internal static cOperacion Recargar(int id)
        {
            cOperacion operacion;
            if (!_operaciones.TryGetValue(id, out operacion)) return TraerOperacion(id);
            cCaja anterior = operacion.Caja();
            DataTable tabla = cBaseDatos.Consultar(_selectOperaciones + " WHERE o.id = @p0", id);
            if (tabla.Rows.Count == 0)
            {
                _operaciones.Remove(id);
                anterior._operaciones.Remove(operacion);
                return null;
            }
            operacion = CrearOperacion(tabla.Rows[0], Traer((int)tabla.Rows[0]["idCaja"]));
            if (operacion.Caja() != anterior)
            {
                anterior._operaciones.Remove(operacion);
                // Loading a register not in memory yet has already listed it there.
                if (!operacion.Caja()._operaciones.Contains(operacion)) operacion.Caja()._operaciones.Add(operacion);
            }
            return operacion;
        }

        /// <summary>
        /// cSenia if a deposit, cPago if it pays an occupation, else cOperacion; one instance per id.
        /// </summary>
        private static cOperacion CrearOperacion(DataRow fila, cCaja caja)
        {
            cUsuario usuario = ctrlUsuarios.Traer((int)fila["idUsuario"]);
            cFormaDePago forma = ctrlFormasDePagos.Traer((int)fila["idFormaDePago"]);
            cSubconcepto subconcepto = ctrlConceptos.TraerSubconcepto((int)fila["idSubconcepto"]);
            cContrato contrato = fila["idContrato"] is DBNull ? null : ctrlContratos.Traer((int)fila["idContrato"]);
            decimal importe = (decimal)fila["importe"];
            string comentario = (string)fila["comentario"];
            DateTime fecha = (DateTime)fila["fecha"];
            bool esIngreso = (bool)fila["esIngreso"], vista = (bool)fila["vista"];
            int ocupacion = fila["idOcupacion"] is DBNull ? 0 : (int)fila["idOcupacion"];
            cOperacion operacion;
            if ((bool)fila["senia"])
            {
                cSenia senia = new cSenia(usuario, forma, subconcepto, importe, comentario, fecha, esIngreso, vista, contrato, (bool)fila["pendiente"],
                    fila["vencimiento"] is DBNull ? fecha.Date : (DateTime)fila["vencimiento"], caja);
                senia.NroOcupacion(ocupacion);
                operacion = senia;
            }
            else if (ocupacion != 0)
                operacion = new cPago(usuario, forma, subconcepto, importe, comentario, fecha, esIngreso, vista, contrato, caja, ocupacion);
            else
                operacion = new cOperacion(usuario, forma, subconcepto, importe, comentario, fecha, esIngreso, vista, contrato, caja);
            operacion._id = (int)fila["id"];
            if (operacion is cPago && !(fila["idReserva"] is DBNull)) ((cPago)operacion)._nroReserva = (int)fila["idReserva"];
            return cBaseDatos.Unico(_operaciones, operacion._id, operacion);
        }

        private static cReserva ReservaDe(int nroOcupacion)
        {
            return ((cEstadia)ctrlOcupaciones.Traer(nroOcupacion)).Reserva();
        }
        #endregion

        #region Consultas
        /// <summary>
        /// One line per payment of the "a cuenta" subconcept (refunds subtract).
        /// </summary>
        public cResumen ResumenDePagosACuenta()
        {
            object subconcepto = cConfiguracion.SubconceptoACuenta == null ? null : (object)cConfiguracion.SubconceptoACuenta.ID();
            DataTable tabla = ctrlConsultas.Tabla("Reserva", typeof(int), "Cliente", typeof(string), "Fecha", typeof(DateTime), "FormaDePago", typeof(string), "Importe", typeof(decimal));
            ctrlConsultas.Llenar(tabla, "SELECT r.id, cl.nombre, o.fecha, f.nombre, IF(o.esIngreso, o.importe, -o.importe) FROM Operaciones o " +
                "JOIN Ocupaciones oc ON oc.id = o.idOcupacion JOIN Reservas r ON r.id = oc.idReserva JOIN Clientes cl ON cl.dni = r.dniCliente " +
                "JOIN FormasDePago f ON f.id = o.idFormaDePago WHERE o.idSubconcepto = @p0 AND NOT (o.senia AND o.pendiente) ORDER BY o.fecha, o.id", subconcepto);
            return new cResumen(tabla);
        }

        /// <summary>
        /// What was collected in reservation payments per closed register between desde and hasta.
        /// </summary>
        public DataTable Facturaciones(cCaja desde, cCaja hasta, bool detallado)
        {
            return PorCaja(desde, hasta, detallado, "SUM(o.importe)", " AND o.idOcupacion IS NOT NULL AND o.esIngreso = 1");
        }

        /// <summary>
        /// Income minus expenses per closed register between desde and hasta.
        /// </summary>
        public DataTable Resultados(cCaja desde, cCaja hasta, bool detallado)
        {
            return PorCaja(desde, hasta, detallado, "SUM(IF(o.esIngreso, o.importe, -o.importe))", "");
        }

        /// <summary>
        /// Columns: register date, series (concept, or concept / subconcept if detallado), amount.
        /// </summary>
        private static DataTable PorCaja(cCaja desde, cCaja hasta, bool detallado, string suma, string condicion)
        {
            string serie = detallado ? "CONCAT(k.descripcion, ' / ', s.descripcion)" : "k.descripcion";
            DataTable tabla = ctrlConsultas.Tabla("Fecha", typeof(DateTime), detallado ? "Subconcepto" : "Concepto", typeof(string), "Importe", typeof(decimal));
            return ctrlConsultas.Llenar(tabla, "SELECT c.fecha, " + serie + " AS serie, " + suma + " FROM Operaciones o JOIN Cajas c ON c.id = o.idCaja " +
                "JOIN Subconceptos s ON s.id = o.idSubconcepto JOIN Conceptos k ON k.id = s.idConcepto " +
                "WHERE c.cerrada = 1 AND c.fecha BETWEEN @p0 AND @p1 AND NOT (o.senia AND o.pendiente)" + condicion +
                " GROUP BY c.id, c.fecha, serie ORDER BY c.fecha, serie", desde.Fecha, hasta.Fecha);
        }
        #endregion

        #region Mantenimiento
        /// <summary>
        /// Keeps one subconcept per third-party unit, with its name, under the concept "Unidades de
        /// terceros". Extra ones are deleted if they have no operations; otherwise they are unlinked.
        /// </summary>
        public void ReodenarSubconceptosConUnidades()
        {
            const string externas = "SELECT l.id FROM Lugares l JOIN TiposLugares t ON t.id = l.idTipoLugar WHERE t.unidadExterna = 1";
            const string sinUso = " AND id NOT IN (SELECT idSubconcepto FROM Operaciones)";
            object concepto = cBaseDatos.Valor("SELECT id FROM Conceptos WHERE descripcion = @p0", "Unidades de terceros");
            int idConcepto = concepto == null ? cBaseDatos.Insertar("INSERT INTO Conceptos (descripcion) VALUES (@p0)", "Unidades de terceros") : Convert.ToInt32(concepto);
            foreach (DataRow unidad in cBaseDatos.Consultar("SELECT id, nombre FROM Lugares WHERE id IN (" + externas + ")").Rows)
            {
                object sub = cBaseDatos.Valor("SELECT MIN(id) FROM Subconceptos WHERE idUnidadExterna = @p0", unidad["id"]);
                if (sub is DBNull)
                {
                    cBaseDatos.Insertar("INSERT INTO Subconceptos (idConcepto, descripcion, ca, idUnidadExterna) VALUES (@p0, @p1, 0, @p2)", idConcepto, unidad["nombre"], unidad["id"]);
                    continue;
                }
                cBaseDatos.Ejecutar("UPDATE Subconceptos SET idConcepto = @p0, descripcion = @p1 WHERE id = @p2", idConcepto, unidad["nombre"], sub);
                // Duplicates are deleted, or unlinked from the unit if they already have operations.
                cBaseDatos.Ejecutar("DELETE FROM Subconceptos WHERE idUnidadExterna = @p0 AND id <> @p1" + sinUso, unidad["id"], sub);
                cBaseDatos.Ejecutar("UPDATE Subconceptos SET idUnidadExterna = NULL WHERE idUnidadExterna = @p0 AND id <> @p1", unidad["id"], sub);
            }
            // Those of places that are no longer third-party units: same as the duplicates.
            cBaseDatos.Ejecutar("DELETE FROM Subconceptos WHERE idUnidadExterna NOT IN (" + externas + ")" + sinUso);
            cBaseDatos.Ejecutar("UPDATE Subconceptos SET idUnidadExterna = NULL WHERE idUnidadExterna NOT IN (" + externas + ")");
            // Refreshes the concepts and subconcepts that were already in memory.
            new ctrlConceptos().DevolverLista();
        }
        #endregion
    }
}
