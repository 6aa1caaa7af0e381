using System;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Read-only queries that return tables. The operation ones always have the same columns
    /// (Num, the reservation, is the one at index 2) and do not include pending deposits.
    /// </summary>
    public class ctrlConsultas
    {
        #region Atributos
        private const string _selectOperaciones = "SELECT o.fecha, DATE_FORMAT(c.fecha, '%Y/%c'), oc.idReserva, k.descripcion, s.descripcion, f.nombre, o.esIngreso, o.importe, u.nombre, o.comentario " +
            "FROM Operaciones o JOIN Cajas c ON c.id = o.idCaja JOIN Subconceptos s ON s.id = o.idSubconcepto JOIN Conceptos k ON k.id = s.idConcepto " +
            "JOIN FormasDePago f ON f.id = o.idFormaDePago JOIN Usuarios u ON u.id = o.idUsuario LEFT JOIN Ocupaciones oc ON oc.id = o.idOcupacion " +
            "WHERE NOT (o.senia AND o.pendiente) AND ";
        private const string _entreFechas = " AND o.fecha >= @p1 AND o.fecha < @p2";
        // What reservation r owes (stays and sales) and what it paid (without pending deposits).
        private const string _importeReserva = "(SELECT IFNULL(SUM(e.importe), 0) FROM Ocupaciones e WHERE e.idReserva = r.id) + " +
            "(SELECT IFNULL(SUM(v.importe), 0) FROM Ventas v JOIN Ocupaciones e ON e.id = v.idOcupacion WHERE e.idReserva = r.id)";
        private const string _pagadoReserva = "(SELECT IFNULL(SUM(IF(p.esIngreso, p.importe, -p.importe)), 0) FROM Operaciones p JOIN Ocupaciones e ON e.id = p.idOcupacion " +
            "WHERE e.idReserva = r.id AND NOT (p.senia AND p.pendiente))";
        #endregion

        public ctrlConsultas()
        {
        }

        /// <summary>
        /// Loads into the same (closed) register its operations and opening balances.
        /// </summary>
        public void CargarCajaCerrada(cCaja caja)
        {
            ctrlCajas.CargarOperaciones(caja);
        }

        /// <summary>
        /// Non-cancelled reservations whose balance (stays + sales - payments) is above zero.
        /// </summary>
        public DataTable ReservasDeudas()
        {
            DataTable tabla = Tabla("Reserva", typeof(int), "Cliente", typeof(string), "Desde", typeof(DateTime), "Hasta", typeof(DateTime), "Saldo", typeof(decimal));
            return Llenar(tabla, "SELECT r.id, cl.nombre, r.desde, r.hasta, " + _importeReserva + " - " + _pagadoReserva + " AS saldo " +
                "FROM Reservas r JOIN Clientes cl ON cl.dni = r.dniCliente JOIN Estados es ON es.id = r.idEstado " +
                "WHERE es.cancelada = 0 HAVING saldo > 0 ORDER BY r.desde, r.id");
        }

        #region Operaciones
        public DataTable OperacionesSubconcepto(cSubconcepto subconcepto, cCaja caja)
        {
            return Operaciones("o.idSubconcepto = @p0 AND o.idCaja = @p1", subconcepto.ID(), caja.ID());
        }

        public DataTable OperacionesSubconcepto(cSubconcepto subconcepto, DateTime desde, DateTime hasta)
        {
            return Operaciones("o.idSubconcepto = @p0" + _entreFechas, subconcepto.ID(), desde.Date, hasta.Date.AddDays(1));
        }

        public DataTable OperacionesConcepto(cConcepto concepto, cCaja caja)
        {
            return Operaciones("s.idConcepto = @p0 AND o.idCaja = @p1", concepto.ID(), caja.ID());
        }

        public DataTable OperacionesConcepto(cConcepto concepto, DateTime desde, DateTime hasta)
        {
            return Operaciones("s.idConcepto = @p0" + _entreFechas, concepto.ID(), desde.Date, hasta.Date.AddDays(1));
        }

        public DataTable OperacionesContrato(cContrato contrato, cCaja caja)
        {
            return Operaciones("o.idContrato = @p0 AND o.idCaja = @p1", contrato.ID(), caja.ID());
        }

        public DataTable OperacionesContrato(cContrato contrato, DateTime desde, DateTime hasta)
        {
            return Operaciones("o.idContrato = @p0" + _entreFechas, contrato.ID(), desde.Date, hasta.Date.AddDays(1));
        }

        /// <summary>
        /// All operations of the contract.
        /// </summary>
        public DataTable OperacionesContaduria(cContrato contrato)
        {
            return Operaciones("o.idContrato = @p0", contrato.ID());
        }

        /// <summary>
        /// The income entries (deposits) into the contract's account.
        /// </summary>
        public DataTable OperacionesDepositos(cContrato contrato)
        {
            return Operaciones("o.idContrato = @p0 AND o.esIngreso = 1", contrato.ID());
        }

        /// <summary>
        /// The operations of the subconcepts assigned to the unit.
        /// </summary>
        public DataTable OperacionesUnidad(cUnidadExterna unidad, DateTime desde, DateTime hasta)
        {
            return Operaciones("s.idUnidadExterna = @p0" + _entreFechas, unidad.ID(), desde.Date, hasta.Date.AddDays(1));
        }

        private static DataTable Operaciones(string condicion, params object[] valores)
        {
            DataTable tabla = Tabla("Fecha", typeof(DateTime), "Caja", typeof(string), "Num", typeof(int), "Concepto", typeof(string), "SubConcepto", typeof(string),
                "FormaDePago", typeof(string), "Ingreso", typeof(bool), "Importe", typeof(decimal), "Usuario", typeof(string), "Comentario", typeof(string));
            return Llenar(tabla, _selectOperaciones + condicion + " ORDER BY o.fecha, o.id", valores);
        }
        #endregion

        /// <summary>
        /// One row per stay (of a non-cancelled reservation) in the unit that overlaps the range.
        /// </summary>
        public DataTable FacturacionUnidad(cUnidadExterna unidad, DateTime desde, DateTime hasta)
        {
            DataTable tabla = Tabla("Reserva", typeof(int), "Desde", typeof(DateTime), "Hasta", typeof(DateTime), "Importe", typeof(decimal));
            return Llenar(tabla, "SELECT e.idReserva, e.desde, e.hasta, IFNULL(e.importe, 0) FROM Ocupaciones e JOIN Reservas r ON r.id = e.idReserva " +
                "JOIN Estados es ON es.id = r.idEstado WHERE e.idLugar = @p0 AND e.desde <= @p2 AND e.hasta > @p1 AND es.cancelada = 0 ORDER BY e.desde, e.id",
                unidad.ID(), desde.Date, hasta.Date);
        }

        #region Clientes e inmobiliaria
        /// <summary>
        /// One line per client with non-cancelled reservations occupying some day of [desde, hasta]:
        /// how many, their nights, what they owe (stays and sales), what was paid and the balance.
        /// </summary>
        public DataTable Clientes(DateTime desde, DateTime hasta)
        {
            DataTable tabla = Tabla("DNI", typeof(int), "Cliente", typeof(string), "Localidad", typeof(string), "Mail", typeof(string), "Telefono", typeof(string),
                "Reservas", typeof(int), "Noches", typeof(int), "Importe", typeof(decimal), "Pagado", typeof(decimal), "Saldo", typeof(decimal));
            return Llenar(tabla, "SELECT dni, nombre, localidad, mail, telefono, COUNT(*), SUM(noches), SUM(importe), SUM(pagado), SUM(importe - pagado) " +
                "FROM (SELECT c.dni, c.nombre, IFNULL(l.nombre, '') AS localidad, IFNULL(c.mail, '') AS mail, IFNULL(c.telefono, '') AS telefono, DATEDIFF(r.hasta, r.desde) AS noches, " +
                _importeReserva + " AS importe, " + _pagadoReserva + " AS pagado " +
                "FROM Reservas r JOIN Clientes c ON c.dni = r.dniCliente LEFT JOIN Localidades l ON l.id = c.idLocalidad JOIN Estados es ON es.id = r.idEstado " +
                "WHERE es.cancelada = 0 AND r.desde < @p1 AND r.hasta > @p0) x GROUP BY dni, nombre, localidad, mail, telefono ORDER BY nombre",
                desde.Date, hasta.Date.AddDays(1));
        }

        /// <summary>
        /// One line per third-party unit in [desde, hasta], with the same sums as the unit's query:
        /// Facturado as FacturacionUnidad, Operaciones (income minus expenses) as OperacionesUnidad,
        /// and the nights occupied within the range.
        /// </summary>
        public DataTable EstadoInmobiliario(DateTime desde, DateTime hasta)
        {
            DataTable tabla = Tabla("Unidad", typeof(string), "Descripcion", typeof(string), "Propietario", typeof(string), "Estadias", typeof(int), "Noches", typeof(int),
                "Facturado", typeof(decimal), "Operaciones", typeof(decimal), "Total", typeof(decimal));
            return Llenar(tabla, "SELECT nombre, descripcion, propietario, estadias, noches, facturado, operaciones, facturado + operaciones FROM (" +
                "SELECT l.nombre, IFNULL(l.descripcion, '') AS descripcion, IFNULL(p.nombre, '') AS propietario, COUNT(e.id) AS estadias, " +
                "IFNULL(SUM(DATEDIFF(LEAST(e.hasta, @p2), GREATEST(e.desde, @p0))), 0) AS noches, IFNULL(SUM(e.importe), 0) AS facturado, " +
                "(SELECT IFNULL(SUM(IF(o.esIngreso, o.importe, -o.importe)), 0) FROM Operaciones o JOIN Subconceptos s ON s.id = o.idSubconcepto " +
                "WHERE s.idUnidadExterna = l.id AND NOT (o.senia AND o.pendiente) AND o.fecha >= @p0 AND o.fecha < @p2) AS operaciones " +
                "FROM Lugares l JOIN TiposLugares t ON t.id = l.idTipoLugar LEFT JOIN Propietarios p ON p.id = l.idPropietario " +
                "LEFT JOIN (Ocupaciones e JOIN Reservas r ON r.id = e.idReserva JOIN Estados es ON es.id = r.idEstado AND es.cancelada = 0) " +
                "ON e.idLugar = l.id AND e.desde <= @p1 AND e.hasta > @p0 WHERE t.unidadExterna GROUP BY l.id ORDER BY l.nombre) x",
                desde.Date, hasta.Date, hasta.Date.AddDays(1));
        }
        #endregion

        #region Estadisticas
        /// <summary>
        /// Nights of occupied units in [desde, hasta): the same stays that
        /// ctrlReservas.OcupacionesDelDia counts day by day.
        /// </summary>
        private static int NochesOcupadas(DateTime desde, DateTime hasta)
        {
            return Convert.ToInt32(cBaseDatos.Valor("SELECT IFNULL(SUM(DATEDIFF(LEAST(o.hasta, @p1), GREATEST(o.desde, @p0))), 0) FROM Ocupaciones o " +
                "JOIN Reservas r ON r.id = o.idReserva JOIN Estados e ON e.id = r.idEstado WHERE o.compleja = 1 AND o.desde < @p1 AND o.hasta > @p0 AND e.cancelada = 0", desde, hasta));
        }

        /// <summary>
        /// Month by month of [desde, hasta], the occupied nights and their percentage of the nights of
        /// all units, next to those of the same period a year before.
        /// </summary>
        public DataTable ComparacionAnual(DateTime desde, DateTime hasta)
        {
            DataTable tabla = Tabla("Mes", typeof(DateTime), "Noches", typeof(int), "Porcentaje", typeof(decimal),
                "NochesAnterior", typeof(int), "PorcentajeAnterior", typeof(decimal), "Diferencia", typeof(int));
            int unidades = new ctrlUnidades().DevolverLista().Count;
            DateTime fin = hasta.Date.AddDays(1);
            for (DateTime mes = desde.Date; mes < fin; mes = new DateTime(mes.Year, mes.Month, 1).AddMonths(1))
            {
                DateTime hastaMes = new DateTime(mes.Year, mes.Month, 1).AddMonths(1);
                if (hastaMes > fin) hastaMes = fin;
                int noches = NochesOcupadas(mes, hastaMes), anterior = NochesOcupadas(mes.AddYears(-1), hastaMes.AddYears(-1));
                tabla.Rows.Add(mes, noches, Porcentaje(noches, unidades, mes, hastaMes), anterior, Porcentaje(anterior, unidades, mes.AddYears(-1), hastaMes.AddYears(-1)), noches - anterior);
            }
            return tabla;
        }

        private static decimal Porcentaje(int noches, int unidades, DateTime desde, DateTime hasta)
        {
            return Math.Round(100m * noches / (unidades * (hasta - desde).Days), 2);
        }

        /// <summary>
        /// Only a single SELECT statement, written by the user.
        /// </summary>
        public DataTable Consulta(string sql)
        {
            sql = sql.Trim().TrimEnd(';');
            if (!sql.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase) || sql.Contains(";"))
                throw new Exception("Escriba una sola consulta SELECT.");
            return cBaseDatos.Consultar(sql);
        }
        #endregion

        #region Tablas
        /// <summary>
        /// Empty table with the columns given as name, type pairs.
        /// </summary>
        internal static DataTable Tabla(params object[] columnas)
        {
            DataTable tabla = new DataTable();
            for (int i = 0; i < columnas.Length; i += 2)
                tabla.Columns.Add((string)columnas[i], (Type)columnas[i + 1]);
            return tabla;
        }

        /// <summary>
        /// Copies into the table, by position, the rows of the query.
        /// </summary>
        internal static DataTable Llenar(DataTable tabla, string sql, params object[] valores)
        {
            foreach (DataRow fila in cBaseDatos.Consultar(sql, valores).Rows)
                tabla.Rows.Add(fila.ItemArray);
            return tabla;
        }
        #endregion
    }
}
