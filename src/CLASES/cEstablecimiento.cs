namespace CLASES
{
    /// <summary>
    /// Datos del establecimiento leídos del fichero de conección (JSON), no de la base de datos.
    /// </summary>
    public class cEstablecimiento
    {
        /// <summary>
        /// true = hotel, false = balneario.
        /// </summary>
        public bool Hotel { get; set; }
        /// <summary>
        /// Color de fondo de la grilla del balneario.
        /// </summary>
        public cColor Color { get; set; }
    }
}
