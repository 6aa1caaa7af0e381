/*
 * Administers permission profiles through ctrlUsuarios: the grid lists profiles whose name
 * contains the search text, and the panel edits a name and twelve rights shown as check boxes.
 * Agregar clears _oPermiso and Modificar takes the selected row; GuardarPermiso receives that as
 * the old value along with a new cPermiso built from the boxes. The grid reloads after each
 * change, and controller errors appear in a frm_confirmacion dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    public class frm_abmPermisos : frm_abmBase
    {
        #region Atributos
        private static frm_abmPermisos frm;
        private ctrlUsuarios _ctrl = new ctrlUsuarios();
        private cPermiso _oPermiso;
        private Label label1;
        private TextBox txt_nombre;
        private CheckBox[] chk_permisos;
        #endregion

        public frm_abmPermisos()
        {
            InitializeComponent();
        }

        public static frm_abmPermisos AbrirForm()
        {
            // Shared instance, rebuilt only after the last one is disposed.
            if (frm == null || frm.IsDisposed)
                frm = new frm_abmPermisos();
            frm.Focus();
            return frm;
        }

        #region Privados
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverListaPermisos().FindAll(b => b.Nombre.IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public override void Ver(object o)
        {
            cPermiso permiso = (cPermiso)o;
            txt_nombre.Text = permiso.Nombre;
            // The order matches the captions and the constructor arguments: index 0 is Reservas,
            // index 11 is Estadisticas.
            bool[] valores = { permiso.Reservas(), permiso.Unidades(), permiso.Usuarios(), permiso.Ocupaciones(), permiso.Cuentas(), permiso.Cajas(),
                permiso.Operaciones(), permiso.Configuracion(), permiso.Bar(), permiso.Ventas(), permiso.Verificador(), permiso.Estadisticas() };
            for (int i = 0; i < valores.Length; i++)
                chk_permisos[i].Checked = valores[i];
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oPermiso = null;
            txt_nombre.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oPermiso = (cPermiso)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                bool[] v = Array.ConvertAll(chk_permisos, c => c.Checked);
                // v[i] comes from chk_permisos[i], giving twelve values in caption order.
                _ctrl.GuardarPermiso(_oPermiso, new cPermiso(txt_nombre.Text, v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11]));
                ActualizarGrilla(null, EventArgs.Empty);
                // Reached only if saving succeeded; on an error the typed values stay in the
                // panel.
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
                _ctrl.EliminarPermiso((cPermiso)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        /// <summary>
        /// The rights boxes go in two columns of six: box i sits at x = 15 + 190·(i / 6), y = 70 +
        /// 38·(i % 6), so box 7 (Configuración) lands at (205, 108).
        /// </summary>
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
            txt_nombre.MaxLength = 50;
            txt_nombre.Name = "txt_nombre";
            txt_nombre.Size = new Size(250, 31);

            // One check box per right, in two columns.
            string[] derechos = { "Reservas", "Unidades", "Usuarios", "Ocupaciones", "Cuentas", "Cajas", "Operaciones", "Configuración", "Bar", "Ventas", "Verificador", "Estadísticas" };
            chk_permisos = new CheckBox[derechos.Length];
            for (int i = 0; i < derechos.Length; i++)
            {
                chk_permisos[i] = new CheckBox();
                chk_permisos[i].AutoSize = true;
                chk_permisos[i].Location = new Point(15 + i / 6 * 190, 70 + i % 6 * 38);
                chk_permisos[i].Name = "chk_permiso" + i;
                chk_permisos[i].Text = derechos[i];
                p_interiorDerecho.Controls.Add(chk_permisos[i]);
            }

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmPermisos";
            Text = "ADM Permisos";
            Shown += new EventHandler(ActualizarGrilla);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
