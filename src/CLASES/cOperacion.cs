/*
 * Holds one register operation as given to its constructor: who entered it, the payment method,
 * subconcept, amount, date, and whether it is verified. The public properties are what the grid
 * binds. The sign, the contract and the register stay in fields behind methods, and the contract
 * and register can be replaced later through their setter overloads.
 */
using System;

namespace CLASES
{
    /// <summary>
    /// Cash register operation. The amount is always positive; EsIngreso gives the sign. The
    /// order of the properties is that of the columns of the register grid.
    /// </summary>
    public class cOperacion
    {
        #region Atributos
        internal int _id;
        /// <summary>
        /// Kept out of the properties, so it is no grid column; read through EsIngreso().
        /// </summary>
        private bool _esIngreso;
        private cContrato _contrato;
        private cCaja _caja;
        #endregion

        public cOperacion(cUsuario usuario, cFormaDePago formaPago, cSubconcepto subconcepto, decimal importe, string comentario, DateTime fecha, bool esIngreso, bool vista, cContrato contrato, cCaja caja)
        {
            Usuario = usuario;
            FormaPago = formaPago;
            Subconcepto = subconcepto;
            Importe = importe;
            Comentario = comentario;
            Fecha = fecha;
            _esIngreso = esIngreso;
            Vista = vista;
            _contrato = contrato;
            _caja = caja;
        }

        #region Columnas
        /// <summary>
        /// Number the user sees.
        /// </summary>
        public int Nro { get { return _id; } }
        public DateTime Fecha { get; private set; }
        /// <summary>
        /// Not stored: read from the subconcept on each access, so it follows whatever concept that
        /// subconcept holds.
        /// </summary>
        public cConcepto Concepto { get { return Subconcepto.oConcepto(); } }
        public cSubconcepto Subconcepto { get; private set; }
        public string Comentario { get; internal set; }
        public decimal Importe { get; private set; }
        public cFormaDePago FormaPago { get; private set; }
        public cUsuario Usuario { get; private set; }
        public cContrato Contrato { get { return _contrato; } }
        /// <summary>
        /// Verified.
        /// </summary>
        public bool Vista { get; internal set; }
        #endregion

        public int ID() { return _id; }
        public bool EsIngreso() { return _esIngreso; }
        public cContrato oContrato() { return _contrato; }
        /// <summary>
        /// Replaces the contract after construction; Contrato and oContrato() read this same field,
        /// so both see the change.
        /// </summary>
        public void oContrato(cContrato contrato) { _contrato = contrato; }
        public cCaja Caja() { return _caja; }
        public void Caja(cCaja caja) { _caja = caja; }
    }
}
