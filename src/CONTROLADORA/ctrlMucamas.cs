using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Mucamas con las unidades que limpia cada una, y los cambios de limpieza (cDeber) que tocan
    /// a las unidades de terceros.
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
        /// Alta (vieja null) o modificación. Las unidades de la nueva pasan a ser suyas, aunque
        /// fueran de otra mucama.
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
        /// Nombre de la mucama que limpia el lugar; "" si no tiene.
        /// </summary>
        internal static string MucamaDe(cLugar lugar)
        {
            return cBaseDatos.Valor("SELECT m.nombre FROM AsignacionesMucamas a JOIN Mucamas m ON m.id = a.idMucama WHERE a.idLugar = @p0", lugar.ID()) as string ?? "";
        }
        #endregion

        #region Deberes
        /// <summary>
        /// Los cDeber del día: por cada estadía no cancelada en una unidad de un tercero que cubre
        /// la fecha, los cambios que le tocan (CambiosDe).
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
        /// Los cambios que le tocan a una estadía que llegó antes de la fecha: el día de salida
        /// todos; los demás días, los tipos cuya frecuencia divide los días que lleva.
        /// </summary>
        internal static List<cTipoCambio> CambiosDe(cEstadia estadia, DateTime fecha, List<cTipoCambio> tipos)
        {
            int dias = (fecha.Date - estadia.Desde.Date).Days;
            return tipos.Where(t => estadia.Hasta.Date == fecha.Date || dias % t._frecuencia == 0).ToList();
        }
        #endregion
    }
}
