using System;

namespace CLASES
{
    /// <summary>
    /// Todo lo que ocupa un lugar entre dos fechas (Hasta es el día de salida).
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
