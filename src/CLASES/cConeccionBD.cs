namespace CLASES
{
    /// <summary>
    /// Modo de conección guardado como JSON en el fichero de conección.
    /// </summary>
    public class cConeccionBD
    {
        public string Modo { get; set; }
        /// <summary>
        /// Servidor de la base de datos.
        /// </summary>
        public string Descripcion { get; set; }
        /// <summary>
        /// Usuario de la base de datos.
        /// </summary>
        public string Usuario { get; set; }
        public string BaseDeDatos { get; set; }

        public override string ToString()
        {
            return Modo + " - " + Descripcion;
        }
    }
}
