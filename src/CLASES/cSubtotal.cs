namespace CLASES
{
    /// <summary>
    /// Accumulated amount of a payment method.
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
