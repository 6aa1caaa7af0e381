using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Usuarios del sistema, con sus perfiles de permisos e interfaces de colores.
    /// </summary>
    public class ctrlUsuarios
    {
        #region Atributos
        private static readonly Dictionary<int, cUsuario> _usuarios = new Dictionary<int, cUsuario>();
        private static readonly Dictionary<int, cPermiso> _permisos = new Dictionary<int, cPermiso>();
        private static readonly Dictionary<int, cInterfaz> _interfaces = new Dictionary<int, cInterfaz>();
        #endregion

        public ctrlUsuarios()
        {
        }

        #region Usuarios
        public bool HayUsuarios()
        {
            return Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Usuarios")) > 0;
        }

        public List<cUsuario> DevolverLista()
        {
            List<cUsuario> lista = new List<cUsuario>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Usuarios ORDER BY nombre").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        public bool Login(cUsuario usuario, string clave)
        {
            // Compared here: the database collation would ignore case and trailing spaces.
            return (cBaseDatos.Valor("SELECT clave FROM Usuarios WHERE id = @p0", usuario.ID()) as string) == clave;
        }

        /// <summary>
        /// Los usuarios más uno sin guardar llamado "Ninguno", para no elegir remitente.
        /// </summary>
        public List<cUsuario> ListaParaComboBoxConNinguno()
        {
            List<cUsuario> lista = DevolverLista();
            lista.Add(new cUsuario("Ninguno", 0, "", "", "", "", null, "", null, null));
            return lista;
        }

        /// <summary>
        /// El usuario de ese id, o null si no existe.
        /// </summary>
        public cUsuario Buscar(int id)
        {
            return Traer(id);
        }

        internal static cUsuario Traer(int id)
        {
            cUsuario usuario;
            if (_usuarios.TryGetValue(id, out usuario)) return usuario;
            DataTable tabla = cBaseDatos.Consultar("SELECT * FROM Usuarios WHERE id = @p0", id);
            return tabla.Rows.Count == 0 ? null : Crear(tabla.Rows[0]);
        }

        private static cUsuario Crear(DataRow fila)
        {
            cUsuario usuario = new cUsuario((string)fila["nombre"], (int)fila["dni"], fila["telefono"] as string ?? "", fila["celular"] as string ?? "",
                fila["direccion"] as string ?? "", fila["mail"] as string ?? "", fila["idLocalidad"] is DBNull ? null : ctrlLocalidades.Traer((int)fila["idLocalidad"]),
                (string)fila["clave"], TraerPermiso((int)fila["idPermiso"]), TraerInterfaz((int)fila["idInterfaz"]));
            usuario._id = (int)fila["id"];
            return cBaseDatos.Unico(_usuarios, usuario._id, usuario);
        }
        #endregion

        #region Permisos e interfaces
        internal static cPermiso TraerPermiso(int id)
        {
            cPermiso permiso;
            if (_permisos.TryGetValue(id, out permiso)) return permiso;
            DataRow fila = cBaseDatos.Consultar("SELECT * FROM Permisos WHERE id = @p0", id).Rows[0];
            permiso = new cPermiso((string)fila["nombre"], (bool)fila["reservas"], (bool)fila["unidades"], (bool)fila["usuarios"], (bool)fila["ocupaciones"],
                (bool)fila["cuentas"], (bool)fila["cajas"], (bool)fila["operaciones"], (bool)fila["configuracion"], (bool)fila["bar"], (bool)fila["ventas"],
                (bool)fila["verificador"], (bool)fila["estadisticas"]);
            permiso._id = id;
            _permisos[id] = permiso;
            return permiso;
        }

        internal static cInterfaz TraerInterfaz(int id)
        {
            cInterfaz interfaz;
            if (_interfaces.TryGetValue(id, out interfaz)) return interfaz;
            DataRow fila = cBaseDatos.Consultar("SELECT * FROM Interfaces WHERE id = @p0", id).Rows[0];
            interfaz = new cInterfaz((string)fila["nombre"], Color.FromArgb((int)fila["fondo"]), Color.FromArgb((int)fila["grilla"]),
                Color.FromArgb((int)fila["btnDown"]), Color.FromArgb((int)fila["btnHover"]), Color.FromArgb((int)fila["btnNormal"]));
            interfaz._id = id;
            _interfaces[id] = interfaz;
            return interfaz;
        }
        #endregion
    }
}
