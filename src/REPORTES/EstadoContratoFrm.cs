/*
 * Turns operation rows into a statement: each Importe goes to Ingreso or Egreso by its Ingreso
 * flag, and a running balance follows the order the rows are read. Without given operations, a
 * contract's own are fetched first.
 */
using System;
using System.Data;
using CLASES;
using CONTROLADORA;

namespace REPORTES
{
    /// <summary>
    /// Statement of one contract: the given operations (without them, all of the contract's) as
    /// incomes and outflows with the running balance, under the contract and its limits.
    /// </summary>
    public class EstadoContratoFrm : ReporteFrm
    {
        public EstadoContratoFrm(DataTable operaciones, cContrato contrato)
        {
            DataTable estado = ctrlConsultas.Tabla("Fecha", typeof(DateTime), "Num", typeof(int), "SubConcepto", typeof(string), "FormaDePago", typeof(string),
                "Comentario", typeof(string), "Ingreso", typeof(decimal), "Egreso", typeof(decimal), "Saldo", typeof(decimal));
            // With both null the loop gets an empty array, so the table is empty and the title
            // plain.
            if (operaciones == null && contrato != null) operaciones = new ctrlConsultas().OperacionesContaduria(contrato);
            decimal saldo = 0;
            foreach (DataRow o in operaciones == null ? new DataRow[0] : operaciones.Select())
            {
                decimal importe = Convert.ToDecimal(o["Importe"]);
                bool ingreso = Convert.ToBoolean(o["Ingreso"]);
                // Example: an income of 100 then an outflow of 30 give balances 100 and 70.
                saldo += ingreso ? importe : -importe;
                estado.Rows.Add(o["Fecha"], o["Num"], o["SubConcepto"], o["FormaDePago"], o["Comentario"], ingreso ? importe : 0, ingreso ? 0 : importe, saldo);
            }
            // The title's saldo is the last row's balance, or 0 with no rows.
            Mostrar(contrato == null ? "Estado de contrato" : "Estado del contrato " + contrato + "   Límite mensual $ " + contrato.LimiteMensual +
                "   Límite total $ " + contrato.LimiteTotal + "   Saldo $ " + saldo, estado);
        }
    }
}
