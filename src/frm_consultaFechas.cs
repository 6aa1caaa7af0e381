/*
 * Runs a date-range query that each subclass supplies and binds its table to the inherited grid.
 * The constructor sets the caption and sets the start date to the first of the current month.
 * Buscar builds the report title from both pickers, calls Consultar with the dates' time part
 * dropped, and stores the result in bs_objetos. Subclasses read that table back through Tabla and
 * total its columns with Suma into lbl_total. An error from Consultar is shown in a dialog, and
 * the grid keeps its previous table.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ObnoRen
{
    /// <summary>
    /// Base of the queries between two dates (both included): Buscar shows the subclass's table in
    /// frm_consultaBase's grid. A subclass that charts wires btn_grafico; the others hide it.
    /// </summary>
    public abstract class frm_consultaFechas : frm_consultaBase
    {
        protected frm_consultaFechas(string titulo)
        {
            InitializeComponent();
            Text = titulo;
            // Goes back (day − 1) days: on the 17th, AddDays(-16) gives the 1st of the month.
            dtp_desde.Value = DateTime.Today.AddDays(1 - DateTime.Today.Day);
        }

        protected abstract DataTable Consultar(DateTime desde, DateTime hasta);

        protected DataTable Tabla { get { return (DataTable)bs_objetos.DataSource; } }

        /// <summary>
        /// Adds every row's cell through Convert.ToDecimal, so int and decimal columns both work;
        /// an empty table gives 0.
        /// </summary>
        protected static decimal Suma(DataTable tabla, string columna)
        {
            decimal suma = 0;
            foreach (DataRow fila in tabla.Rows)
                suma += Convert.ToDecimal(fila[columna]);
            return suma;
        }

        private void btn_buscar_Click(object sender, EventArgs e)
        {
            try
            {
                // btn_reporte_Click and the charts print _titulo, so it is rebuilt on every search
                // from the dates just asked for.
                _titulo = Text + " del " + dtp_desde.Value.ToShortDateString() + " al " + dtp_hasta.Value.ToShortDateString();
                // .Date removes the time the pickers carry, so both ends reach Consultar as
                // midnight of the chosen days.
                bs_objetos.DataSource = Consultar(dtp_desde.Value.Date, dtp_hasta.Value.Date);
                dgrid_objetos.DataSource = bs_objetos;
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje", ex.Message, true).ShowDialog();
            }
        }

        #region Diseñador
        protected DateTimePicker dtp_desde, dtp_hasta;
        protected Label lbl_total;
        private Label lbl_hasta;
        private CONTROLES.ButtonImages btn_buscar;

        private void InitializeComponent()
        {
            dtp_desde = new DateTimePicker();
            lbl_hasta = new Label();
            dtp_hasta = new DateTimePicker();
            btn_buscar = new CONTROLES.ButtonImages();
            lbl_total = new Label();
            SuspendLayout();
            lbl_busqueda.Text = "Desde :";
            dtp_desde.Name = "dtp_desde";
            dtp_desde.Format = DateTimePickerFormat.Short;
            dtp_desde.Width = 130;
            lbl_hasta.Name = "lbl_hasta";
            lbl_hasta.Text = "Hasta :";
            dtp_hasta.Name = "dtp_hasta";
            dtp_hasta.Format = DateTimePickerFormat.Short;
            dtp_hasta.Width = 130;
            btn_buscar.Name = "btn_buscar";
            btn_buscar.Text = "      Buscar";
            btn_buscar.Size = new Size(110, 28);
            btn_buscar.Font = new Font("Segoe UI", 12F);
            btn_buscar.ForeColor = Color.WhiteSmoke;
            btn_buscar.FlatStyle = FlatStyle.Flat;
            btn_buscar.FlatAppearance.BorderSize = 0;
            btn_buscar.BackColor = btn_buscar.BackcolorOnNothing = Color.FromArgb(166, 70, 134);
            btn_buscar.BackcolorOnEnter = Color.FromArgb(192, 102, 242);
            btn_buscar.BackcolorMouseDown = Color.FromArgb(125, 53, 101);
            btn_buscar.BackcolorEnableFalse = Color.FromArgb(196, 204, 201);
            btn_buscar.BackgroundImageLayout = ImageLayout.None;
            btn_buscar.BackgroundImage = btn_buscar.ImageOnNothing = btn_buscar.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.Actualizar;
            btn_buscar.ImageOnMouseDown = global::ObnoRen.Properties.Resources.Actualizar1;
            btn_buscar.Click += new EventHandler(btn_buscar_Click);
            lbl_total.Name = "lbl_total";
            p_buscador.Height = 80;
            // Each one goes in front, so they line up after lbl_busqueda in this order, over the
            // totals line that stays at the back (docked first, across the bottom).
            foreach (Control control in new Control[] { lbl_busqueda, dtp_desde, lbl_hasta, dtp_hasta, btn_buscar, lbl_total })
            {
                if (control is Label)
                {
                    ((Label)control).AutoSize = true;
                    control.Font = new Font("Segoe UI Light", 13F);
                }
                control.Dock = control == lbl_total ? DockStyle.Bottom : DockStyle.Left;
                p_buscador.Controls.Add(control);
                if (control != lbl_total) p_buscador.Controls.SetChildIndex(control, 0);
            }
            ClientSize = new Size(1000, 500);
            ResumeLayout(false);
        }
        #endregion
    }
}
