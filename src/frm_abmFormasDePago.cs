/*
 * Administers payment methods: the grid lists ctrlFormasDePagos entries whose name contains the
 * search text, and the right panel edits a name plus eight flags. Agregar clears _oForma and
 * Modificar takes the selected row, so Guardar sends either null or that row as the old value
 * together with a freshly built cFormaDePago. After a save or delete the grid is reloaded, and an
 * exception from the controller is shown in a frm_confirmacion dialog instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    public class frm_abmFormasDePago : frm_abmBase
    {
        #region Atributos
        private static frm_abmFormasDePago frm;
        private ctrlFormasDePagos _ctrl = new ctrlFormasDePagos();
        private cFormaDePago _oForma;
        private Label label1;
        private TextBox txt_nombre;
        private CheckBox[] chk_opciones;
        #endregion

        public frm_abmFormasDePago()
        {
            InitializeComponent();
        }

        public static frm_abmFormasDePago AbrirForm()
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new frm_abmFormasDePago();
                // Set only when the instance is created, so a reused form keeps its setting.
                frm.DejarPanelDerechoVisible = true;
            }
            frm.Focus();
            return frm;
        }

        #region Privados
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverLista().FindAll(b => b.Nombre.IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public override void Ver(object o)
        {
            cFormaDePago forma = (cFormaDePago)o;
            txt_nombre.Text = forma.Nombre;
            // The order must match the captions built in InitializeComponent and the constructor
            // arguments in btn_guardar_Click: index 0 is AlteraCaja, index 7 is Egreso.
            bool[] valores = { forma.AlteraCaja, forma.VerCuentas, forma.EnviarDatos, forma.Senia, forma.Pago, forma.Venta, forma.Ingreso, forma.Egreso };
            for (int i = 0; i < valores.Length; i++)
                chk_opciones[i].Checked = valores[i];
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oForma = null;
            txt_nombre.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oForma = (cFormaDePago)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                bool[] v = Array.ConvertAll(chk_opciones, c => c.Checked);
                // v[i] is the state of chk_opciones[i], so the eight flags reach the constructor
                // in caption order.
                _ctrl.Guardar(_oForma, new cFormaDePago(txt_nombre.Text, v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7]));
                ActualizarGrilla(null, EventArgs.Empty);
                // Runs only when Guardar did not throw; on an error the panel keeps the typed
                // values.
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
                _ctrl.Eliminar((cFormaDePago)dgrid_objetos.CurrentRow.DataBoundItem);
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
            txt_nombre.MaxLength = 50;
            txt_nombre.Name = "txt_nombre";
            txt_nombre.Size = new Size(250, 31);

            // One check box per flag of cFormaDePago.
            string[] opciones = { "Mueve el efectivo de la caja", "Necesita una cuenta (contrato)", "Envía los datos de la cuenta", "Se usa en señas",
                "Se usa en pagos", "Se usa en ventas", "Se usa en ingresos", "Se usa en egresos" };
            chk_opciones = new CheckBox[opciones.Length];
            for (int i = 0; i < opciones.Length; i++)
            {
                chk_opciones[i] = new CheckBox();
                chk_opciones[i].AutoSize = true;
                chk_opciones[i].Location = new Point(15, 70 + i * 36);
                chk_opciones[i].Name = "chk_opcion" + i;
                chk_opciones[i].Text = opciones[i];
                p_interiorDerecho.Controls.Add(chk_opciones[i]);
            }

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmFormasDePago";
            Text = "ADM Formas de pago";
            Shown += new EventHandler(ActualizarGrilla);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
