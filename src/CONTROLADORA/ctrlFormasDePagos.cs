using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Formas de pago; el nombre es único.
    /// </summary>
    public class ctrlFormasDePagos
    {
        #region Atributos
        private static readonly Dictionary<int, cFormaDePago> _formas = new Dictionary<int, cFormaDePago>();
        #endregion

        public ctrlFormasDePagos()
        {
        }

        /// <summary>
        /// Las formas de pago más un item sin guardar, de ID() -1, que abre el alta de formas de pago.
        /// </summary>
        public List<cFormaDePago> ListaParaComboBox()
        {
            List<cFormaDePago> lista = DevolverLista();
            cFormaDePago agregar = new cFormaDePago("Agregar nueva forma de pago…", false, false, false, false, false, false, false, false);
            agregar._id = -1;
            lista.Add(agregar);
            return lista;
        }

        public List<cFormaDePago> DevolverLista()
        {
            List<cFormaDePago> lista = new List<cFormaDePago>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM FormasDePago ORDER BY id").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        /// <summary>
        /// La forma de pago con ese nombre, o null si no hay ninguna.
        /// </summary>
        public cFormaDePago Buscar(string nombre)
        {
            DataTable tabla = cBaseDatos.Consultar("SELECT * FROM FormasDePago WHERE nombre = @p0", nombre);
            return tabla.Rows.Count == 0 ? null : Crear(tabla.Rows[0]);
        }

        internal static cFormaDePago Traer(int id)
        {
            cFormaDePago forma;
            if (_formas.TryGetValue(id, out forma)) return forma;
            return Crear(cBaseDatos.Consultar("SELECT * FROM FormasDePago WHERE id = @p0", id).Rows[0]);
        }

        private static cFormaDePago Crear(DataRow fila)
        {
            cFormaDePago forma = new cFormaDePago((string)fila["nombre"], (bool)fila["alteraCaja"], (bool)fila["verCuentas"], (bool)fila["enviarDatos"],
                (bool)fila["senia"], (bool)fila["pago"], (bool)fila["venta"], (bool)fila["ingreso"], (bool)fila["egreso"]);
            forma._id = (int)fila["id"];
            return cBaseDatos.Unico(_formas, forma._id, forma);
        }
    }
}
