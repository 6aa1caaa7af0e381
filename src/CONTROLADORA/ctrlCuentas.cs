/*
 * Keeps bank accounts and banks in two static dictionaries keyed by id. Entries are added as rows
 * are built or inserted and removed one by one on delete. Guardar checks the number and owner,
 * saves an unsaved bank through GuardarBanco, and then inserts or updates. GuardarBanco follows
 * the same add-or-update split. Deletion is refused while contracts use the account or accounts
 * use the bank. Traer and TraerBanco are what ctrlContratos and Crear use to turn ids into
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Bank accounts and their banks.
    /// </summary>
    public class ctrlCuentas
    {
        #region Atributos
        /// <summary>
        /// The account cache is shared by every instance. Crear resolves the bank and the owner
        /// through TraerBanco and ctrlPropietarios.Traer.
        /// </summary>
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

        /// <summary>
        /// viejo null adds the new account; otherwise saves it in place of viejo and copies its data
        /// into viejo. An unsaved bank (ID() 0) is added first.
        /// </summary>
        public void Guardar(cCuenta viejo, cCuenta nuevo)
        {
            // Both checks run before any write, including the bank insert, so a rejected account
            // leaves no new bank behind.
            if (nuevo.Numero.Trim() == "") throw new Exception("Ingrese el número de la cuenta.");
            if (nuevo.oPropietario() == null) throw new Exception("Elija el propietario de la cuenta.");
            // ID() 0 marks a bank that is not saved yet. Saving it first gives it the id that @p0
            // needs.
            if (nuevo.oBanco().ID() == 0) GuardarBanco(null, nuevo.oBanco());
            // One array serves both statements. INSERT uses @p0 to @p4, and the sixth slot, which
            // holds viejo's id or null when adding, is named only by the UPDATE's @p5.
            object[] valores = { nuevo.oBanco().ID(), nuevo.Numero, nuevo.Sucursal(), nuevo.oPropietario().ID(), nuevo.Propia, viejo?.ID() };
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Cuentas (idBanco, numero, sucursal, idPropietario, propia) VALUES (@p0, @p1, @p2, @p3, @p4)", valores);
                _cuentas[nuevo._id] = nuevo;
                return;
            }
            cBaseDatos.Ejecutar("UPDATE Cuentas SET idBanco = @p0, numero = @p1, sucursal = @p2, idPropietario = @p3, propia = @p4 WHERE id = @p5", valores);
            nuevo._id = viejo._id;
            // nuevo takes viejo's id before Copiar, so viejo keeps its id after taking nuevo's
            // data.
            cBaseDatos.Copiar(nuevo, viejo);
        }

        public void Eliminar(cCuenta cuenta)
        {
            // Contracts reference accounts through idCuenta, so any contract blocks deletion. The
            // check runs before the DELETE.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Contratos WHERE idCuenta = @p0", cuenta.ID())) > 0)
                throw new Exception("No se puede eliminar la cuenta " + cuenta.Numero + " porque tiene contratos.");
            cBaseDatos.Ejecutar("DELETE FROM Cuentas WHERE id = @p0", cuenta.ID());
            _cuentas.Remove(cuenta.ID());
        }

        internal static cCuenta Traer(int id)
        {
            cCuenta cuenta;
            if (_cuentas.TryGetValue(id, out cuenta)) return cuenta;
            // An id with no row makes Rows[0] throw.
            return Crear(cBaseDatos.Consultar("SELECT * FROM Cuentas WHERE id = @p0", id).Rows[0]);
        }

        private static cCuenta Crear(DataRow fila)
        {
            // A NULL sucursal becomes an empty string. The other columns are cast directly and
            // must not be NULL.
            cCuenta cuenta = new cCuenta(TraerBanco((int)fila["idBanco"]), (string)fila["numero"], fila["sucursal"] as string ?? "",
                ctrlPropietarios.Traer((int)fila["idPropietario"]), (bool)fila["propia"]);
            cuenta._id = (int)fila["id"];
            return cBaseDatos.Unico(_cuentas, cuenta._id, cuenta);
        }

        #region Bancos
        public List<cBanco> DevolverListaBancos()
        {
            List<cBanco> lista = new List<cBanco>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Bancos ORDER BY nombre").Rows)
                lista.Add(CrearBanco(fila));
            return lista;
        }

        public void GuardarBanco(cBanco viejo, cBanco nuevo)
        {
            // Only blank names are rejected. The name is stored untrimmed, and nothing stops two
            // banks from sharing a name.
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del banco.");
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Bancos (nombre) VALUES (@p0)", nuevo.Nombre);
                _bancos[nuevo._id] = nuevo;
                return;
            }
            cBaseDatos.Ejecutar("UPDATE Bancos SET nombre = @p0 WHERE id = @p1", nuevo.Nombre, viejo.ID());
            nuevo._id = viejo._id;
            cBaseDatos.Copiar(nuevo, viejo);
        }

        public void EliminarBanco(cBanco banco)
        {
            // Any account that uses the bank blocks deletion, and nothing is deleted when the
            // check throws.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Cuentas WHERE idBanco = @p0", banco.ID())) > 0)
                throw new Exception("No se puede eliminar el banco " + banco.Nombre + " porque tiene cuentas.");
            cBaseDatos.Ejecutar("DELETE FROM Bancos WHERE id = @p0", banco.ID());
            _bancos.Remove(banco.ID());
        }

        internal static cBanco TraerBanco(int id)
        {
            cBanco banco;
            if (_bancos.TryGetValue(id, out banco)) return banco;
            return CrearBanco(cBaseDatos.Consultar("SELECT * FROM Bancos WHERE id = @p0", id).Rows[0]);
        }

        /// <summary>
        /// The method returns cBaseDatos.Unico's result for this id and the bank cache.
        /// </summary>
        private static cBanco CrearBanco(DataRow fila)
        {
            cBanco banco = new cBanco((string)fila["nombre"]);
            banco._id = (int)fila["id"];
            return cBaseDatos.Unico(_bancos, banco._id, banco);
        }
        #endregion
    }
}
