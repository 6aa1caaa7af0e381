/*
 * Keeps provinces and localities in two static maps by id; each locality holds its province
 * object, resolved through TraerProvincia when the row is built. Every read goes through Crear or
 * CrearProvincia, so callers share one instance per id. Guardar may insert a new province first,
 * then adds or updates the locality; after an update or a delete, BorrarSiQuedaVacia removes the
 * former province once no locality refers to it. Provinces have no save or delete of their own
 * here: they are created and removed along with their localities.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Provinces and localities of people.
    /// </summary>
    public class ctrlLocalidades
    {
        #region Atributos
        /// <summary>
        /// Static map of provinces by id, shared with the localities' province references.
        /// </summary>
        private static readonly Dictionary<int, cProvincia> _provincias = new Dictionary<int, cProvincia>();
        /// <summary>
        /// Static map of localities by id.
        /// </summary>
        private static readonly Dictionary<int, cLocalidad> _localidades = new Dictionary<int, cLocalidad>();
        #endregion

        public ctrlLocalidades()
        {
        }

        #region Provincias
        public cProvincia BuscarProvinciaDe(cLocalidad localidad)
        {
            // Reads the province from the locality object itself, with no query.
            return localidad.oProvincia();
        }

        public List<cProvincia> DevolverListaProvincias()
        {
            List<cProvincia> lista = new List<cProvincia>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Provincias ORDER BY nombre").Rows)
                lista.Add(CrearProvincia(fila));
            return lista;
        }

        private static cProvincia TraerProvincia(int id)
        {
            cProvincia provincia;
            if (_provincias.TryGetValue(id, out provincia)) return provincia;
            // Rows[0] throws if no province has that id.
            return CrearProvincia(cBaseDatos.Consultar("SELECT * FROM Provincias WHERE id = @p0", id).Rows[0]);
        }

        private static cProvincia CrearProvincia(DataRow fila)
        {
            cProvincia provincia = new cProvincia((string)fila["nombre"]);
            provincia._id = (int)fila["id"];
            return cBaseDatos.Unico(_provincias, provincia._id, provincia);
        }
        #endregion

        #region Localidades
        public List<cLocalidad> DevolverLista(cProvincia provincia)
        {
            List<cLocalidad> lista = new List<cLocalidad>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Localidades WHERE idProvincia = @p0 ORDER BY nombre", provincia.ID()).Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        /// <summary>
        /// All localities, by province.
        /// </summary>
        public List<cLocalidad> DevolverLista()
        {
            List<cLocalidad> lista = new List<cLocalidad>();
            // Ordered by province name, then locality name; the inner join leaves out a locality
            // whose province row is missing.
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT l.* FROM Localidades l JOIN Provincias p ON p.id = l.idProvincia ORDER BY p.nombre, l.nombre").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        /// <summary>
        /// viejo null adds the new locality; otherwise saves it in place of viejo and copies its
        /// data into viejo. An unsaved province (ID() 0) is added first, and one left without
        /// localities is deleted.
        /// </summary>
        public void Guardar(cLocalidad viejo, cLocalidad nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre de la localidad.");
            cProvincia provincia = nuevo.oProvincia();
            // A blank province name is rejected even for a saved province.
            if (provincia.Nombre.Trim() == "") throw new Exception("Ingrese la provincia de la localidad.");
            // ID 0 marks an unsaved province; it is inserted and mapped first so the locality row
            // below can use its new id.
            if (provincia.ID() == 0)
            {
                provincia._id = cBaseDatos.Insertar("INSERT INTO Provincias (nombre) VALUES (@p0)", provincia.Nombre);
                _provincias[provincia._id] = provincia;
            }
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Localidades (nombre, idProvincia) VALUES (@p0, @p1)", nuevo.Nombre, provincia.ID());
                _localidades[nuevo._id] = nuevo;
                return;
            }
            cBaseDatos.Ejecutar("UPDATE Localidades SET nombre = @p0, idProvincia = @p1 WHERE id = @p2", nuevo.Nombre, provincia.ID(), viejo.ID());
            // Read before Copiar, since after it viejo holds nuevo's data.
            cProvincia anterior = viejo.oProvincia();
            nuevo._id = viejo._id;
            cBaseDatos.Copiar(nuevo, viejo);
            // If the locality moved, the old province may now be empty. Example: moving the only
            // locality of province 1 to province 2 deletes province 1; if it stayed in the same
            // province, NOT EXISTS fails and nothing is deleted.
            BorrarSiQuedaVacia(anterior);
        }

        public void Eliminar(cLocalidad localidad)
        {
            // The counts are summed, so any user, client or owner of the locality blocks the
            // delete.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT (SELECT COUNT(*) FROM Usuarios WHERE idLocalidad = @p0) + (SELECT COUNT(*) FROM Clientes WHERE idLocalidad = @p0)" +
                " + (SELECT COUNT(*) FROM Propietarios WHERE idLocalidad = @p0)", localidad.ID())) > 0)
                throw new Exception("No se puede eliminar " + localidad.Nombre + " porque la usan usuarios, clientes o propietarios.");
            cBaseDatos.Ejecutar("DELETE FROM Localidades WHERE id = @p0", localidad.ID());
            _localidades.Remove(localidad.ID());
            // Runs after the row is deleted, so the emptiness check no longer sees this locality.
            BorrarSiQuedaVacia(localidad.oProvincia());
        }

        private static void BorrarSiQuedaVacia(cProvincia provincia)
        {
            // The map entry is removed only when the conditional delete actually removed a row,
            // judged by the affected-row count.
            if (cBaseDatos.Ejecutar("DELETE FROM Provincias WHERE id = @p0 AND NOT EXISTS (SELECT * FROM Localidades WHERE idProvincia = @p0)", provincia.ID()) > 0)
                _provincias.Remove(provincia.ID());
        }

        internal static cLocalidad Traer(int id)
        {
            cLocalidad localidad;
            if (_localidades.TryGetValue(id, out localidad)) return localidad;
            // Rows[0] throws if no locality has that id.
            return Crear(cBaseDatos.Consultar("SELECT * FROM Localidades WHERE id = @p0", id).Rows[0]);
        }

        private static cLocalidad Crear(DataRow fila)
        {
            // The province is resolved through TraerProvincia, so it comes from the province map
            // when already loaded.
            cLocalidad localidad = new cLocalidad((string)fila["nombre"], TraerProvincia((int)fila["idProvincia"]));
            localidad._id = (int)fila["id"];
            return cBaseDatos.Unico(_localidades, localidad._id, localidad);
        }
        #endregion
    }
}
