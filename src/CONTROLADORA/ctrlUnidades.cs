using System.Collections.Generic;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Units (own and third-party), taken from the place map of ctrlLugares.
    /// </summary>
    public class ctrlUnidades
    {
        #region Atributos
        private static bool _cargadas;
        #endregion

        /// <summary>
        /// The first time, loads all places into memory; afterwards reuses them.
        /// </summary>
        public ctrlUnidades()
        {
            if (_cargadas) return;
            ctrlLugares.Lista("");
            _cargadas = true;
        }

        #region Listas
        public List<cUnidad> DevolverLista()
        {
            return ctrlLugares.Lista("WHERE t.unidad OR t.unidadExterna").Cast<cUnidad>().ToList();
        }

        /// <summary>
        /// Only the own units, without the third-party ones.
        /// </summary>
        public List<cUnidad> DevolverListaHotel()
        {
            return ctrlLugares.Lista("WHERE t.unidad AND NOT t.unidadExterna").Cast<cUnidad>().ToList();
        }

        public List<cUnidad> DevolverLista(cTipoLugar tipo)
        {
            return ctrlLugares.Lista("WHERE t.id = @p0", tipo.ID()).Cast<cUnidad>().ToList();
        }
        #endregion

        #region Condición
        public void ModificarTipoCondicion(cUnidad unidad, cTipoCondicion tipo)
        {
            cBaseDatos.Ejecutar("UPDATE Lugares SET idTipoCondicion = @p0 WHERE id = @p1", tipo.ID(), unidad.ID());
            unidad.Condicion = new cCondicion(tipo, unidad.Condicion == null ? null : unidad.Condicion.TipoReserva);
        }

        public void ModificarTipoReserva(cUnidad unidad, cTipoReserva tipo)
        {
            cBaseDatos.Ejecutar("UPDATE Lugares SET idTipoReserva = @p0 WHERE id = @p1", tipo.ID(), unidad.ID());
            unidad.Condicion = new cCondicion(unidad.Condicion == null ? null : unidad.Condicion.TipoCondicion, tipo);
        }
        #endregion
    }
}
