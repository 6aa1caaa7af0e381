using System;

namespace CLASES
{
    /// <summary>
    /// Stay of a reservation in a place: a unit (cEstadiaCompleja) or an additional item.
    /// </summary>
    public class cEstadia : cOcupacion
    {
        internal cReserva _reserva;

        public cEstadia(cReserva reserva, cLugar lugar, DateTime desde, DateTime hasta, decimal importe)
            : base(lugar, desde, hasta)
        {
            _reserva = reserva;
            Importe = importe;
        }

        public decimal Importe { get; set; }

        public cReserva Reserva() { return _reserva; }
    }
}
