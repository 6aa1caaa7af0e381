using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// The day's arrivals, departures and changes of unit, with the reservation's observations.
    /// </summary>
    public class NovedadesFrm : ReporteFrm
    {
        public NovedadesFrm(DateTime fecha)
        {
            DataTable tabla = Tabla("Novedad", "Unidad", "Huésped", "Pax", "Observaciones");
            List<cEstadiaCompleja> llegadas = Llegadas(fecha);
            foreach (cEstadiaCompleja salida in Salidas(fecha))
            {
                // Leaving one unit and entering another the same day is a change of unit.
                cEstadiaCompleja cambio = llegadas.FirstOrDefault(l => l.Reserva() == salida.Reserva());
                llegadas.Remove(cambio);
                if (cambio == null)
                    tabla.Rows.Add("Salida", salida.Lugar.Nombre, Huesped(salida), salida.Pax, salida.Reserva().Observaciones);
                else
                    tabla.Rows.Add("Cambio de unidad", salida.Lugar.Nombre + " → " + cambio.Lugar.Nombre, Huesped(cambio), cambio.Pax, cambio.Reserva().Observaciones);
            }
            foreach (cEstadiaCompleja llegada in llegadas)
                tabla.Rows.Add("Llegada", llegada.Lugar.Nombre, Huesped(llegada), llegada.Pax, llegada.Reserva().Observaciones);
            Mostrar("Novedades del " + fecha.ToShortDateString(), tabla);
        }
    }
}
