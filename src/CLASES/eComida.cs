using System.ComponentModel;

namespace CLASES
{
    /// <summary>
    /// Régimen de comidas de una reserva; los valores son consecutivos.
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
