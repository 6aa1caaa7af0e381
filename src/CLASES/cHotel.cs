/*
 * Holds the establishment's name, address, phone, mail and web as read-only values. cMail
 * HTML-encodes each of them into mail signatures and reports. EnviarMailDeErrores uses Mail as the
 * sender when no user is given.
 */
namespace CLASES
{
    /// <summary>
    /// Establishment details the mails and the reports are signed with.
    /// </summary>
    public class cHotel
    {
        public cHotel(string nombre, string direccion, string telefono, string mail, string web)
        {
            Nombre = nombre;
            Direccion = direccion;
            Telefono = telefono;
            Mail = mail;
            Web = web;
        }

        public string Nombre { get; private set; }
        public string Direccion { get; private set; }
        public string Telefono { get; private set; }
        public string Mail { get; private set; }
        public string Web { get; private set; }
    }
}
