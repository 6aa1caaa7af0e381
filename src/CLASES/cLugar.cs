namespace CLASES
{
    /// <summary>
    /// Place that can be occupied; it is a row of the grid.
    /// </summary>
    public class cLugar
    {
        internal int _id;
        private cTipoLugar _tipoLugar;

        public cLugar(string nombre, cTipoLugar tipoLugar)
        {
            Nombre = nombre;
            _tipoLugar = tipoLugar;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }
        public cTipoLugar oTipoLugar() { return _tipoLugar; }

        public override string ToString() { return Nombre; }
    }
}
