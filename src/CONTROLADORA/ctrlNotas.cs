/*
 * Reads, saves and rereads notes between users, keeping a static map from note id to note that
 * every load and save goes through. DevolverLista and Recargar turn rows into notes with Crear,
 * which hands each one to cBaseDatos.Unico with the map. Guardar inserts or updates the row,
 * passes the note to Unico as well, and returns a cRegistro for the other workstations; their
 * ctrlRegistros.Notas calls Recargar with the id the record carries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Notes between users, and maintenance notes.
    /// </summary>
    public class ctrlNotas
    {
        /// <summary>
        /// Static, so every ctrlNotas instance shares it.
        /// </summary>
        private static readonly Dictionary<int, cNota> _notas = new Dictionary<int, cNota>();

        public ctrlNotas()
        {
        }

        /// <summary>
        /// The notes the user received, the maintenance ones or the others, most recent first.
        /// </summary>
        public List<cNota> DevolverLista(cUsuario receptor, bool mantenimiento)
        {
            List<cNota> lista = new List<cNota>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Notas WHERE idReceptor = @p0 AND mantenimiento = @p1 ORDER BY fecha DESC", receptor.ID(), mantenimiento).Rows)
                lista.Add(Crear(fila));
            return lista;
        }

        /// <summary>
        /// Saves the new note (ID 0) or the edited one; the record carries its id in Venta.
        /// </summary>
        public cRegistro Guardar(cNota nota)
        {
            if (nota.Nota.Trim() == "") throw new Exception("Escriba la nota.");
            // A note never saved has ID 0; this flag picks INSERT or UPDATE and sets the record's
            // agregar and modificar flags.
            bool nueva = nota.ID() == 0;
            if (nueva)
                nota._id = cBaseDatos.Insertar("INSERT INTO Notas (idEmisor, idReceptor, escrito, fecha, nota, respuesta, mantenimiento, leida) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)",
                    nota.Emisor().ID(), nota.Receptor().ID(), nota.Escrito(), nota.Fecha(), nota.Nota, nota.Respuesta(), nota.Mantenimiento(), nota.Leida());
            else
                cBaseDatos.Ejecutar("UPDATE Notas SET idEmisor = @p0, idReceptor = @p1, fecha = @p2, nota = @p3, respuesta = @p4, mantenimiento = @p5, leida = @p6 WHERE id = @p7",
                    nota.Emisor().ID(), nota.Receptor().ID(), nota.Fecha(), nota.Nota, nota.Respuesta(), nota.Mantenimiento(), nota.Leida(), nota.ID());
            cBaseDatos.Unico(_notas, nota._id, nota);
            // The note id goes in the fourth slot (Venta): edited note 12 gives (0, 0, 0, 12, 0,
            // false, true, false).
            return new cRegistro(0, 0, 0, nota.ID(), 0, nueva, !nueva, false);
        }

        /// <summary>
        /// Rereads the note another workstation saved.
        /// </summary>
        internal static cNota Recargar(int id)
        {
            // Called by ctrlRegistros.Notas with the id from the record's Venta.
            return Crear(cBaseDatos.Consultar("SELECT * FROM Notas WHERE id = @p0", id).Rows[0]);
        }

        private static cNota Crear(DataRow fila)
        {
            cNota nota = new cNota((int)fila["id"], ctrlUsuarios.Traer((int)fila["idEmisor"]), ctrlUsuarios.Traer((int)fila["idReceptor"]), (DateTime)fila["escrito"],
                (DateTime)fila["fecha"], (string)fila["nota"], (string)fila["respuesta"], (bool)fila["mantenimiento"], (bool)fila["leida"]);
            return cBaseDatos.Unico(_notas, nota.ID(), nota);
        }
    }
}
