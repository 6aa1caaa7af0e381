/*
 * Builds HTML mail bodies and sends them over SMTP with the server, port and SSL flag held in
 * cConfiguracion. FormularMailyEnviar turns a legend's text into HTML line by line, substitutes
 * the reservation and payment blocks and optionally appends the hotel signature. It then passes
 * the result to EnviarMail, which owns the message and client objects and reports failure as
 * false. EnviarMailDeErrores and FormularInforme serve support reports. The class keeps no state
 * of its own; everything comes from the arguments and cConfiguracion.
 */
using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace CLASES
{
    /// <summary>
    /// Builds and sends mails over SMTP with the server in cConfiguracion.
    /// </summary>
    public class cMail
    {
        #region Envio
        /// <summary>
        /// Returns false if it could not send; never throws.
        /// </summary>
        public bool EnviarMail(string cuentaOrigen, string clave, string destino, string asunto, string cuerpoHtml, cUsuario usuario)
        {
            // Any exception is caught, whether from a bad address, an SMTP failure or a missing
            // setting in cConfiguracion, so callers only ever see false.
            try
            {
                // Both objects are disposed when the block ends, whether Send succeeded or threw.
                using (MailMessage mensaje = new MailMessage())
                using (SmtpClient cliente = new SmtpClient(cConfiguracion.ServidorSmtp, cConfiguracion.PuertoSmtp))
                {
                    // The sender's display name is the user's name, or the hotel's name when no
                    // user is given.
                    mensaje.From = new MailAddress(cuentaOrigen, usuario != null ? usuario.Nombre : cConfiguracion.Hotel.Nombre);
                    mensaje.To.Add(destino);
                    mensaje.Subject = asunto;
                    mensaje.Body = cuerpoHtml;
                    mensaje.IsBodyHtml = true;
                    mensaje.BodyEncoding = Encoding.UTF8;
                    mensaje.SubjectEncoding = Encoding.UTF8;
                    cliente.EnableSsl = cConfiguracion.SslSmtp;
                    // A null or empty password sends without credentials, which is how
                    // FormularMailyEnviar calls this method.
                    if (!string.IsNullOrEmpty(clave))
                        cliente.Credentials = new NetworkCredential(cuentaOrigen, clave);
                    cliente.Send(mensaje);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fills in the legend from the reservation and sends it to the client from the user's mail.
        /// </summary>
        public bool FormularMailyEnviar(cReserva reserva, cLeyenda leyenda, cUsuario usuario, bool firmar)
        {
            string cuerpo = "";
            foreach (string linea in leyenda.Descripcion.Split('\n'))
            {
                // Each line is HTML-encoded first, so the markers must be matched in encoded form:
                // #<1> arrives as #&lt;1&gt;. The \r left by CRLF text is trimmed before encoding.
                string texto = WebUtility.HtmlEncode(linea.TrimEnd('\r'));
                // A #<1> line becomes an h3 heading and a #<2> line a yellow-highlighted line, and
                // only the first marker found is applied. Every other line ends with a break; for
                // example, "Hola #<1>" yields "<h3>Hola </h3>".
                if (texto.Contains("#&lt;1&gt;"))
                    texto = "<h3>" + texto.Replace("#&lt;1&gt;", "") + "</h3>";
                else if (texto.Contains("#&lt;2&gt;"))
                    texto = "<span style=\"background-color:yellow\">" + texto.Replace("#&lt;2&gt;", "") + "</span><br/>";
                else
                    texto += "<br/>";
                // Placeholders are replaced after encoding, so the inserted HTML blocks stay
                // unescaped. Both blocks are rebuilt for every line, even lines without a
                // placeholder.
                cuerpo += texto.Replace("#DatosReserva", FormularDatosReserva(reserva)).Replace("#DatosOperaciones", FormularDatosOperaciones(reserva));
            }
            // The signature goes after all the legend lines.
            if (firmar) cuerpo += FormularDatosHotel();
            // Sent from the user's mail, with no password, to the client's mail. The subject is
            // the legend title plus the reservation number, e.g. "Aviso - Reserva 12".
            return EnviarMail(usuario.Mail(), "", reserva.Cliente.Mail(), leyenda.Titulo + " - Reserva " + reserva.ID(), cuerpo, usuario);
        }

        /// <summary>
        /// Error report to support; never throws.
        /// </summary>
        public void EnviarMailDeErrores(string destino, string asunto, string cuerpo, string clave, cUsuario usuario)
        {
            // With no user, the hotel's mail is the sender.
            string origen = usuario != null ? usuario.Mail() : cConfiguracion.Hotel.Mail;
            // Without a sender account (no user, hotel mail left empty) it goes from the support address.
            if (origen == "") origen = destino;
            // The body is encoded because EnviarMail always sends HTML. The bool result is
            // discarded, so a failed send goes unnoticed here.
            EnviarMail(origen, clave, destino, asunto, WebUtility.HtmlEncode(cuerpo), usuario);
        }
        #endregion

        #region Formatos
        /// <summary>
        /// Support summary: the hotel name as heading, the version, the current time and the three
        /// counters given, followed by the hotel signature.
        /// </summary>
        public string FormularInforme(int ultimoIdReserva, int cantUnidades, int ultimaOperacion)
        {
            return "<h3>" + WebUtility.HtmlEncode(cConfiguracion.Hotel.Nombre) + "</h3>"
                + "Versión: " + cConfiguracion.Version + "<br/>"
                + "Fecha: " + DateTime.Now + "<br/>"
                + "Última reserva: " + ultimoIdReserva + "<br/>"
                + "Unidades: " + cantUnidades + "<br/>"
                + "Última operación: " + ultimaOperacion + "<br/>"
                + FormularDatosHotel();
        }

        /// <summary>
        /// Every field is HTML-encoded; cConfiguracion.Hotel must be set.
        /// </summary>
        public string FormularDatosHotel()
        {
            cHotel hotel = cConfiguracion.Hotel;
            return "<p><b>" + WebUtility.HtmlEncode(hotel.Nombre) + "</b><br/>"
                + WebUtility.HtmlEncode(hotel.Direccion) + "<br/>"
                + "Tel: " + WebUtility.HtmlEncode(hotel.Telefono) + "<br/>"
                + WebUtility.HtmlEncode(hotel.Mail) + "<br/>"
                + WebUtility.HtmlEncode(hotel.Web) + "</p>";
        }

        private string FormularDatosReserva(cReserva reserva)
        {
            // Dates use the current culture's short format; the client name is encoded and the
            // numbers are not.
            string datos = "<p>Reserva Nro: " + reserva.ID() + "<br/>"
                + "Cliente: " + WebUtility.HtmlEncode(reserva.Cliente.Nombre) + "<br/>"
                + "Ingreso: " + reserva.Desde.ToShortDateString() + " - Egreso: " + reserva.Hasta.ToShortDateString() + "<br/>";
            // One line per stay; for example, place A from the 1st to the 5th at 5000 gives "A:
            // <1st> al <5th> $5000".
            foreach (cEstadia estadia in reserva.Estadias())
                datos += WebUtility.HtmlEncode(estadia.Lugar.Nombre) + ": " + estadia.Desde.ToShortDateString() + " al " + estadia.Hasta.ToShortDateString() + " $" + estadia.Importe + "<br/>";
            // The total is whatever cReserva.TotalEstadia reports, not a sum computed here.
            return datos + "Total: $" + reserva.TotalEstadia() + "</p>";
        }

        private string FormularDatosOperaciones(cReserva reserva)
        {
            string datos = "<p>";
            // Each payment shows its date, subconcept, method and amount; a pending cSenia also
            // shows its due date.
            foreach (cPago pago in reserva.Pagos())
                datos += pago.Fecha.ToShortDateString() + " " + WebUtility.HtmlEncode(pago.Subconcepto.Descripcion) + " (" + WebUtility.HtmlEncode(pago.FormaPago.Nombre) + ") $" + pago.Importe
                    + (pago is cSenia && ((cSenia)pago).Pendiente ? " pendiente hasta el " + ((cSenia)pago).Vencimiento.ToShortDateString() : "") + "<br/>";
            // The paid and remaining totals come from the reservation, after the payment list.
            return datos + "Pagado: $" + reserva.TotalPagos() + " - Resta: $" + reserva.TotalRestante() + "</p>";
        }
        #endregion
    }
}
