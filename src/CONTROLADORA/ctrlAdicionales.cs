using System.Collections;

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
    }
}
