using System;
using System.Windows.Forms;

namespace ObnoRen
{
    /// <summary>
    /// Base of the CRUD forms: grid and search on the left, edit panel on the right. Subclasses
    /// wire their own Click handlers after these, so the panels are already switched when they
    /// run; a successful save ends with btn_cancelar.PerformClick() to return to browsing.
    /// </summary>
    public partial class frm_abmBase : Form
    {
        private bool _dejarPanelDerechoVisible;
        private bool _editando;

        public frm_abmBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps the edit panel visible while browsing, showing the selected row.
        /// </summary>
        public bool DejarPanelDerechoVisible
        {
            get { return _dejarPanelDerechoVisible; }
            set
            {
                _dejarPanelDerechoVisible = value;
                p_derecho.Visible = value || _editando;
            }
        }

        /// <summary>
        /// Shows the object of the selected row in the edit panel.
        /// </summary>
        public virtual void Ver(object o)
        {
        }

        #region Privados
        private void Editar(bool editando)
        {
            _editando = editando;
            p_izquierdo.Enabled = !editando;
            p_abm.Visible = !editando;
            p_guardar.Visible = editando;
            p_derecho.Visible = editando || _dejarPanelDerechoVisible;
        }

        private void VerActual()
        {
            if (dgrid_objetos.CurrentRow != null)
                Ver(dgrid_objetos.CurrentRow.DataBoundItem);
        }
        #endregion

        #region Eventos
        private void dgrid_objetos_SelectionChanged(object sender, EventArgs e)
        {
            p_modElim.Enabled = dgrid_objetos.CurrentRow != null;
            VerActual();
        }

        private void btn_agregar_Click(object sender, EventArgs e)
        {
            Editar(true);
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            Editar(true);
            VerActual();
        }

        private void btn_cancelar_Click(object sender, EventArgs e)
        {
            Editar(false);
            VerActual();
        }

        private void btn_salir_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
    }
}
