/*
 * Lists, searches and edits users. The shared person fields are extended with a masked password, a
 * permission profile and an interface. Permission and interface lists are bound only in the Shown
 * handler, which also fills the grid. Agregar clears `_oUsuario` and Modificar takes the grid's
 * current row. Guardar sends that old value with a new user built from the fields, then refreshes
 * and cancels. In first-run mode, Shown starts an add with the permission combo locked, and a
 * successful save closes the form. `AbrirForm` keeps one instance in normal mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    public class frm_abmUsuarios : frm_abmPersonas
    {
        #region Atributos
        private ctrlUsuarios _ctrl = new ctrlUsuarios();
        private static frm_abmUsuarios frm;
        private cUsuario _oUsuario;
        /// <summary>
        /// Set once by the constructor and read on Shown and after each successful save.
        /// </summary>
        private bool _primeraVez;
        private Label label1;
        private Label label7;
        private Label label10;
        private TextBox txt_clave;
        private ComboBox cb_permisos;
        private ComboBox cb_interfaces;
        #endregion

        /// <summary>
        /// primeraVez: first run. The form opens adding the administrator (first permission
        /// profile, fixed) and closes once it is saved.
        /// </summary>
        public frm_abmUsuarios(bool primeraVez)
        {
            InitializeComponent();
            _primeraVez = primeraVez;
        }

        /// <summary>
        /// Always builds a normal-mode instance and reuses it until disposed. It focuses the form
        /// and returns it without showing it.
        /// </summary>
        public static frm_abmUsuarios AbrirForm()
        {
            if (frm == null || frm.IsDisposed)
                frm = new frm_abmUsuarios(false);
            frm.Focus();
            return frm;
        }

        #region Privados
        /// <summary>
        /// Same case-insensitive substring filter on `Nombre`; an empty search keeps all users.
        /// </summary>
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverLista().FindAll(p => p.Nombre.IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public override void Ver(object o)
        {
            cUsuario usuario = (cUsuario)o;
            txt_dni.Text = usuario.DNI.ToString();
            txt_nombre.Text = usuario.Nombre;
            txt_mail.Text = usuario.Mail();
            txt_tel.Text = usuario.Telefono();
            txt_cel.Text = usuario.Celular();
            txt_direccion.Text = usuario.Direccion();
            if (usuario.oLocalidad() != null)
            {
                // Province before locality, because changing the province reloads the locality
                // list.
                cb_provincias.Text = usuario.oLocalidad().oProvincia().Nombre;
                cb_localidades.Text = usuario.oLocalidad().Nombre;
            }
            txt_clave.Text = usuario._clave;
            // These selections work only after Shown has bound the permission and interface lists.
            cb_permisos.SelectedItem = usuario.Permiso;
            cb_interfaces.SelectedItem = usuario.oInterfaz();
        }
        #endregion

        #region Eventos
        private void frm_abmUsuarios_Shown(object sender, EventArgs e)
        {
            // Binding here, not in the constructor, means the lists are read each time the form is
            // shown.
            cb_permisos.DataSource = _ctrl.DevolverListaPermisos();
            cb_interfaces.DataSource = _ctrl.DevolverListaInterfaces();
            ActualizarGrilla(null, EventArgs.Empty);
            if (_primeraVez)
            {
                // `PerformClick` runs `btn_agregar_Click`, so the save creates a user. The locked
                // combo stays on the bound list's first permission.
                btn_agregar.PerformClick();
                cb_permisos.Enabled = false;
            }
        }

        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oUsuario = null;
            txt_dni.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oUsuario = (cUsuario)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty or non-numeric DNI is 0, which the controller refuses.
                int dni;
                int.TryParse(txt_dni.Text, out dni);
                // Unlike `cPropietario`, name comes before DNI; password, permission and interface
                // follow the locality.
                _ctrl.Guardar(_oUsuario, new cUsuario(txt_nombre.Text, dni, txt_tel.Text, txt_cel.Text, txt_direccion.Text, txt_mail.Text, (cLocalidad)cb_localidades.SelectedItem,
                    txt_clave.Text, (cPermiso)cb_permisos.SelectedItem, (cInterfaz)cb_interfaces.SelectedItem));
                ActualizarGrilla(null, EventArgs.Empty);
                btn_cancelar.PerformClick();
                // Only a successful save reaches this line, so in first-run mode a failed save
                // keeps the form open.
                if (_primeraVez) Close();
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
                _ctrl.Eliminar((cUsuario)dgrid_objetos.CurrentRow.DataBoundItem);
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
        /// Adds password, permission and interface fields at y 306, 344 and 382, below the
        /// inherited ones. Each label sits 3 points lower than its field. Password is capped at 64
        /// characters and shown as asterisks, and the handlers are wired as in the owners form.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            txt_clave = new TextBox();
            label7 = new Label();
            cb_permisos = new ComboBox();
            label10 = new Label();
            cb_interfaces = new ComboBox();
            p_interiorDerecho.SuspendLayout();
            SuspendLayout();

            p_interiorDerecho.Controls.Add(label1);
            p_interiorDerecho.Controls.Add(txt_clave);
            p_interiorDerecho.Controls.Add(label7);
            p_interiorDerecho.Controls.Add(cb_permisos);
            p_interiorDerecho.Controls.Add(label10);
            p_interiorDerecho.Controls.Add(cb_interfaces);

            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI Light", 13F);
            label1.Location = new Point(18, 309);
            label1.Text = "Clave :";

            txt_clave.BackColor = Color.FromArgb(64, 64, 64);
            txt_clave.Font = new Font("Segoe UI Light", 13F);
            txt_clave.ForeColor = Color.WhiteSmoke;
            txt_clave.Location = new Point(111, 306);
            txt_clave.MaxLength = 64;
            txt_clave.Name = "txt_clave";
            txt_clave.PasswordChar = '*';
            txt_clave.Size = new Size(252, 31);

            label7.AutoSize = true;
            label7.Font = new Font("Segoe UI Light", 13F);
            label7.Location = new Point(18, 347);
            label7.Text = "Permisos :";

            cb_permisos.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_permisos.BackColor = Color.FromArgb(64, 64, 64);
            cb_permisos.FlatStyle = FlatStyle.Flat;
            cb_permisos.Font = new Font("Segoe UI Light", 13F);
            cb_permisos.ForeColor = Color.WhiteSmoke;
            cb_permisos.Location = new Point(111, 344);
            cb_permisos.Name = "cb_permisos";
            cb_permisos.Size = new Size(252, 31);

            label10.AutoSize = true;
            label10.Font = new Font("Segoe UI Light", 13F);
            label10.Location = new Point(18, 385);
            label10.Text = "Interfaz :";

            cb_interfaces.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_interfaces.BackColor = Color.FromArgb(64, 64, 64);
            cb_interfaces.FlatStyle = FlatStyle.Flat;
            cb_interfaces.Font = new Font("Segoe UI Light", 13F);
            cb_interfaces.ForeColor = Color.WhiteSmoke;
            cb_interfaces.Location = new Point(111, 382);
            cb_interfaces.Name = "cb_interfaces";
            cb_interfaces.Size = new Size(252, 31);

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            txt_mail.MaxLength = 60;
            ClientSize = new Size(919, 500);

            Name = "frm_abmUsuarios";
            Text = "ADM Usuarios";
            Shown += new EventHandler(frm_abmUsuarios_Shown);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
