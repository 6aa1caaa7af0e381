namespace CLASES
{
    /// <summary>
    /// Legend of a state for a payment method; the predefined one applies to the other methods.
    /// </summary>
    public class cLeyendaEstado : cLeyenda
    {
        public cLeyendaEstado(cEstado estado, cFormaDePago forma, bool predefinido, string titulo, string descripcion)
            : base(titulo, descripcion)
        {
            Estado = estado;
            FormaPago = forma;
            Predefinido = predefinido;
        }

        public cEstado Estado { get; private set; }
        public cFormaDePago FormaPago { get; private set; }
        public bool Predefinido { get; private set; }
    }
}
