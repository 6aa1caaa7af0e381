/*
 * Catalog of reservation setups, each with only a name, stored through `ctrlTiposReservas`.
 * `AbrirForm` keeps at most one open instance.
 */
using System.Collections;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Setups of the units; the grid's "Cambiar armado" menu lists them.
    /// </summary>
    public class frm_abmTiposReservas : frm_abmCatalogo
    {
        private static frm_abmTiposReservas frm;
        private ctrlTiposReservas _ctrl = new ctrlTiposReservas();

        public frm_abmTiposReservas()
            : base("ABM Tipos de reserva")
        {
        }

        /// <summary>
        /// Builds a new instance only when none exists or the previous one was disposed. It focuses
        /// the form and returns it without showing it.
        /// </summary>
        public static frm_abmTiposReservas AbrirForm()
        {
            if (frm == null || frm.IsDisposed) frm = new frm_abmTiposReservas();
            frm.Focus();
            return frm;
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(_ctrl.DevolverLista(), filtro);
        }

        protected override void Guardar(object viejo, string nombre)
        {
            _ctrl.Guardar((cTipoReserva)viejo, new cTipoReserva(nombre));
        }

        protected override void Eliminar(object o)
        {
            _ctrl.Eliminar((cTipoReserva)o);
        }
    }
}
