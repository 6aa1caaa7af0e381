/*
 * Catalog of articles that adds a price field to the base form through Campo. AbrirForm keeps a
 * single instance alive and reuses it.
 */
using System.Collections;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Bar articles, with their price.
    /// </summary>
    public class frm_abmArticulos : frm_abmCatalogo
    {
        private static frm_abmArticulos frm;
        private ctrlArticulos _ctrl = new ctrlArticulos();
        private NumericUpDown nud_precio;

        public frm_abmArticulos()
            : base("ADM Artículos")
        {
            // Accepts two decimals and values up to 99999999.
            nud_precio = Campo("Precio :", new NumericUpDown { Name = "nud_precio", DecimalPlaces = 2, Maximum = 99999999 });
        }

        public static frm_abmArticulos AbrirForm()
        {
            // Creates a new form only when none exists or the previous one was closed and
            // disposed.
            if (frm == null || frm.IsDisposed) frm = new frm_abmArticulos();
            frm.Focus();
            return frm;
        }

        public override void Ver(object o)
        {
            base.Ver(o);
            // The base fills its own fields first, then the price is loaded from the article.
            nud_precio.Value = ((cArticulo)o).Precio;
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(_ctrl.DevolverLista(), filtro);
        }

        protected override void Guardar(object viejo, string nombre)
        {
            // The price is read from the field at save time.
            _ctrl.Guardar((cArticulo)viejo, new cArticulo(nombre, nud_precio.Value));
        }

        protected override void Eliminar(object o)
        {
            _ctrl.Eliminar((cArticulo)o);
        }
    }
}
