using System;
using System.Drawing;
using System.Windows.Forms;

namespace CONTROLES
{
    public delegate void Actuaizar(ButtonImages boton);

    /// <summary>
    /// Flat button that swaps its back colour and background image by state: at rest, under the
    /// mouse, pressed and disabled. A null image keeps the one shown.
    /// </summary>
    public class ButtonImages : Button
    {
        #region Propiedades
        public ContentAlignment Alineacion { get { return TextAlign; } set { TextAlign = value; } }
        public Color BackcolorOnNothing { get; set; }
        public Color BackcolorOnEnter { get; set; }
        public Color BackcolorMouseDown { get; set; }
        public Color BackcolorEnableFalse { get; set; }
        public Image ImageOnNothing { get; set; }
        public Image ImageOnMouseEnter { get; set; }
        public Image ImageOnMouseDown { get; set; }
        public Image ImageEnableFalse { get; set; }
        #endregion

        #region Estados
        private void Mostrar(Color color, Image imagen)
        {
            BackColor = color;
            // Flat buttons paint these over BackColor while hovered or pressed.
            FlatAppearance.MouseOverBackColor = color;
            FlatAppearance.MouseDownBackColor = color;
            if (imagen != null) BackgroundImage = imagen;
        }

        private void MostrarReposo()
        {
            if (Enabled) Mostrar(BackcolorOnNothing, ImageOnNothing);
            else Mostrar(BackcolorEnableFalse, ImageEnableFalse);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // Designers may replace BackgroundImage after the state images were set.
            MostrarReposo();
            base.OnHandleCreated(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            MostrarReposo();
            base.OnEnabledChanged(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            Mostrar(BackcolorOnEnter, ImageOnMouseEnter);
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MostrarReposo();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Mostrar(BackcolorMouseDown, ImageOnMouseDown);
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Mostrar(BackcolorOnEnter, ImageOnMouseEnter);
            base.OnMouseUp(e);
        }
        #endregion
    }
}
