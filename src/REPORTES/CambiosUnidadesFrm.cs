using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;
using CONTROLADORA;

namespace REPORTES
{
    /// <summary>
    /// Maids' sheet: per unit of one type, what to do on the date (departure cleaning, arrival or
    /// the changes due) and the maid who cleans it.
    /// </summary>
    public class CambiosUnidadesFrm : ReporteFrm
    {
        private readonly DataTable _tabla = Tabla("Unidad", "Huésped", "Pax", "Tarea", "Mucama");
        private readonly DateTime _fecha;

        public CambiosUnidadesFrm(DateTime fecha, cTipoLugar tipo)
        {
            _fecha = fecha.Date;
            List<cTipoCambio> tipos = new ctrlTiposCambios().DevolverLista();
            // Stays that slept there the night before leave today or go on with their changes.
            foreach (cEstadiaCompleja e in Alojados(fecha.AddDays(-1)).Where(e => DelTipo(e, tipo)))
                Renglon(e, ctrlMucamas.CambiosDe(e, fecha, tipos));
            foreach (cEstadiaCompleja e in Llegadas(fecha).Where(e => DelTipo(e, tipo)))
                Renglon(e, new List<cTipoCambio>());
            _tabla.DefaultView.Sort = "Unidad";
            Mostrar("Planilla mucama - " + tipo.Descripcion + " - " + fecha.ToShortDateString(), _tabla);
        }

        /// <summary>
        /// Third-party units: the tasks (cDeber) kept in frm_asignacionesExternas.
        /// </summary>
        public CambiosUnidadesFrm(DateTime fecha, cTipoLugar tipo, List<object> asignaciones)
        {
            _fecha = fecha.Date;
            foreach (var deberes in asignaciones.Cast<cDeber>().Where(d => DelTipo(d.Estadia, tipo)).GroupBy(d => d.Estadia))
                Renglon(deberes.Key, deberes.Select(d => d.TipoCambio).ToList());
            Mostrar("Planilla mucama - " + tipo.Descripcion + " - " + fecha.ToShortDateString(), _tabla);
        }

        private void Renglon(cEstadia estadia, List<cTipoCambio> cambios)
        {
            cEstadiaCompleja e = (cEstadiaCompleja)estadia;
            string tarea = e.Hasta.Date == _fecha ? "Salida" : e.Desde.Date == _fecha ? (e.Cuna() ? "Ingreso con cuna" : "Ingreso") : string.Join(", ", cambios);
            if (tarea != "")
                _tabla.Rows.Add(e.Lugar.Nombre, Huesped(e), e.Pax, tarea, ctrlMucamas.MucamaDe(e.Lugar));
        }
    }
}
