/*
 * Manages users, their permission profiles and their color interfaces, each in its own table and
 * its own static id-keyed map. A user is built only after its locality, profile and interface are
 * resolved through their Traer methods, which try the map before the database. Saving an existing
 * record updates the row and then copies the new data into the old instance, so objects held
 * elsewhere see the change without being replaced. Deletes first count referencing rows and throw
 * with a message if any exist.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// System users, with their permission profiles and color interfaces.
    /// </summary>
    public class ctrlUsuarios
    {
        #region Atributos
        /// <summary>
        /// All three maps are static, so users, profiles and interfaces are shared by every
        /// instance of this class.
        /// </summary>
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
            // Convert.ToInt32 accepts whatever numeric type the COUNT comes back as. The result is
            // true as soon as one user exists.
            return Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Usuarios")) > 0;
        }

        public List<cUsuario> DevolverLista()
        {
            List<cUsuario> lista = new List<cUsuario>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Usuarios ORDER BY nombre").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        /// <summary>
        /// The as cast yields null for an unknown id or a NULL key, and that null equals clave only
        /// when clave is null too.
        /// </summary>
        public bool Login(cUsuario usuario, string clave)
        {
            // Compared here: the database collation would ignore case and trailing spaces.
            return (cBaseDatos.Valor("SELECT clave FROM Usuarios WHERE id = @p0", usuario.ID()) as string) == clave;
        }

        /// <summary>
        /// The users plus an unsaved one called "Ninguno", to choose no sender.
        /// </summary>
        public List<cUsuario> ListaParaComboBoxConNinguno()
        {
            List<cUsuario> lista = DevolverLista();
            // The second argument is the DNI, 0 here. Guardar rejects a DNI of 0 or less and the
            // name Ninguno, so this entry cannot be saved as a real user, and its id is never set.
            lista.Add(new cUsuario("Ninguno", 0, "", "", "", "", null, "", null, null));
            return lista;
        }

        /// <summary>
        /// The user with that id, or null if it does not exist.
        /// </summary>
        public cUsuario Buscar(int id)
        {
            // Same lookup as Traer: the cached instance first, then the database.
            return Traer(id);
        }

        internal static cUsuario Traer(int id)
        {
            cUsuario usuario;
            if (_usuarios.TryGetValue(id, out usuario)) return usuario;
            DataTable tabla = cBaseDatos.Consultar("SELECT * FROM Usuarios WHERE id = @p0", id);
            // Unlike TraerPermiso and TraerInterfaz, a missing row gives null instead of an
            // exception.
            return tabla.Rows.Count == 0 ? null : Crear(tabla.Rows[0]);
        }

        /// <summary>
        /// viejo null adds the new user; otherwise saves nuevo in place of viejo and copies its
        /// data into viejo, the instance the windows share (and cConfiguracion.UsuarioLogueado).
        /// </summary>
        public void Guardar(cUsuario viejo, cUsuario nuevo)
        {
            // These checks run in this order and stop at the first failure, before anything is
            // written.
            if (nuevo.DNI <= 0) throw new Exception("Ingrese el DNI del usuario.");
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del usuario.");
            // "Ninguno" is the pseudo-user of ListaParaComboBoxConNinguno.
            if (nuevo.Nombre.Trim().Equals("Ninguno", StringComparison.OrdinalIgnoreCase)) throw new Exception("El nombre Ninguno está reservado, elija otro.");
            // The key is not trimmed, so only an exactly empty string is refused.
            if (nuevo._clave == "") throw new Exception("Ingrese la clave del usuario.");
            if (nuevo.Permiso == null || nuevo.oInterfaz() == null) throw new Exception("Elija el perfil de permisos y la interfaz del usuario.");
            // The duplicate check skips the edited user's own row, and with no viejo it passes 0.
            // Nombre is not trimmed here, unlike in the checks above.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Usuarios WHERE nombre = @p0 AND id <> @p1", nuevo.Nombre, viejo == null ? 0 : viejo.ID())) > 0)
                throw new Exception("Ya existe un usuario llamado " + nuevo.Nombre + ".");
            // There are eleven values. @p0 to @p9 fill the columns in both statements, and @p10,
            // viejo's id, is read only by the UPDATE's WHERE. oLocalidad()?.ID() yields null when
            // no locality is set.
            object[] valores = { nuevo.Nombre, nuevo.DNI, nuevo.Telefono(), nuevo.Celular(), nuevo.Direccion(), nuevo.Mail(), nuevo.oLocalidad()?.ID(),
                nuevo._clave, nuevo.Permiso.ID(), nuevo.oInterfaz().ID(), viejo?.ID() };
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Usuarios (nombre, dni, telefono, celular, direccion, mail, idLocalidad, clave, idPermiso, idInterfaz) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)", valores);
                _usuarios[nuevo._id] = nuevo;
                return;
            }
            cBaseDatos.Ejecutar("UPDATE Usuarios SET nombre = @p0, dni = @p1, telefono = @p2, celular = @p3, direccion = @p4, mail = @p5, idLocalidad = @p6, clave = @p7, idPermiso = @p8, idInterfaz = @p9 WHERE id = @p10", valores);
            // No map update follows. The shared instance viejo takes the edited data through the
            // copy, with nuevo first given its id.
            nuevo._id = viejo._id;
            cBaseDatos.Copiar(nuevo, viejo);
        }

        public void Eliminar(cUsuario usuario)
        {
            // One scalar adds three counts that reuse @p0. For example, 2 reservations, 0
            // operations and 1 note sent or received sum to 3, so the exception is thrown and
            // nothing is deleted.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT (SELECT COUNT(*) FROM Reservas WHERE idUsuario = @p0) + (SELECT COUNT(*) FROM Operaciones WHERE idUsuario = @p0)" +
                " + (SELECT COUNT(*) FROM Notas WHERE idEmisor = @p0 OR idReceptor = @p0)", usuario.ID())) > 0)
                throw new Exception("No se puede eliminar a " + usuario.Nombre + " porque tiene reservas, operaciones o notas.");
            cBaseDatos.Ejecutar("DELETE FROM Usuarios WHERE id = @p0", usuario.ID());
            _usuarios.Remove(usuario.ID());
        }

        private static cUsuario Crear(DataRow fila)
        {
            // Nullable text columns become "" and a NULL idLocalidad becomes a null locality. The
            // profile and interface are resolved before the user exists, reusing cached instances
            // when present.
            cUsuario usuario = new cUsuario((string)fila["nombre"], (int)fila["dni"], fila["telefono"] as string ?? "", fila["celular"] as string ?? "",
                fila["direccion"] as string ?? "", fila["mail"] as string ?? "", fila["idLocalidad"] is DBNull ? null : ctrlLocalidades.Traer((int)fila["idLocalidad"]),
                (string)fila["clave"], TraerPermiso((int)fila["idPermiso"]), TraerInterfaz((int)fila["idInterfaz"]));
            usuario._id = (int)fila["id"];
            return cBaseDatos.Unico(_usuarios, usuario._id, usuario);
        }
        #endregion

        #region Permisos e interfaces
        public List<cPermiso> DevolverListaPermisos()
        {
            List<cPermiso> lista = new List<cPermiso>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Permisos ORDER BY id").Rows)
                lista.Add(CrearPermiso(fila));
            return lista;
        }

        /// <summary>
        /// Like Guardar: the edited profile is copied into the instance its users hold.
        /// </summary>
        public void GuardarPermiso(cPermiso viejo, cPermiso nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del perfil de permisos.");
            // There are fourteen values: the name, the twelve permission flags as @p1 to @p12, and
            // viejo's id as @p13 for the UPDATE's WHERE. Unlike users, profiles get no
            // duplicate-name check.
            object[] valores = { nuevo.Nombre, nuevo.Reservas(), nuevo.Unidades(), nuevo.Usuarios(), nuevo.Ocupaciones(), nuevo.Cuentas(), nuevo.Cajas(),
                nuevo.Operaciones(), nuevo.Configuracion(), nuevo.Bar(), nuevo.Ventas(), nuevo.Verificador(), nuevo.Estadisticas(), viejo?.ID() };
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Permisos (nombre, reservas, unidades, usuarios, ocupaciones, cuentas, cajas, operaciones, configuracion, bar, ventas, verificador, estadisticas)" +
                    " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)", valores);
                _permisos[nuevo._id] = nuevo;
                return;
            }
            cBaseDatos.Ejecutar("UPDATE Permisos SET nombre = @p0, reservas = @p1, unidades = @p2, usuarios = @p3, ocupaciones = @p4, cuentas = @p5, cajas = @p6, operaciones = @p7," +
                " configuracion = @p8, bar = @p9, ventas = @p10, verificador = @p11, estadisticas = @p12 WHERE id = @p13", valores);
            nuevo._id = viejo._id;
            // As in Guardar, viejo keeps its identity and takes the edited data, so users already
            // holding this profile see the change.
            cBaseDatos.Copiar(nuevo, viejo);
        }

        public void EliminarPermiso(cPermiso permiso)
        {
            // A profile still assigned to any user is refused before the DELETE runs.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Usuarios WHERE idPermiso = @p0", permiso.ID())) > 0)
                throw new Exception("No se puede eliminar el perfil " + permiso.Nombre + " porque lo usan usuarios.");
            cBaseDatos.Ejecutar("DELETE FROM Permisos WHERE id = @p0", permiso.ID());
            _permisos.Remove(permiso.ID());
        }

        internal static cPermiso TraerPermiso(int id)
        {
            cPermiso permiso;
            if (_permisos.TryGetValue(id, out permiso)) return permiso;
            // Uncached ids go to the database. DataRowCollection throws IndexOutOfRangeException
            // when no row has that id.
            return CrearPermiso(cBaseDatos.Consultar("SELECT * FROM Permisos WHERE id = @p0", id).Rows[0]);
        }

        private static cPermiso CrearPermiso(DataRow fila)
        {
            // Each of the twelve permission columns is cast to bool, so a NULL in any of them
            // makes the cast throw.
            cPermiso permiso = new cPermiso((string)fila["nombre"], (bool)fila["reservas"], (bool)fila["unidades"], (bool)fila["usuarios"], (bool)fila["ocupaciones"],
                (bool)fila["cuentas"], (bool)fila["cajas"], (bool)fila["operaciones"], (bool)fila["configuracion"], (bool)fila["bar"], (bool)fila["ventas"],
                (bool)fila["verificador"], (bool)fila["estadisticas"]);
            permiso._id = (int)fila["id"];
            return cBaseDatos.Unico(_permisos, permiso._id, permiso);
        }

        public List<cInterfaz> DevolverListaInterfaces()
        {
            List<cInterfaz> lista = new List<cInterfaz>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Interfaces ORDER BY id").Rows)
                lista.Add(CrearInterfaz(fila));
            return lista;
        }

        /// <summary>
        /// Like Guardar: the edited interface is copied into the instance its users hold.
        /// </summary>
        public void GuardarInterfaz(cInterfaz viejo, cInterfaz nuevo)
        {
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre de la interfaz.");
            // The five colors are stored as ARGB integers and rebuilt with Color.FromArgb in
            // CrearInterfaz. @p6 carries viejo's id, used only by the UPDATE.
            object[] valores = { nuevo.Nombre, nuevo.Fondo().COLOR.ToArgb(), nuevo.Grilla().COLOR.ToArgb(), nuevo.BtnDown().COLOR.ToArgb(),
                nuevo.BtnHover().COLOR.ToArgb(), nuevo.BtnNormal().COLOR.ToArgb(), viejo?.ID() };
            if (viejo == null)
            {
                nuevo._id = cBaseDatos.Insertar("INSERT INTO Interfaces (nombre, fondo, grilla, btnDown, btnHover, btnNormal) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", valores);
                _interfaces[nuevo._id] = nuevo;
                return;
            }
            cBaseDatos.Ejecutar("UPDATE Interfaces SET nombre = @p0, fondo = @p1, grilla = @p2, btnDown = @p3, btnHover = @p4, btnNormal = @p5 WHERE id = @p6", valores);
            nuevo._id = viejo._id;
            cBaseDatos.Copiar(nuevo, viejo);
        }

        public void EliminarInterfaz(cInterfaz interfaz)
        {
            // An interface assigned to any user is refused before the DELETE.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Usuarios WHERE idInterfaz = @p0", interfaz.ID())) > 0)
                throw new Exception("No se puede eliminar la interfaz " + interfaz.Nombre + " porque la usan usuarios.");
            cBaseDatos.Ejecutar("DELETE FROM Interfaces WHERE id = @p0", interfaz.ID());
            _interfaces.Remove(interfaz.ID());
        }

        internal static cInterfaz TraerInterfaz(int id)
        {
            cInterfaz interfaz;
            if (_interfaces.TryGetValue(id, out interfaz)) return interfaz;
            // Works like TraerPermiso: cache first, and an unknown id throws instead of returning
            // null.
            return CrearInterfaz(cBaseDatos.Consultar("SELECT * FROM Interfaces WHERE id = @p0", id).Rows[0]);
        }

        private static cInterfaz CrearInterfaz(DataRow fila)
        {
            // Each stored integer becomes a Color through FromArgb, the inverse of the ToArgb used
            // when saving.
            cInterfaz interfaz = new cInterfaz((string)fila["nombre"], Color.FromArgb((int)fila["fondo"]), Color.FromArgb((int)fila["grilla"]),
                Color.FromArgb((int)fila["btnDown"]), Color.FromArgb((int)fila["btnHover"]), Color.FromArgb((int)fila["btnNormal"]));
            interfaz._id = (int)fila["id"];
            return cBaseDatos.Unico(_interfaces, interfaz._id, interfaz);
        }
        #endregion
    }
}
