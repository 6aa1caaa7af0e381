/*
 * Maintains the maids and the units each one cleans: a grid of maids filtered by name, and a right
 * panel with the name and a checked list of every unit. Ver copies a maid into the panel; Agregar
 * clears it and Modificar keeps the selected maid, so Guardar either adds a new maid or replaces
 * the kept one through ctrlMucamas with the ticked units. Every save, delete and keystroke in the
 * search box reloads the grid.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Maids and the units each one cleans (a unit has one maid: ticking it for another moves it).
    /// </summary>
    public class frm_asignacionesMucamas : frm_abmBase
    {
        private readonly ctrlMucamas _ctrl = new ctrlMucamas();
        /// <summary>
        /// Maid being edited; null means Guardar adds a new one.
        /// </summary>
        private cMucama _vieja;

        public frm_asignacionesMucamas()
        {
            InitializeComponent();
            // The list holds the cUnidad objects themselves, which Ver compares with Contains and
            // Guardar casts back.
            clb_unidades.Items.AddRange(new ctrlUnidades().DevolverLista().ToArray());
            DejarPanelDerechoVisible = true;
            ActualizarGrilla();
        }

        /// <summary>
        /// Case-insensitive substring match on the name; an empty search text matches every maid,
        /// since IndexOf of an empty string is 0.
        /// </summary>
        private void ActualizarGrilla()
        {
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverLista().Where(m => m.Nombre.IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
        }

        public override void Ver(object o)
        {
            cMucama mucama = (cMucama)o;
            txt_nombre.Text = mucama.Nombre;
            // Each unit is ticked exactly when the maid's Unidades contain it, which also clears
            // ticks left from a previously viewed maid.
            for (int i = 0; i < clb_unidades.Items.Count; i++)
                clb_unidades.SetItemChecked(i, mucama.Unidades().Contains(clb_unidades.Items[i]));
        }

        #region Botonera
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _vieja = null;
            txt_nombre.Text = "";
            // The indices are copied to a list first, because unticking changes CheckedIndices
            // while it would be enumerated.
            foreach (int i in clb_unidades.CheckedIndices.Cast<int>().ToList())
                clb_unidades.SetItemChecked(i, false);
            txt_nombre.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _vieja = (cMucama)dgrid_objetos.CurrentRow.DataBoundItem;
            txt_nombre.Focus();
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the ticked units go into the new cMucama.
                _ctrl.Guardar(_vieja, new cMucama(txt_nombre.Text, clb_unidades.CheckedItems.Cast<cUnidad>().ToList()));
                ActualizarGrilla();
                btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            _ctrl.Eliminar((cMucama)dgrid_objetos.CurrentRow.DataBoundItem);
            ActualizarGrilla();
        }

        private void txt_buscar_TextChanged(object sender, EventArgs e)
        {
            ActualizarGrilla();
        }
        #endregion

        #region Diseñador
        private Label lbl_nombre;
        private TextBox txt_nombre;
        private Label lbl_unidades;
        private CheckedListBox clb_unidades;

        private void InitializeComponent()
        {
            this.lbl_nombre = new System.Windows.Forms.Label();
            this.txt_nombre = new System.Windows.Forms.TextBox();
            this.lbl_unidades = new System.Windows.Forms.Label();
            this.clb_unidades = new System.Windows.Forms.CheckedListBox();
            this.btn_agregar.Click += new System.EventHandler(this.btn_agregar_Click);
            this.btn_modificar.Click += new System.EventHandler(this.btn_modificar_Click);
            this.btn_eliminar.Click += new System.EventHandler(this.btn_eliminar_Click);
            this.btn_guardar.Click += new System.EventHandler(this.btn_guardar_Click);
            this.txt_buscar.TextChanged += new System.EventHandler(this.txt_buscar_TextChanged);
            this.p_interiorDerecho.Controls.Add(this.clb_unidades);
            this.p_interiorDerecho.Controls.Add(this.lbl_unidades);
            this.p_interiorDerecho.Controls.Add(this.txt_nombre);
            this.p_interiorDerecho.Controls.Add(this.lbl_nombre);
            this.p_interiorDerecho.Padding = new System.Windows.Forms.Padding(10);
            // 
            // lbl_nombre
            // 
            this.lbl_nombre.AutoSize = true;
            this.lbl_nombre.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_nombre.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_nombre.Name = "lbl_nombre";
            this.lbl_nombre.Text = "Nombre :";
            // 
            // txt_nombre
            // 
            this.txt_nombre.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txt_nombre.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt_nombre.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_nombre.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_nombre.MaxLength = 60;
            this.txt_nombre.Name = "txt_nombre";
            // 
            // lbl_unidades
            // 
            this.lbl_unidades.AutoSize = true;
            this.lbl_unidades.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_unidades.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_unidades.Name = "lbl_unidades";
            this.lbl_unidades.Text = "Unidades que limpia :";
            // 
            // clb_unidades
            // 
            this.clb_unidades.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.clb_unidades.CheckOnClick = true;
            this.clb_unidades.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clb_unidades.Font = new System.Drawing.Font("Segoe UI Light", 12F);
            this.clb_unidades.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.clb_unidades.Name = "clb_unidades";
            // 
            // frm_asignacionesMucamas
            // 
            this.Name = "frm_asignacionesMucamas";
            this.Text = "Mucamas";
        }
        #endregion
    }
}
