using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;
using CONTROLADORA;

namespace REPORTES
{
    /// <summary>
    /// Linen to wash: per unit of one type, the pieces of each change type due on the date (one
    /// per guest), with the totals.
    /// </summary>
    public class LavaderoFrm : ReporteFrm
    {
        public LavaderoFrm(DateTime fecha, cTipoLugar tipo)
        {
            List<cTipoCambio> tipos = new ctrlTiposCambios().DevolverLista();
            DataTable tabla = Tabla("Unidad", "Pax");
            foreach (cTipoCambio t in tipos)
                tabla.Columns.Add(t.Descripcion, typeof(int));
            foreach (cEstadiaCompleja e in Alojados(fecha.AddDays(-1)).Where(e => DelTipo(e, tipo)))
            {
                List<cTipoCambio> cambios = ctrlMucamas.CambiosDe(e, fecha, tipos);
                if (cambios.Count > 0)
                    tabla.Rows.Add(new object[] { e.Lugar.Nombre, e.Pax }.Concat(tipos.Select(t => (object)(cambios.Contains(t) ? e.Pax : 0))).ToArray());
            }
            tabla.Rows.Add(new object[] { "Total", "" }.Concat(tipos.Select(t => (object)tabla.Rows.Cast<DataRow>().Sum(r => (int)r[t.Descripcion]))).ToArray());
            Mostrar("Planilla lavadero - " + tipo.Descripcion + " - " + fecha.ToShortDateString(), tabla);
        }
    }
}
