using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    public class frm_abmArticulos : frm_abmBase
    {
        #region Atributos
        private static frm_abmArticulos frm;
        private ctrlArticulos _ctrl = new ctrlArticulos();
        private cArticulo _oArticulo;
        private Label label1;
        private Label label2;
        private TextBox txt_descripcion;
        private NumericUpDown nud_precio;
        #endregion

        public frm_abmArticulos()
        {
            InitializeComponent();
        }

        public static frm_abmArticulos AbrirForm()
        {
            if (frm == null || frm.IsDisposed)
                frm = new frm_abmArticulos();
            frm.Focus();
            return frm;
        }

        #region Privados
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverLista().FindAll(a => a.Descripcion.IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public override void Ver(object o)
        {
            cArticulo articulo = (cArticulo)o;
            txt_descripcion.Text = articulo.Descripcion;
            nud_precio.Value = articulo.Precio;
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oArticulo = null;
            txt_descripcion.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oArticulo = (cArticulo)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                _ctrl.Guardar(_oArticulo, new cArticulo(txt_descripcion.Text, nud_precio.Value));
                ActualizarGrilla(null, EventArgs.Empty);
                btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                _ctrl.Eliminar((cArticulo)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        private void InitializeComponent()
        {
            label1 = new Label();
            txt_descripcion = new TextBox();
            label2 = new Label();
            nud_precio = new NumericUpDown();
            p_interiorDerecho.SuspendLayout();
            SuspendLayout();

            p_interiorDerecho.Font = new Font("Segoe UI Light", 13F);
            p_interiorDerecho.Controls.Add(label1);
            p_interiorDerecho.Controls.Add(txt_descripcion);
            p_interiorDerecho.Controls.Add(label2);
            p_interiorDerecho.Controls.Add(nud_precio);

            label1.AutoSize = true;
            label1.Location = new Point(15, 21);
            label1.Text = "Descripción :";

            txt_descripcion.Location = new Point(140, 18);
            txt_descripcion.MaxLength = 100;
            txt_descripcion.Name = "txt_descripcion";
            txt_descripcion.Size = new Size(250, 31);

            label2.AutoSize = true;
            label2.Location = new Point(15, 59);
            label2.Text = "Precio :";

            nud_precio.DecimalPlaces = 2;
            nud_precio.Location = new Point(140, 56);
            nud_precio.Maximum = 99999999;
            nud_precio.Name = "nud_precio";
            nud_precio.Size = new Size(150, 31);

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmArticulos";
            Text = "ADM Artículos";
            Shown += new EventHandler(ActualizarGrilla);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
