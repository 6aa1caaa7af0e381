/*
 * Totals the register's incoming payments, meaning operations that are cPago and incomes. They are
 * grouped per day and concept, ordered by date and then by the concept's text, and followed by a
 * grand total row.
 */
using System;
using System.Data;
using System.Linq;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// What the register's payments of reservations brought in, per day and concept, with the total.
    /// </summary>
    public class FacturacionMensualFrm : ReporteFrm
    {
        public FacturacionMensualFrm(cCaja caja)
        {
            DataTable tabla = new DataTable();
            tabla.Columns.Add("Fecha", typeof(DateTime));
            tabla.Columns.Add("Concepto", typeof(string));
            tabla.Columns.Add("Importe", typeof(decimal));
            var cobros = caja.OperacionesConcretadas(false).Where(o => o is cPago && o.EsIngreso()).ToList();
            // Grouping on Fecha.Date ignores the time of day, so two payments of one concept at
            // 09:00 and 18:00 make one row.
            foreach (var dia in cobros.GroupBy(o => new { o.Fecha.Date, o.Concepto }).OrderBy(g => g.Key.Date).ThenBy(g => g.Key.Concepto.ToString()))
                tabla.Rows.Add(dia.Key.Date, dia.Key.Concepto.ToString(), dia.Sum(o => o.Importe));
            // This row sums the same list as the groups, so it equals the rows above; its Fecha is
            // null.
            tabla.Rows.Add(null, "Total", cobros.Sum(o => o.Importe));
            Mostrar("Facturación " + caja, tabla);
        }
    }
}
