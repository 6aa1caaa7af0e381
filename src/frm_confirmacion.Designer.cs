namespace ObnoRen
{
    partial class frm_confirmacion
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_abajo.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_guardar
            // 
            this.btn_guardar.BackgroundImage = global::ObnoRen.Properties.Resources.si;
            this.btn_guardar.ImageOnMouseDown = global::ObnoRen.Properties.Resources.si_hover;
            this.btn_guardar.ImageOnMouseEnter = global::ObnoRen.Properties.Resources.si_hover;
            this.btn_guardar.ImageOnNothing = global::ObnoRen.Properties.Resources.si;
            this.btn_guardar.Text = "      Sí";
            this.btn_guardar.Click += new System.EventHandler(this.btn_guardar_Click);
            // 
            // btn_cancelar
            // 
            this.btn_cancelar.Text = "      No";
            // 
            // lbl_argumento
            // 
            this.lbl_argumento.AutoSize = false;
            this.lbl_argumento.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_argumento.Text = "";
            // 
            // frm_confirmacion
            // 
            this.AcceptButton = this.btn_guardar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(363, 150);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frm_confirmacion";
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
