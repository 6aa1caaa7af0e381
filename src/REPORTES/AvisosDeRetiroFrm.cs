using System;
using System.Data;
using System.Linq;
using CLASES;

namespace REPORTES
{
    /// <summary>
    /// Check-out notices: the guests who leave the units of one type on the date.
    /// </summary>
    public class AvisosDeRetiroFrm : ReporteFrm
    {
        public AvisosDeRetiroFrm(DateTime fecha, cTipoLugar tipo)
        {
            DataTable tabla = Tabla("Unidad", "Huésped", "Pax", "Ingreso", "Retiro", "Reserva");
            foreach (cEstadiaCompleja e in Salidas(fecha).Where(e => DelTipo(e, tipo)))
                tabla.Rows.Add(e.Lugar.Nombre, Huesped(e), e.Pax, e.Desde.ToShortDateString(), e.Hasta.ToShortDateString(), e.Reserva().ID());
            Mostrar("Avisos de retiro - " + tipo.Descripcion + " - " + fecha.ToShortDateString(), tabla);
        }
    }
}
