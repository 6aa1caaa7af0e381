/*
 * Shows statistics over a range of closed cash boxes, either billing or operation results
 * depending on the constructor flag. When the form is first shown, both range combos are filled
 * with the closed cash boxes, and the same handler is wired to both so the "Desde" box can never
 * be later than the "Hasta" box. "Mostrar datos" asks ctrlCajas for a DataTable and binds it to
 * the grid through bs_objetos. The chart and Excel export then read that bound table and the grid,
 * so they only have data after a query has run.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CONTROLADORA;
using System.Windows.Forms.DataVisualization.Charting;
using CLASES;
using Excel = Microsoft.Office.Interop.Excel;

namespace ObnoRen {
    public partial class frm_estadisticasCajas : frm_consultaBase {

        ctrlCajas _cajas = new ctrlCajas();
        /// <summary>
        /// Fixed in the constructor; it picks both the ctrlCajas query and the window and chart
        /// titles.
        /// </summary>
        private bool _facturacion;

        public frm_estadisticasCajas(bool facturacion) {
            InitializeComponent();

            _facturacion = facturacion;
        }

        /// <summary>
        /// Resets bs_objetos before swapping its source, so the grid rebinds to the new table's
        /// columns instead of keeping the previous layout.
        /// </summary>
        private void ActualizarGrilla(DataTable dt) {
            bs_objetos.ResetBindings(true);
            bs_objetos.DataSource = dt;
            dgrid_objetos.DataSource = bs_objetos;
        }

        private void btn_mostrar_Click(object sender, EventArgs e) {
            try {
                // The same range and "Detallado" flag go to either query; only the controller
                // method differs.
                if (_facturacion)
                    ActualizarGrilla(_cajas.Facturaciones((cCaja)cb_cajasDesde.SelectedItem, (cCaja)cb_cajasHasta.SelectedItem, cb_detallado.Checked));
                else
                    ActualizarGrilla(_cajas.Resultados((cCaja)cb_cajasDesde.SelectedItem, (cCaja)cb_cajasHasta.SelectedItem, cb_detallado.Checked));

            } catch (Exception ex) {
                frm_confirmacion frmc = new frm_confirmacion("Mensaje", ex.Message, true);
                frmc.ShowDialog();
                return;
            }
        }

        /// <summary>
        /// Handles changes in either combo, so it keeps the range ordered no matter which end was
        /// moved.
        /// </summary>
        private void cb_cajasDesde_SelectedIndexChanged(object sender, EventArgs e) {
            cCaja cDesde = (cCaja)cb_cajasDesde.SelectedItem;
            cCaja cHasta = (cCaja)cb_cajasHasta.SelectedItem;

            // For example, if Desde is a box dated the 10th and Hasta one dated the 5th, Hasta is
            // set to Desde's text, which selects the matching item, leaving a one-box range.
            if (cDesde.Fecha > cHasta.Fecha)
                cb_cajasHasta.Text = cDesde.ToString();
        }

        private void frm_estadisticasCajas_Shown(object sender, EventArgs e) {
            if (_facturacion)
                this.Text = "Estadísticas de las facturaciones";
            else
                this.Text = " Estadísticas de las operaciones de la caja";

            
            // Each combo gets its own list from a separate call, so moving one selection does not
            // move the other through a shared currency.
            bs_cajasDesde.ResetBindings(true);
            bs_cajasDesde.DataSource = _cajas.DevolverListaCerradas();
            cb_cajasDesde.DataSource = bs_cajasDesde;

            bs_cajasHasta.ResetBindings(true);
            bs_cajasHasta.DataSource = _cajas.DevolverListaCerradas();
            cb_cajasHasta.DataSource = bs_cajasHasta;

            // Subscribed only after both combos are bound, so the handler never runs while one of
            // them is still empty during binding.
            cb_cajasDesde.SelectedIndexChanged += new EventHandler(cb_cajasDesde_SelectedIndexChanged);
            cb_cajasHasta.SelectedIndexChanged += new EventHandler(cb_cajasDesde_SelectedIndexChanged);
        }

        private void btn_grafico_Click(object sender, EventArgs e) {
            try {
                string nombre = "";
                if (_facturacion)
                    nombre = "Facturación de ";
                else
                    nombre = "Operaciones de ";

                // A single box gives a title like "Facturación de X"; a range gives "Operaciones
                // de X a Y".
                if (cb_cajasDesde.Text == cb_cajasHasta.Text)
                    nombre += cb_cajasHasta.Text;
                else
                    nombre = nombre + cb_cajasDesde.Text + " a " + cb_cajasHasta.Text;

                cGrafico grafico = new cGrafico(nombre, false);
                // Column 0 must convert to a date, column 1 names the series and column 2 must
                // convert to a decimal; a bad row aborts the chart through the catch.
                foreach (DataRow dr in ((DataTable)bs_objetos.DataSource).Rows) {
                    grafico.AgregarDato(dr[1].ToString(), Convert.ToDateTime(dr[0]), Convert.ToDecimal(dr[2]));
                }

                frm_grafico frmg = new frm_grafico(grafico);
                frmg.Show();
            } catch (Exception ex) {
                frm_confirmacion frmc = new frm_confirmacion("Mensaje", ex.Message, true);
                frmc.ShowDialog();
            }
        }

        public override void btn_reporte_Click(object sender, EventArgs e) {
            ExportarDataGridViewExcel();
        }

        private void ExportarDataGridViewExcel() {
            try {
                Excel.Application aplicacion = new Excel.Application();
                aplicacion.Visible = true;

                Excel._Workbook libros_trabajo = aplicacion.Workbooks.Add(Type.Missing);

                Excel._Worksheet hoja_trabajo =
                (Excel._Worksheet)libros_trabajo.ActiveSheet;

                // Row 1 holds the grid column names; each grid row i is written to sheet row i +
                // 2, with column indexes shifted by one because Excel cells start at 1.
                foreach(DataGridViewColumn dgc in dgrid_objetos.Columns)
                    hoja_trabajo.Cells[1, dgc.Index + 1] = dgc.Name;

                //extraemos la información del DataGridView
                foreach (DataGridViewRow dgr in dgrid_objetos.Rows)

                    for (int j = 0; j < dgrid_objetos.Columns.Count; j++)
                            hoja_trabajo.Cells[dgr.Index + 2, j + 1] = dgr.Cells[j].Value;

                hoja_trabajo.Cells.ColumnWidth = 30;
                aplicacion.Visible = true;
                // Hands the open Excel instance to the user, who then controls its lifetime.
                aplicacion.UserControl = true;
            } catch (Exception ex) {
                // The message joins the exception text with ex.Source, which is the failing
                // assembly or application name.
                String errorMessage;
                errorMessage = "Error: ";
                errorMessage = String.Concat(errorMessage, ex.Message);
                errorMessage = String.Concat(errorMessage, " Line: ");
                errorMessage = String.Concat(errorMessage, ex.Source);

                MessageBox.Show(errorMessage, "Error");
            }
        }
    }
}
