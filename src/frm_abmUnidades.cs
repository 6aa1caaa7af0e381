/*
 * Catalog of the units of one place type, fixed at construction. The condition and setup combos
 * are filled once in the constructor. `Guardar` builds a `cCondicion` from both combos and a unit
 * from the virtual `Nueva`, saves it through `ctrlLugares`, and hands the result to
 * `ActualizarGrillaPrincipal`. `Eliminar` does the same with null. Overriding `Nueva` lets a
 * subclass save a different unit type.
 */
using System.Collections;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Units of a place type, with their condition and setup; base of frm_abmUnidadesExternas.
    /// </summary>
    public class frm_abmUnidades : frm_abmCatalogo
    {
        protected readonly cTipoLugar _tipo;
        private ComboBox cb_condiciones;
        private ComboBox cb_armados;

        public frm_abmUnidades(cTipoLugar tipo)
            : base("Unidades: " + tipo.Descripcion)
        {
            _tipo = tipo;
            InitializeComponent();
            // Loaded only here, so types added while the form is open do not appear until it is
            // reopened.
            cb_condiciones.Items.AddRange(new ctrlTiposCondiciones().DevolverLista().ToArray());
            cb_armados.Items.AddRange(new ctrlTiposReservas().DevolverLista().ToArray());
        }

        protected override IList Lista(string filtro)
        {
            return Filtrar(new ctrlUnidades().DevolverLista(_tipo), filtro);
        }

        public override void Ver(object o)
        {
            base.Ver(o);
            cCondicion condicion = ((cUnidad)o).Condicion;
            // A unit without a condition sets both combos to null, clearing their selection.
            cb_condiciones.SelectedItem = condicion?.TipoCondicion;
            cb_armados.SelectedItem = condicion?.TipoReserva;
        }

        protected override void Guardar(object viejo, string nombre)
        {
            cCondicion condicion = new cCondicion((cTipoCondicion)cb_condiciones.SelectedItem, (cTipoReserva)cb_armados.SelectedItem);
            // The old item is cast to `cLugar`, and the saved result refreshes the main grid.
            ActualizarGrillaPrincipal(new ctrlLugares().Guardar((cLugar)viejo, Nueva(nombre, condicion)));
        }

        /// <summary>
        /// The unit the fields describe.
        /// </summary>
        protected virtual cUnidad Nueva(string nombre, cCondicion condicion)
        {
            return new cUnidad(nombre, _tipo, condicion);
        }

        protected override void Eliminar(object o)
        {
            new ctrlLugares().Eliminar((cLugar)o);
            // Null is passed because no place remains to show after deletion.
            ActualizarGrillaPrincipal(null);
        }

        #region Diseñador
        private void InitializeComponent()
        {
            this.cb_condiciones = Campo("Condición :", new ComboBox { Name = "cb_condiciones", DropDownStyle = ComboBoxStyle.DropDownList });
            this.cb_armados = Campo("Armado :", new ComboBox { Name = "cb_armados", DropDownStyle = ComboBoxStyle.DropDownList });
        }
        #endregion
    }
}
