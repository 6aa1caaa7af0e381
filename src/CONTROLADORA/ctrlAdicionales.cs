using System.Collections;
using System.Collections.Generic;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Catálogo de items adicionales: los lugares cuyo tipo no es de unidades.
    /// </summary>
    public class ctrlAdicionales
    {
        public ctrlAdicionales()
        {
        }

        /// <summary>
        /// Lista de cLugar.
        /// </summary>
        public IList DevolverLista()
        {
            return ctrlLugares.Lista("WHERE NOT t.unidad AND NOT t.unidadExterna");
        }

        /// <summary>
        /// Los items de un tipo de adicional.
        /// </summary>
        public List<cLugar> DevolverLista(cTipoLugar tipo)
        {
            return ctrlLugares.Lista("WHERE t.id = @p0", tipo.ID());
        }
    }
}
