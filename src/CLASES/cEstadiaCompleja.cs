using System;

namespace CLASES
{
    /// <summary>
    /// Stay in a unit, with its guests and cot.
    /// </summary>
    public class cEstadiaCompleja : cEstadia
    {
        private bool _cuna;

        public cEstadiaCompleja(cReserva reserva, cLugar lugar, DateTime desde, DateTime hasta, decimal importe, int pax, bool cuna)
            : base(reserva, lugar, desde, hasta, importe)
        {
            Pax = pax;
            _cuna = cuna;
        }

        public int Pax { get; private set; }

        public bool Cuna() { return _cuna; }
    }
}
