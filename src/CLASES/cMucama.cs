/*
 * Pairs a maid's name with the units she cleans. The list given to the constructor is stored by
 * reference, so later changes the caller makes show through Unidades().
 */
using System.Collections.Generic;

namespace CLASES
{
    /// <summary>
    /// Maid and the units she cleans.
    /// </summary>
    public class cMucama
    {
        internal int _id;
        internal List<cUnidad> _unidades;

        public cMucama(string nombre, List<cUnidad> unidades)
        {
            Nombre = nombre;
            _unidades = unidades;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }

        public List<cUnidad> Unidades() { return _unidades; }
    }
}
