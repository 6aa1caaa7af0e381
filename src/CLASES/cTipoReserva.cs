namespace CLASES
{
    /// <summary>
    /// Setup of a unit (double, twin…).
    /// </summary>
    public class cTipoReserva
    {
        internal int _id;

        public cTipoReserva(string nombre)
        {
            Nombre = nombre;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }

        public override string ToString() { return Nombre; }
    }
}
