using System;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    /// <summary>
    /// Base of the query forms: a search bar over the result grid, and chart, report and exit
    /// below. Subclasses fill the bar and the grid and set _titulo for the report.
    /// </summary>
    public partial class frm_consultaBase : Form
    {
        protected string _titulo;

        public frm_consultaBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows a summary of "a cuenta" payments with its total.
        /// </summary>
        public frm_consultaBase(cResumen resumen, string titulo)
            : this()
        {
            _titulo = titulo;
            Text = titulo;
            lbl_busqueda.Text = "Total: $ " + resumen.Total();
            btn_grafico.Visible = false;
            bs_objetos.DataSource = resumen.Detalle();
            dgrid_objetos.DataSource = bs_objetos;
        }

        /// <summary>
        /// Opens the object of a double-clicked row.
        /// </summary>
        public virtual void Ver(object o)
        {
        }

        public virtual void btn_reporte_Click(object sender, EventArgs e)
        {
            new REPORTES.ReporteFrm(_titulo, bs_objetos.DataSource).Show();
        }

        private void dgrid_objetos_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                Ver(dgrid_objetos.Rows[e.RowIndex].DataBoundItem);
        }

        private void btn_salir_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
