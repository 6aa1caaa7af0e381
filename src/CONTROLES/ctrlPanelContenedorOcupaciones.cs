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
    /// Arma la grilla de ocupaciones en el panel contenedor: una fila (PanelLugar) por lugar y una
    /// barra (PanelOcupacion) por ocupación cargada, ubicada en la fila de su lugar según los días
    /// que se ven.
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
        /// Fondo de todas las filas y el Desde con que se dibujó.
        /// </summary>
        private Bitmap _fondo;
        private DateTime _fondoDesde;
        /// <summary>
        /// Filas por id de lugar; sólo se ven las del filtro actual.
        /// </summary>
        private Dictionary<int, PanelLugar> _filas = new Dictionary<int, PanelLugar>();
        /// <summary>
        /// Barras por id de ocupación.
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
        /// La grilla de la ventana principal; null antes de crearla.
        /// </summary>
        public static ctrlPanelContenedorOcupaciones Activa() { return _activa; }

        #region Lugares
        /// <summary>
        /// Muestra, en orden, las filas de los lugares que pide estado.Lugares.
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
        /// Lugar agregado en otro puesto: ya está en las listas de las controladoras, así que
        /// aparece en su lugar si el filtro actual lo incluye.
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
        /// La fila del lugar; se crea oculta la primera vez y, después, toma el nombre y la condición
        /// que el lugar tenga ahora.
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
        /// Dibuja los días (fines de semana y hoy sombreados) detrás de las filas, después de la
        /// columna de nombres.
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
        /// Barras de las ocupaciones que acaba de cargar ctrlOcupaciones.CargarDesde.
        /// </summary>
        public void PintarNuevasOcupaciones(List<cOcupacion> ocupaciones)
        {
            List<PanelLugar> filas = Suspender();
            foreach (cOcupacion oc in ocupaciones)
                if (!_barras.ContainsKey(oc.ID())) Ubicar(Nueva(oc));
            Reanudar(filas);
        }

        /// <summary>
        /// Sincroniza las barras con las ocupaciones en memoria (agrega las nuevas, quita las que
        /// ya no están) y las ubica para los días, filtros y vistas actuales.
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
        /// La ocupación ya tiene su lugar nuevo: la barra pasa a esa fila.
        /// </summary>
        public void CambiarLugar(cOcupacion ocupacion, cLugar lugarAnterior)
        {
            Ubicar(ocupacion);
        }

        /// <summary>
        /// La estadía cambió de lugar o de fechas.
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
        /// Todas las barras de la reserva (estado, cliente, cancelada).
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
        /// Abrir o cerrar una reserva la muestra u oculta según VerCerradas.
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
        /// Pone la barra en la fila de su lugar, de la mitad del día de entrada a la mitad del de
        /// salida, recortada a los días que se ven.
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
        /// Mitad del día en la fila, entre el principio y el fin de los días que se ven.
        /// </summary>
        private int X(DateTime fecha)
        {
            int x = _anchoColumna + (fecha.Date - _estado.Desde).Days * _estado.AnchoDia + _estado.AnchoDia / 2;
            return Math.Max(_anchoColumna, Math.Min(x, _anchoColumna + _estado.CantDias * _estado.AnchoDia));
        }

        /// <summary>
        /// Suspende el diseño del contenedor y de las filas durante los cambios masivos; devuelve
        /// las filas suspendidas (las que se creen mientras tanto no lo están).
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
