using System;

namespace CONTROLES
{
    /// <summary>
    /// State of the occupation grid: the days it shows, the places and which reservations are seen.
    /// Shared by ctrlPanelesDias and ctrlPanelContenedorOcupaciones.
    /// </summary>
    public class cEstadoGrillaOcupaciones
    {
        #region Atributos
        /// <summary>
        /// Days shown before the middle date.
        /// </summary>
        private const int DiasAntes = 7;
        private DateTime _fechaMedia;
        #endregion

        public cEstadoGrillaOcupaciones(DateTime fechaMedia)
        {
            _fechaMedia = fechaMedia.Date;
            CantDias = 30;
            Lugares = "Unidades";
        }

        #region Fechas
        public DateTime Desde { get { return _fechaMedia.AddDays(-DiasAntes); } }
        /// <summary>
        /// End of the window, excluded.
        /// </summary>
        public DateTime Hasta { get { return Desde.AddDays(CantDias); } }
        public DateTime Fechamedia { set { _fechaMedia = value.Date; } }
        public int CantDias { internal get; set; }
        /// <summary>
        /// Width of a day in pixels; ctrlPanelesDias works it out when drawing the header.
        /// </summary>
        internal int AnchoDia { get; set; }

        /// <summary>
        /// Moves one page forward; the last days of the previous page stay at the start.
        /// </summary>
        public void Siguientes() { _fechaMedia = _fechaMedia.AddDays(CantDias - DiasAntes); }
        public void Anteriores() { _fechaMedia = _fechaMedia.AddDays(DiasAntes - CantDias); }
        #endregion

        #region Filtros
        /// <summary>
        /// "Unidades", "Disponibles,desde,hasta", a setup, a place type or "G-" + setup.
        /// </summary>
        public string Lugares { internal get; set; }
        public bool VerCanceladas { get; set; }
        /// <summary>
        /// Also shows closed reservations (billing sheet).
        /// </summary>
        public bool VerCerradas { internal get; set; }
        #endregion
    }
}
