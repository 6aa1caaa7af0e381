/*
 * Runs the text typed in the multiline box through ctrlConsultas and shows the result in the base
 * grid via bs_objetos. Errors are shown in a confirmation window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Free query: the SELECT the user writes over the HOTEL database, shown in the grid.
    /// </summary>
    public class frm_ConsultasInternas : frm_consultaBase
    {
        public frm_ConsultasInternas()
        {
            InitializeComponent();
        }

        private void btn_buscar_Click(object sender, EventArgs e)
        {
            try
            {
                // Set before the query runs, so _titulo takes the new text even if the query
                // fails.
                _titulo = txt_consulta.Text;
                bs_objetos.DataSource = new ctrlConsultas().Consulta(txt_consulta.Text);
                dgrid_objetos.DataSource = bs_objetos;
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje", ex.Message, true).ShowDialog();
            }
        }

        #region Diseñador
        private TextBox txt_consulta;
        private CONTROLES.ButtonImages btn_buscar;

        /// <summary>
        /// SetChildIndex puts the text box first, so its Fill docking takes the space left beside
        /// the right-docked button.
        /// </summary>
        private void InitializeComponent()
        {
            txt_consulta = new TextBox();
            btn_buscar = new CONTROLES.ButtonImages();
            SuspendLayout();
            lbl_busqueda.Text = "Consulta :";
            lbl_busqueda.Dock = DockStyle.Left;
            p_buscador.Height = 110;
            txt_consulta.Name = "txt_consulta";
            txt_consulta.Multiline = true;
            txt_consulta.ScrollBars = ScrollBars.Vertical;
            txt_consulta.Font = new Font("Consolas", 11F);
            txt_consulta.Dock = DockStyle.Fill;
            btn_buscar.Name = "btn_buscar";
            btn_buscar.Text = "      Buscar";
            btn_buscar.Dock = DockStyle.Right;
            btn_buscar.Width = 110;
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
            p_buscador.Controls.Add(txt_consulta);
            p_buscador.Controls.Add(btn_buscar);
            p_buscador.Controls.SetChildIndex(txt_consulta, 0);
            btn_grafico.Visible = false;
            ClientSize = new Size(1000, 500);
            Name = "frm_ConsultasInternas";
            Text = "Consulta aleatoria";
            ResumeLayout(false);
        }
        #endregion
    }
}
