using System.Drawing;

namespace CLASES
{
    /// <summary>
    /// Colour of a state, condition, interface or establishment.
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
