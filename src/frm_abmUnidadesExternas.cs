/*
 * Units of a place type owned by third parties. The base fields and combos stay, and this form
 * adds a description box and an owner combo. `Ver` runs the base fill, then corrects the name and
 * sets both extra fields. Overriding `Nueva` makes the inherited `Guardar` save a `cUnidadExterna`
 * with both extra fields.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Third-party units of a place type: besides condition and setup, a description and an
    /// owner.
    /// </summary>
    public class frm_abmUnidadesExternas : frm_abmUnidades
    {
        private TextBox txt_descripcion;
        private ComboBox cb_propietarios;

        public frm_abmUnidadesExternas(cTipoLugar tipo)
            : base(tipo)
        {
            InitializeComponent();
            // The owner list is read once, so owners added later appear only after reopening.
            cb_propietarios.Items.AddRange(new ctrlPropietarios().DevolverLista().Cast<object>().ToArray());
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(new ctrlUnidadesExternas().DevolverLista(_tipo), filtro);
        }

        public override void Ver(object o)
        {
            base.Ver(o);
            cUnidadExterna unidad = (cUnidadExterna)o;
            // ToString() adds the description to the name.
            txt_nombre.Text = unidad.Nombre;
            txt_descripcion.Text = unidad.Descripcion;
            cb_propietarios.SelectedItem = unidad.oPropietario();
        }

        protected override cUnidad Nueva(string nombre, cCondicion condicion)
        {
            // With no owner chosen, `SelectedItem` is null and the unit is built without one.
            return new cUnidadExterna(nombre, _tipo, condicion, txt_descripcion.Text, (cPropietario)cb_propietarios.SelectedItem);
        }

        #region Diseñador
        private void InitializeComponent()
        {
            this.txt_descripcion = Campo("Descripción :", new TextBox { Name = "txt_descripcion", MaxLength = 100 });
            this.cb_propietarios = Campo("Propietario :", new ComboBox { Name = "cb_propietarios", DropDownStyle = ComboBoxStyle.DropDownList });
        }
        #endregion
    }
}
