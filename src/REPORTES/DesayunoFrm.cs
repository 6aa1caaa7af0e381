using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// Dining room sheet: pax per unit by meal plan, with the total per plan. mostrarDatos true:
    /// breakfast, with the guests, of those who slept there the night before; false: lunch and
    /// dinner, without the guests, of those in the house whose plan has them.
    /// </summary>
    public class DesayunoFrm : ReporteFrm
    {
        public DesayunoFrm(DateTime fecha, bool mostrarDatos)
        {
            DataTable tabla = Tabla("Unidad", "Huésped", "Pax", "Régimen");
            List<cEstadiaCompleja> estadias = mostrarDatos ? Alojados(fecha.AddDays(-1))
                : Alojados(fecha).Where(e => e.Reserva().Comida() != eComida.SinMedia).ToList();
            foreach (cEstadiaCompleja e in estadias)
                tabla.Rows.Add(e.Lugar.Nombre, Huesped(e), e.Pax, Regimen(e));
            foreach (var plan in estadias.GroupBy(Regimen))
                tabla.Rows.Add("Total", "", plan.Sum(e => e.Pax), plan.Key);
            if (!mostrarDatos)
                tabla.Columns.Remove("Huésped");
            Mostrar((mostrarDatos ? "Desayuno" : "Almuerzo / Cena") + " del " + fecha.ToShortDateString(), tabla);
        }

        private static string Regimen(cEstadiaCompleja e)
        {
            return ((DescriptionAttribute)typeof(eComida).GetField(e.Reserva().Comida().ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
        }
    }
}
