/*
 * Shows each given contract with its dates and limits beside totals drawn from its operations. For
 * each contract, the rows returned by OperacionesContaduria are split on their Ingreso flag into
 * incomes and outflows, and Saldo is their difference. One ctrlConsultas instance serves every
 * contract.
 */
using System.Collections.Generic;
using System.Data;
using CLASES;
using CONTROLADORA;

namespace REPORTES
{
    /// <summary>
    /// Balance of each contract given: incomes, outflows and their difference over all its
    /// operations, beside its dates and limits.
    /// </summary>
    public class EstadoContratosFrm : ReporteFrm
    {
        public EstadoContratosFrm(List<cContrato> contratos)
        {
            DataTable saldos = ctrlConsultas.Tabla("Contrato", typeof(string), "Cuenta", typeof(string), "Desde", typeof(System.DateTime), "Hasta", typeof(System.DateTime),
                "LimiteMensual", typeof(decimal), "LimiteTotal", typeof(decimal), "Ingresos", typeof(decimal), "Egresos", typeof(decimal), "Saldo", typeof(decimal));
            ctrlConsultas consultas = new ctrlConsultas();
            foreach (cContrato contrato in contratos)
            {
                decimal ingresos = 0, egresos = 0;
                // Each row needs a bool Ingreso and a decimal Importe, or the casts throw
                // InvalidCastException. For example, incomes of 500 and outflows of 120 give a
                // Saldo of 380.
                foreach (DataRow o in consultas.OperacionesContaduria(contrato).Rows)
                    if ((bool)o["Ingreso"]) ingresos += (decimal)o["Importe"];
                    else egresos += (decimal)o["Importe"];
                saldos.Rows.Add(contrato.Descripcion, contrato.Cuenta.ToString(), contrato.Desde, contrato.Hasta, contrato.LimiteMensual, contrato.LimiteTotal, ingresos, egresos, ingresos - egresos);
            }
            Mostrar("Saldos de contratos", saldos);
        }
    }
}
