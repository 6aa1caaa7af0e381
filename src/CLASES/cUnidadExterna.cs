namespace CLASES
{
    /// <summary>
    /// Unidad de un tercero que el establecimiento alquila y factura a su propietario.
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
