/*
 * Records a contract on an account: its date range, monthly and total limits, and closed flag. All
 * of them are fixed at construction, and only _id can be assigned later from within the assembly.
 */
using System;

namespace CLASES
{
    /// <summary>
    /// Contract on an account: term, limits and open or closed state.
    /// </summary>
    public class cContrato
    {
        internal int _id;

        public cContrato(cCuenta cuenta, string descripcion, DateTime desde, DateTime hasta, decimal limiteMensual, decimal limiteTotal, bool cerrado)
        {
            Cuenta = cuenta;
            Descripcion = descripcion;
            Desde = desde;
            Hasta = hasta;
            LimiteMensual = limiteMensual;
            LimiteTotal = limiteTotal;
            Cerrado = cerrado;
        }

        public int ID() { return _id; }
        public string Descripcion { get; private set; }
        public cCuenta Cuenta { get; private set; }
        public DateTime Desde { get; private set; }
        public DateTime Hasta { get; private set; }
        public decimal LimiteMensual { get; private set; }
        public decimal LimiteTotal { get; private set; }
        public bool Cerrado { get; private set; }

        /// <summary>
        /// The display text appends the account's own text, which is bank, number and owner; a null
        /// Cuenta concatenates as empty, giving "desc ()".
        /// </summary>
        public override string ToString() { return Descripcion + " (" + Cuenta + ")"; }
    }
}
