/*
 * Keeps the owners of accounts and units, with a static map by id that DevolverLista and Traer
 * both fill through Crear. Guardar inserts through Agregar when there is no previous owner.
 * Otherwise it updates the row and copies the new data into the existing instance. Deleting is
 * refused while any account or place refers to the owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Owners of bank accounts and of third-party units.
    /// </summary>
    public class ctrlPropietarios
    {
        #region Atributos
        /// <summary>
        /// Static and shared by all instances and by Traer.
        /// </summary>
        private static readonly Dictionary<int, cPropietario> _propietarios = new Dictionary<int, cPropietario>();
        #endregion

        public ctrlPropietarios()
        {
        }

        public void Agregar(cPropietario propietario)
        {
            // Agregar checks the name itself, because Guardar returns before its own name check
            // when viejo is null.
            if (propietario.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del propietario.");
            // An owner with no locality passes null for idLocalidad through ?.ID().
            propietario._id = cBaseDatos.Insertar("INSERT INTO Propietarios (dni, nombre, telefono, celular, direccion, mail, idLocalidad) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                propietario.DNI, propietario.Nombre, propietario.Telefono(), propietario.Celular(), propietario.Direccion(), propietario.Mail(), propietario.oLocalidad()?.ID());
            _propietarios[propietario._id] = propietario;
        }

        /// <summary>
        /// viejo null adds the new owner; otherwise saves it in place of viejo and copies its data
        /// into viejo, the instance that accounts and units share.
        /// </summary>
        public void Guardar(cPropietario viejo, cPropietario nuevo)
        {
            // This DNI check runs for both new and existing owners. The name check for new owners
            // lives in Agregar.
            if (nuevo.DNI <= 0) throw new Exception("Ingrese el DNI del propietario.");
            if (viejo == null)
            {
                Agregar(nuevo);
                return;
            }
            if (nuevo.Nombre.Trim() == "") throw new Exception("Ingrese el nombre del propietario.");
            cBaseDatos.Ejecutar("UPDATE Propietarios SET dni = @p0, nombre = @p1, telefono = @p2, celular = @p3, direccion = @p4, mail = @p5, idLocalidad = @p6 WHERE id = @p7",
                nuevo.DNI, nuevo.Nombre, nuevo.Telefono(), nuevo.Celular(), nuevo.Direccion(), nuevo.Mail(), nuevo.oLocalidad()?.ID(), viejo.ID());
            // nuevo takes viejo's id before the copy, so the copied data keeps the row id.
            nuevo._id = viejo._id;
            cBaseDatos.Copiar(nuevo, viejo);
        }

        public void Eliminar(cPropietario propietario)
        {
            // One query adds the counts from Cuentas and Lugares. A single reference in either
            // table blocks the delete.
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT (SELECT COUNT(*) FROM Cuentas WHERE idPropietario = @p0) + (SELECT COUNT(*) FROM Lugares WHERE idPropietario = @p0)", propietario.ID())) > 0)
                throw new Exception("No se puede eliminar a " + propietario.Nombre + " porque tiene cuentas o unidades.");
            cBaseDatos.Ejecutar("DELETE FROM Propietarios WHERE id = @p0", propietario.ID());
            _propietarios.Remove(propietario.ID());
        }

        /// <summary>
        /// List of cPropietario.
        /// </summary>
        public IList DevolverLista()
        {
            List<cPropietario> lista = new List<cPropietario>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Propietarios ORDER BY nombre").Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        internal static cPropietario Traer(int id)
        {
            cPropietario propietario;
            if (_propietarios.TryGetValue(id, out propietario)) return propietario;
            // On a map miss, Rows[0] throws IndexOutOfRangeException if no row has that id.
            return Crear(cBaseDatos.Consultar("SELECT * FROM Propietarios WHERE id = @p0", id).Rows[0]);
        }

        private static cPropietario Crear(DataRow fila)
        {
            // Null text columns become "". A DBNull idLocalidad gives a null locality; any other
            // value loads it through ctrlLocalidades.Traer.
            cPropietario propietario = new cPropietario((int)fila["dni"], (string)fila["nombre"], fila["telefono"] as string ?? "", fila["celular"] as string ?? "",
                fila["direccion"] as string ?? "", fila["mail"] as string ?? "", fila["idLocalidad"] is DBNull ? null : ctrlLocalidades.Traer((int)fila["idLocalidad"]));
            propietario._id = (int)fila["id"];
            // Returns whatever cBaseDatos.Unico gives for this id and the new object, which may be
            // an instance already in the map.
            return cBaseDatos.Unico(_propietarios, propietario._id, propietario);
        }
    }
}
