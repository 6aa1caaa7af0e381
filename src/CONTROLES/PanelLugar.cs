using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;

namespace CONTROLES
{
    /// <summary>
    /// Row of a place in the grid: the label with the name and, behind it, the days. The bars of
    /// its occupations are children of the row.
    /// </summary>
    public class PanelLugar : Panel
    {
        private Label _lbl;

        internal PanelLugar(cLugar lugar, Font fuente, ContextMenuStrip menuUnidad, EventHandler click, ToolTip tooltip)
        {
            oLugar = lugar;
            DoubleBuffered = true;
            Height = cConfiguracion.AlturaFilas;
            BackgroundImageLayout = ImageLayout.None;
            Click += click;
            _lbl = new Label();
            _lbl.Dock = DockStyle.Left;
            _lbl.BorderStyle = BorderStyle.FixedSingle;
            _lbl.TextAlign = ContentAlignment.MiddleCenter;
            _lbl.AutoEllipsis = true;
            _lbl.Font = fuente;
            // Only units carry the unit menu (condition and setup changes).
            _lbl.ContextMenuStrip = lugar is cUnidad ? menuUnidad : null;
            _lbl.Click += click;
            Controls.Add(_lbl);
            ActualizarCondicion(tooltip);
        }

        public cLugar oLugar { get; private set; }

        /// <summary>
        /// Place name and colour of the unit's condition; the tooltip tells condition and setup.
        /// </summary>
        public void ActualizarCondicion(ToolTip tooltip)
        {
            _lbl.Text = oLugar.Nombre;
            cUnidad unidad = oLugar as cUnidad;
            if (unidad != null && unidad.Condicion != null)
            {
                _lbl.BackColor = unidad.Condicion.TipoCondicion.oColor().COLOR;
                tooltip.SetToolTip(_lbl, "Condición: " + unidad.Condicion.TipoCondicion.Nombre + "\nArmado: " + unidad.Condicion.TipoReserva.Nombre);
            }
            else
            {
                _lbl.BackColor = Color.Gainsboro;
                tooltip.SetToolTip(_lbl, oLugar.oTipoLugar().Descripcion);
            }
            _lbl.ForeColor = PanelOcupacion.ColorTexto(_lbl.BackColor);
        }

        /// <summary>
        /// Width of the names column and background with the days (see PonerImgDeFondo).
        /// </summary>
        internal void Dimensionar(int anchoColumna, Image fondo)
        {
            _lbl.Width = anchoColumna;
            Width = fondo.Width;
            BackgroundImage = fondo;
        }
    }
}
