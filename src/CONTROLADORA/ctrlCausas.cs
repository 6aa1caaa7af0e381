using System;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Causes: occupations that block a place without a reservation.
    /// </summary>
    public class ctrlCausas
    {
        public ctrlCausas()
        {
        }

        /// <summary>
        /// Saves the new cause (giving it its id) and keeps it in memory for the grid.
        /// </summary>
        public cRegistro Agregar(cCausa causa)
        {
            Validar(causa);
            causa._id = cBaseDatos.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, compleja, descripcion) VALUES (@p0, @p1, @p2, 0, @p3)",
                causa.Lugar.ID(), causa.Desde, causa.Hasta, causa.Descripcion);
            ctrlOcupaciones._ocupaciones[causa._id] = causa;
            return new cRegistro(causa._id, 0, 0, 0, 0, true, false, false);
        }

        /// <summary>
        /// Saves nueva's data into vieja, the instance the grid draws.
        /// </summary>
        public cRegistro Guardar(cCausa vieja, cCausa nueva)
        {
            nueva._id = vieja.ID();
            Validar(nueva);
            cBaseDatos.Ejecutar("UPDATE Ocupaciones SET idLugar = @p0, desde = @p1, hasta = @p2, descripcion = @p3 WHERE id = @p4",
                nueva.Lugar.ID(), nueva.Desde, nueva.Hasta, nueva.Descripcion, nueva.ID());
            bool otroLugar = nueva.Lugar != vieja.Lugar;
            cBaseDatos.Copiar(nueva, vieja);
            return new cRegistro(vieja.ID(), 0, 0, 0, otroLugar ? vieja.Lugar.ID() : 0, false, true, false);
        }

        public cRegistro Eliminar(cCausa causa)
        {
            cBaseDatos.Ejecutar("DELETE FROM Ocupaciones WHERE id = @p0", causa.ID());
            ctrlOcupaciones._ocupaciones.Remove(causa.ID());
            return new cRegistro(causa.ID(), 0, 0, 0, 0, false, false, false);
        }

        private static void Validar(cCausa causa)
        {
            if (causa.Lugar == null) throw new Exception("Elija el lugar que bloquea la causa.");
            if (causa.Hasta <= causa.Desde) throw new Exception("La fecha hasta debe ser posterior a la fecha desde.");
            if (causa.Descripcion == "") throw new Exception("Ingrese la descripción de la causa.");
            // The cause itself (same id) does not count as taking the place.
            if (!new ctrlLugares().Disponibles(causa.Desde, causa.Hasta, causa).Any(l => l == causa.Lugar))
                throw new Exception(causa.Lugar.Nombre + " está ocupado entre el " + causa.Desde.ToShortDateString() + " y el " + causa.Hasta.ToShortDateString() + ".");
        }
    }
}
