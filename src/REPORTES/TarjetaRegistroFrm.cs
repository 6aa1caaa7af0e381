/*
 * Builds a two-column Dato/Valor table for the guest of one stay, one row per field: the
 * establishment, the reservation, the unit, the dates, the passengers, the meal plan and the
 * client's personal data. It ends with an empty signature row. The table is shown through Mostrar,
 * so the card is printed as this grid.
 */
using System.ComponentModel;
using System.Data;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// Registration card of the guest of a stay, to be signed at check-in.
    /// </summary>
    public class TarjetaRegistroFrm : ReporteFrm
    {
        public TarjetaRegistroFrm(cEstadia estadia)
        {
            cReserva reserva = estadia.Reserva();
            cCliente cliente = reserva.Cliente;
            // Only a cEstadiaCompleja carries Pax, so for other stays that field is left blank.
            cEstadiaCompleja unidad = estadia as cEstadiaCompleja;
            DataTable datos = new DataTable();
            datos.Columns.Add("Dato");
            datos.Columns.Add("Valor");
            datos.Rows.Add("Establecimiento", cConfiguracion.Hotel.Nombre);
            datos.Rows.Add("Reserva", reserva.ID());
            datos.Rows.Add("Unidad", estadia.Lugar.Nombre);
            datos.Rows.Add("Ingreso", estadia.Desde.ToShortDateString());
            datos.Rows.Add("Egreso", estadia.Hasta.ToShortDateString());
            datos.Rows.Add("Pasajeros", unidad == null ? "" : unidad.Pax.ToString());
            // Shows the DescriptionAttribute text of the eComida member named by the reservation's
            // Comida(), not the enum name.
            datos.Rows.Add("Régimen", ((DescriptionAttribute)typeof(eComida).GetField(reserva.Comida().ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description);
            datos.Rows.Add("Apellido y nombre", cliente.Nombre);
            datos.Rows.Add("DNI", cliente.DNI);
            datos.Rows.Add("Fecha de nacimiento", cliente.FechaNac().ToShortDateString());
            datos.Rows.Add("Profesión", cliente.Profesion());
            datos.Rows.Add("Dirección", cliente.Direccion());
            // Left blank when the client has no locality. Otherwise it reads "locality, province".
            datos.Rows.Add("Localidad", cliente.oLocalidad() == null ? "" : cliente.oLocalidad().Nombre + ", " + cliente.oLocalidad().oProvincia().Nombre);
            datos.Rows.Add("Teléfono", cliente.Telefono() + " " + cliente.Celular());
            datos.Rows.Add("Mail", cliente.Mail());
            datos.Rows.Add("Patente", cliente.Patente());
            // An empty value leaves a space on the printout for the guest's signature.
            datos.Rows.Add("Firma", "");
            Mostrar("Tarjeta de registro - " + cliente.Nombre, datos);
        }
    }
}
