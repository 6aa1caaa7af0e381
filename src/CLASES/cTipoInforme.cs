namespace CLASES
{
    /// <summary>
    /// Tipo de planilla de los items de Impresiones (Tag del menú).
    /// </summary>
    public enum cTipoInforme
    {
        Retiro = 1,
        Mucama = 2,
        Cambios = 3
    }
}
