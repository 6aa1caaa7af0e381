/*
 * Lists every place from ctrlUnidades.DevolverLista with the stay that holds it on the date. The
 * stays are fetched once and matched to each place by their Lugar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;
using CONTROLADORA;

namespace REPORTES
{
    /// <summary>
    /// Beach-club occupancy: every place with the client who holds it on the date (blank when free).
    /// </summary>
    public class OcupacionBalnearioFrm : ReporteFrm
    {
        public OcupacionBalnearioFrm(DateTime fecha)
        {
            DataTable tabla = Tabla("Lugar", "Tipo", "Cliente", "Teléfono", "Desde", "Hasta");
            List<cEstadiaCompleja> alojados = Alojados(fecha);
            foreach (cUnidad lugar in new ctrlUnidades().DevolverLista())
            {
                // Only the first matching stay is shown.
                cEstadiaCompleja e = alojados.FirstOrDefault(a => a.Lugar == lugar);
                // A free place gets a row with just its name and type, and the other cells stay
                // empty.
                if (e == null)
                    tabla.Rows.Add(lugar.Nombre, lugar.oTipoLugar().Descripcion);
                else
                    tabla.Rows.Add(lugar.Nombre, lugar.oTipoLugar().Descripcion, Huesped(e), e.Reserva().Cliente.Telefono(), e.Desde.ToShortDateString(), e.Hasta.ToShortDateString());
            }
            // The rows follow the order in which DevolverLista returns the places.
            Mostrar("Planilla ocupación del balneario del " + fecha.ToShortDateString(), tabla);
        }
    }
}
