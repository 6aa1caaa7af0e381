/*
 * Adds, updates, deletes, lists and fetches contracts, keeping the contract objects it inserts or
 * builds in the static _contratos dictionary, keyed by id. Agregar and the update path of Guardar
 * both run Validar before writing, and Eliminar refuses contracts that still have operations. Rows
 * become objects only through Crear, which resolves the account through ctrlCuentas.Traer, so
 * accounts are cached the same way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Contracts on the accounts, open or closed.
    /// </summary>
    public class ctrlContratos
    {
        #region Atributos
        /// <summary>
        /// Shared by all instances. Agregar adds to it, Eliminar removes from it and Crear passes
        /// it to cBaseDatos.Unico.
        /// </summary>
        private static readonly Dictionary<int, cContrato> _contratos = new Dictionary<int, cContrato>();
        #endregion

        public ctrlContratos()
        {
        }

        public void Agregar(cContrato contrato)
        {
            Validar(contrato);
            // Dates are stored without their time of day. Insertar's result becomes the id and the
            // cache key.
            contrato._id = cBaseDatos.Insertar("INSERT INTO Contratos (idCuenta, descripcion, desde, hasta, limiteMensual, limiteTotal, cerrado) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                contrato.Cuenta.ID(), contrato.Descripcion, contrato.Desde.Date, contrato.Hasta.Date, contrato.LimiteMensual, contrato.LimiteTotal, contrato.Cerrado);
            _contratos[contrato._id] = contrato;
        }

        /// <summary>
        /// viejo null adds the new contract; otherwise saves it in place of viejo and copies its data
        /// into viejo. Returns the record with which the other workstations reload the contract.
        /// </summary>
        public cRegistro Guardar(cContrato viejo, cContrato nuevo)
        {
            // Of cRegistro's three booleans, the first is set on add, the second on save and the
            // third on delete.
            if (viejo == null)
            {
                Agregar(nuevo);
                return new cRegistro(0, 0, nuevo.ID(), nuevo.ID(), 0, true, false, false);
            }
            Validar(nuevo);
            // The row is located by viejo's id, not nuevo's, because nuevo may not have one yet.
            cBaseDatos.Ejecutar("UPDATE Contratos SET idCuenta = @p0, descripcion = @p1, desde = @p2, hasta = @p3, limiteMensual = @p4, limiteTotal = @p5, cerrado = @p6 WHERE id = @p7",
                nuevo.Cuenta.ID(), nuevo.Descripcion, nuevo.Desde.Date, nuevo.Hasta.Date, nuevo.LimiteMensual, nuevo.LimiteTotal, nuevo.Cerrado, viejo.ID());
            // nuevo takes viejo's id before Copiar, so whatever Copiar carries over leaves viejo,
            // the instance callers and the cache hold, with the same id.
            nuevo._id = viejo._id;
            cBaseDatos.Copiar(nuevo, viejo);
            return new cRegistro(0, 0, viejo.ID(), viejo.ID(), 0, false, true, false);
        }

        public cRegistro Eliminar(cContrato contrato)
        {
            // Any operation referencing the contract blocks deletion. The check runs before the
            // DELETE, so nothing changes when it throws.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Operaciones WHERE idContrato = @p0", contrato.ID())) > 0)
                throw new Exception("No se puede eliminar el contrato " + contrato.Descripcion + " porque tiene operaciones.");
            cBaseDatos.Ejecutar("DELETE FROM Contratos WHERE id = @p0", contrato.ID());
            _contratos.Remove(contrato.ID());
            return new cRegistro(0, 0, contrato.ID(), contrato.ID(), 0, false, false, true);
        }

        private static void Validar(cContrato contrato)
        {
            if (contrato.Cuenta == null) throw new Exception("Elija la cuenta del contrato.");
            if (contrato.Descripcion.Trim() == "") throw new Exception("Ingrese la descripción del contrato.");
            // Equal dates are rejected, because the end must be strictly later than the start.
            if (contrato.Hasta <= contrato.Desde) throw new Exception("La fecha de fin del contrato debe ser posterior a la de inicio.");
        }

        public List<cContrato> DevolverLista()
        {
            return Listar("");
        }

        /// <summary>
        /// 0 open, 1 closed, 2 all.
        /// </summary>
        public List<cContrato> DevolverLista(int estado)
        {
            // Only 1 selects closed contracts and only 2 selects all. 0, or any other value,
            // selects open ones, because estado == 1 is then false.
            return estado == 2 ? Listar("") : Listar(" WHERE cerrado = @p0", estado == 1);
        }

        /// <summary>
        /// condicion must begin with a space because it is appended straight after the table name.
        /// </summary>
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
            // On a cache miss the row is queried. An id with no row makes Rows[0] throw.
            return Crear(cBaseDatos.Consultar("SELECT * FROM Contratos WHERE id = @p0", id).Rows[0]);
        }

        private static cContrato Crear(DataRow fila)
        {
            cContrato contrato = new cContrato(ctrlCuentas.Traer((int)fila["idCuenta"]), (string)fila["descripcion"], (DateTime)fila["desde"], (DateTime)fila["hasta"],
                (decimal)fila["limiteMensual"], (decimal)fila["limiteTotal"], (bool)fila["cerrado"]);
            contrato._id = (int)fila["id"];
            // The method returns whatever cBaseDatos.Unico gives back for this id and cache, not
            // necessarily the object just built.
            return cBaseDatos.Unico(_contratos, contrato._id, contrato);
        }
    }
}
