/*
 * Maintains the list of leyendas in a grid with a right-hand edit panel, and passes storage and
 * queries to ctrlLeyendas. AbrirForm reuses the open instance. _oLeyenda carries the edit mode. It
 * is null after Agregar or Cancelar and holds the grid's current item after Modificar. Guardar
 * hands it to the controller together with a fresh cLeyenda built from the text boxes. The grid is
 * rebuilt from the controller's list after each save, delete and search keystroke, and when the
 * form is first shown.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace ObnoRen
{
    public class frm_abmLeyendas : frm_abmBase
    {
        #region Atributos
        /// <summary>
        /// Single shared instance handed out by AbrirForm; it is replaced only once it is null or
        /// disposed.
        /// </summary>
        private static frm_abmLeyendas frm;
        CONTROLADORA.ctrlLeyendas _ctrl = new CONTROLADORA.ctrlLeyendas();
        /// <summary>
        /// Leyenda being edited; while null, the next save passes no existing item to the
        /// controller.
        /// </summary>
        private CLASES.cLeyenda _oLeyenda;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region Los Controles
        private System.Windows.Forms.TextBox txt_leyDescripcion;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txt_leyTitulo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip tt_indicador;
        private System.Windows.Forms.BindingSource bs_estados;
        private System.Windows.Forms.BindingSource bs_formasPagos;
        private System.Windows.Forms.ContextMenuStrip cms_formato;
        private System.Windows.Forms.ToolStripMenuItem cmsDatosReserva;
        private System.Windows.Forms.ToolStripMenuItem cmsDatosOperaciones;
        private System.Windows.Forms.ToolStripMenuItem cmsEstiloTitulo;
        private System.Windows.Forms.ToolStripMenuItem cmsEstiloResaltado;
        #endregion
        #region Constructores 

        public frm_abmLeyendas()
        {
            InitializeComponent();

        }

        #endregion
        #region Metodo Abrir Form
        /// <summary>
        /// Returns the live window if there is one, so repeated calls focus one form instead of
        /// opening copies; the right-panel flag is set only on a newly created instance.
        /// </summary>
        public static frm_abmLeyendas AbrirForm()
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new frm_abmLeyendas();
                frm.DejarPanelDerechoVisible = true;
            }
            frm.Focus();
            return frm;
        }
        #endregion

        #region Privados
        private void ActualizarGrilla(List<CLASES.cLeyenda> lista)
        {
            // Unbound while the list is swapped: under Mono a bound grid kept an empty row for a
            // deleted last item.
            dgrid_objetos.DataSource = null;
            // Signals a full reset, metadata included, before the new list is assigned.
            bs_objetos.ResetBindings(true);
            bs_objetos.DataSource = lista;
            dgrid_objetos.DataSource = bs_objetos;
        }

        private void Limpiar()
        {
            _oLeyenda = null;
        }
        #endregion
        #region Metodos Heredados
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oLeyenda = null;
            txt_leyTitulo.Focus();
        }

        /// <summary>
        /// Fills the edit panel from a grid item; the cast throws for anything that is not a
        /// cLeyenda.
        /// </summary>
        public override void Ver(object o)
        {
            CLASES.cLeyenda p = (CLASES.cLeyenda)o;
            txt_leyDescripcion.Text = p.Descripcion;
            txt_leyTitulo.Text = p.Titulo;
        }

        #endregion
        #region Botonera
        private void btn_modificar_Click(object sender, EventArgs e)
        {
            // Keeps the selected grid item so the next save passes it to the controller as the
            // leyenda to change.
            _oLeyenda = (CLASES.cLeyenda)dgrid_objetos.CurrentRow.DataBoundItem;
            txt_leyTitulo.Focus();
        }

        public void btn_cancelar_Click(object sender, EventArgs e)
        {
            Limpiar();
        }
        #endregion
        #region Eventos Controles
        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                  // Built from the text boxes on every save, whether adding or modifying; the
                  // controller receives both this and _oLeyenda.
                  CLASES.cLeyenda leyNueva = new CLASES.cLeyenda(txt_leyTitulo.Text, txt_leyDescripcion.Text);

                  _ctrl.Guardar(this._oLeyenda, leyNueva);
                  ActualizarGrilla( _ctrl.DevolverListaParticulares());
                  // Runs the cancel handler, which clears _oLeyenda, so the next save is treated
                  // as new unless Modificar is pressed again.
                  btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                // A failure anywhere above skips the grid refresh and the cancel step, so
                // _oLeyenda and the typed text stay as they were.
                var msgError = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                msgError.ShowDialog();
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                _ctrl.Eliminar((CLASES.cLeyenda)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(_ctrl.DevolverListaParticulares());
            }
            catch (Exception ex)
            {
                var msgError = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                msgError.ShowDialog();
            }
        }

        private void txt_busqueda_TextChanged(object sender, EventArgs e)
        {
            // Queries the controller again on every change of the search text, passing the text as
            // the filter.
            ActualizarGrilla(_ctrl.DevolverListaParticulares(txt_buscar.Text));
        }
        #endregion

        private void frm_abmLeyendas_Shown(object sender, EventArgs e)
        {
            ActualizarGrilla( _ctrl.DevolverListaParticulares());
        }

        /// <summary>
        /// Shared by the four format menu items, each of which carries the text to insert in its
        /// Tag. Assigning Text moves the caret to the start, so the caret is placed after the
        /// insert. With the caret at 5 and tag #&lt;1&gt;, four characters go in at 5 and the caret
        /// ends at 9.
        /// </summary>
        private void cmsInsertarEtiqueta_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem selecionado = (ToolStripMenuItem)sender;
            var posicion = txt_leyDescripcion.SelectionStart;
            txt_leyDescripcion.Text = txt_leyDescripcion.Text.Insert(posicion, selecionado.Tag.ToString());
            txt_leyDescripcion.SelectionStart = posicion + selecionado.Tag.ToString().Length;
        }

        #region Diseñador
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, wires the buttons, the search box, Shown and the context menu items to
        /// the handlers above; description and title are capped at 500 and 100 characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_abmLeyendas));
            this.txt_leyDescripcion = new System.Windows.Forms.TextBox();
            this.cms_formato = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsDatosReserva = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsDatosOperaciones = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsEstiloTitulo = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsEstiloResaltado = new System.Windows.Forms.ToolStripMenuItem();
            this.label5 = new System.Windows.Forms.Label();
            this.txt_leyTitulo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tt_indicador = new System.Windows.Forms.ToolTip(this.components);
            this.bs_estados = new System.Windows.Forms.BindingSource(this.components);
            this.bs_formasPagos = new System.Windows.Forms.BindingSource(this.components);
            this.p_izquierdo.SuspendLayout();
            this.p_derecho.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_interiorDerecho.SuspendLayout();
            this.p_abajo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bs_objetos)).BeginInit();
            this.p_abm.SuspendLayout();
            this.p_modElim.SuspendLayout();
            this.p_guardar.SuspendLayout();
            this.p_buscador.SuspendLayout();
            this.cms_formato.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bs_estados)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_formasPagos)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_eliminar
            // 
            this.btn_eliminar.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_eliminar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_eliminar.BackgroundImage")));
            this.btn_eliminar.FlatAppearance.BorderSize = 0;
            this.btn_eliminar.Click += new System.EventHandler(this.btn_eliminar_Click);
            // 
            // btn_modificar
            // 
            this.btn_modificar.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_modificar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_modificar.BackgroundImage")));
            this.btn_modificar.FlatAppearance.BorderSize = 0;
            this.btn_modificar.Click += new System.EventHandler(this.btn_modificar_Click);
            // 
            // btn_agregar
            // 
            this.btn_agregar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_agregar.BackgroundImage")));
            this.btn_agregar.FlatAppearance.BorderSize = 0;
            this.btn_agregar.Click += new System.EventHandler(this.btn_agregar_Click);
            // 
            // btn_salir
            // 
            this.btn_salir.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_salir.BackgroundImage")));
            this.btn_salir.FlatAppearance.BorderSize = 0;
            // 
            // p_interiorDerecho
            // 
            this.p_interiorDerecho.Controls.Add(this.txt_leyDescripcion);
            this.p_interiorDerecho.Controls.Add(this.label5);
            this.p_interiorDerecho.Controls.Add(this.txt_leyTitulo);
            this.p_interiorDerecho.Controls.Add(this.label2);
            this.p_interiorDerecho.Padding = new System.Windows.Forms.Padding(10);
            // 
            // btn_guardar
            // 
            this.btn_guardar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_guardar.BackgroundImage")));
            this.btn_guardar.FlatAppearance.BorderSize = 0;
            this.btn_guardar.Click += new System.EventHandler(this.btn_guardar_Click);
            // 
            // btn_cancelar
            // 
            this.btn_cancelar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_cancelar.BackgroundImage")));
            this.btn_cancelar.FlatAppearance.BorderSize = 0;
            this.btn_cancelar.Click += new System.EventHandler(this.btn_cancelar_Click);
            // 
            // txt_buscar
            // 
            this.txt_buscar.TextChanged += new System.EventHandler(this.txt_busqueda_TextChanged);
            // 
            // txt_leyDescripcion
            // 
            this.txt_leyDescripcion.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txt_leyDescripcion.ContextMenuStrip = this.cms_formato;
            this.txt_leyDescripcion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_leyDescripcion.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_leyDescripcion.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_leyDescripcion.Location = new System.Drawing.Point(10, 91);
            this.txt_leyDescripcion.MaxLength = 500;
            this.txt_leyDescripcion.Multiline = true;
            this.txt_leyDescripcion.Name = "txt_leyDescripcion";
            this.txt_leyDescripcion.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_leyDescripcion.Size = new System.Drawing.Size(389, 279);
            this.txt_leyDescripcion.TabIndex = 228;
            this.tt_indicador.SetToolTip(this.txt_leyDescripcion, "El texto se separa por los #. Utilice los estilos de menu con click derecho. Lo que no tenga estilo y solo empiece con # se tomara un estilo de parrafo por defecto.");
            // 
            // cms_formato
            // 
            this.cms_formato.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.cms_formato.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmsDatosReserva,
            this.cmsDatosOperaciones,
            this.cmsEstiloTitulo,
            this.cmsEstiloResaltado});
            this.cms_formato.Name = "cms_opciones";
            this.cms_formato.ShowImageMargin = false;
            this.cms_formato.Size = new System.Drawing.Size(222, 108);
            // 
            // cmsDatosReserva
            // 
            this.cmsDatosReserva.Name = "cmsDatosReserva";
            this.cmsDatosReserva.Size = new System.Drawing.Size(221, 26);
            this.cmsDatosReserva.Tag = "#DatosReserva";
            this.cmsDatosReserva.Text = "Datos de Reserva";
            this.cmsDatosReserva.Click += new System.EventHandler(this.cmsInsertarEtiqueta_Click);
            // 
            // cmsDatosOperaciones
            // 
            this.cmsDatosOperaciones.Name = "cmsDatosOperaciones";
            this.cmsDatosOperaciones.Size = new System.Drawing.Size(221, 26);
            this.cmsDatosOperaciones.Tag = "#DatosOperaciones";
            this.cmsDatosOperaciones.Text = "Datos de operaciones";
            this.cmsDatosOperaciones.Click += new System.EventHandler(this.cmsInsertarEtiqueta_Click);
            // 
            // cmsEstiloTitulo
            // 
            this.cmsEstiloTitulo.Name = "cmsEstiloTitulo";
            this.cmsEstiloTitulo.Size = new System.Drawing.Size(221, 26);
            this.cmsEstiloTitulo.Tag = "#<1>";
            this.cmsEstiloTitulo.Text = "Estilo titulo";
            this.cmsEstiloTitulo.Click += new System.EventHandler(this.cmsInsertarEtiqueta_Click);
            // 
            // cmsEstiloResaltado
            // 
            this.cmsEstiloResaltado.Name = "cmsEstiloResaltado";
            this.cmsEstiloResaltado.Size = new System.Drawing.Size(221, 26);
            this.cmsEstiloResaltado.Tag = "#<2>";
            this.cmsEstiloResaltado.Text = "Estilo resaltado amarillo";
            this.cmsEstiloResaltado.Click += new System.EventHandler(this.cmsInsertarEtiqueta_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Dock = System.Windows.Forms.DockStyle.Top;
            this.label5.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label5.Location = new System.Drawing.Point(10, 66);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(154, 25);
            this.label5.TabIndex = 227;
            this.label5.Text = "Leyenda de envio :";
            // 
            // txt_leyTitulo
            // 
            this.txt_leyTitulo.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txt_leyTitulo.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt_leyTitulo.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_leyTitulo.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_leyTitulo.Location = new System.Drawing.Point(10, 35);
            this.txt_leyTitulo.MaxLength = 100;
            this.txt_leyTitulo.Name = "txt_leyTitulo";
            this.txt_leyTitulo.Size = new System.Drawing.Size(389, 31);
            this.txt_leyTitulo.TabIndex = 226;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label2.Location = new System.Drawing.Point(10, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 25);
            this.label2.TabIndex = 225;
            this.label2.Text = "Título :";
            // 
            // frm_abmLeyendas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(919, 451);
            this.MinimumSize = new System.Drawing.Size(935, 489);
            this.Name = "frm_abmLeyendas";
            this.Text = "ABM Leyendas";
            this.Shown += new System.EventHandler(this.frm_abmLeyendas_Shown);
            this.Controls.SetChildIndex(this.p_abajo, 0);
            this.Controls.SetChildIndex(this.p_derecho, 0);
            this.Controls.SetChildIndex(this.p_izquierdo, 0);
            this.p_izquierdo.ResumeLayout(false);
            this.p_derecho.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorDerecho.ResumeLayout(false);
            this.p_interiorDerecho.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bs_objetos)).EndInit();
            this.p_abm.ResumeLayout(false);
            this.p_modElim.ResumeLayout(false);
            this.p_guardar.ResumeLayout(false);
            this.p_buscador.ResumeLayout(false);
            this.p_buscador.PerformLayout();
            this.cms_formato.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bs_estados)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bs_formasPagos)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
