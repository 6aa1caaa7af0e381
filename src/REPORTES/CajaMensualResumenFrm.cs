/*
 * Balances one register per payment method and then overall. Each row sums the opening balances,
 * incomes and expenses that match a filter, and closes with opening + incomes - expenses. Every
 * method gets a row with an equality filter, and the last row, Total, uses a filter that accepts
 * any method.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// Balance of the register per payment method, and for all of them: opening balance + incomes
    /// - expenses = closing balance.
    /// </summary>
    public class CajaMensualResumenFrm : ReporteFrm
    {
        public CajaMensualResumenFrm(cCaja caja)
        {
            DataTable tabla = new DataTable();
            tabla.Columns.Add("FormaDePago", typeof(string));
            foreach (string columna in new[] { "SaldoInicial", "Ingresos", "Egresos", "SaldoFinal" })
                tabla.Columns.Add(columna, typeof(decimal));
            // The operations are fetched once and shared by every row. The opening balances,
            // though, are requested from caja again for each row.
            List<cOperacion> operaciones = caja.OperacionesConcretadas(false);
            // The methods are those that have an opening balance or an operation. Union drops
            // repeats by the type's equality, and the result is ordered by ID.
            foreach (cFormaDePago forma in caja.SaldosIniciales().Select(s => s.FormaDePago).Union(operaciones.Select(o => o.FormaPago)).OrderBy(f => f.ID()))
                AgregarFila(tabla, caja, operaciones, forma.Nombre, f => f == forma);
            AgregarFila(tabla, caja, operaciones, "Total", f => true);
            Mostrar("Balance mensual " + caja, tabla);
        }

        private static void AgregarFila(DataTable tabla, cCaja caja, List<cOperacion> operaciones, string nombre, Func<cFormaDePago, bool> incluir)
        {
            // For example, an opening of 100 with incomes of 40 and expenses of 25 gives a
            // SaldoFinal of 115.
            decimal inicial = caja.SaldosIniciales().Where(s => incluir(s.FormaDePago)).Sum(s => s.Importe);
            decimal ingresos = operaciones.Where(o => incluir(o.FormaPago) && o.EsIngreso()).Sum(o => o.Importe);
            decimal egresos = operaciones.Where(o => incluir(o.FormaPago) && !o.EsIngreso()).Sum(o => o.Importe);
            tabla.Rows.Add(nombre, inicial, ingresos, egresos, inicial + ingresos - egresos);
        }
    }
}
