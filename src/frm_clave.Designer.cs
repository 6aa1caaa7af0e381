namespace ObnoRen
{
    partial class frm_clave
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.txt_clave = new System.Windows.Forms.TextBox();
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_abajo.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.Add(this.txt_clave);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.lbl_argumento, 0);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.txt_clave, 0);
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
            // txt_clave
            // 
            this.txt_clave.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txt_clave.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt_clave.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_clave.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_clave.Location = new System.Drawing.Point(10, 35);
            this.txt_clave.Name = "txt_clave";
            this.txt_clave.TabIndex = 1;
            this.txt_clave.UseSystemPasswordChar = true;
            // 
            // frm_clave
            // 
            this.AcceptButton = this.btn_guardar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(363, 160);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frm_clave";
            this.Text = "Ingreso";
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox txt_clave;
    }
}
