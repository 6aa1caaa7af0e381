namespace CLASES
{
    /// <summary>
    /// Third-party unit that the establishment rents out and bills for its owner.
    /// </summary>
    public class cUnidadExterna : cUnidad
    {
        private cPropietario _propietario;

        public cUnidadExterna(string nombre, cTipoLugar tipoLugar, cCondicion condicion, string descripcion, cPropietario propietario)
            : base(nombre, tipoLugar, condicion)
        {
            Descripcion = descripcion;
            _propietario = propietario;
        }

        public string Descripcion { get; private set; }
        public cPropietario oPropietario() { return _propietario; }

        public override string ToString() { return Nombre + " - " + Descripcion; }
    }
}
