namespace CLASES
{
    /// <summary>
    /// Establishment data read from the connection file (JSON), not from the database.
    /// </summary>
    public class cEstablecimiento
    {
        /// <summary>
        /// true = hotel, false = beach club.
        /// </summary>
        public bool Hotel { get; set; }
        /// <summary>
        /// Background colour of the beach club grid.
        /// </summary>
        public cColor Color { get; set; }
    }
}
