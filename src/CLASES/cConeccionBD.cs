namespace CLASES
{
    /// <summary>
    /// Connection mode stored as JSON in the connection file.
    /// </summary>
    public class cConeccionBD
    {
        public string Modo { get; set; }
        /// <summary>
        /// Database server.
        /// </summary>
        public string Descripcion { get; set; }
        /// <summary>
        /// Database user.
        /// </summary>
        public string Usuario { get; set; }
        public string BaseDeDatos { get; set; }

        public override string ToString()
        {
            return Modo + " - " + Descripcion;
        }
    }
}
