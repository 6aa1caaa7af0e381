namespace CLASES
{
    /// <summary>
    /// Importe acumulado de una forma de pago.
    /// </summary>
    public class cSubtotal
    {
        public cSubtotal(cFormaDePago formaDePago, decimal importe)
        {
            FormaDePago = formaDePago;
            Importe = importe;
        }

        public cFormaDePago FormaDePago { get; private set; }
        public decimal Importe { get; set; }
    }
}
