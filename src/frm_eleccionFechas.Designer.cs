namespace ObnoRen
{
    partial class frm_eleccionFechas
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.dtp_fecha = new System.Windows.Forms.DateTimePicker();
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_abajo.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.Add(this.dtp_fecha);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.lbl_argumento, 0);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.dtp_fecha, 0);
            // 
            // btn_guardar
            // 
            this.btn_guardar.BackgroundImage = global::ObnoRen.Properties.Resources.si;
            this.btn_guardar.ImageOnMouseDown = global::ObnoRen.Properties.Resources.si_hover;
            this.btn_guardar.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.si_hover;
            this.btn_guardar.ImageOnNothing = global::ObnoRen.Properties.Resources.si;
            this.btn_guardar.Text = "      Aceptar";
            this.btn_guardar.Click += new System.EventHandler(this.btn_guardar_Click);
            // 
            // dtp_fecha
            // 
            this.dtp_fecha.Dock = System.Windows.Forms.DockStyle.Top;
            this.dtp_fecha.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.dtp_fecha.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_fecha.Location = new System.Drawing.Point(10, 35);
            this.dtp_fecha.Name = "dtp_fecha";
            this.dtp_fecha.TabIndex = 1;
            // 
            // frm_eleccionFechas
            // 
            this.AcceptButton = this.btn_guardar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(363, 160);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frm_eleccionFechas";
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DateTimePicker dtp_fecha;
    }
}
