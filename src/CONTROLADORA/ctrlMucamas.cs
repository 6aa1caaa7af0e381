using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Maids with the units each one cleans, and the cleaning changes (cDeber) due in
    /// third-party units.
    /// </summary>
    public class ctrlMucamas
    {
        #region Atributos
        private static readonly Dictionary<int, cMucama> _mucamas = new Dictionary<int, cMucama>();
        #endregion

        public ctrlMucamas()
        {
        }

        #region Mucamas
        public List<cMucama> DevolverLista()
        {
            List<cMucama> lista = new List<cMucama>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Mucamas ORDER BY nombre").Rows)
            {
                List<cUnidad> unidades = new List<cUnidad>();
                foreach (DataRow a in cBaseDatos.Consultar("SELECT idLugar FROM AsignacionesMucamas WHERE idMucama = @p0", fila["id"]).Rows)
                    unidades.Add((cUnidad)ctrlLugares.Traer((int)a["idLugar"]));
                cMucama mucama = new cMucama((string)fila["nombre"], unidades.OrderBy(u => u.Nombre).ToList());
                mucama._id = (int)fila["id"];
                lista.Add(cBaseDatos.Unico(_mucamas, mucama._id, mucama));
            }
            return lista;
        }

        /// <summary>
        /// Add (vieja null) or edit. The units of nueva become hers, even if they belonged to
        /// another maid.
        /// </summary>
        public void Guardar(cMucama vieja, cMucama nueva)
        {
            if (nueva.Nombre.Trim() == "")
                throw new Exception("Ingrese el nombre de la mucama.");
            if (vieja == null)
                nueva._id = cBaseDatos.Insertar("INSERT INTO Mucamas (nombre) VALUES (@p0)", nueva.Nombre);
            else
            {
                nueva._id = vieja.ID();
                cBaseDatos.Ejecutar("UPDATE Mucamas SET nombre = @p0 WHERE id = @p1", nueva.Nombre, nueva._id);
                cBaseDatos.Ejecutar("DELETE FROM AsignacionesMucamas WHERE idMucama = @p0", nueva._id);
                cBaseDatos.Copiar(nueva, vieja);
            }
            foreach (cUnidad unidad in nueva.Unidades())
                cBaseDatos.Ejecutar("REPLACE INTO AsignacionesMucamas (idLugar, idMucama) VALUES (@p0, @p1)", unidad.ID(), nueva._id);
        }

        public void Eliminar(cMucama mucama)
        {
            cBaseDatos.Ejecutar("DELETE FROM AsignacionesMucamas WHERE idMucama = @p0", mucama.ID());
            cBaseDatos.Ejecutar("DELETE FROM Mucamas WHERE id = @p0", mucama.ID());
            _mucamas.Remove(mucama.ID());
        }

        /// <summary>
        /// Name of the maid who cleans the place; "" if it has none.
        /// </summary>
        internal static string MucamaDe(cLugar lugar)
        {
            return cBaseDatos.Valor("SELECT m.nombre FROM AsignacionesMucamas a JOIN Mucamas m ON m.id = a.idMucama WHERE a.idLugar = @p0", lugar.ID()) as string ?? "";
        }
        #endregion

        #region Deberes
        /// <summary>
        /// The day's cDeber: for each non-cancelled stay in a third-party unit that covers the
        /// date, the changes due to it (CambiosDe).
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
                foreach (cTipoCambio tipo in CambiosDe(estadia, fecha, tipos))
                    deberes.Add(new cDeber((cUnidadExterna)estadia.Lugar, tipo, estadia));
            }
            return deberes;
        }

        public int CantidadDe(List<object> detalles, cTipoCambio tipo)
        {
            return detalles.Cast<cDeber>().Count(d => d.TipoCambio.ID() == tipo.ID());
        }

        /// <summary>
        /// The changes due to a stay that arrived before the date: all of them on the departure
        /// day; on other days, the types whose frequency divides the days it has stayed.
        /// </summary>
        internal static List<cTipoCambio> CambiosDe(cEstadia estadia, DateTime fecha, List<cTipoCambio> tipos)
        {
            int dias = (fecha.Date - estadia.Desde.Date).Days;
            return tipos.Where(t => estadia.Hasta.Date == fecha.Date || dias % t._frecuencia == 0).ToList();
        }
        #endregion
    }
}
