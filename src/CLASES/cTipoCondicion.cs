/*
 * A named condition type with a color; the System.Drawing color given to the constructor is
 * wrapped once in a cColor, returned by oColor().
 */
using System.Drawing;

namespace CLASES
{
    public class cTipoCondicion
    {
        internal int _id;
        private cColor _color;

        public cTipoCondicion(string nombre, Color color)
        {
            Nombre = nombre;
            _color = new cColor(color);
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }
        public cColor oColor() { return _color; }

        public override string ToString() { return Nombre; }
    }
}
