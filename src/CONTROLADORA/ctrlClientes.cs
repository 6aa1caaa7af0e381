/*
 * Reads, searches, adds, edits and deletes clients in the Clientes table, keyed by DNI. Every row
 * read goes through Crear, which registers the client in a static map, and Buscar checks that map
 * before querying. Guardar and Eliminar keep the map in step with the table, and both refuse
 * changes that would leave reservations pointing at a DNI that no longer exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Clients, identified by their DNI.
    /// </summary>
    public class ctrlClientes
    {
        #region Atributos
        /// <summary>
        /// Static, so every ctrlClientes instance sees the same map; entries are added by Crear and
        /// Guardar, and dropped by Guardar and Eliminar.
        /// </summary>
        private static readonly Dictionary<int, cCliente> _clientes = new Dictionary<int, cCliente>();
        #endregion

        public ctrlClientes()
        {
        }

        #region Busquedas
        public List<object> BuscarPorNombre(string nombre)
        {
            // The text is wrapped in % so it matches anywhere in the column; an empty text matches
            // every row whose column is not null. The mail and patente searches below work the
            // same way.
            return new List<object>(Listar(" WHERE nombre LIKE @p0", "%" + nombre + "%"));
        }

        public List<object> BuscarPorMail(string mail)
        {
            return new List<object>(Listar(" WHERE mail LIKE @p0", "%" + mail + "%"));
        }

        public List<object> BuscarPorPatente(string patente)
        {
            return new List<object>(Listar(" WHERE patente LIKE @p0", "%" + patente + "%"));
        }

        public List<cCliente> DevolverLista()
        {
            return Listar("");
        }

        /// <summary>
        /// Clients whose name, DNI or mail contains the text.
        /// </summary>
        public List<cCliente> DevolverLista(string texto)
        {
            // The one parameter @p0 serves all three conditions, and casting dni to text lets a
            // partial number match, so "123" finds DNI 41234567.
            return Listar(" WHERE nombre LIKE @p0 OR CAST(dni AS CHAR) LIKE @p0 OR mail LIKE @p0", "%" + texto + "%");
        }

        /// <summary>
        /// The client saved with that DNI, or null if there is none.
        /// </summary>
        public cCliente Buscar(int dni)
        {
            cCliente cliente;
            if (_clientes.TryGetValue(dni, out cliente)) return cliente;
            DataTable tabla = cBaseDatos.Consultar("SELECT * FROM Clientes WHERE dni = @p0", dni);
            return tabla.Rows.Count == 0 ? null : Crear(tabla.Rows[0]);
        }

        private static List<cCliente> Listar(string condicion, params object[] valores)
        {
            List<cCliente> lista = new List<cCliente>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Clientes" + condicion + " ORDER BY nombre", valores).Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        private static cCliente Crear(DataRow fila)
        {
            // Null text columns become "", a null locality becomes null, and a missing birth date
            // reads as today.
            cCliente cliente = new cCliente((int)fila["dni"], (string)fila["nombre"], fila["telefono"] as string ?? "", fila["celular"] as string ?? "",
                fila["direccion"] as string ?? "", fila["mail"] as string ?? "", fila["idLocalidad"] is DBNull ? null : ctrlLocalidades.Traer((int)fila["idLocalidad"]),
                fila["profesion"] as string ?? "", fila["fechaNac"] is DBNull ? DateTime.Today : (DateTime)fila["fechaNac"], fila["patente"] as string ?? "");
            // Returns what cBaseDatos.Unico gives for this DNI against the shared map, which need
            // not be the object built above.
            return cBaseDatos.Unico(_clientes, cliente.DNI, cliente);
        }
        #endregion

        #region ABM
        /// <summary>
        /// viejo null adds the new client; otherwise saves nuevo in place of viejo and copies its
        /// data into viejo, the instance the windows share.
        /// </summary>
        public void Guardar(cCliente viejo, cCliente nuevo)
        {
            if (nuevo.DNI <= 0) throw new Exception("Ingrese el DNI del cliente.");
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del cliente.");
            // The duplicate check runs only for a new client or a changed DNI, so saving a client
            // under its own DNI does not collide with itself.
            if ((viejo == null || viejo.DNI != nuevo.DNI) && Existe(nuevo.DNI))
                throw new Exception("Ya existe un cliente con el DNI " + nuevo.DNI + ".");

            // Eleven values: @p0 to @p9 are the columns, and @p10, the old DNI, is read only by
            // the UPDATE's WHERE.
            object[] valores = { nuevo.DNI, nuevo.Nombre, nuevo.Telefono(), nuevo.Celular(), nuevo.Direccion(), nuevo.Mail(), nuevo.oLocalidad()?.ID(),
                nuevo.Profesion(), nuevo.FechaNac().Date, nuevo.Patente(), viejo?.DNI };
            if (viejo == null)
            {
                cBaseDatos.Ejecutar("INSERT INTO Clientes (dni, nombre, telefono, celular, direccion, mail, idLocalidad, profesion, fechaNac, patente) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)", valores);
                _clientes[nuevo.DNI] = nuevo;
                return;
            }
            // Checked after the duplicate test, and only when the DNI changes, since reservations
            // refer to the client by dniCliente.
            if (viejo.DNI != nuevo.DNI && TieneReservas(viejo.DNI))
                throw new Exception("No se puede cambiar el DNI de un cliente que tiene reservas.");
            cBaseDatos.Ejecutar("UPDATE Clientes SET dni = @p0, nombre = @p1, telefono = @p2, celular = @p3, direccion = @p4, mail = @p5, idLocalidad = @p6, profesion = @p7, fechaNac = @p8, patente = @p9 WHERE dni = @p10", valores);
            // Remove runs before Copiar because afterwards viejo.DNI holds the new value; changing
            // DNI 30 to 31 drops key 30 and then stores viejo under 31.
            _clientes.Remove(viejo.DNI);
            cBaseDatos.Copiar(nuevo, viejo);
            _clientes[viejo.DNI] = viejo;
        }

        public void Eliminar(cCliente cliente)
        {
            if (TieneReservas(cliente.DNI))
                throw new Exception("No se puede eliminar a " + cliente.Nombre + " porque tiene reservas.");
            cBaseDatos.Ejecutar("DELETE FROM Clientes WHERE dni = @p0", cliente.DNI);
            _clientes.Remove(cliente.DNI);
        }

        private static bool Existe(int dni)
        {
            return Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Clientes WHERE dni = @p0", dni)) > 0;
        }

        private static bool TieneReservas(int dni)
        {
            return Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Reservas WHERE dniCliente = @p0", dni)) > 0;
        }
        #endregion
    }
}
