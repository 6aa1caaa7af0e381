using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CLASES;
using CONTROLES;

namespace ObnoRen
{
    /// <summary>
    /// Base of the catalogue ABMs: records with a name and, in subclasses, the few more fields
    /// they add under it with Campo. The subclass lists, saves and deletes through its
    /// controller; what the controller refuses is shown with frm_confirmacion.
    /// </summary>
    public abstract class frm_abmCatalogo : frm_abmBase
    {
        #region Atributos
        /// <summary>
        /// The row being modified; null while adding.
        /// </summary>
        private object _viejo;
        protected TextBox txt_nombre;
        #endregion

        protected frm_abmCatalogo(string titulo)
        {
            InitializeComponent();
            Text = titulo;
        }

        #region Subclases
        /// <summary>
        /// The records whose text has filtro in it (see Filtrar).
        /// </summary>
        protected abstract IList Lista(string filtro);

        /// <summary>
        /// Saves the record built from the fields; viejo null = add.
        /// </summary>
        protected abstract void Guardar(object viejo, string nombre);

        protected abstract void Eliminar(object o);

        public override void Ver(object o)
        {
            txt_nombre.Text = o.ToString();
        }

        /// <summary>
        /// Empties the fields for a new record; the rest keep the shown row's values as defaults.
        /// </summary>
        protected virtual void Limpiar()
        {
            txt_nombre.Text = "";
        }

        protected static List<T> Filtrar<T>(List<T> lista, string filtro)
        {
            return lista.FindAll(o => o.ToString().IndexOf(filtro, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        /// <summary>
        /// Puts the control, under its label when there is one, below the fields already there.
        /// </summary>
        protected T Campo<T>(string etiqueta, T control) where T : Control
        {
            if (etiqueta != null) Campo(null, new Label { Text = etiqueta, AutoSize = true });
            control.Dock = DockStyle.Top;
            if (!(control is Label))
            {
                control.BackColor = p_interiorDerecho.BackColor;
                control.ForeColor = p_interiorDerecho.ForeColor;
            }
            p_interiorDerecho.Controls.Add(control);
            // Docking stacks from the end of the collection, so the newest goes to the front.
            control.BringToFront();
            return control;
        }

        /// <summary>
        /// A swatch whose BackColor is the colour; clicking it opens the colour dialog.
        /// </summary>
        protected Label CampoColor()
        {
            Label color = Campo("Color :", new Label { Name = "lbl_color", Height = 30, BorderStyle = BorderStyle.FixedSingle });
            color.Click += (s, e) =>
            {
                ColorDialog dialogo = new ColorDialog { Color = color.BackColor };
                if (dialogo.ShowDialog() == DialogResult.OK) color.BackColor = dialogo.Color;
            };
            return color;
        }

        /// <summary>
        /// After a place is saved or deleted: the record (null if none) tells the other
        /// workstations to add the row, and the board here, if open, is drawn again.
        /// </summary>
        protected static void ActualizarGrillaPrincipal(cRegistro registro)
        {
            MetodoDeActualizacion.Actualizar(registro);
            if (ctrlPanelContenedorOcupaciones.Activa() != null) ctrlPanelContenedorOcupaciones.Activa().DibujarUnidades();
        }
        #endregion

        #region Privados
        private void ActualizarGrilla()
        {
            // Unbound first: a grid still bound while its list is swapped reads rows past the
            // new list's end (null items) under Mono.
            dgrid_objetos.DataSource = null;
            bs_objetos.DataSource = Lista(txt_buscar.Text);
            dgrid_objetos.DataSource = bs_objetos;
        }

        private void Mostrar(Exception ex)
        {
            new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
        }
        #endregion

        #region Botonera
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ActualizarGrilla();
        }

        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _viejo = null;
            Limpiar();
            txt_nombre.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _viejo = dgrid_objetos.CurrentRow.DataBoundItem;
            txt_nombre.Focus();
        }

        private void btn_cancelar_Click(object sender, EventArgs e)
        {
            _viejo = null;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                Guardar(_viejo, txt_nombre.Text);
                ActualizarGrilla();
                // Back to browsing; on an error the fields stay for another try.
                btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                Mostrar(ex);
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                Eliminar(dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla();
            }
            catch (Exception ex)
            {
                Mostrar(ex);
            }
        }

        private void txt_buscar_TextChanged(object sender, EventArgs e)
        {
            ActualizarGrilla();
        }
        #endregion

        #region Diseñador
        private void InitializeComponent()
        {
            this.p_interiorDerecho.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.p_interiorDerecho.Padding = new System.Windows.Forms.Padding(10);
            this.txt_nombre = Campo("Nombre :", new TextBox { Name = "txt_nombre", MaxLength = 50 });
            this.btn_agregar.Click += new System.EventHandler(this.btn_agregar_Click);
            this.btn_modificar.Click += new System.EventHandler(this.btn_modificar_Click);
            this.btn_eliminar.Click += new System.EventHandler(this.btn_eliminar_Click);
            this.btn_guardar.Click += new System.EventHandler(this.btn_guardar_Click);
            this.btn_cancelar.Click += new System.EventHandler(this.btn_cancelar_Click);
            this.txt_buscar.TextChanged += new System.EventHandler(this.txt_buscar_TextChanged);
        }
        #endregion
    }
}
