namespace CLASES
{
    /// <summary>
    /// Record of a change a workstation saved, for the others to apply. Ids at 0
    /// mean "none"; the combination of ids and flags tells what changed (MetodoDeActualizacion).
    /// </summary>
    public class cRegistro
    {
        public cRegistro(int ocupacion, int reserva, int operacion, int venta, int lugar, bool agregar, bool modificar, bool eliminar)
        {
            Ocupacion = ocupacion;
            Reserva = reserva;
            Operacion = operacion;
            Venta = venta;
            Lugar = lugar;
            Agregar = agregar;
            Modificar = modificar;
            Eliminar = eliminar;
        }

        public int ID { get; internal set; }
        public int Ocupacion { get; private set; }
        public int Reserva { get; private set; }
        public int Operacion { get; private set; }
        public int Venta { get; private set; }
        public int Lugar { get; private set; }
        public bool Agregar { get; private set; }
        public bool Modificar { get; private set; }
        public bool Eliminar { get; private set; }
    }
}
