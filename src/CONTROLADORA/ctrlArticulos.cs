/*
 * Keeps bar articles and their consumptions in the database, with a static map so every caller in
 * the process shares one cArticulo per id. Reads go through Crear, which lets cBaseDatos.Unico
 * refresh an existing instance in place instead of replacing it, so open screens see the new data.
 * Saving or deleting a consumption returns a cRegistro describing the change for the other
 * workstations; consumptions themselves are read fresh each time and not cached.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Bar articles and their consumption (sales to a stay).
    /// </summary>
    public class ctrlArticulos
    {
        #region Atributos
        private static readonly Dictionary<int, cArticulo> _articulos = new Dictionary<int, cArticulo>();
        #endregion

        public ctrlArticulos()
        {
        }

        public List<cArticulo> DevolverLista()
        {
            List<cArticulo> lista = new List<cArticulo>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Articulos ORDER BY descripcion").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        public void Guardar(cArticulo viejo, cArticulo nuevo)
        {
            // A blank or all-space description is rejected before any database access.
            if (nuevo.Descripcion.Trim() == "") throw new Exception("Ingrese la descripción del artículo.");
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Articulos (descripcion, precio) VALUES (@p0, @p1)", nuevo.Descripcion, nuevo.Precio);
                _articulos[nuevo._id] = nuevo;
                return;
            }
            cBaseDatos.Ejecutar("UPDATE Articulos SET descripcion = @p0, precio = @p1 WHERE id = @p2", nuevo.Descripcion, nuevo.Precio, viejo.ID());
            // viejo's id goes into nuevo first, because Copiar copies every field and would
            // otherwise overwrite viejo's id with nuevo's.
            nuevo._id = viejo._id;
            cBaseDatos.Copiar(nuevo, viejo);
        }

        public void Eliminar(cArticulo articulo)
        {
            // An article referenced by any sale row cannot be deleted; the map entry is removed
            // only after the delete succeeds.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Ventas WHERE idArticulo = @p0", articulo.ID())) > 0)
                throw new Exception("No se puede eliminar " + articulo.Descripcion + " porque tiene consumos.");
            cBaseDatos.Ejecutar("DELETE FROM Articulos WHERE id = @p0", articulo.ID());
            _articulos.Remove(articulo.ID());
        }

        #region Consumos
        public List<cVenta> DevolverConsumos(cEstadia estadia)
        {
            List<cVenta> lista = new List<cVenta>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Ventas WHERE idOcupacion = @p0 ORDER BY fecha, id", estadia.ID()).Rows)
            {
                // Articles come through Traer, so each sale points at the shared cached instance.
                cVenta venta = new cVenta((int)fila["idOcupacion"], Traer((int)fila["idArticulo"]), (int)fila["cantidad"], (decimal)fila["importe"], (DateTime)fila["fecha"]);
                venta._id = (int)fila["id"];
                lista.Add(venta);
            }
            return lista;
        }

        /// <summary>
        /// viejo null adds the new consumption; otherwise saves it in place of viejo. Returns the
        /// sale record for the other workstations.
        /// </summary>
        public cRegistro GuardarConsumo(cVenta viejo, cVenta nuevo)
        {
            if (nuevo.NroOcupacion() == 0) throw new Exception("Elija la estadía que consumió.");
            if (nuevo.Articulo == null) throw new Exception("Elija el artículo consumido.");
            // One array serves both branches: the insert uses @p0 to @p4, the update also uses
            // @p5, the id of viejo, which is null when adding.
            object[] valores = { nuevo.NroOcupacion(), nuevo.Articulo.ID(), nuevo.Cantidad, nuevo.Importe, nuevo.Fecha, viejo?.ID() };
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Ventas (idOcupacion, idArticulo, cantidad, importe, fecha) VALUES (@p0, @p1, @p2, @p3, @p4)", valores);
                // Record fields are occupation, reservation, operation, sale, place, then the add,
                // modify and delete flags; here the occupation and the new sale id go with add
                // set.
                return new cRegistro(nuevo.NroOcupacion(), 0, 0, nuevo.ID(), 0, true, false, false);
            }
            cBaseDatos.Ejecutar("UPDATE Ventas SET idOcupacion = @p0, idArticulo = @p1, cantidad = @p2, importe = @p3, fecha = @p4 WHERE id = @p5", valores);
            nuevo._id = viejo._id;
            cBaseDatos.Copiar(nuevo, viejo);
            // After Copiar, viejo carries nuevo's occupation, so the record names the stay the
            // sale now belongs to.
            return new cRegistro(viejo.NroOcupacion(), 0, 0, viejo.ID(), 0, false, true, false);
        }

        public cRegistro EliminarConsumo(cVenta venta)
        {
            cBaseDatos.Ejecutar("DELETE FROM Ventas WHERE id = @p0", venta.ID());
            return new cRegistro(venta.NroOcupacion(), 0, 0, venta.ID(), 0, false, false, true);
        }
        #endregion

        internal static cArticulo Traer(int id)
        {
            cArticulo articulo;
            if (_articulos.TryGetValue(id, out articulo)) return articulo;
            // On a cache miss the id must exist in Articulos; with no row, Rows[0] throws.
            return Crear(cBaseDatos.Consultar("SELECT * FROM Articulos WHERE id = @p0", id).Rows[0]);
        }

        private static cArticulo Crear(DataRow fila)
        {
            cArticulo articulo = new cArticulo((string)fila["descripcion"], (decimal)fila["precio"]);
            articulo._id = (int)fila["id"];
            return cBaseDatos.Unico(_articulos, articulo._id, articulo);
        }
    }
}
