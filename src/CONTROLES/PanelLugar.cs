using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;

namespace CONTROLES
{
    /// <summary>
    /// Fila de un lugar en la grilla: la etiqueta con el nombre y, detrás, los días. Las barras de
    /// sus ocupaciones son hijas de la fila.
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
        /// Nombre del lugar y color de la condición de la unidad; el mensaje dice condición y armado.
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
        /// Ancho de la columna de nombres y fondo con los días (ver PonerImgDeFondo).
        /// </summary>
        internal void Dimensionar(int anchoColumna, Image fondo)
        {
            _lbl.Width = anchoColumna;
            Width = fondo.Width;
            BackgroundImage = fondo;
        }
    }
}
