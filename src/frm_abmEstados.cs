/*
 * Edits the catalogue of reservation states on top of frm_abmCatalogo, which calls the Lista, Ver,
 * Limpiar, Guardar and Eliminar overrides here, and each of them hands the real work to one
 * ctrlEstados. The checked list of possible next states is filled from the same list the grid
 * shows, so Lista must run before Ver can tick anything.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Reservation states: colour, whether it means cancelled and which states it can move to (what
    /// "Cambiar estado" offers).
    /// </summary>
    public class frm_abmEstados : frm_abmCatalogo
    {
        /// <summary>
        /// Single shared instance handed out by AbrirForm; a new form is made only when none exists
        /// or the last one was disposed.
        /// </summary>
        private static frm_abmEstados frm;
        private ctrlEstados _ctrl = new ctrlEstados();
        private Label lbl_color;
        private CheckBox chk_cancelada;
        private CheckedListBox clb_siguientes;

        public frm_abmEstados()
            : base("ABM Estados de reserva")
        {
            InitializeComponent();
        }

        public static frm_abmEstados AbrirForm()
        {
            if (frm == null || frm.IsDisposed) frm = new frm_abmEstados();
            frm.Focus();
            return frm;
        }

        protected override IList Lista(string filtro)
        {
            List<cEstado> estados = _ctrl.DevolverLista();
            // Any state may follow; the choices are refreshed with the grid.
            clb_siguientes.Items.Clear();
            clb_siguientes.Items.AddRange(estados.ToArray());
            return Filtrar(estados, filtro);
        }

        public override void Ver(object o)
        {
            base.Ver(o);
            cEstado estado = (cEstado)o;
            lbl_color.BackColor = estado.Color;
            chk_cancelada.Checked = estado.Cancelada;
            // Ticks each listed state that the shown state's Siguientes() contains, so the ticks
            // follow whatever list Lista loaded last.
            for (int i = 0; i < clb_siguientes.Items.Count; i++)
                clb_siguientes.SetItemChecked(i, estado.Siguientes().Contains(clb_siguientes.Items[i]));
        }

        protected override void Limpiar()
        {
            base.Limpiar();
            chk_cancelada.Checked = false;
            for (int i = 0; i < clb_siguientes.Items.Count; i++) clb_siguientes.SetItemChecked(i, false);
        }

        protected override void Guardar(object viejo, string nombre)
        {
            // The colour is read back from lbl_color's background, so the label itself holds the
            // edited value.
            cEstado estado = new cEstado(nombre, lbl_color.BackColor, chk_cancelada.Checked);
            estado.Siguientes().AddRange(clb_siguientes.CheckedItems.Cast<cEstado>());
            _ctrl.Guardar((cEstado)viejo, estado);
        }

        protected override void Eliminar(object o)
        {
            _ctrl.Eliminar((cEstado)o);
        }

        #region Diseñador
        private void InitializeComponent()
        {
            this.lbl_color = CampoColor();
            this.chk_cancelada = Campo(null, new CheckBox { Name = "chk_cancelada", Height = 35, Text = "La reserva queda cancelada" });
            this.clb_siguientes = Campo("Puede pasar a :", new CheckedListBox { Name = "clb_siguientes", Height = 150, CheckOnClick = true });
        }
        #endregion
    }
}
