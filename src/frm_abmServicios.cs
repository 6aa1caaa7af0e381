/*
 * Catalog of services, where each service has only a name. Listing, saving and deleting go through
 * `ctrlServicios`. `AbrirForm` keeps at most one open instance.
 */
using System.Collections;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Services the establishment offers.
    /// </summary>
    public class frm_abmServicios : frm_abmCatalogo
    {
        private static frm_abmServicios frm;
        private ctrlServicios _ctrl = new ctrlServicios();

        public frm_abmServicios()
            : base("ABM Servicios")
        {
        }

        /// <summary>
        /// Builds a new instance only when none exists or the last one was closed and disposed. It
        /// focuses the form and returns it, but does not show it.
        /// </summary>
        public static frm_abmServicios AbrirForm()
        {
            if (frm == null || frm.IsDisposed) frm = new frm_abmServicios();
            frm.Focus();
            return frm;
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(_ctrl.DevolverLista(), filtro);
        }

        protected override void Guardar(object viejo, string nombre)
        {
            _ctrl.Guardar((cServicio)viejo, new cServicio(nombre));
        }

        protected override void Eliminar(object o)
        {
            _ctrl.Eliminar((cServicio)o);
        }
    }
}
