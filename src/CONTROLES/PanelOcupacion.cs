using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;

namespace CONTROLES
{
    /// <summary>
    /// Bar of an occupation: the colour of the reservation's state (grey for blocking occupations)
    /// and the client's name or the description of the blocking occupation.
    /// </summary>
    public class PanelOcupacion : Panel
    {
        private Label _lbl;
        private ToolTip _tooltip;
        /// <summary>
        /// Its row is in the grid, it falls in the days shown and it passes the closed filter; set
        /// by ctrlPanelContenedorOcupaciones.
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
        /// Current colour, text and tooltip; cancelled reservations show only with verCanceladas.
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
        /// Black or white, whichever reads better on the background.
        /// </summary>
        internal static Color ColorTexto(Color fondo)
        {
            return fondo.R * 299 + fondo.G * 587 + fondo.B * 114 > 128000 ? Color.Black : Color.White;
        }
    }
}
