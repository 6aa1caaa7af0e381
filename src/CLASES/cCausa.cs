using System;

namespace CLASES
{
    /// <summary>
    /// Occupation that is not a stay: the place stays blocked (repair…).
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
