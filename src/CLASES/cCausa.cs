using System;

namespace CLASES
{
    /// <summary>
    /// Ocupación que no es una estadía: el lugar queda bloqueado (reparación…).
    /// </summary>
    public class cCausa : cOcupacion
    {
        public cCausa(cLugar lugar, DateTime desde, DateTime hasta, string descripcion)
            : base(lugar, desde, hasta)
        {
            Descripcion = descripcion;
        }

        public string Descripcion { get; private set; }
    }
}
