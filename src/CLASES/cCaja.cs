using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;

namespace CLASES
{
    /// <summary>
    /// Cash register of a period (month) with its operations and the balances it opened with.
    /// </summary>
    public class cCaja
    {
        #region Atributos
        internal int _id;
        internal List<cOperacion> _operaciones = new List<cOperacion>();
        internal List<cSubtotal> _saldosIniciales = new List<cSubtotal>();
        #endregion

        public cCaja(DateTime fecha)
        {
            Fecha = fecha;
        }

        public int ID() { return _id; }
        public DateTime Fecha { get; private set; }
        public bool Cerrada { get; internal set; }

        /// <summary>
        /// Cash in the register: the subtotals of the payment methods that move the register.
        /// </summary>
        public decimal TotalenCaja
        {
            get { return Subtotales().Cast<cSubtotal>().Where(s => s.FormaDePago.AlteraCaja).Sum(s => s.Importe); }
        }

        #region Operaciones
        public List<cOperacion> Operaciones() { return _operaciones; }

        /// <summary>
        /// Operations carried out, by date as when loading them; pending deposits only with incluirPendientes.
        /// </summary>
        public List<cOperacion> OperacionesConcretadas(bool incluirPendientes)
        {
            return new Lista(_operaciones.Where(o => incluirPendientes || !(o is cSenia && ((cSenia)o).Pendiente)).OrderBy(o => o.Fecha).ThenBy(o => o.ID()));
        }

        /// <summary>
        /// Binds with the columns of cOperacion whatever the type of its first item (Mono takes the
        /// columns of a list from its first item, so a payment first broke the other rows).
        /// </summary>
        internal class Lista : List<cOperacion>, ITypedList
        {
            public Lista(IEnumerable<cOperacion> operaciones) : base(operaciones) { }
            public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] accesos) { return TypeDescriptor.GetProperties(typeof(cOperacion)); }
            public string GetListName(PropertyDescriptor[] accesos) { return ""; }
        }

        public DataTable OperacionesDelDiaAlteraCaja(DateTime dia)
        {
            DataTable tabla = new DataTable();
            tabla.Columns.Add("Num", typeof(int));
            tabla.Columns.Add("Fecha", typeof(DateTime));
            tabla.Columns.Add("Caja", typeof(string));
            tabla.Columns.Add("Concepto", typeof(string));
            tabla.Columns.Add("SubConcepto", typeof(string));
            tabla.Columns.Add("FormaDePago", typeof(string));
            tabla.Columns.Add("Ingreso", typeof(bool));
            tabla.Columns.Add("Importe", typeof(decimal));
            tabla.Columns.Add("Usuario", typeof(string));
            tabla.Columns.Add("Comentario", typeof(string));
            foreach (cOperacion o in OperacionesConcretadas(false).Where(o => o.Fecha.Date == dia.Date && o.FormaPago.AlteraCaja))
                tabla.Rows.Add(o is cPago ? ((cPago)o)._nroReserva : 0, o.Fecha, ToString(), o.Concepto.Descripcion, o.Subconcepto.Descripcion,
                    o.FormaPago.Nombre, o.EsIngreso(), o.Importe, o.Usuario.Nombre, o.Comentario);
            return tabla;
        }
        #endregion

        #region Saldos
        public IEnumerable<cSubtotal> SaldosIniciales() { return _saldosIniciales; }

        /// <summary>
        /// What moved in this register per payment method, counted from zero.
        /// </summary>
        public IEnumerable<cSubtotal> ConteoDeSero()
        {
            return OperacionesConcretadas(false).GroupBy(o => o.FormaPago)
                .Select(g => new cSubtotal(g.Key, g.Sum(o => o.EsIngreso() ? o.Importe : -o.Importe))).ToList();
        }

        /// <summary>
        /// Opening balance plus what moved, per payment method.
        /// </summary>
        public IList Subtotales()
        {
            return _saldosIniciales.Concat(ConteoDeSero()).GroupBy(s => s.FormaDePago)
                .Select(g => new cSubtotal(g.Key, g.Sum(s => s.Importe))).ToList();
        }

        /// <summary>
        /// What moved in each own account.
        /// </summary>
        public IList SaldosCuentas()
        {
            return OperacionesConcretadas(false).Where(o => o.Contrato != null && o.Contrato.Cuenta.Propia).GroupBy(o => o.Contrato.Cuenta)
                .Select(g => new { Cuenta = g.Key.ToString(), Saldo = g.Sum(o => o.EsIngreso() ? o.Importe : -o.Importe) }).ToList();
        }
        #endregion

        public override string ToString() { return "Caja " + _id + " - " + Fecha.ToString("MMMM yyyy"); }
    }
}
