using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// Beach bags of the day: one per guest of each unit in the house, with the total.
    /// </summary>
    public class BolsoPlayeroFrm : ReporteFrm
    {
        public BolsoPlayeroFrm(DateTime fecha)
        {
            DataTable tabla = Tabla("Unidad", "Huésped", "Bolsos");
            List<cEstadiaCompleja> alojados = Alojados(fecha);
            foreach (cEstadiaCompleja e in alojados)
                tabla.Rows.Add(e.Lugar.Nombre, Huesped(e), e.Pax);
            tabla.Rows.Add("Total", "", alojados.Sum(e => e.Pax));
            Mostrar("Bolso playero del " + fecha.ToShortDateString(), tabla);
        }
    }
}
