/*
 * Lists third-party units by asking ctrlLugares.Lista for a filtered set of places and casting
 * each result to cUnidadExterna. Cast throws InvalidCastException if any returned place is not of
 * that type.
 */
using System.Collections.Generic;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Third-party units, taken from the place map of ctrlLugares.
    /// </summary>
    public class ctrlUnidadesExternas
    {
        public ctrlUnidadesExternas()
        {
        }

        public List<cUnidadExterna> DevolverLista()
        {
            return ctrlLugares.Lista("WHERE t.unidadExterna").Cast<cUnidadExterna>().ToList();
        }

        public List<cUnidadExterna> DevolverLista(cTipoLugar tipo)
        {
            return ctrlLugares.Lista("WHERE t.id = @p0", tipo.ID()).Cast<cUnidadExterna>().ToList();
        }
    }
}
