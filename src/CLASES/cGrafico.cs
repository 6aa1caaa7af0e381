using System;
using System.Collections.Generic;

namespace CLASES
{
    /// <summary>
    /// Datos de un gráfico: por serie, un valor acumulado por fecha (día o mes).
    /// </summary>
    public class cGrafico
    {
        private Dictionary<string, SortedDictionary<DateTime, decimal>> _series = new Dictionary<string, SortedDictionary<DateTime, decimal>>();

        /// <param name="porDias">true agrupa por día; false, por mes.</param>
        public cGrafico(string titulo, bool porDias)
        {
            Titulo = titulo;
            PorDias = porDias;
        }

        public string Titulo { get; private set; }
        public bool PorDias { get; private set; }

        public Dictionary<string, SortedDictionary<DateTime, decimal>> Series() { return _series; }

        /// <summary>
        /// Suma el valor al que ya tiene la serie en esa fecha.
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
