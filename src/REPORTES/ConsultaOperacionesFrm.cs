using System.Data;

namespace REPORTES
{
    /// <summary>
    /// A list of operations as the queries give it (Fecha, Caja, Num, Concepto, SubConcepto,
    /// FormaDePago, Ingreso, Importe, Usuario, Comentario).
    /// </summary>
    public class ConsultaOperacionesFrm : ReporteFrm
    {
        public ConsultaOperacionesFrm(DataTable operaciones, string titulo)
            : base(titulo, operaciones)
        {
        }
    }
}
