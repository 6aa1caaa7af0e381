using System.Drawing;

namespace CLASES
{
    /// <summary>
    /// Color de un estado, condición, interfaz o establecimiento.
    /// </summary>
    public class cColor
    {
        private Color _color;

        public cColor(Color color)
        {
            _color = color;
        }

        public Color COLOR { get { return _color; } }
    }
}
