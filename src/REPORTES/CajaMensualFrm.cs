/*
 * Builds one register's ledger as a typed table. The first row holds the summed opening balances.
 * Then comes one row per operation from OperacionesConcretadas(false), ordered by Fecha and then
 * by Nro, each carrying the running balance after it.
 */
using System;
using System.Data;
using System.Linq;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// Every operation of the register in date order, after its opening balances, with the running
    /// balance of all payment methods.
    /// </summary>
    public class CajaMensualFrm : ReporteFrm
    {
        public CajaMensualFrm(cCaja caja)
        {
            DataTable tabla = new DataTable();
            tabla.Columns.Add("Nro", typeof(int));
            tabla.Columns.Add("Fecha", typeof(DateTime));
            foreach (string columna in new[] { "Concepto", "SubConcepto", "FormaDePago", "Comentario" })
                tabla.Columns.Add(columna, typeof(string));
            foreach (string columna in new[] { "Ingreso", "Egreso", "Saldo" })
                tabla.Columns.Add(columna, typeof(decimal));
            // The opening balances of all payment methods are added together, so Saldo mixes every
            // method. For example, openings of 100 and 50 start it at 150.
            decimal saldo = caja.SaldosIniciales().Sum(s => s.Importe);
            tabla.Rows.Add(null, caja.Fecha, "Saldo inicial", null, null, null, null, null, saldo);
            foreach (cOperacion o in caja.OperacionesConcretadas(false).OrderBy(o => o.Fecha).ThenBy(o => o.Nro))
            {
                // Incomes add and anything else subtracts. From 150, an income of 30 and then an
                // expense of 20 leave 180 and then 160.
                saldo += o.EsIngreso() ? o.Importe : -o.Importe;
                // The same EsIngreso test puts the amount in either Ingreso or Egreso and leaves
                // the other cell null.
                tabla.Rows.Add(o.Nro, o.Fecha, o.Concepto.ToString(), o.Subconcepto.ToString(), o.FormaPago.Nombre, o.Comentario,
                    o.EsIngreso() ? (object)o.Importe : null, o.EsIngreso() ? null : (object)o.Importe, saldo);
            }
            Mostrar("Cierre mensual " + caja, tabla);
        }
    }
}
