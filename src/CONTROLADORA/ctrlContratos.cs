using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Contratos sobre las cuentas, abiertos o cerrados.
    /// </summary>
    public class ctrlContratos
    {
        #region Atributos
        private static readonly Dictionary<int, cContrato> _contratos = new Dictionary<int, cContrato>();
        #endregion

        public ctrlContratos()
        {
        }

        public void Agregar(cContrato contrato)
        {
            if (contrato.Descripcion.Trim() == "") throw new Exception("Ingrese la descripción del contrato.");
            if (contrato.Hasta <= contrato.Desde) throw new Exception("La fecha de fin del contrato debe ser posterior a la de inicio.");
            contrato._id = cBaseDatos.Insertar("INSERT INTO Contratos (idCuenta, descripcion, desde, hasta, limiteMensual, limiteTotal, cerrado) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                contrato.Cuenta.ID(), contrato.Descripcion, contrato.Desde.Date, contrato.Hasta.Date, contrato.LimiteMensual, contrato.LimiteTotal, contrato.Cerrado);
            _contratos[contrato._id] = contrato;
        }

        public List<cContrato> DevolverLista()
        {
            return Listar("");
        }

        /// <summary>
        /// 0 abiertos, 1 cerrados, 2 todos.
        /// </summary>
        public List<cContrato> DevolverLista(int estado)
        {
            return estado == 2 ? Listar("") : Listar(" WHERE cerrado = @p0", estado == 1);
        }

        private static List<cContrato> Listar(string condicion, params object[] valores)
        {
            List<cContrato> lista = new List<cContrato>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Contratos" + condicion + " ORDER BY descripcion", valores).Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        internal static cContrato Traer(int id)
        {
            cContrato contrato;
            if (_contratos.TryGetValue(id, out contrato)) return contrato;
            return Crear(cBaseDatos.Consultar("SELECT * FROM Contratos WHERE id = @p0", id).Rows[0]);
        }

        private static cContrato Crear(DataRow fila)
        {
            cContrato contrato = new cContrato(ctrlCuentas.Traer((int)fila["idCuenta"]), (string)fila["descripcion"], (DateTime)fila["desde"], (DateTime)fila["hasta"],
                (decimal)fila["limiteMensual"], (decimal)fila["limiteTotal"], (bool)fila["cerrado"]);
            contrato._id = (int)fila["id"];
            return cBaseDatos.Unico(_contratos, contrato._id, contrato);
        }
    }
}
