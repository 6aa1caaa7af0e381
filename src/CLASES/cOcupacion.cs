using System;

namespace CLASES
{
    /// <summary>
    /// Anything that occupies a place between two dates (Hasta is the departure day).
    /// </summary>
    public class cOcupacion
    {
        internal int _id;

        public cOcupacion(cLugar lugar, DateTime desde, DateTime hasta)
        {
            Lugar = lugar;
            Desde = desde;
            Hasta = hasta;
        }

        public int ID() { return _id; }
        public cLugar Lugar { get; internal set; }
        public DateTime Desde { get; internal set; }
        public DateTime Hasta { get; internal set; }
    }
}
