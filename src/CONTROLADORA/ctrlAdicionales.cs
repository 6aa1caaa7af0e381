using System.Collections;
using System.Collections.Generic;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Catalog of additional items: the places whose type is not a unit type.
    /// </summary>
    public class ctrlAdicionales
    {
        public ctrlAdicionales()
        {
        }

        /// <summary>
        /// List of cLugar.
        /// </summary>
        public IList DevolverLista()
        {
            return ctrlLugares.Lista("WHERE NOT t.unidad AND NOT t.unidadExterna");
        }

        /// <summary>
        /// The items of one additional type.
        /// </summary>
        public List<cLugar> DevolverLista(cTipoLugar tipo)
        {
            return ctrlLugares.Lista("WHERE t.id = @p0", tipo.ID());
        }
    }
}
