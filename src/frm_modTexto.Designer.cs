namespace ObnoRen
{
    partial class frm_modTexto
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.txt_texto = new System.Windows.Forms.TextBox();
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_abajo.SuspendLayout();
            this.SuspendLayout();
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.Add(this.txt_texto);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.lbl_argumento, 0);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.txt_texto, 0);
            // 
            // btn_guardar
            // 
            this.btn_guardar.Click += new System.EventHandler(this.btn_guardar_Click);
            // 
            // txt_texto
            // 
            this.txt_texto.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txt_texto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_texto.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_texto.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_texto.Location = new System.Drawing.Point(10, 35);
            this.txt_texto.Multiline = true;
            this.txt_texto.Name = "txt_texto";
            this.txt_texto.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_texto.TabIndex = 1;
            // 
            // frm_modTexto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(363, 250);
            this.Name = "frm_modTexto";
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox txt_texto;
    }
}
