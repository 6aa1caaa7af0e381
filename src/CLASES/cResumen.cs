using System.Data;

namespace CLASES
{
    /// <summary>
    /// Summary of the payments on account: one row per payment with its reservation.
    /// </summary>
    public class cResumen
    {
        private DataTable _detalle;

        public cResumen(DataTable detalle)
        {
            _detalle = detalle;
        }

        public DataTable Detalle() { return _detalle; }
        public decimal Total()
        {
            decimal total = 0;
            foreach (DataRow fila in _detalle.Rows)
                total += (decimal)fila["Importe"];
            return total;
        }
    }
}
