using System;

namespace CLASES
{
    /// <summary>
    /// Sale of an item to a stay; it counts in the reservation's sales total.
    /// </summary>
    public class cVenta
    {
        internal int _id;
        internal int _nroOcupacion;

        public cVenta(int nroOcupacion, cArticulo articulo, int cantidad, decimal importe, DateTime fecha)
        {
            _nroOcupacion = nroOcupacion;
            Articulo = articulo;
            Cantidad = cantidad;
            Importe = importe;
            Fecha = fecha;
        }

        public int ID() { return _id; }
        public int NroOcupacion() { return _nroOcupacion; }
        public cArticulo Articulo { get; private set; }
        public int Cantidad { get; private set; }
        public decimal Importe { get; private set; }
        public DateTime Fecha { get; private set; }
    }
}
