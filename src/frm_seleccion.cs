using System;
using System.Windows.Forms;

namespace ObnoRen
{
    /// <summary>
    /// Lists any List&lt;T&gt; or DataTable and lets one row be chosen (double-click or Aceptar).
    /// </summary>
    public partial class frm_seleccion : frm_abmBaseChico
    {
        public frm_seleccion(object lista)
            : this(lista, null)
        {
        }

        public frm_seleccion(object lista, object titulo)
        {
            InitializeComponent();
            dgrid_elementos.DataSource = lista;
            if (titulo != null)
                lbl_argumento.Text = titulo.ToString();
            else
                lbl_argumento.Visible = false;
        }

        /// <summary>
        /// The chosen row's item (a DataRowView for a DataTable); null if none was chosen.
        /// </summary>
        public object ObjetoSeleccionado { get; private set; }

        private void Elegir()
        {
            ObjetoSeleccionado = dgrid_elementos.CurrentRow?.DataBoundItem;
            Close();
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            Elegir();
        }

        private void dgrid_elementos_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                Elegir();
        }
    }
}
