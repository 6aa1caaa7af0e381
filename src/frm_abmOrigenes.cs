/*
 * Catalogue of reservation origins on frm_abmCatalogo, where listing, saving and deleting go
 * straight to one ctrlOrigenes, the base filter is applied to the list and only a name is edited.
 */
using System.Collections;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Origins (channels) of the reservations.
    /// </summary>
    public class frm_abmOrigenes : frm_abmCatalogo
    {
        private static frm_abmOrigenes frm;
        private ctrlOrigenes _ctrl = new ctrlOrigenes();

        public frm_abmOrigenes()
            : base("ABM Orígenes")
        {
        }

        /// <summary>
        /// dejarPanelDerechoVisible: keep the edit panel showing the selected row while browsing.
        /// </summary>
        public static frm_abmOrigenes AbrirForm(bool dejarPanelDerechoVisible)
        {
            if (frm == null || frm.IsDisposed) frm = new frm_abmOrigenes();
            // Applied on every call, so a reused instance switches to whatever the latest caller
            // asks for.
            frm.DejarPanelDerechoVisible = dejarPanelDerechoVisible;
            frm.Focus();
            return frm;
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(_ctrl.DevolverLista(), filtro);
        }

        protected override void Guardar(object viejo, string nombre)
        {
            // viejo is passed through unchanged beside a new cOrigen built from the name.
            _ctrl.Guardar((cOrigen)viejo, new cOrigen(nombre));
        }

        protected override void Eliminar(object o)
        {
            _ctrl.Eliminar((cOrigen)o);
        }
    }
}
