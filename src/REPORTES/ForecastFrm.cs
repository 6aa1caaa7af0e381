using System;
using CONTROLADORA;

namespace REPORTES
{
    /// <summary>
    /// Occupancy forecast, one row per day from desde up to the day before hasta.
    /// </summary>
    public class ForecastFrm : ReporteFrm
    {
        public ForecastFrm(DateTime desde, DateTime hasta)
            : base("Forecast del " + desde.ToShortDateString() + " al " + hasta.AddDays(-1).ToShortDateString(), new ctrlReservas().OcupacionDiaria(desde, hasta))
        {
        }
    }
}
