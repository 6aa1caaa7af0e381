/*
 * Bundles a named colour theme. Five colours are passed in: background, grid and three button
 * states. Each one is wrapped in its own cColor at construction and returned through one getter
 * method apiece.
 */
using System.Drawing;

namespace CLASES
{
    /// <summary>
    /// Colour theme of a user.
    /// </summary>
    public class cInterfaz
    {
        /// <summary>
        /// Internal so code in this assembly can assign it; it stays 0 until then.
        /// </summary>
        internal int _id;
        private cColor _fondo, _grilla, _btnDown, _btnHover, _btnNormal;

        public cInterfaz(string nombre, Color fondo, Color grilla, Color btnDown, Color btnHover, Color btnNormal)
        {
            Nombre = nombre;
            _fondo = new cColor(fondo);
            _grilla = new cColor(grilla);
            _btnDown = new cColor(btnDown);
            _btnHover = new cColor(btnHover);
            _btnNormal = new cColor(btnNormal);
        }

        public int ID() { return _id; }
        public string Nombre { get; private set; }
        public cColor Fondo() { return _fondo; }
        public cColor Grilla() { return _grilla; }
        public cColor BtnDown() { return _btnDown; }
        public cColor BtnHover() { return _btnHover; }
        public cColor BtnNormal() { return _btnNormal; }

        /// <summary>
        /// The theme name is the display text, so lists and combo boxes show Nombre.
        /// </summary>
        public override string ToString() { return Nombre; }
    }
}
