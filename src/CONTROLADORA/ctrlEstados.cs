using System.Collections.Generic;
using System.Data;
using System.Drawing;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Estados de las reservas y los estados a los que puede pasar cada uno. Una sola instancia
    /// por estado: cConfiguracion.EstadoVencido se compara por referencia.
    /// </summary>
    public class ctrlEstados
    {
        #region Atributos
        private static readonly Dictionary<int, cEstado> _estados = new Dictionary<int, cEstado>();
        #endregion

        public ctrlEstados()
        {
        }

        #region Listas
        /// <summary>
        /// Todos los estados, recargados con sus siguientes.
        /// </summary>
        public List<cEstado> DevolverLista()
        {
            List<cEstado> lista = new List<cEstado>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Estados ORDER BY id").Rows)
            {
                cEstado estado = new cEstado((string)fila["nombre"], Color.FromArgb((int)fila["color"]), (bool)fila["cancelada"]);
                estado._id = (int)fila["id"];
                // Unico copies the new (empty) list of next states into the shared instance.
                lista.Add(cBaseDatos.Unico(_estados, estado._id, estado));
            }
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM EstadosSiguientes ORDER BY idEstado, idSiguiente").Rows)
                _estados[(int)fila["idEstado"]]._siguientes.Add(_estados[(int)fila["idSiguiente"]]);
            return lista;
        }

        public List<cEstado> DevolverEstadosCorrespondientes(cEstado estado)
        {
            DevolverLista();
            return Traer(estado.ID()).Siguientes();
        }
        #endregion

        internal static cEstado Traer(int id)
        {
            if (!_estados.ContainsKey(id)) new ctrlEstados().DevolverLista();
            return _estados[id];
        }
    }
}
