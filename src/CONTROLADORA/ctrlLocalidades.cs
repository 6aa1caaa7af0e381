using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Provincias y localidades de las personas.
    /// </summary>
    public class ctrlLocalidades
    {
        #region Atributos
        private static readonly Dictionary<int, cProvincia> _provincias = new Dictionary<int, cProvincia>();
        private static readonly Dictionary<int, cLocalidad> _localidades = new Dictionary<int, cLocalidad>();
        #endregion

        public ctrlLocalidades()
        {
        }

        #region Provincias
        public cProvincia BuscarProvinciaDe(cLocalidad localidad)
        {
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

        internal static cLocalidad Traer(int id)
        {
            cLocalidad localidad;
            if (_localidades.TryGetValue(id, out localidad)) return localidad;
            return Crear(cBaseDatos.Consultar("SELECT * FROM Localidades WHERE id = @p0", id).Rows[0]);
        }

        private static cLocalidad Crear(DataRow fila)
        {
            cLocalidad localidad = new cLocalidad((string)fila["nombre"], TraerProvincia((int)fila["idProvincia"]));
            localidad._id = (int)fila["id"];
            return cBaseDatos.Unico(_localidades, localidad._id, localidad);
        }
        #endregion
    }
}
