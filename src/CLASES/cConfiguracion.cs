using System;

namespace CLASES
{
    /// <summary>
    /// Configuración global del sistema y usuario de la sesión. La carga ctrlConfiguracion.
    /// </summary>
    public static class cConfiguracion
    {
        #region Sesion
        /// <summary>
        /// Usuario logueado; null cuando no hay sesión.
        /// </summary>
        public static cUsuario UsuarioLogueado { get; set; }
        /// <summary>
        /// Momento de la última sincronización con los registros de otros puestos.
        /// </summary>
        public static DateTime UltimoRegistro { get; set; }
        #endregion

        #region Establecimiento
        public static cHotel Hotel { get; internal set; }
        public static cHotel Inmobiliaria { get; internal set; }
        /// <summary>
        /// Lo reemplaza el fichero de conección cuando trae datos del establecimiento.
        /// </summary>
        public static cEstablecimiento Establecimiento { get; set; } = new cEstablecimiento() { Hotel = true };
        #endregion

        #region Sistema
        public static int AlturaFilas { get; internal set; }
        public static string Version { get; internal set; }
        /// <summary>
        /// Ofrecer el correo de la leyenda después de un cambio de estado.
        /// </summary>
        public static bool EnviarEmail { get; internal set; }
        public static cEstado EstadoVencido { get; internal set; }
        public static cSubconcepto SubconceptoACuenta { get; internal set; }
        public static cSubconcepto SubconpetoSenia { get; internal set; }
        /// <summary>
        /// Forma de pago de los contra asientos; null = ninguna.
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
