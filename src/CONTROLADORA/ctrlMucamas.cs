using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Cambios de limpieza (cDeber) que tocan a las unidades de terceros.
    /// </summary>
    public class ctrlMucamas
    {
        public ctrlMucamas()
        {
        }

        /// <summary>
        /// Los cDeber del día: por cada estadía no cancelada en una unidad de un tercero que cubre
        /// la fecha, el día de salida todos los cambios; los demás días, los tipos cuya frecuencia
        /// divide los días que lleva la estadía.
        /// </summary>
        public List<object> ExternasConDeberes(DateTime fecha)
        {
            fecha = fecha.Date;
            List<cTipoCambio> tipos = new ctrlTiposCambios().DevolverLista();
            List<object> deberes = new List<object>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT o.id FROM Ocupaciones o JOIN Reservas r ON r.id = o.idReserva"
                + " JOIN Estados e ON e.id = r.idEstado JOIN Lugares l ON l.id = o.idLugar JOIN TiposLugares t ON t.id = l.idTipoLugar"
                + " WHERE t.unidadExterna AND NOT e.cancelada AND o.desde < @p0 AND o.hasta >= @p0 ORDER BY l.nombre, o.id", fecha).Rows)
            {
                cEstadia estadia = (cEstadia)ctrlOcupaciones.Traer((int)fila["id"]);
                int dias = (fecha - estadia.Desde.Date).Days;
                foreach (cTipoCambio tipo in tipos)
                    if (estadia.Hasta.Date == fecha || dias % tipo._frecuencia == 0)
                        deberes.Add(new cDeber((cUnidadExterna)estadia.Lugar, tipo, estadia));
            }
            return deberes;
        }

        public int CantidadDe(List<object> detalles, cTipoCambio tipo)
        {
            return detalles.Cast<cDeber>().Count(d => d.TipoCambio.ID() == tipo.ID());
        }
    }
}
