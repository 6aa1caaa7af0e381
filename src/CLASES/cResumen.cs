using System.Data;

namespace CLASES
{
    /// <summary>
    /// Resumen de los pagos a cuenta: una fila por pago con su reserva.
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
