/*
 * Administers colour interfaces through ctrlUsuarios: the grid lists interfaces whose name
 * contains the search text, and the panel edits a name and five colours. Each colour lives as the
 * BackColor of one flat button, which btn_color_Click changes through a ColorDialog, so saving
 * just collects the five button colours. Agregar clears _oInterfaz and Modificar takes the
 * selected row; GuardarInterfaz gets that value as the old one along with a new cInterfaz, and
 * errors go to a frm_confirmacion dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    public class frm_abmInterfaces : frm_abmBase
    {
        #region Atributos
        private static frm_abmInterfaces frm;
        private ctrlUsuarios _ctrl = new ctrlUsuarios();
        private cInterfaz _oInterfaz;
        private Label label1;
        private TextBox txt_nombre;
        private Button[] btn_colores;
        #endregion

        public frm_abmInterfaces()
        {
            InitializeComponent();
        }

        public static frm_abmInterfaces AbrirForm()
        {
            if (frm == null || frm.IsDisposed)
                frm = new frm_abmInterfaces();
            frm.Focus();
            return frm;
        }

        #region Privados
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = _ctrl.DevolverListaInterfaces().FindAll(b => b.Nombre.IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public override void Ver(object o)
        {
            cInterfaz interfaz = (cInterfaz)o;
            txt_nombre.Text = interfaz.Nombre;
            // The order matches the captions and the constructor arguments in btn_guardar_Click:
            // index 0 is Fondo, index 4 is BtnNormal.
            cColor[] colores = { interfaz.Fondo(), interfaz.Grilla(), interfaz.BtnDown(), interfaz.BtnHover(), interfaz.BtnNormal() };
            for (int i = 0; i < colores.Length; i++)
                btn_colores[i].BackColor = colores[i].COLOR;
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oInterfaz = null;
            txt_nombre.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oInterfaz = (cInterfaz)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // c[i] is the colour of btn_colores[i], so the five colours keep caption order.
                Color[] c = Array.ConvertAll(btn_colores, b => b.BackColor);
                _ctrl.GuardarInterfaz(_oInterfaz, new cInterfaz(txt_nombre.Text, c[0], c[1], c[2], c[3], c[4]));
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
                _ctrl.EliminarInterfaz((cInterfaz)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void btn_color_Click(object sender, EventArgs e)
        {
            Button boton = (Button)sender;
            // The dialog opens on the button's current colour; closing it with anything but OK
            // leaves the colour unchanged, and using disposes the dialog either way.
            using (ColorDialog dialogo = new ColorDialog { Color = boton.BackColor })
                if (dialogo.ShowDialog() == DialogResult.OK)
                    boton.BackColor = dialogo.Color;
        }
        #endregion

        #region Diseñador
        /// <summary>
        /// Caption and button share row i, with the button at y = 67 + 38·i, three pixels above its
        /// caption; for example, row 2 has the button at 143 beside a caption at 146.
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

            // One caption and colour button per colour; clicking the button picks another.
            string[] colores = { "Fondo", "Grilla", "Botón presionado", "Botón resaltado", "Botón normal" };
            btn_colores = new Button[colores.Length];
            for (int i = 0; i < colores.Length; i++)
            {
                Label titulo = new Label();
                titulo.AutoSize = true;
                titulo.Location = new Point(15, 70 + i * 38);
                titulo.Text = colores[i] + " :";
                btn_colores[i] = new Button();
                btn_colores[i].FlatStyle = FlatStyle.Flat;
                btn_colores[i].Location = new Point(200, 67 + i * 38);
                btn_colores[i].Name = "btn_color" + i;
                btn_colores[i].Size = new Size(80, 31);
                btn_colores[i].Click += new EventHandler(btn_color_Click);
                p_interiorDerecho.Controls.Add(titulo);
                p_interiorDerecho.Controls.Add(btn_colores[i]);
            }

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            Name = "frm_abmInterfaces";
            Text = "ADM Interfaces";
            Shown += new EventHandler(ActualizarGrilla);
            p_interiorDerecho.ResumeLayout(false);
            p_interiorDerecho.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
