using System;

namespace CLASES
{
    /// <summary>
    /// Global system settings and the session user. Loaded by ctrlConfiguracion.
    /// </summary>
    public static class cConfiguracion
    {
        #region Sesion
        /// <summary>
        /// Logged-in user; null when there is no session.
        /// </summary>
        public static cUsuario UsuarioLogueado { get; set; }
        /// <summary>
        /// Time this workstation finished loading; older records of other workstations are ignored.
        /// </summary>
        public static DateTime UltimoRegistro { get; set; }
        #endregion

        #region Establecimiento
        public static cHotel Hotel { get; internal set; }
        public static cHotel Inmobiliaria { get; internal set; }
        /// <summary>
        /// Replaced by the connection file when it carries establishment data.
        /// </summary>
        public static cEstablecimiento Establecimiento { get; set; } = new cEstablecimiento() { Hotel = true };
        #endregion

        #region Sistema
        public static int AlturaFilas { get; internal set; }
        public static string Version { get; internal set; }
        /// <summary>
        /// Offer the legend's mail after a state change.
        /// </summary>
        public static bool EnviarEmail { get; internal set; }
        public static cEstado EstadoVencido { get; internal set; }
        public static cSubconcepto SubconceptoACuenta { get; internal set; }
        public static cSubconcepto SubconpetoSenia { get; internal set; }
        /// <summary>
        /// Payment method of the counter entries; null = none.
        /// </summary>
        public static cFormaDePago ContraAsiento { get; internal set; }
        public static TimeSpan HoraCheckIn { get; internal set; }
        public static TimeSpan HoraCheckOut { get; internal set; }
        #endregion

        #region Correo
        public static string ServidorSmtp { get; internal set; }
        public static int PuertoSmtp { get; internal set; }
        public static bool SslSmtp { get; internal set; }
        #endregion
    }
}
