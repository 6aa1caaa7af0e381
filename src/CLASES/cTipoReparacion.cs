namespace CLASES
{
    /// <summary>
    /// Type of repair of the units.
    /// </summary>
    public class cTipoReparacion
    {
        internal int _id;

        public cTipoReparacion(string nombre)
        {
            Nombre = nombre;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }

        public override string ToString() { return Nombre; }
    }
}
