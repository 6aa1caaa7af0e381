using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    public class frm_abmBancos : frm_abmBase
    {
        #region Atributos
        private static frm_abmBancos frm;
        private ctrlCuentas _ctrl = new ctrlCuentas();
        private cBanco _oBanco;
        private Label label1;
        private TextBox txt_nombre;
        #endregion

        public frm_abmBancos()
        {
            InitializeComponent();
        }

        public static frm_abmBancos AbrirForm()
        {
            if (frm == null || frm.IsDisposed)
                frm = new frm_abmBancos();
            frm.Focus();
            return frm;
        }

        #region Privados
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverListaBancos().FindAll(b => b.Nombre.IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public override void Ver(object o)
        {
            cBanco banco = (cBanco)o;
            txt_nombre.Text = banco.Nombre;
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oBanco = null;
            txt_nombre.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oBanco = (cBanco)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                _ctrl.GuardarBanco(_oBanco, new cBanco(txt_nombre.Text));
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
                _ctrl.EliminarBanco((cBanco)dgrid_objetos.CurrentRow.DataBoundItem);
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
            txt_nombre = new TextBox();
            p_interiorDerecho.SuspendLayout();
            SuspendLayout();

            p_interiorDerecho.Font = new Font("Segoe UI Light", 13F);
            p_interiorDerecho.Controls.Add(label1);
            p_interiorDerecho.Controls.Add(txt_nombre);

            label1.AutoSize = true;
            label1.Location = new Point(15, 21);
            label1.Text = "Nombre :";

            txt_nombre.Location = new Point(140, 18);
            txt_nombre.MaxLength = 60;
            txt_nombre.Name = "txt_nombre";
            txt_nombre.Size = new Size(250, 31);

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmBancos";
            Text = "ADM Bancos";
            Shown += new EventHandler(ActualizarGrilla);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
