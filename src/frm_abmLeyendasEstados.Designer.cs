namespace ObnoRen
{
    partial class frm_abmLeyendasEstados
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_abmLeyendasEstados));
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
            this.cb_predefinido = new System.Windows.Forms.CheckBox();
            this.bs_estados = new System.Windows.Forms.BindingSource(this.components);
            this.bs_formasPagos = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.cb_estados = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cb_formasPagos = new System.Windows.Forms.ComboBox();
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
            this.btn_salir.Location = new System.Drawing.Point(789, 0);
            // 
            // p_izquierdo
            // 
            this.p_izquierdo.Size = new System.Drawing.Size(919, 400);
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Size = new System.Drawing.Size(899, 380);
            // 
            // p_interiorDerecho
            // 
            this.p_interiorDerecho.Controls.Add(this.txt_leyDescripcion);
            this.p_interiorDerecho.Controls.Add(this.label5);
            this.p_interiorDerecho.Controls.Add(this.cb_predefinido);
            this.p_interiorDerecho.Controls.Add(this.cb_formasPagos);
            this.p_interiorDerecho.Controls.Add(this.label3);
            this.p_interiorDerecho.Controls.Add(this.cb_estados);
            this.p_interiorDerecho.Controls.Add(this.label1);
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
            this.txt_buscar.Size = new System.Drawing.Size(775, 30);
            this.txt_buscar.TextChanged += new System.EventHandler(this.txt_busqueda_TextChanged);
            // 
            // p_abm
            // 
            this.p_abm.Size = new System.Drawing.Size(899, 31);
            // 
            // p_buscador
            // 
            this.p_buscador.Size = new System.Drawing.Size(899, 48);
            // 
            // txt_leyDescripcion
            // 
            this.txt_leyDescripcion.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txt_leyDescripcion.ContextMenuStrip = this.cms_formato;
            this.txt_leyDescripcion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_leyDescripcion.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_leyDescripcion.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_leyDescripcion.Location = new System.Drawing.Point(10, 238);
            this.txt_leyDescripcion.MaxLength = 500;
            this.txt_leyDescripcion.Multiline = true;
            this.txt_leyDescripcion.Name = "txt_leyDescripcion";
            this.txt_leyDescripcion.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_leyDescripcion.Size = new System.Drawing.Size(389, 132);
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
            this.label5.Location = new System.Drawing.Point(10, 213);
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
            // cb_predefinido
            // 
            this.cb_predefinido.AutoSize = true;
            this.cb_predefinido.BackColor = System.Drawing.Color.Transparent;
            this.cb_predefinido.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_predefinido.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.cb_predefinido.Location = new System.Drawing.Point(10, 184);
            this.cb_predefinido.Name = "cb_predefinido";
            this.cb_predefinido.Size = new System.Drawing.Size(389, 29);
            this.cb_predefinido.TabIndex = 224;
            this.cb_predefinido.Text = "Leyenda por defecto  ";
            this.tt_indicador.SetToolTip(this.cb_predefinido, "Leyenda que se envia si no se encuentra ninguna leyenda del estado con esa forma de pago.");
            this.cb_predefinido.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Segoe UI Light", 15F);
            this.label1.Location = new System.Drawing.Point(10, 66);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(240, 28);
            this.label1.TabIndex = 230;
            this.label1.Text = "Estado al que se le designa:";
            // 
            // cb_estados
            // 
            this.cb_estados.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.cb_estados.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_estados.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_estados.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cb_estados.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.cb_estados.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cb_estados.FormattingEnabled = true;
            this.cb_estados.Location = new System.Drawing.Point(10, 94);
            this.cb_estados.Name = "cb_estados";
            this.cb_estados.Size = new System.Drawing.Size(389, 31);
            this.cb_estados.TabIndex = 229;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Font = new System.Drawing.Font("Segoe UI Light", 15F);
            this.label3.Location = new System.Drawing.Point(10, 125);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(143, 28);
            this.label3.TabIndex = 232;
            this.label3.Text = "Forma de pago:";
            // 
            // cb_formasPagos
            // 
            this.cb_formasPagos.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.cb_formasPagos.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_formasPagos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_formasPagos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cb_formasPagos.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.cb_formasPagos.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cb_formasPagos.FormattingEnabled = true;
            this.cb_formasPagos.Location = new System.Drawing.Point(10, 153);
            this.cb_formasPagos.Name = "cb_formasPagos";
            this.cb_formasPagos.Size = new System.Drawing.Size(389, 31);
            this.cb_formasPagos.TabIndex = 231;
            // 
            // frm_abmLeyendasEstados
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(919, 451);
            this.MinimumSize = new System.Drawing.Size(935, 489);
            this.Name = "frm_abmLeyendasEstados";
            this.Text = "ABM Leyendas de estados";
            this.Shown += new System.EventHandler(this.frm_abmLeyendasEstados_Shown);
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

        private System.Windows.Forms.TextBox txt_leyDescripcion;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txt_leyTitulo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip tt_indicador;
        private System.Windows.Forms.BindingSource bs_estados;
        private System.Windows.Forms.BindingSource bs_formasPagos;
        private System.Windows.Forms.CheckBox cb_predefinido;
        protected System.Windows.Forms.ComboBox cb_formasPagos;
        private System.Windows.Forms.Label label3;
        protected System.Windows.Forms.ComboBox cb_estados;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ContextMenuStrip cms_formato;
        private System.Windows.Forms.ToolStripMenuItem cmsDatosReserva;
        private System.Windows.Forms.ToolStripMenuItem cmsDatosOperaciones;
        private System.Windows.Forms.ToolStripMenuItem cmsEstiloTitulo;
        private System.Windows.Forms.ToolStripMenuItem cmsEstiloResaltado;
    }
}
