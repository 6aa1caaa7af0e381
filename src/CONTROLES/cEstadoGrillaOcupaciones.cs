using System;

namespace CONTROLES
{
    /// <summary>
    /// Estado de la grilla de ocupaciones: días que muestra, lugares y qué reservas se ven. Lo
    /// comparten ctrlPanelesDias y ctrlPanelContenedorOcupaciones.
    /// </summary>
    public class cEstadoGrillaOcupaciones
    {
        #region Atributos
        /// <summary>
        /// Días que se ven antes de la fecha media.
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
        /// Fin de la ventana, excluido.
        /// </summary>
        public DateTime Hasta { get { return Desde.AddDays(CantDias); } }
        public DateTime Fechamedia { set { _fechaMedia = value.Date; } }
        public int CantDias { internal get; set; }
        /// <summary>
        /// Ancho en pixeles de un día; lo calcula ctrlPanelesDias al dibujar la cabecera.
        /// </summary>
        internal int AnchoDia { get; set; }

        /// <summary>
        /// Avanza una página; los últimos días de la anterior quedan al principio.
        /// </summary>
        public void Siguientes() { _fechaMedia = _fechaMedia.AddDays(CantDias - DiasAntes); }
        public void Anteriores() { _fechaMedia = _fechaMedia.AddDays(DiasAntes - CantDias); }
        #endregion

        #region Filtros
        /// <summary>
        /// "Unidades", "Disponibles,desde,hasta", un armado, un tipo de lugar o "G-" + armado.
        /// </summary>
        public string Lugares { internal get; set; }
        public bool VerCanceladas { get; set; }
        /// <summary>
        /// Muestra también las reservas cerradas (planilla de facturación).
        /// </summary>
        public bool VerCerradas { internal get; set; }
        #endregion
    }
}
