/*
 * Catalogue of stay packages on frm_abmCatalogo, with one ctrlPaquetes doing the listing, saving
 * and deleting, and only a name edited.
 */
using System.Collections;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Stay packages the establishment offers.
    /// </summary>
    public class frm_abmPaquetes : frm_abmCatalogo
    {
        private static frm_abmPaquetes frm;
        private ctrlPaquetes _ctrl = new ctrlPaquetes();

        public frm_abmPaquetes()
            : base("ABM Paquetes")
        {
        }

        public static frm_abmPaquetes AbrirForm()
        {
            // Reuses one shared form until it is disposed; unlike frm_abmOrigenes, it sets no
            // DejarPanelDerechoVisible.
            if (frm == null || frm.IsDisposed) frm = new frm_abmPaquetes();
            frm.Focus();
            return frm;
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(_ctrl.DevolverLista(), filtro);
        }

        protected override void Guardar(object viejo, string nombre)
        {
            // Only the name reaches the new cPaquete.
            _ctrl.Guardar((cPaquete)viejo, new cPaquete(nombre));
        }

        protected override void Eliminar(object o)
        {
            _ctrl.Eliminar((cPaquete)o);
        }
    }
}
