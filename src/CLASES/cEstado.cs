/*
 * Describes a reservation state with a display colour, a cancelled flag and the states it may move
 * to. The transition list starts empty, and Siguientes() returns the live list, so transitions are
 * added in place.
 */
using System.Collections.Generic;
using System.Drawing;

namespace CLASES
{
    /// <summary>
    /// State of a reservation, with the states it can move to.
    /// </summary>
    public class cEstado
    {
        internal int _id;
        private cColor _color;
        internal List<cEstado> _siguientes = new List<cEstado>();

        public cEstado(string nombre, Color color, bool cancelada)
        {
            Nombre = nombre;
            _color = new cColor(color);
            Cancelada = cancelada;
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }
        /// <summary>
        /// Unwraps the cColor built in the constructor, so Color and oColor() carry the same
        /// colour.
        /// </summary>
        public Color Color { get { return _color.COLOR; } }
        public bool Cancelada { get; private set; }

        public cColor oColor() { return _color; }
        public List<cEstado> Siguientes() { return _siguientes; }

        public override string ToString() { return Nombre; }
    }
}
