using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Cuentas bancarias y sus bancos.
    /// </summary>
    public class ctrlCuentas
    {
        #region Atributos
        private static readonly Dictionary<int, cCuenta> _cuentas = new Dictionary<int, cCuenta>();
        private static readonly Dictionary<int, cBanco> _bancos = new Dictionary<int, cBanco>();
        #endregion

        public ctrlCuentas()
        {
        }

        public List<cCuenta> DevolverLista()
        {
            List<cCuenta> lista = new List<cCuenta>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Cuentas ORDER BY id").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        internal static cCuenta Traer(int id)
        {
            cCuenta cuenta;
            if (_cuentas.TryGetValue(id, out cuenta)) return cuenta;
            return Crear(cBaseDatos.Consultar("SELECT * FROM Cuentas WHERE id = @p0", id).Rows[0]);
        }

        private static cCuenta Crear(DataRow fila)
        {
            cCuenta cuenta = new cCuenta(TraerBanco((int)fila["idBanco"]), (string)fila["numero"], fila["sucursal"] as string ?? "",
                ctrlPropietarios.Traer((int)fila["idPropietario"]), (bool)fila["propia"]);
            cuenta._id = (int)fila["id"];
            return cBaseDatos.Unico(_cuentas, cuenta._id, cuenta);
        }

        internal static cBanco TraerBanco(int id)
        {
            cBanco banco;
            if (_bancos.TryGetValue(id, out banco)) return banco;
            banco = new cBanco((string)cBaseDatos.Valor("SELECT nombre FROM Bancos WHERE id = @p0", id));
            banco._id = id;
            _bancos[id] = banco;
            return banco;
        }
    }
}
