namespace ObnoRen
{
    partial class frm_opeBase
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.p_izquierdo = new System.Windows.Forms.Panel();
            this.p_interiorIzquierdo = new System.Windows.Forms.Panel();
            this.p_datosSuperior = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.cb_conceptos = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cb_subconceptos = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cb_cajas = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.dtp_dia = new System.Windows.Forms.DateTimePicker();
            this.p_datosInferior = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.cb_formasDePago = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txt_importe = new System.Windows.Forms.TextBox();
            this.rb_ingreso = new System.Windows.Forms.RadioButton();
            this.rb_egreso = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.txt_comentario = new System.Windows.Forms.TextBox();
            this.p_datosCuenta = new System.Windows.Forms.Panel();
            this.lbl_cuenta = new System.Windows.Forms.Label();
            this.cb_contratos = new System.Windows.Forms.ComboBox();
            this.lbl_banco = new System.Windows.Forms.Label();
            this.lbl_sucursal = new System.Windows.Forms.Label();
            this.lbl_limite = new System.Windows.Forms.Label();
            this.p_abajo = new System.Windows.Forms.Panel();
            this.btn_guardar = new CONTROLES.ButtonImages();
            this.btn_cancelar = new CONTROLES.ButtonImages();
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_datosSuperior.SuspendLayout();
            this.p_datosInferior.SuspendLayout();
            this.p_datosCuenta.SuspendLayout();
            this.p_abajo.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_izquierdo
            // 
            this.p_izquierdo.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.p_izquierdo.Controls.Add(this.p_interiorIzquierdo);
            this.p_izquierdo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_izquierdo.Location = new System.Drawing.Point(0, 0);
            this.p_izquierdo.Name = "p_izquierdo";
            this.p_izquierdo.Padding = new System.Windows.Forms.Padding(10);
            this.p_izquierdo.Size = new System.Drawing.Size(431, 496);
            this.p_izquierdo.TabIndex = 0;
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.p_interiorIzquierdo.Controls.Add(this.p_datosSuperior);
            this.p_interiorIzquierdo.Controls.Add(this.p_datosInferior);
            this.p_interiorIzquierdo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.p_interiorIzquierdo.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.p_interiorIzquierdo.Location = new System.Drawing.Point(10, 10);
            this.p_interiorIzquierdo.Name = "p_interiorIzquierdo";
            this.p_interiorIzquierdo.Padding = new System.Windows.Forms.Padding(10);
            this.p_interiorIzquierdo.Size = new System.Drawing.Size(411, 476);
            this.p_interiorIzquierdo.TabIndex = 0;
            // 
            // p_datosSuperior
            // 
            this.p_datosSuperior.Controls.Add(this.label1);
            this.p_datosSuperior.Controls.Add(this.cb_conceptos);
            this.p_datosSuperior.Controls.Add(this.label2);
            this.p_datosSuperior.Controls.Add(this.cb_subconceptos);
            this.p_datosSuperior.Controls.Add(this.label3);
            this.p_datosSuperior.Controls.Add(this.cb_cajas);
            this.p_datosSuperior.Controls.Add(this.label5);
            this.p_datosSuperior.Controls.Add(this.dtp_dia);
            this.p_datosSuperior.Dock = System.Windows.Forms.DockStyle.Top;
            this.p_datosSuperior.Location = new System.Drawing.Point(10, 10);
            this.p_datosSuperior.Name = "p_datosSuperior";
            this.p_datosSuperior.Size = new System.Drawing.Size(391, 201);
            this.p_datosSuperior.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label1.Location = new System.Drawing.Point(0, 5);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "Concepto :";
            // 
            // cb_conceptos
            // 
            this.cb_conceptos.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.cb_conceptos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_conceptos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cb_conceptos.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.cb_conceptos.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cb_conceptos.Location = new System.Drawing.Point(150, 2);
            this.cb_conceptos.Name = "cb_conceptos";
            this.cb_conceptos.Size = new System.Drawing.Size(241, 31);
            this.cb_conceptos.TabIndex = 1;
            this.cb_conceptos.SelectedIndexChanged += new System.EventHandler(this.cb_conceptos_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label2.Location = new System.Drawing.Point(0, 53);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "Subconcepto :";
            // 
            // cb_subconceptos
            // 
            this.cb_subconceptos.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.cb_subconceptos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_subconceptos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cb_subconceptos.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.cb_subconceptos.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cb_subconceptos.Location = new System.Drawing.Point(150, 50);
            this.cb_subconceptos.Name = "cb_subconceptos";
            this.cb_subconceptos.Size = new System.Drawing.Size(241, 31);
            this.cb_subconceptos.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label3.Location = new System.Drawing.Point(0, 101);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "Caja :";
            // 
            // cb_cajas
            // 
            this.cb_cajas.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.cb_cajas.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_cajas.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cb_cajas.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.cb_cajas.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cb_cajas.Location = new System.Drawing.Point(150, 98);
            this.cb_cajas.Name = "cb_cajas";
            this.cb_cajas.Size = new System.Drawing.Size(241, 31);
            this.cb_cajas.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label5.Location = new System.Drawing.Point(0, 149);
            this.label5.Name = "label5";
            this.label5.TabIndex = 6;
            this.label5.Text = "Día :";
            // 
            // dtp_dia
            // 
            this.dtp_dia.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.dtp_dia.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_dia.Location = new System.Drawing.Point(150, 146);
            this.dtp_dia.Name = "dtp_dia";
            this.dtp_dia.Size = new System.Drawing.Size(241, 31);
            this.dtp_dia.TabIndex = 7;
            // 
            // p_datosInferior
            // 
            this.p_datosInferior.Controls.Add(this.label6);
            this.p_datosInferior.Controls.Add(this.cb_formasDePago);
            this.p_datosInferior.Controls.Add(this.label7);
            this.p_datosInferior.Controls.Add(this.txt_importe);
            this.p_datosInferior.Controls.Add(this.rb_ingreso);
            this.p_datosInferior.Controls.Add(this.rb_egreso);
            this.p_datosInferior.Controls.Add(this.label4);
            this.p_datosInferior.Controls.Add(this.txt_comentario);
            this.p_datosInferior.Controls.Add(this.p_datosCuenta);
            this.p_datosInferior.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_datosInferior.Location = new System.Drawing.Point(10, 211);
            this.p_datosInferior.Name = "p_datosInferior";
            this.p_datosInferior.Size = new System.Drawing.Size(391, 255);
            this.p_datosInferior.TabIndex = 1;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label6.Location = new System.Drawing.Point(0, 3);
            this.label6.Name = "label6";
            this.label6.TabIndex = 0;
            this.label6.Text = "Forma de pago :";
            // 
            // cb_formasDePago
            // 
            this.cb_formasDePago.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.cb_formasDePago.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_formasDePago.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cb_formasDePago.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.cb_formasDePago.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cb_formasDePago.Location = new System.Drawing.Point(150, 0);
            this.cb_formasDePago.Name = "cb_formasDePago";
            this.cb_formasDePago.Size = new System.Drawing.Size(241, 31);
            this.cb_formasDePago.TabIndex = 1;
            this.cb_formasDePago.SelectedIndexChanged += new System.EventHandler(this.cb_formasDePago_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label7.Location = new System.Drawing.Point(0, 37);
            this.label7.Name = "label7";
            this.label7.TabIndex = 2;
            this.label7.Text = "Importe :";
            // 
            // txt_importe
            // 
            this.txt_importe.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txt_importe.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_importe.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_importe.Location = new System.Drawing.Point(150, 34);
            this.txt_importe.Name = "txt_importe";
            this.txt_importe.Size = new System.Drawing.Size(241, 31);
            this.txt_importe.TabIndex = 3;
            // 
            // rb_ingreso
            // 
            this.rb_ingreso.AutoSize = true;
            this.rb_ingreso.BackColor = System.Drawing.Color.Transparent;
            this.rb_ingreso.Checked = true;
            this.rb_ingreso.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.rb_ingreso.Location = new System.Drawing.Point(150, 68);
            this.rb_ingreso.Name = "rb_ingreso";
            this.rb_ingreso.TabIndex = 4;
            this.rb_ingreso.TabStop = true;
            this.rb_ingreso.Text = "Ingreso";
            this.rb_ingreso.UseVisualStyleBackColor = false;
            // 
            // rb_egreso
            // 
            this.rb_egreso.AutoSize = true;
            this.rb_egreso.BackColor = System.Drawing.Color.Transparent;
            this.rb_egreso.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.rb_egreso.Location = new System.Drawing.Point(260, 68);
            this.rb_egreso.Name = "rb_egreso";
            this.rb_egreso.TabIndex = 5;
            this.rb_egreso.Text = "Egreso";
            this.rb_egreso.UseVisualStyleBackColor = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label4.Location = new System.Drawing.Point(0, 101);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "Comentario :";
            // 
            // txt_comentario
            // 
            this.txt_comentario.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txt_comentario.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_comentario.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_comentario.Location = new System.Drawing.Point(0, 126);
            this.txt_comentario.Multiline = true;
            this.txt_comentario.Name = "txt_comentario";
            this.txt_comentario.Size = new System.Drawing.Size(391, 60);
            this.txt_comentario.TabIndex = 7;
            // 
            // p_datosCuenta
            // 
            this.p_datosCuenta.Controls.Add(this.lbl_limite);
            this.p_datosCuenta.Controls.Add(this.lbl_sucursal);
            this.p_datosCuenta.Controls.Add(this.lbl_banco);
            this.p_datosCuenta.Controls.Add(this.cb_contratos);
            this.p_datosCuenta.Controls.Add(this.lbl_cuenta);
            this.p_datosCuenta.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_datosCuenta.Location = new System.Drawing.Point(0, 191);
            this.p_datosCuenta.Name = "p_datosCuenta";
            this.p_datosCuenta.Padding = new System.Windows.Forms.Padding(0, 34, 0, 0);
            this.p_datosCuenta.Visible = false;
            this.p_datosCuenta.Size = new System.Drawing.Size(391, 64);
            this.p_datosCuenta.TabIndex = 8;
            // 
            // lbl_cuenta
            // 
            this.lbl_cuenta.AutoSize = true;
            this.lbl_cuenta.BackColor = System.Drawing.Color.Transparent;
            this.lbl_cuenta.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_cuenta.Location = new System.Drawing.Point(0, 3);
            this.lbl_cuenta.Name = "lbl_cuenta";
            this.lbl_cuenta.TabIndex = 0;
            this.lbl_cuenta.Text = "Cuenta :";
            // 
            // cb_contratos
            // 
            this.cb_contratos.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.cb_contratos.DisplayMember = "Cuenta";
            this.cb_contratos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_contratos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cb_contratos.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.cb_contratos.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cb_contratos.Location = new System.Drawing.Point(150, 0);
            this.cb_contratos.Name = "cb_contratos";
            this.cb_contratos.Size = new System.Drawing.Size(241, 31);
            this.cb_contratos.TabIndex = 1;
            this.cb_contratos.SelectedIndexChanged += new System.EventHandler(this.cb_contratos_SelectedIndexChanged);
            // 
            // lbl_banco
            // 
            this.lbl_banco.AutoSize = true;
            this.lbl_banco.BackColor = System.Drawing.Color.Transparent;
            this.lbl_banco.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_banco.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_banco.Location = new System.Drawing.Point(0, 34);
            this.lbl_banco.Name = "lbl_banco";
            this.lbl_banco.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lbl_banco.TabIndex = 2;
            this.lbl_banco.Text = "Banco";
            // 
            // lbl_sucursal
            // 
            this.lbl_sucursal.AutoSize = true;
            this.lbl_sucursal.BackColor = System.Drawing.Color.Transparent;
            this.lbl_sucursal.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_sucursal.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_sucursal.Location = new System.Drawing.Point(62, 34);
            this.lbl_sucursal.Name = "lbl_sucursal";
            this.lbl_sucursal.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lbl_sucursal.TabIndex = 3;
            this.lbl_sucursal.Text = "Sucursal";
            // 
            // lbl_limite
            // 
            this.lbl_limite.AutoSize = true;
            this.lbl_limite.BackColor = System.Drawing.Color.Transparent;
            this.lbl_limite.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_limite.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_limite.Location = new System.Drawing.Point(148, 34);
            this.lbl_limite.Name = "lbl_limite";
            this.lbl_limite.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lbl_limite.TabIndex = 4;
            this.lbl_limite.Text = "Límite";
            // 
            // p_abajo
            // 
            this.p_abajo.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.p_abajo.Controls.Add(this.btn_guardar);
            this.p_abajo.Controls.Add(this.btn_cancelar);
            this.p_abajo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_abajo.Location = new System.Drawing.Point(0, 496);
            this.p_abajo.Name = "p_abajo";
            this.p_abajo.Size = new System.Drawing.Size(431, 57);
            this.p_abajo.TabIndex = 1;
            // 
            // btn_guardar
            // 
            this.btn_guardar.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_guardar.BackcolorEnableFalse = System.Drawing.Color.FromArgb(196, 204, 201);
            this.btn_guardar.BackcolorMouseDown = System.Drawing.Color.FromArgb(125, 53, 101);
            this.btn_guardar.BackcolorOnEnter = System.Drawing.Color.FromArgb(192, 102, 242);
            this.btn_guardar.BackcolorOnNothing = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_guardar.BackgroundImage = global::ObnoRen.Properties.Resources.guardar;
            this.btn_guardar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_guardar.FlatAppearance.BorderSize = 0;
            this.btn_guardar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_guardar.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btn_guardar.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btn_guardar.ImageOnMouseDown = global::ObnoRen.Properties.Resources.guardar_hover;
            this.btn_guardar.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.guardar_hover;
            this.btn_guardar.ImageOnNothing = global::ObnoRen.Properties.Resources.guardar;
            this.btn_guardar.Location = new System.Drawing.Point(190, 13);
            this.btn_guardar.Name = "btn_guardar";
            this.btn_guardar.Size = new System.Drawing.Size(110, 32);
            this.btn_guardar.TabIndex = 0;
            this.btn_guardar.Text = "      Guardar";
            this.btn_guardar.UseVisualStyleBackColor = false;
            // 
            // btn_cancelar
            // 
            this.btn_cancelar.BackColor = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_cancelar.BackcolorEnableFalse = System.Drawing.Color.FromArgb(196, 204, 201);
            this.btn_cancelar.BackcolorMouseDown = System.Drawing.Color.FromArgb(125, 53, 101);
            this.btn_cancelar.BackcolorOnEnter = System.Drawing.Color.FromArgb(192, 102, 242);
            this.btn_cancelar.BackcolorOnNothing = System.Drawing.Color.FromArgb(166, 70, 134);
            this.btn_cancelar.BackgroundImage = global::ObnoRen.Properties.Resources.cancelar;
            this.btn_cancelar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_cancelar.FlatAppearance.BorderSize = 0;
            this.btn_cancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_cancelar.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.btn_cancelar.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.btn_cancelar.ImageOnMouseDown = global::ObnoRen.Properties.Resources.cancelar_hover;
            this.btn_cancelar.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.cancelar_hover;
            this.btn_cancelar.ImageOnNothing = global::ObnoRen.Properties.Resources.cancelar;
            this.btn_cancelar.Location = new System.Drawing.Point(306, 13);
            this.btn_cancelar.Name = "btn_cancelar";
            this.btn_cancelar.Size = new System.Drawing.Size(110, 32);
            this.btn_cancelar.TabIndex = 1;
            this.btn_cancelar.Text = "      Cancelar";
            this.btn_cancelar.UseVisualStyleBackColor = false;
            this.btn_cancelar.Click += new System.EventHandler(this.btn_cancelar_Click);
            // 
            // frm_opeBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(431, 553);
            this.Controls.Add(this.p_izquierdo);
            this.Controls.Add(this.p_abajo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_opeBase";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Operación";
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_datosSuperior.ResumeLayout(false);
            this.p_datosSuperior.PerformLayout();
            this.p_datosInferior.ResumeLayout(false);
            this.p_datosInferior.PerformLayout();
            this.p_datosCuenta.ResumeLayout(false);
            this.p_datosCuenta.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.Panel p_izquierdo;
        protected System.Windows.Forms.Panel p_interiorIzquierdo;
        protected System.Windows.Forms.Panel p_datosSuperior;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.ComboBox cb_conceptos;
        private System.Windows.Forms.Label label2;
        protected System.Windows.Forms.ComboBox cb_subconceptos;
        private System.Windows.Forms.Label label3;
        protected System.Windows.Forms.ComboBox cb_cajas;
        private System.Windows.Forms.Label label5;
        protected System.Windows.Forms.DateTimePicker dtp_dia;
        protected System.Windows.Forms.Panel p_datosInferior;
        private System.Windows.Forms.Label label6;
        protected System.Windows.Forms.ComboBox cb_formasDePago;
        private System.Windows.Forms.Label label7;
        protected System.Windows.Forms.TextBox txt_importe;
        protected System.Windows.Forms.RadioButton rb_ingreso;
        protected System.Windows.Forms.RadioButton rb_egreso;
        protected System.Windows.Forms.Label label4;
        protected System.Windows.Forms.TextBox txt_comentario;
        protected System.Windows.Forms.Panel p_datosCuenta;
        private System.Windows.Forms.Label lbl_cuenta;
        protected System.Windows.Forms.ComboBox cb_contratos;
        protected System.Windows.Forms.Label lbl_banco;
        protected System.Windows.Forms.Label lbl_sucursal;
        protected System.Windows.Forms.Label lbl_limite;
        protected System.Windows.Forms.Panel p_abajo;
        protected CONTROLES.ButtonImages btn_guardar;
        protected CONTROLES.ButtonImages btn_cancelar;
    }
}
