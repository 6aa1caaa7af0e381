/*
 * Holds a note between two users: when it was written, when it was last changed, an optional
 * reply, and maintenance and read flags. The shorter constructor chains to the full one with id 0
 * for notes not yet stored; the full one takes an existing id. Within the assembly only _id and
 * _leida can change after construction.
 */
using System;

namespace CLASES
{
    /// <summary>
    /// Note from one user to another, or a maintenance note (to oneself).
    /// </summary>
    public class cNota
    {
        #region Atributos
        internal int _id;
        private cUsuario _emisor, _receptor;
        private DateTime _escrito, _fecha;
        private string _respuesta;
        private bool _mantenimiento;
        /// <summary>
        /// Internal so code in this assembly can mark the note as read; Leida() reports it.
        /// </summary>
        internal bool _leida;
        #endregion

        public cNota(cUsuario emisor, cUsuario receptor, DateTime escrito, DateTime fecha, string nota, string respuesta, bool mantenimiento, bool leida)
            : this(0, emisor, receptor, escrito, fecha, nota, respuesta, mantenimiento, leida)
        {
        }

        public cNota(int id, cUsuario emisor, cUsuario receptor, DateTime escrito, DateTime fecha, string nota, string respuesta, bool mantenimiento, bool leida)
        {
            _id = id;
            _emisor = emisor;
            _receptor = receptor;
            _escrito = escrito;
            _fecha = fecha;
            Nota = nota;
            _respuesta = respuesta;
            _mantenimiento = mantenimiento;
            _leida = leida;
        }

        public int ID() { return _id; }
        public string Nota { get; private set; }
        public cUsuario Emisor() { return _emisor; }
        public cUsuario Receptor() { return _receptor; }
        public DateTime Escrito() { return _escrito; }
        /// <summary>
        /// Last modification.
        /// </summary>
        public DateTime Fecha() { return _fecha; }
        public string Respuesta() { return _respuesta; }
        public bool Mantenimiento() { return _mantenimiento; }
        public bool Leida() { return _leida; }
    }
}
