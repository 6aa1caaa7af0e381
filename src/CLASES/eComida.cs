using System.ComponentModel;

namespace CLASES
{
    /// <summary>
    /// Meal plan of a reservation; the values are consecutive.
    /// </summary>
    public enum eComida
    {
        [Description("Sin media pensión")]
        SinMedia = 0,
        [Description("Media pensión con almuerzo")]
        ConAlmuerzo = 1,
        [Description("Media pensión con cena")]
        ConCena = 2,
        [Description("Pensión completa")]
        ConTodasLasComidas = 3
    }
}
