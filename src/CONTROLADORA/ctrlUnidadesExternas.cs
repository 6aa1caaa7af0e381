using System.Collections.Generic;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Unidades de terceros, tomadas del mapa de lugares de ctrlLugares.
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
    }
}
