/*
 * Groups subconcepts under an accounting concept. The list starts empty, and Subconceptos()
 * returns the same list object, so whatever a caller adds to it becomes part of the concept
 * itself.
 */
using System.Collections.Generic;

namespace CLASES
{
    /// <summary>
    /// Accounting concept, parent of its subconcepts.
    /// </summary>
    public class cConcepto
    {
        internal int _id;
        internal List<cSubconcepto> _subconceptos = new List<cSubconcepto>();

        public cConcepto(string descripcion)
        {
            Descripcion = descripcion;
        }

        public int ID() { return _id; }
        public string Descripcion { get; private set; }
        public List<cSubconcepto> Subconceptos() { return _subconceptos; }

        public override string ToString() { return Descripcion; }
    }
}
