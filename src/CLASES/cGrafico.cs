using System;
using System.Collections.Generic;

namespace CLASES
{
    /// <summary>
    /// Chart data: per series, a value accumulated per date (day or month).
    /// </summary>
    public class cGrafico
    {
        private Dictionary<string, SortedDictionary<DateTime, decimal>> _series = new Dictionary<string, SortedDictionary<DateTime, decimal>>();

        /// <param name="porDias">true groups by day; false, by month.</param>
        public cGrafico(string titulo, bool porDias)
        {
            Titulo = titulo;
            PorDias = porDias;
        }

        public string Titulo { get; private set; }
        public bool PorDias { get; private set; }

        public Dictionary<string, SortedDictionary<DateTime, decimal>> Series() { return _series; }

        /// <summary>
        /// Adds the value to the one the series already has on that date.
        /// </summary>
        public void AgregarDato(object serie, DateTime fecha, decimal valor)
        {
            DateTime clave = PorDias ? fecha.Date : new DateTime(fecha.Year, fecha.Month, 1);
            SortedDictionary<DateTime, decimal> puntos;
            if (!_series.TryGetValue(serie.ToString(), out puntos))
                _series[serie.ToString()] = puntos = new SortedDictionary<DateTime, decimal>();
            decimal actual;
            puntos.TryGetValue(clave, out actual);
            puntos[clave] = actual + valor;
        }
    }
}
