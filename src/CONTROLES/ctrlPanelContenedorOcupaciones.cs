using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace CONTROLES
{
    /// <summary>
    /// Builds the occupation grid in the container panel: one row (PanelLugar) per place and one
    /// bar (PanelOcupacion) per loaded occupation, placed in the row of its place by the days
    /// shown.
    /// </summary>
    public class ctrlPanelContenedorOcupaciones
    {
        #region Atributos
        private static ctrlPanelContenedorOcupaciones _activa;
        private Panel _contenedor;
        private EventHandler _dobleClickOcupacion, _clickPanel;
        private ContextMenuStrip _menuOcupacion, _menuUnidad;
        private cEstadoGrillaOcupaciones _estado;
        private ToolTip _tooltip;
        private Font _fuenteLugar, _fuenteOcupacion;
        private int _anchoColumna;
        /// <summary>
        /// Background of all the rows and the Desde it was drawn for.
        /// </summary>
        private Bitmap _fondo;
        private DateTime _fondoDesde;
        /// <summary>
        /// Rows by place id; only those of the current filter are shown.
        /// </summary>
        private Dictionary<int, PanelLugar> _filas = new Dictionary<int, PanelLugar>();
        /// <summary>
        /// Bars by occupation id.
        /// </summary>
        private Dictionary<int, PanelOcupacion> _barras = new Dictionary<int, PanelOcupacion>();
        #endregion

        public ctrlPanelContenedorOcupaciones(Panel contenedor, EventHandler dobleClickOcupacion, EventHandler clickPanel, ContextMenuStrip menuOcupacion, cEstadoGrillaOcupaciones estado, ToolTip tooltip, ContextMenuStrip menuUnidad)
        {
            _contenedor = contenedor;
            _dobleClickOcupacion = dobleClickOcupacion;
            _clickPanel = clickPanel;
            _menuOcupacion = menuOcupacion;
            _estado = estado;
            _tooltip = tooltip;
            _menuUnidad = menuUnidad;
            _fuenteLugar = new Font("Segoe UI Light", (float)(cConfiguracion.AlturaFilas / 2 + 0.25));
            _fuenteOcupacion = new Font("Segoe UI", (cConfiguracion.AlturaFilas - 4) / 2f);
            _activa = this;
        }

        /// <summary>
        /// The main window's grid; null before it is created.
        /// </summary>
        public static ctrlPanelContenedorOcupaciones Activa() { return _activa; }

        #region Lugares
        /// <summary>
        /// Shows, in order, the rows of the places that estado.Lugares asks for.
        /// </summary>
        public void DibujarUnidades()
        {
            List<cLugar> lugares = LugaresDelFiltro();
            _contenedor.SuspendLayout();
            // Rows are placed from the top, so the scroll goes back there first.
            _contenedor.AutoScrollPosition = Point.Empty;
            // Hidden rows go to the origin so they never stretch the scroll area.
            foreach (PanelLugar fila in _filas.Values)
            {
                fila.Visible = false;
                fila.Location = Point.Empty;
            }
            for (int i = 0; i < lugares.Count; i++)
            {
                PanelLugar fila = Fila(lugares[i]);
                fila.Location = new Point(0, i * cConfiguracion.AlturaFilas);
                fila.Visible = true;
            }
            _contenedor.ResumeLayout();
        }

        /// <summary>
        /// Place added at another workstation: it is already in the controllers' lists, so it
        /// shows up in its position if the current filter includes it.
        /// </summary>
        public void DibujarNuevaUnidad(cLugar lugar)
        {
            DibujarUnidades();
        }

        private List<cLugar> LugaresDelFiltro()
        {
            string filtro = _estado.Lugares;
            List<cUnidad> unidades = new ctrlUnidades().DevolverLista();
            if (filtro == "Unidades")
                return unidades.OrderBy(u => u.Nombre).ToList<cLugar>();
            if (filtro.StartsWith("Disponibles,"))
            {
                string[] fechas = filtro.Split(',');
                return new ctrlLugares().Disponibles(DateTime.Parse(fechas[1]), DateTime.Parse(fechas[2]), null).OfType<cUnidad>().OrderBy(u => u.Nombre).ToList<cLugar>();
            }
            if (filtro.StartsWith("G-"))
            {
                // Every unit, grouped by setup with the chosen one first.
                string armado = filtro.Substring(2);
                return unidades.OrderBy(u => Armado(u) == armado ? 0 : 1).ThenBy(u => Armado(u)).ThenBy(u => u.Nombre).ToList<cLugar>();
            }
            // A place type (units or extras of that type) or a setup name.
            return unidades.Cast<cLugar>().Concat(new ctrlAdicionales().DevolverLista().Cast<cLugar>())
                .Where(l => l.oTipoLugar().Descripcion == filtro || Armado(l) == filtro).OrderBy(l => l.Nombre).ToList();
        }

        private static string Armado(cLugar lugar)
        {
            cUnidad unidad = lugar as cUnidad;
            return unidad != null && unidad.Condicion != null ? unidad.Condicion.TipoReserva.Nombre : "";
        }

        /// <summary>
        /// The place's row; it is created hidden the first time and, after that, it takes the name
        /// and condition the place has now.
        /// </summary>
        private PanelLugar Fila(cLugar lugar)
        {
            PanelLugar fila;
            if (!_filas.TryGetValue(lugar.ID(), out fila))
            {
                fila = new PanelLugar(lugar, _fuenteLugar, _menuUnidad, _clickPanel, _tooltip);
                fila.Visible = false;
                if (_fondo != null) fila.Dimensionar(_anchoColumna, _fondo);
                _filas.Add(lugar.ID(), fila);
                _contenedor.Controls.Add(fila);
            }
            else
                fila.ActualizarCondicion(_tooltip);
            return fila;
        }
        #endregion

        #region Fondo
        /// <summary>
        /// Draws the days (weekends and today shaded) behind the rows, to the right of the
        /// names column.
        /// </summary>
        public void PonerImgDeFondo(int anchoColumnaUnidades)
        {
            _anchoColumna = anchoColumnaUnidades;
            DibujarFondo();
        }

        private void DibujarFondo()
        {
            int alto = cConfiguracion.AlturaFilas, ancho = _estado.AnchoDia;
            Bitmap fondo = new Bitmap(_anchoColumna + _estado.CantDias * ancho + 1, alto);
            using (Graphics g = Graphics.FromImage(fondo))
            {
                g.Clear(_contenedor.BackColor);
                for (int i = 0; i < _estado.CantDias; i++)
                {
                    int x = _anchoColumna + i * ancho;
                    using (SolidBrush pincel = new SolidBrush(ctrlPanelesDias.ColorDia(_estado.Desde.AddDays(i), _contenedor.BackColor)))
                        g.FillRectangle(pincel, x, 0, ancho, alto);
                    g.DrawLine(Pens.LightGray, x, 0, x, alto);
                }
                g.DrawLine(Pens.LightGray, fondo.Width - 1, 0, fondo.Width - 1, alto);
                g.DrawLine(Pens.Silver, 0, alto - 1, fondo.Width, alto - 1);
            }
            foreach (PanelLugar fila in _filas.Values) fila.Dimensionar(_anchoColumna, fondo);
            if (_fondo != null) _fondo.Dispose();
            _fondo = fondo;
            _fondoDesde = _estado.Desde;
        }
        #endregion

        #region Ocupaciones
        /// <summary>
        /// Bars for the occupations that ctrlOcupaciones.CargarDesde has just loaded.
        /// </summary>
        public void PintarNuevasOcupaciones(List<cOcupacion> ocupaciones)
        {
            List<PanelLugar> filas = Suspender();
            foreach (cOcupacion oc in ocupaciones)
                if (!_barras.ContainsKey(oc.ID())) Ubicar(Nueva(oc));
            Reanudar(filas);
        }

        /// <summary>
        /// Syncs the bars with the occupations in memory (adds new ones, removes those no longer
        /// there) and places them for the current days, filters and views.
        /// </summary>
        public void CambiarOcupaciones()
        {
            List<PanelLugar> filas = Suspender();
            HashSet<int> enMemoria = new HashSet<int>();
            foreach (cOcupacion oc in ctrlOcupaciones.EnMemoria())
            {
                enMemoria.Add(oc.ID());
                PanelOcupacion barra;
                if (_barras.TryGetValue(oc.ID(), out barra)) barra.Ocupacion = oc;
                else Nueva(oc);
            }
            foreach (int id in _barras.Keys.Where(id => !enMemoria.Contains(id)).ToList()) Quitar(id);
            // Paging moves Desde without calling PonerImgDeFondo: the weekends move with it.
            if (_fondo != null && (_fondoDesde != _estado.Desde || _fondo.Width != _anchoColumna + _estado.CantDias * _estado.AnchoDia + 1))
                DibujarFondo();
            foreach (PanelOcupacion barra in _barras.Values) Ubicar(barra);
            Reanudar(filas);
        }

        /// <summary>
        /// The occupation already has its new place: the bar moves to that row.
        /// </summary>
        public void CambiarLugar(cOcupacion ocupacion, cLugar lugarAnterior)
        {
            Ubicar(ocupacion);
        }

        /// <summary>
        /// The stay changed place or dates.
        /// </summary>
        public void ModificarOcupacion(cEstadia estadia, cLugar lugarAnterior)
        {
            Ubicar(estadia);
        }

        public void RepintarOcupacion(cOcupacion ocupacion)
        {
            Ubicar(ocupacion);
        }

        /// <summary>
        /// All the bars of the reservation (state, client, cancelled).
        /// </summary>
        public void RepintarOcupaciones(cReserva reserva)
        {
            foreach (PanelOcupacion barra in BarrasDe(reserva)) Ubicar(barra);
        }

        public void EliminarOcupacion(cOcupacion ocupacion)
        {
            if (_barras.ContainsKey(ocupacion.ID())) Quitar(ocupacion.ID());
        }

        /// <summary>
        /// Opening or closing a reservation shows or hides it according to VerCerradas.
        /// </summary>
        public void AbrirReserva(cReserva reserva)
        {
            RepintarOcupaciones(reserva);
        }

        public void CerrarReserva(cReserva reserva)
        {
            RepintarOcupaciones(reserva);
        }

        public void ActualizarToolTip(cReserva reserva)
        {
            foreach (PanelOcupacion barra in BarrasDe(reserva)) barra.ActualizarToolTip();
        }

        public void ActualizarToolTip(cEstadia estadia)
        {
            PanelOcupacion barra;
            if (_barras.TryGetValue(estadia.ID(), out barra)) barra.ActualizarToolTip();
        }

        private PanelOcupacion Nueva(cOcupacion ocupacion)
        {
            PanelOcupacion barra = new PanelOcupacion(ocupacion, _fuenteOcupacion, _dobleClickOcupacion, _clickPanel, _menuOcupacion, _tooltip);
            _barras.Add(ocupacion.ID(), barra);
            return barra;
        }

        private void Quitar(int id)
        {
            _barras[id].Dispose();
            _barras.Remove(id);
        }

        /// <summary>
        /// Callers may hold another instance of the reservation: it is matched by ID().
        /// </summary>
        private List<PanelOcupacion> BarrasDe(cReserva reserva)
        {
            return _barras.Values.Where(b => b.Ocupacion is cEstadia && ((cEstadia)b.Ocupacion).Reserva().ID() == reserva.ID()).ToList();
        }

        private void Ubicar(cOcupacion ocupacion)
        {
            PanelOcupacion barra;
            if (_barras.TryGetValue(ocupacion.ID(), out barra))
            {
                barra.Ocupacion = ocupacion;
                Ubicar(barra);
            }
        }

        /// <summary>
        /// Puts the bar in its place's row, from the middle of the arrival day to the middle of the
        /// departure day, clipped to the days shown.
        /// </summary>
        private void Ubicar(PanelOcupacion barra)
        {
            cOcupacion oc = barra.Ocupacion;
            PanelLugar fila = Fila(oc.Lugar);
            if (barra.Parent != fila) fila.Controls.Add(barra);
            int desde = X(oc.Desde), hasta = X(oc.Hasta);
            cEstadia estadia = oc as cEstadia;
            barra._ubicada = hasta - desde > 1 && (_estado.VerCerradas || estadia == null || !estadia.Reserva().Cerrada());
            if (barra._ubicada) barra.Bounds = new Rectangle(desde, 2, hasta - desde - 1, cConfiguracion.AlturaFilas - 4);
            barra.Repintar(_estado.VerCanceladas);
        }

        /// <summary>
        /// Middle of the day in the row, kept between the start and the end of the days shown.
        /// </summary>
        private int X(DateTime fecha)
        {
            int x = _anchoColumna + (fecha.Date - _estado.Desde).Days * _estado.AnchoDia + _estado.AnchoDia / 2;
            return Math.Max(_anchoColumna, Math.Min(x, _anchoColumna + _estado.CantDias * _estado.AnchoDia));
        }

        /// <summary>
        /// Suspends the layout of the container and the rows during bulk changes; returns the
        /// suspended rows (rows created in the meantime are not suspended).
        /// </summary>
        private List<PanelLugar> Suspender()
        {
            List<PanelLugar> filas = _filas.Values.ToList();
            _contenedor.SuspendLayout();
            foreach (PanelLugar fila in filas) fila.SuspendLayout();
            return filas;
        }

        private void Reanudar(List<PanelLugar> filas)
        {
            foreach (PanelLugar fila in filas) fila.ResumeLayout();
            _contenedor.ResumeLayout();
        }
        #endregion
    }
}
