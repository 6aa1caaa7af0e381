using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;

namespace CONTROLES
{
    /// <summary>
    /// Barra de una ocupación: el color del estado de la reserva (gris las causas) y el nombre del
    /// cliente o la descripción de la causa.
    /// </summary>
    public class PanelOcupacion : Panel
    {
        private Label _lbl;
        private ToolTip _tooltip;
        /// <summary>
        /// Su fila está en la grilla, cae en los días que se ven y pasa el filtro de cerradas; lo
        /// decide ctrlPanelContenedorOcupaciones.
        /// </summary>
        internal bool _ubicada;

        internal PanelOcupacion(cOcupacion ocupacion, Font fuente, EventHandler dobleClick, EventHandler click, ContextMenuStrip menuOcupacion, ToolTip tooltip)
        {
            Ocupacion = ocupacion;
            _tooltip = tooltip;
            BorderStyle = BorderStyle.FixedSingle;
            // Only the panel has the menu: a right click on the label goes up to it, so the
            // menu's SourceControl is always this panel.
            ContextMenuStrip = menuOcupacion;
            Click += click;
            _lbl = new Label();
            _lbl.Dock = DockStyle.Fill;
            _lbl.TextAlign = ContentAlignment.MiddleLeft;
            _lbl.AutoEllipsis = true;
            _lbl.Font = fuente;
            _lbl.DoubleClick += dobleClick;
            _lbl.Click += click;
            Controls.Add(_lbl);
        }

        public cOcupacion Ocupacion { get; internal set; }

        /// <summary>
        /// Color, texto y mensaje actuales; las reservas canceladas sólo se ven con verCanceladas.
        /// </summary>
        public void Repintar(bool verCanceladas)
        {
            cEstadia estadia = Ocupacion as cEstadia;
            BackColor = estadia != null ? estadia.Reserva().Estado.Color : Color.DarkGray;
            ForeColor = ColorTexto(BackColor);
            _lbl.Text = estadia != null ? estadia.Reserva().Cliente.Nombre : ((cCausa)Ocupacion).Descripcion;
            ActualizarToolTip();
            Visible = _ubicada && (verCanceladas || estadia == null || !estadia.Reserva().Estado.Cancelada);
        }

        internal void ActualizarToolTip()
        {
            string fechas = Ocupacion.Desde.ToShortDateString() + " al " + Ocupacion.Hasta.ToShortDateString();
            string texto;
            if (Ocupacion is cEstadia)
            {
                cReserva reserva = ((cEstadia)Ocupacion).Reserva();
                texto = "Reserva Nro " + reserva.ID() + "\n" + reserva.Cliente.Nombre + "\n" + fechas + "\nEstado: " + reserva.Estado.Nombre;
                if (!string.IsNullOrEmpty(reserva.Observaciones)) texto += "\n" + reserva.Observaciones;
            }
            else
                texto = ((cCausa)Ocupacion).Descripcion + "\n" + fechas;
            if (_tooltip.GetToolTip(_lbl) != texto) _tooltip.SetToolTip(_lbl, texto);
        }

        /// <summary>
        /// Negro o blanco, lo que más se lea sobre el fondo.
        /// </summary>
        internal static Color ColorTexto(Color fondo)
        {
            return fondo.R * 299 + fondo.G * 587 + fondo.B * 114 > 128000 ? Color.Black : Color.White;
        }
    }
}
