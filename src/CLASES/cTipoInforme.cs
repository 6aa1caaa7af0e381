namespace CLASES
{
    /// <summary>
    /// Kind of sheet of the Impresiones items (menu Tag).
    /// </summary>
    public enum cTipoInforme
    {
        Retiro = 1,
        Mucama = 2,
        Cambios = 3
    }
}
