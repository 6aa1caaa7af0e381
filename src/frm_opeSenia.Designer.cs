namespace ObnoRen
{
    partial class frm_opeSenia
    {
        private System.Windows.Forms.Panel p_vencimiento;
        private System.Windows.Forms.DateTimePicker dtp_vencimiento;
        private System.Windows.Forms.Label label8;
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
       
        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_opeSenia));
            this.p_vencimiento = new System.Windows.Forms.Panel();
            this.dtp_vencimiento = new System.Windows.Forms.DateTimePicker();
            this.label8 = new System.Windows.Forms.Label();
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_datosCuenta.SuspendLayout();
            this.p_abajo.SuspendLayout();
            this.p_datosInferior.SuspendLayout();
            this.p_datosSuperior.SuspendLayout();
            this.p_vencimiento.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_izquierdo
            // 
            this.p_izquierdo.Size = new System.Drawing.Size(431, 542);
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.Add(this.p_vencimiento);
            this.p_interiorIzquierdo.Size = new System.Drawing.Size(411, 522);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.p_datosSuperior, 0);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.p_datosInferior, 0);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.p_vencimiento, 0);
            // 
            // p_abajo
            // 
            this.p_abajo.Location = new System.Drawing.Point(0, 542);
            // 
            // btn_guardar
            // 
            this.btn_guardar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_guardar.BackgroundImage")));
            this.btn_guardar.FlatAppearance.BorderSize = 0;
            this.btn_guardar.Location = new System.Drawing.Point(116, 13);
            this.btn_guardar.Size = new System.Drawing.Size(184, 32);
            this.btn_guardar.Tag = "1";
            this.btn_guardar.Click += new System.EventHandler(this.btn_guardar_Click);
            // 
            // btn_cancelar
            // 
            this.btn_cancelar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_cancelar.BackgroundImage")));
            this.btn_cancelar.FlatAppearance.BorderSize = 0;
            // 
            // p_datosInferior
            // 
            this.p_datosInferior.Location = new System.Drawing.Point(10, 257);
            // 
            // lbl_sucursal
            // 
            this.lbl_sucursal.Size = new System.Drawing.Size(39, 25);
            this.lbl_sucursal.Text = "121";
            // 
            // lbl_banco
            // 
            this.lbl_banco.Size = new System.Drawing.Size(142, 25);
            this.lbl_banco.Text = "Banco Credicoop";
            // 
            // lbl_limite
            // 
            this.lbl_limite.Text = "82116,50";
            // 
            // p_vencimiento
            // 
            this.p_vencimiento.Controls.Add(this.dtp_vencimiento);
            this.p_vencimiento.Controls.Add(this.label8);
            this.p_vencimiento.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.p_vencimiento.Location = new System.Drawing.Point(10, 211);
            this.p_vencimiento.Name = "p_vencimiento";
            this.p_vencimiento.Size = new System.Drawing.Size(391, 46);
            this.p_vencimiento.TabIndex = 208;
            // 
            // dtp_vencimiento
            // 
            this.dtp_vencimiento.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.dtp_vencimiento.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_vencimiento.Location = new System.Drawing.Point(85, 8);
            this.dtp_vencimiento.Name = "dtp_vencimiento";
            this.dtp_vencimiento.Size = new System.Drawing.Size(299, 31);
            this.dtp_vencimiento.TabIndex = 202;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.label8.Location = new System.Drawing.Point(10, 8);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 25);
            this.label8.TabIndex = 203;
            this.label8.Text = "Vence:";
            // 
            // frm_opeSenia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(431, 599);
            this.Name = "frm_opeSenia";
            this.Text = "Seña";
            this.Load += new System.EventHandler(this.frm_opeSenia_Load);
            this.Shown += new System.EventHandler(this.frm_opeSenia_Shown);
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_datosCuenta.ResumeLayout(false);
            this.p_datosCuenta.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            this.p_datosInferior.ResumeLayout(false);
            this.p_datosInferior.PerformLayout();
            this.p_datosSuperior.ResumeLayout(false);
            this.p_datosSuperior.PerformLayout();
            this.p_vencimiento.ResumeLayout(false);
            this.p_vencimiento.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
