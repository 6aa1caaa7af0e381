/*
 * A client's reservation holding its stays, payments and sales in lists, and deriving every total
 * from them on each call rather than storing it. The lists are filled from outside through the
 * internal fields or the returned list references; ctrlCajas.GuardarOperacion adds a payment
 * through Pagos(). What is still owed follows from stays plus sales minus effective payments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CLASES
{
    /// <summary>
    /// Reservation of a client: its stays, payments and sales.
    /// </summary>
    public class cReserva
    {
        #region Atributos
        internal int _id;
        internal eComida _comida;
        internal bool _cerrada;
        internal List<cEstadia> _estadias = new List<cEstadia>();
        internal List<cPago> _pagos = new List<cPago>();
        internal List<cVenta> _ventas = new List<cVenta>();
        #endregion

        public cReserva(cCliente cliente, DateTime desde, DateTime hasta, cEstado estado, cOrigen origen, eComida comida, string comentarios, string observaciones, cUsuario usuario)
        {
            Cliente = cliente;
            Desde = desde;
            Hasta = hasta;
            Estado = estado;
            Origen = origen;
            _comida = comida;
            Comentarios = comentarios;
            Observaciones = observaciones;
            Usuario = usuario;
            // Creada is stamped with the local clock when the object is built; the internal setter
            // allows replacing it with another value.
            Creada = DateTime.Now;
        }

        #region Propiedades
        public int ID() { return _id; }
        public cCliente Cliente { get; internal set; }
        public cEstado Estado { get; internal set; }
        public DateTime Desde { get; internal set; }
        public DateTime Hasta { get; internal set; }
        public cOrigen Origen { get; internal set; }
        public string Comentarios { get; internal set; }
        public string Observaciones { get; internal set; }
        /// <summary>
        /// Last user who modified it.
        /// </summary>
        public cUsuario Usuario { get; internal set; }
        public DateTime Creada { get; internal set; }

        public eComida Comida() { return _comida; }
        public void Comida(eComida comida) { _comida = comida; }
        public bool Cerrada() { return _cerrada; }
        #endregion

        #region Listas
        /// <summary>
        /// Estadias() and Pagos() hand out the live lists, so adding or removing through them
        /// changes the reservation; the two filtered lists below are new copies.
        /// </summary>
        public List<cEstadia> Estadias() { return _estadias; }
        public List<cEstadiaCompleja> EstadiasComplejas() { return _estadias.OfType<cEstadiaCompleja>().ToList(); }
        /// <summary>
        /// Additional items: the stays that are not in a unit.
        /// </summary>
        public List<cEstadia> Adicionales() { return _estadias.Where(e => !(e is cEstadiaCompleja)).ToList(); }
        public List<cPago> Pagos() { return _pagos; }
        #endregion

        #region Totales
        public decimal TotalEstadiasComplejas() { return EstadiasComplejas().Sum(e => e.Importe); }
        public decimal TotalItemsAdicionales() { return Adicionales().Sum(e => e.Importe); }
        public decimal TotalEstadia() { return _estadias.Sum(e => e.Importe); }
        public decimal TotalVentas() { return _ventas.Sum(v => v.Importe); }
        /// <summary>
        /// What is paid: income minus refunds; a pending deposit does not count yet.
        /// </summary>
        public decimal TotalPagos()
        {
            // Pending deposits are skipped and refunds count negative: income 1000, a refund of
            // 200 and a pending deposit of 500 give 800.
            return _pagos.Where(p => !(p is cSenia && ((cSenia)p).Pendiente)).Sum(p => p.EsIngreso() ? p.Importe : -p.Importe);
        }
        /// <summary>
        /// With stays 3000, sales 150 and payments 800 the remainder is 2350; a negative result
        /// means the reservation is overpaid.
        /// </summary>
        public decimal TotalRestante() { return TotalEstadia() + TotalVentas() - TotalPagos(); }
        #endregion

        public override string ToString()
        {
            // Needs Cliente and Estado set; a null one throws here.
            return "Nro " + _id + " - " + Cliente.Nombre + " - " + Desde.ToShortDateString() + " al " + Hasta.ToShortDateString() + " - " + Estado.Nombre;
        }
    }
}
