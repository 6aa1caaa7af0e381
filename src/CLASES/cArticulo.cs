/*
 * Holds a bar item's description and price, both fixed at construction; the description is also
 * its display text.
 */
namespace CLASES
{
    /// <summary>
    /// Bar item.
    /// </summary>
    public class cArticulo
    {
        /// <summary>
        /// Internal so code in this assembly can assign it; the constructor leaves it at 0, which
        /// ID() returns until then.
        /// </summary>
        internal int _id;

        public cArticulo(string descripcion, decimal precio)
        {
            Descripcion = descripcion;
            Precio = precio;
        }

        public int ID() { return _id; }
        public string Descripcion { get; private set; }
        public decimal Precio { get; private set; }

        public override string ToString() { return Descripcion; }
    }
}
