/*
 * Loads payment methods from FormasDePago into a static map by id through Crear, which every read
 * path (lists, Buscar, Traer) goes through, so callers share one instance per id. Guardar rejects
 * a blank name or a name another id already holds, then inserts or updates with one shared
 * parameter array and keeps the map or the old instance in step. Eliminar refuses while
 * operations, initial balances, legends or configuration still reference the method.
 * ListaParaComboBox appends an unsaved item for combos that is never written or stored in the map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Payment methods; the name is unique.
    /// </summary>
    public class ctrlFormasDePagos
    {
        #region Atributos
        /// <summary>
        /// Static map of payment methods by id, filled by Crear and by Guardar on add.
        /// </summary>
        private static readonly Dictionary<int, cFormaDePago> _formas = new Dictionary<int, cFormaDePago>();
        #endregion

        public ctrlFormasDePagos()
        {
        }

        /// <summary>
        /// The payment methods plus an unsaved item, with ID() -1, that opens adding a payment method.
        /// </summary>
        public List<cFormaDePago> ListaParaComboBox()
        {
            List<cFormaDePago> lista = DevolverLista();
            // All eight flags false; the item is only a menu entry.
            cFormaDePago agregar = new cFormaDePago("Agregar nueva forma de pago…", false, false, false, false, false, false, false, false);
            // ctrlLeyendas.Guardar rejects a legend whose payment method has this -1 id.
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
        /// The payment method with that name, or null if there is none.
        /// </summary>
        public cFormaDePago Buscar(string nombre)
        {
            // Exact name match; only the first row is used.
            DataTable tabla = cBaseDatos.Consultar("SELECT * FROM FormasDePago WHERE nombre = @p0", nombre);
            return tabla.Rows.Count == 0 ? null : Crear(tabla.Rows[0]);
        }

        /// <summary>
        /// viejo null adds the new payment method; otherwise saves it in place of viejo and copies its
        /// data into viejo, the instance that operations and combos share.
        /// </summary>
        public void Guardar(cFormaDePago viejo, cFormaDePago nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre de la forma de pago.");
            // When adding, id <> 0 counts every existing row; when editing, viejo's own row is
            // excluded so keeping the same name passes. Example: renaming id 3 to a name held by
            // id 5 gives a count of 1 and throws.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM FormasDePago WHERE nombre = @p0 AND id <> @p1", nuevo.Nombre, viejo == null ? 0 : viejo.ID())) > 0)
                throw new Exception("Ya existe la forma de pago " + nuevo.Nombre + ".");
            // Ten values: the insert uses @p0 to @p8 and leaves the trailing id (null on add)
            // unused; the update binds it as @p9.
            object[] valores = { nuevo.Nombre, nuevo.AlteraCaja, nuevo.VerCuentas, nuevo.EnviarDatos, nuevo.Senia, nuevo.Pago, nuevo.Venta, nuevo.Ingreso, nuevo.Egreso, viejo?.ID() };
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO FormasDePago (nombre, alteraCaja, verCuentas, enviarDatos, senia, pago, venta, ingreso, egreso) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)", valores);
                // On add, nuevo itself becomes the shared instance for its new id.
                _formas[nuevo._id] = nuevo;
                return;
            }
            cBaseDatos.Ejecutar("UPDATE FormasDePago SET nombre = @p0, alteraCaja = @p1, verCuentas = @p2, enviarDatos = @p3, senia = @p4, pago = @p5, venta = @p6, ingreso = @p7, egreso = @p8 WHERE id = @p9", valores);
            // nuevo takes viejo's id before its data is copied into viejo, which stays the
            // instance in the map.
            nuevo._id = viejo._id;
            cBaseDatos.Copiar(nuevo, viejo);
        }

        public void Eliminar(cFormaDePago forma)
        {
            // The four counts are summed, so a single reference in any table blocks the delete.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT (SELECT COUNT(*) FROM Operaciones WHERE idFormaDePago = @p0) + (SELECT COUNT(*) FROM SaldosIniciales WHERE idFormaDePago = @p0)" +
                " + (SELECT COUNT(*) FROM Leyendas WHERE idFormaDePago = @p0) + (SELECT COUNT(*) FROM Configuracion WHERE idFormaPagoContraAsiento = @p0)", forma.ID())) > 0)
                throw new Exception("No se puede eliminar " + forma.Nombre + " porque la usan operaciones, cajas, leyendas o la configuración.");
            cBaseDatos.Ejecutar("DELETE FROM FormasDePago WHERE id = @p0", forma.ID());
            _formas.Remove(forma.ID());
        }

        internal static cFormaDePago Traer(int id)
        {
            cFormaDePago forma;
            if (_formas.TryGetValue(id, out forma)) return forma;
            // Rows[0] throws if no row has that id.
            return Crear(cBaseDatos.Consultar("SELECT * FROM FormasDePago WHERE id = @p0", id).Rows[0]);
        }

        private static cFormaDePago Crear(DataRow fila)
        {
            // Direct casts: every one of these columns must be non-null.
            cFormaDePago forma = new cFormaDePago((string)fila["nombre"], (bool)fila["alteraCaja"], (bool)fila["verCuentas"], (bool)fila["enviarDatos"],
                (bool)fila["senia"], (bool)fila["pago"], (bool)fila["venta"], (bool)fila["ingreso"], (bool)fila["egreso"]);
            forma._id = (int)fila["id"];
            // Returns the map's instance for the id.
            return cBaseDatos.Unico(_formas, forma._id, forma);
        }
    }
}
