/*
 * Catalog of condition types, each with a name and a colour. `CampoColor` adds a colour label to
 * the fields. `Ver` copies the selected type's colour into that label. `Guardar` builds the new
 * type from the name and the label's current BackColor, so the saved colour is whatever the label
 * shows.
 */
using System.Collections;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Condition types of the units with their colour; the grid's "Cambiar condición" menu
    /// lists them.
    /// </summary>
    public class frm_abmTiposCondiciones : frm_abmCatalogo
    {
        private ctrlTiposCondiciones _ctrl = new ctrlTiposCondiciones();
        private Label lbl_color;

        public frm_abmTiposCondiciones()
            : base("ABM Tipos de condiciones")
        {
            InitializeComponent();
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(_ctrl.DevolverLista(), filtro);
        }

        public override void Ver(object o)
        {
            base.Ver(o);
            // `base.Ver` runs first for the name; then the colour label takes this type's colour.
            lbl_color.BackColor = ((cTipoCondicion)o).oColor().COLOR;
        }

        protected override void Guardar(object viejo, string nombre)
        {
            // The colour is read from the label, so after `Ver` it stays the viewed type's colour
            // until changed.
            _ctrl.Guardar((cTipoCondicion)viejo, new cTipoCondicion(nombre, lbl_color.BackColor));
        }

        protected override void Eliminar(object o)
        {
            _ctrl.Eliminar((cTipoCondicion)o);
        }

        #region Diseñador
        private void InitializeComponent()
        {
            this.lbl_color = CampoColor();
        }
        #endregion
    }
}
