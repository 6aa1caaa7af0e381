/*
 * Catalog of banks holding only a name. It uses the bank methods of ctrlCuentas, and AbrirForm
 * keeps a single instance.
 */
using System.Collections;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Banks of the accounts.
    /// </summary>
    public class frm_abmBancos : frm_abmCatalogo
    {
        private static frm_abmBancos frm;
        private ctrlCuentas _ctrl = new ctrlCuentas();

        public frm_abmBancos()
            : base("ADM Bancos")
        {
        }

        public static frm_abmBancos AbrirForm()
        {
            // Reuses the open form, and creates one only when none exists or the previous one was
            // disposed.
            if (frm == null || frm.IsDisposed) frm = new frm_abmBancos();
            frm.Focus();
            return frm;
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(_ctrl.DevolverListaBancos(), filtro);
        }

        protected override void Guardar(object viejo, string nombre)
        {
            // Builds a new cBanco from the typed name, passing the selected bank as the old one.
            _ctrl.GuardarBanco((cBanco)viejo, new cBanco(nombre));
        }

        protected override void Eliminar(object o)
        {
            _ctrl.EliminarBanco((cBanco)o);
        }
    }
}
