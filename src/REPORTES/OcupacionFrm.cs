using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;
using CONTROLADORA;

namespace REPORTES
{
    /// <summary>
    /// Hotel occupancy: every own unit with the guests who spend the night of the date in it
    /// (blank when free).
    /// </summary>
    public class OcupacionFrm : ReporteFrm
    {
        public OcupacionFrm(DateTime fecha)
        {
            DataTable tabla = Tabla("Unidad", "Huésped", "Pax", "Ingreso", "Salida");
            List<cEstadiaCompleja> alojados = Alojados(fecha);
            foreach (cUnidad unidad in new ctrlUnidades().DevolverListaHotel())
            {
                cEstadiaCompleja e = alojados.FirstOrDefault(a => a.Lugar == unidad);
                if (e == null)
                    tabla.Rows.Add(unidad.Nombre);
                else
                    tabla.Rows.Add(unidad.Nombre, Huesped(e), e.Pax, e.Desde.ToShortDateString(), e.Hasta.ToShortDateString());
            }
            Mostrar("Planilla ocupación del " + fecha.ToShortDateString(), tabla);
        }
    }
}
