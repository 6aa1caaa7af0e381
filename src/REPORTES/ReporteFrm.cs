/*
 * Shows a title over a grid bound to whatever DataTable or list it is given, and prints that grid
 * as a paged table. Subclasses build their data with the protected helpers and then call Mostrar.
 * Printing and preview share one PrintDocument. BeginPrint resets the row cursor _fila, and each
 * PrintPage call continues from it, so every print or preview starts again at the first row.
 * Errors from either dialog are shown in a confirmation window.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace REPORTES
{
    /// <summary>
    /// Base window of the printed sheets: a title over a grid of the data (a DataTable or a list),
    /// printed or previewed as a table that runs across pages.
    /// </summary>
    public class ReporteFrm : Form
    {
        /// <summary>
        /// Index of the next grid row to print. It carries over between PrintPage calls of one job
        /// and is set back to 0 in BeginPrint.
        /// </summary>
        private int _fila;

        /// <summary>
        /// For subclasses, which must call Mostrar themselves once their data is built.
        /// </summary>
        protected ReporteFrm()
        {
            InitializeComponent();
        }

        public ReporteFrm(string titulo, object datos)
            : this()
        {
            Mostrar(titulo, datos);
        }

        /// <summary>
        /// Sets both the window caption and the label. Binding datos lets the grid build its
        /// columns from the table's columns or from the list items' properties.
        /// </summary>
        protected void Mostrar(string titulo, object datos)
        {
            Text = titulo;
            lbl_titulo.Text = titulo;
            dgrid_datos.DataSource = datos;
        }

        #region Datos de las planillas
        /// <summary>
        /// Unit stays of reservations not cancelled that spend the night of fecha in the house
        /// (desde &lt;= fecha &lt; hasta), by unit. With the day before: those that slept there and
        /// leave or go on today.
        /// </summary>
        protected static List<cEstadiaCompleja> Alojados(DateTime fecha)
        {
            // fecha.Date drops the time of day, so any hour of the same day gives the same list,
            // sorted by unit name.
            return new ctrlReservas().OcupacionesDelDia(fecha.Date).OrderBy(e => e.Lugar.Nombre).ToList();
        }

        protected static List<cEstadiaCompleja> Llegadas(DateTime fecha)
        {
            // Arrivals: stays lodged tonight whose start falls on fecha, compared by date only.
            return Alojados(fecha).Where(e => e.Desde.Date == fecha.Date).ToList();
        }

        protected static List<cEstadiaCompleja> Salidas(DateTime fecha)
        {
            // Taken from the night before, because a stay ending on fecha is no longer lodged on
            // fecha. Example: a stay from the 10th to the 12th is in Alojados(11), and its Hasta
            // is the 12th, so it is a departure on the 12th.
            return Alojados(fecha.AddDays(-1)).Where(e => e.Hasta.Date == fecha.Date).ToList();
        }

        protected static bool DelTipo(cOcupacion ocupacion, cTipoLugar tipo)
        {
            // Compares type IDs, so two different instances of the same type still match.
            return ocupacion.Lugar.oTipoLugar().ID() == tipo.ID();
        }

        protected static string Huesped(cEstadia estadia)
        {
            return estadia.Reserva().Cliente.Nombre;
        }

        protected static DataTable Tabla(params string[] columnas)
        {
            // Every column gets the default string type.
            DataTable tabla = new DataTable();
            foreach (string c in columnas)
                tabla.Columns.Add(c);
            return tabla;
        }
        #endregion

        #region Impresion
        private void btn_imprimir_Click(object sender, EventArgs e)
        {
            try
            {
                // Prints only when the user accepts the dialog.
                if (pd_imprimir.ShowDialog() == DialogResult.OK)
                    pdoc_reporte.Print();
            }
            catch (Exception ex)
            {
                new ObnoRen.frm_confirmacion("Mensaje", ex.Message, true).ShowDialog();
            }
        }

        private void btn_vistaPrevia_Click(object sender, EventArgs e)
        {
            try
            {
                // The preview renders the same document, so BeginPrint resets _fila here as well,
                // and a second preview starts again from the first row.
                ppd_vistaPrevia.ShowDialog();
            }
            catch (Exception ex)
            {
                new ObnoRen.frm_confirmacion("Mensaje", ex.Message, true).ShowDialog();
            }
        }

        private void pdoc_reporte_BeginPrint(object sender, PrintEventArgs e)
        {
            _fila = 0;
        }

        /// <summary>
        /// Draws the title, the column headers and as many rows as fit; the visible columns share
        /// the page width in proportion to their width on screen.
        /// </summary>
        private void pdoc_reporte_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle margen = e.MarginBounds;
            List<DataGridViewColumn> columnas = new List<DataGridViewColumn>();
            float ancho = 0;
            // Hidden columns are skipped, and ancho sums the on-screen widths of the visible ones.
            foreach (DataGridViewColumn c in dgrid_datos.Columns)
                if (c.Visible)
                {
                    columnas.Add(c);
                    ancho += c.Width;
                }
            // NoWrap with ellipsis trimming keeps each cell on one line and cuts long text.
            using (StringFormat formato = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter })
            using (Font fTitulo = new Font("Segoe UI", 14F, FontStyle.Bold))
            using (Font fEncabezado = new Font("Segoe UI", 9F, FontStyle.Bold))
            using (Font fCelda = new Font("Segoe UI", 9F))
            {
                float y = margen.Top;
                g.DrawString(lbl_titulo.Text, fTitulo, Brushes.Black, margen.Left, y);
                // Leaves 10 units of space between the title and the headers.
                y += fTitulo.GetHeight(g) + 10;
                // Row height is the font's line height plus 4, and cells are drawn 2 below the row
                // top.
                float alto = fCelda.GetHeight(g) + 4;
                float x = margen.Left;
                foreach (DataGridViewColumn c in columnas)
                {
                    // Example: visible widths of 100 and 300 on a 600-wide margin give 150 and
                    // 450. The w - 4 leaves a gap between columns.
                    float w = c.Width * margen.Width / ancho;
                    g.DrawString(c.HeaderText, fEncabezado, Brushes.Black, new RectangleF(x, y, w - 4, alto), formato);
                    x += w;
                }
                y += alto;
                g.DrawLine(Pens.Black, margen.Left, y, margen.Right, y);
                // Stops before a row would cross the bottom margin, leaving _fila at the first
                // unprinted row. Every page repeats the title and the headers.
                for (; _fila < dgrid_datos.Rows.Count && y + alto <= margen.Bottom; _fila++, y += alto)
                {
                    x = margen.Left;
                    foreach (DataGridViewColumn c in columnas)
                    {
                        float w = c.Width * margen.Width / ancho;
                        // FormattedValue prints each cell as the grid displays it.
                        g.DrawString(Convert.ToString(dgrid_datos.Rows[_fila].Cells[c.Index].FormattedValue), fCelda, Brushes.Black, new RectangleF(x, y + 2, w - 4, alto), formato);
                        x += w;
                    }
                }
            }
            // Asks for another page while rows remain.
            e.HasMorePages = _fila < dgrid_datos.Rows.Count;
        }
        #endregion

        #region Diseñador
        private Panel p_izquierdo;
        private Panel p_interiorIzquierdo;
        private Label lbl_titulo;
        private DataGridView dgrid_datos;
        private Panel p_abajo;
        private CONTROLES.ButtonImages btn_vistaPrevia;
        private CONTROLES.ButtonImages btn_imprimir;
        private PrintDocument pdoc_reporte;
        private PrintDialog pd_imprimir;
        private PrintPreviewDialog ppd_vistaPrevia;

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.p_izquierdo = new System.Windows.Forms.Panel();
            this.p_interiorIzquierdo = new System.Windows.Forms.Panel();
            this.dgrid_datos = new System.Windows.Forms.DataGridView();
            this.lbl_titulo = new System.Windows.Forms.Label();
            this.p_abajo = new System.Windows.Forms.Panel();
            this.btn_vistaPrevia = new CONTROLES.ButtonImages();
            this.btn_imprimir = new CONTROLES.ButtonImages();
            this.pdoc_reporte = new System.Drawing.Printing.PrintDocument();
            this.pd_imprimir = new System.Windows.Forms.PrintDialog();
            this.ppd_vistaPrevia = new System.Windows.Forms.PrintPreviewDialog();
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrid_datos)).BeginInit();
            this.p_abajo.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_izquierdo
            // 
            this.p_izquierdo.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.p_izquierdo.Controls.Add(this.p_interiorIzquierdo);
            this.p_izquierdo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_izquierdo.Location = new System.Drawing.Point(0, 0);
            this.p_izquierdo.Name = "p_izquierdo";
            this.p_izquierdo.Padding = new System.Windows.Forms.Padding(10);
            this.p_izquierdo.Size = new System.Drawing.Size(704, 449);
            this.p_izquierdo.TabIndex = 0;
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.p_interiorIzquierdo.Controls.Add(this.dgrid_datos);
            this.p_interiorIzquierdo.Controls.Add(this.lbl_titulo);
            this.p_interiorIzquierdo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_interiorIzquierdo.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.p_interiorIzquierdo.Location = new System.Drawing.Point(10, 10);
            this.p_interiorIzquierdo.Name = "p_interiorIzquierdo";
            this.p_interiorIzquierdo.Size = new System.Drawing.Size(684, 429);
            this.p_interiorIzquierdo.TabIndex = 0;
            // 
            // dgrid_datos
            // 
            this.dgrid_datos.AllowUserToAddRows = false;
            this.dgrid_datos.AllowUserToDeleteRows = false;
            this.dgrid_datos.AllowUserToResizeRows = false;
            this.dgrid_datos.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dgrid_datos.BackgroundColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.dgrid_datos.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dgrid_datos.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgrid_datos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 10F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.dgrid_datos.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgrid_datos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrid_datos.Location = new System.Drawing.Point(0, 38);
            this.dgrid_datos.Name = "dgrid_datos";
            this.dgrid_datos.ReadOnly = true;
            this.dgrid_datos.RowHeadersVisible = false;
            this.dgrid_datos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgrid_datos.Size = new System.Drawing.Size(684, 391);
            this.dgrid_datos.TabIndex = 1;
            // 
            // lbl_titulo
            // 
            this.lbl_titulo.AutoSize = true;
            this.lbl_titulo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_titulo.Font = new System.Drawing.Font("Segoe UI Light", 15F);
            this.lbl_titulo.Location = new System.Drawing.Point(0, 0);
            this.lbl_titulo.Name = "lbl_titulo";
            this.lbl_titulo.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.lbl_titulo.Size = new System.Drawing.Size(20, 38);
            this.lbl_titulo.TabIndex = 0;
            // 
            // p_abajo
            // 
            this.p_abajo.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.p_abajo.Controls.Add(this.btn_vistaPrevia);
            this.p_abajo.Controls.Add(this.btn_imprimir);
            this.p_abajo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_abajo.Location = new System.Drawing.Point(0, 449);
            this.p_abajo.Name = "p_abajo";
            this.p_abajo.Padding = new System.Windows.Forms.Padding(10);
            this.p_abajo.Size = new System.Drawing.Size(704, 51);
            this.p_abajo.TabIndex = 1;
            // 
            // btn_vistaPrevia
            // 
            this.btn_vistaPrevia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_vistaPrevia.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_vistaPrevia.BackcolorEnableFalse = System.Drawing.Color.FromArgb(196, 204, 201);
            this.btn_vistaPrevia.BackcolorMouseDown = System.Drawing.Color.FromArgb(125, 53, 101);
            this.btn_vistaPrevia.BackcolorOnEnter = System.Drawing.Color.FromArgb(192, 102, 242);
            this.btn_vistaPrevia.BackcolorOnNothing = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_vistaPrevia.BackgroundImage = global::ObnoRen.Properties.Resources.Ir_;
            this.btn_vistaPrevia.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_vistaPrevia.FlatAppearance.BorderSize = 0;
            this.btn_vistaPrevia.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_vistaPrevia.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btn_vistaPrevia.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btn_vistaPrevia.ImageOnMouseDown = global::ObnoRen.Properties.Resources.Ir_1;
            this.btn_vistaPrevia.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.Ir_1;
            this.btn_vistaPrevia.ImageOnNothing = global::ObnoRen.Properties.Resources.Ir_;
            this.btn_vistaPrevia.Location = new System.Drawing.Point(424, 10);
            this.btn_vistaPrevia.Name = "btn_vistaPrevia";
            this.btn_vistaPrevia.Size = new System.Drawing.Size(150, 31);
            this.btn_vistaPrevia.TabIndex = 0;
            this.btn_vistaPrevia.Text = "      Vista previa";
            this.btn_vistaPrevia.UseVisualStyleBackColor = false;
            this.btn_vistaPrevia.Click += new System.EventHandler(this.btn_vistaPrevia_Click);
            // 
            // btn_imprimir
            // 
            this.btn_imprimir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_imprimir.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_imprimir.BackcolorEnableFalse = System.Drawing.Color.FromArgb(196, 204, 201);
            this.btn_imprimir.BackcolorMouseDown = System.Drawing.Color.FromArgb(125, 53, 101);
            this.btn_imprimir.BackcolorOnEnter = System.Drawing.Color.FromArgb(192, 102, 242);
            this.btn_imprimir.BackcolorOnNothing = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_imprimir.BackgroundImage = global::ObnoRen.Properties.Resources.Reporte_32;
            this.btn_imprimir.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_imprimir.FlatAppearance.BorderSize = 0;
            this.btn_imprimir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_imprimir.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btn_imprimir.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btn_imprimir.ImageOnMouseDown = global::ObnoRen.Properties.Resources.Reporte_32_flip30;
            this.btn_imprimir.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.Reporte_32_flip30;
            this.btn_imprimir.ImageOnNothing = global::ObnoRen.Properties.Resources.Reporte_32;
            this.btn_imprimir.Location = new System.Drawing.Point(584, 10);
            this.btn_imprimir.Name = "btn_imprimir";
            this.btn_imprimir.Size = new System.Drawing.Size(110, 31);
            this.btn_imprimir.TabIndex = 1;
            this.btn_imprimir.Text = "      Imprimir";
            this.btn_imprimir.UseVisualStyleBackColor = false;
            this.btn_imprimir.Click += new System.EventHandler(this.btn_imprimir_Click);
            // 
            // pdoc_reporte
            // 
            this.pdoc_reporte.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.pdoc_reporte_BeginPrint);
            this.pdoc_reporte.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pdoc_reporte_PrintPage);
            // 
            // pd_imprimir
            // 
            this.pd_imprimir.Document = this.pdoc_reporte;
            this.pd_imprimir.UseEXDialog = true;
            // 
            // ppd_vistaPrevia
            // 
            this.ppd_vistaPrevia.Document = this.pdoc_reporte;
            this.ppd_vistaPrevia.Name = "ppd_vistaPrevia";
            // 
            // ReporteFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(704, 500);
            this.Controls.Add(this.p_izquierdo);
            this.Controls.Add(this.p_abajo);
            this.Name = "ReporteFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrid_datos)).EndInit();
            this.p_abajo.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
