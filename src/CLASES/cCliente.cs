/*
 * Holds a client's identity and contact data, all set in the constructor and read through getter
 * methods. DNI and Nombre are properties; the other values live in private fields. Only the
 * Patente value can change afterwards, through the Patente(string) overload.
 */
using System;

namespace CLASES
{
    /// <summary>
    /// Client or guest; the DNI is its key.
    /// </summary>
    public class cCliente
    {
        #region Atributos
        private string _mail, _telefono, _celular, _direccion, _profesion, _patente;
        private cLocalidad _localidad;
        private DateTime _fechaNac;
        #endregion

        public cCliente(int dni, string nombre, string telefono, string celular, string direccion, string mail, cLocalidad localidad, string profesion, DateTime fechaNac, string patente)
        {
            DNI = dni;
            Nombre = nombre;
            _telefono = telefono;
            _celular = celular;
            _direccion = direccion;
            _mail = mail;
            _localidad = localidad;
            _profesion = profesion;
            _fechaNac = fechaNac;
            _patente = patente;
        }

        public int DNI { get; private set; }
        public string Nombre { get; private set; }

        public string Mail() { return _mail; }
        public string Telefono() { return _telefono; }
        public string Celular() { return _celular; }
        public string Direccion() { return _direccion; }
        public cLocalidad oLocalidad() { return _localidad; }
        public string Profesion() { return _profesion; }
        public DateTime FechaNac() { return _fechaNac; }
        public string Patente() { return _patente; }
        /// <summary>
        /// Overloads the getter by name: the string argument replaces the stored value with no
        /// checks, so null or empty is kept as given.
        /// </summary>
        public void Patente(string patente) { _patente = patente; }

        /// <summary>
        /// The display text joins the name and the DNI, e.g. name X and DNI 123 give "X (123)".
        /// </summary>
        public override string ToString() { return Nombre + " (" + DNI + ")"; }
    }
}
