using System;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Consultas de sólo lectura que devuelven tablas. Las de operaciones tienen siempre las mismas
    /// columnas (Num, la reserva, es la de índice 2) y no incluyen señas pendientes.
    /// </summary>
    public class ctrlConsultas
    {
        #region Atributos
        private const string _selectOperaciones = "SELECT o.fecha, DATE_FORMAT(c.fecha, '%Y/%c'), oc.idReserva, k.descripcion, s.descripcion, f.nombre, o.esIngreso, o.importe, u.nombre, o.comentario " +
            "FROM Operaciones o JOIN Cajas c ON c.id = o.idCaja JOIN Subconceptos s ON s.id = o.idSubconcepto JOIN Conceptos k ON k.id = s.idConcepto " +
            "JOIN FormasDePago f ON f.id = o.idFormaDePago JOIN Usuarios u ON u.id = o.idUsuario LEFT JOIN Ocupaciones oc ON oc.id = o.idOcupacion " +
            "WHERE NOT (o.senia AND o.pendiente) AND ";
        private const string _entreFechas = " AND o.fecha >= @p1 AND o.fecha < @p2";
        #endregion

        public ctrlConsultas()
        {
        }

        /// <summary>
        /// Carga en la misma caja (cerrada) sus operaciones y saldos iniciales.
        /// </summary>
        public void CargarCajaCerrada(cCaja caja)
        {
            ctrlCajas.CargarOperaciones(caja);
        }

        /// <summary>
        /// Reservas no canceladas cuyo saldo (estadías + ventas - pagos) es mayor que cero.
        /// </summary>
        public DataTable ReservasDeudas()
        {
            DataTable tabla = Tabla("Reserva", typeof(int), "Cliente", typeof(string), "Desde", typeof(DateTime), "Hasta", typeof(DateTime), "Saldo", typeof(decimal));
            return Llenar(tabla, "SELECT r.id, cl.nombre, r.desde, r.hasta, " +
                "(SELECT IFNULL(SUM(e.importe), 0) FROM Ocupaciones e WHERE e.idReserva = r.id) + " +
                "(SELECT IFNULL(SUM(v.importe), 0) FROM Ventas v JOIN Ocupaciones e ON e.id = v.idOcupacion WHERE e.idReserva = r.id) - " +
                "(SELECT IFNULL(SUM(IF(p.esIngreso, p.importe, -p.importe)), 0) FROM Operaciones p JOIN Ocupaciones e ON e.id = p.idOcupacion " +
                "WHERE e.idReserva = r.id AND NOT (p.senia AND p.pendiente)) AS saldo " +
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
        /// Todas las operaciones del contrato.
        /// </summary>
        public DataTable OperacionesContaduria(cContrato contrato)
        {
            return Operaciones("o.idContrato = @p0", contrato.ID());
        }

        /// <summary>
        /// Los ingresos (depósitos) en la cuenta del contrato.
        /// </summary>
        public DataTable OperacionesDepositos(cContrato contrato)
        {
            return Operaciones("o.idContrato = @p0 AND o.esIngreso = 1", contrato.ID());
        }

        /// <summary>
        /// Las operaciones de los subconceptos derivados a la unidad.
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
        /// Una fila por estadía (de reserva no cancelada) en la unidad que se superpone con el rango.
        /// </summary>
        public DataTable FacturacionUnidad(cUnidadExterna unidad, DateTime desde, DateTime hasta)
        {
            DataTable tabla = Tabla("Reserva", typeof(int), "Desde", typeof(DateTime), "Hasta", typeof(DateTime), "Importe", typeof(decimal));
            return Llenar(tabla, "SELECT e.idReserva, e.desde, e.hasta, IFNULL(e.importe, 0) FROM Ocupaciones e JOIN Reservas r ON r.id = e.idReserva " +
                "JOIN Estados es ON es.id = r.idEstado WHERE e.idLugar = @p0 AND e.desde <= @p2 AND e.hasta > @p1 AND es.cancelada = 0 ORDER BY e.desde, e.id",
                unidad.ID(), desde.Date, hasta.Date);
        }

        #region Tablas
        /// <summary>
        /// Tabla vacía con las columnas dadas como pares nombre, tipo.
        /// </summary>
        internal static DataTable Tabla(params object[] columnas)
        {
            DataTable tabla = new DataTable();
            for (int i = 0; i < columnas.Length; i += 2)
                tabla.Columns.Add((string)columnas[i], (Type)columnas[i + 1]);
            return tabla;
        }

        /// <summary>
        /// Copia en la tabla, por posición, las filas de la consulta.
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
