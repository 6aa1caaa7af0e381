namespace ObnoRen
{
    partial class frm_seleccion
    {
        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgrid_elementos = new System.Windows.Forms.DataGridView();
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_abajo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgrid_elementos)).BeginInit();
            this.SuspendLayout();
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.Add(this.dgrid_elementos);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.lbl_argumento, 0);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.dgrid_elementos, 0);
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
            // dgrid_elementos
            // 
            this.dgrid_elementos.AllowUserToAddRows = false;
            this.dgrid_elementos.AllowUserToDeleteRows = false;
            this.dgrid_elementos.AllowUserToResizeRows = false;
            this.dgrid_elementos.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dgrid_elementos.BackgroundColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.dgrid_elementos.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dgrid_elementos.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgrid_elementos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 10F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            this.dgrid_elementos.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgrid_elementos.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgrid_elementos.Location = new System.Drawing.Point(10, 35);
            this.dgrid_elementos.MultiSelect = false;
            this.dgrid_elementos.Name = "dgrid_elementos";
            this.dgrid_elementos.ReadOnly = true;
            this.dgrid_elementos.RowHeadersVisible = false;
            this.dgrid_elementos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgrid_elementos.TabIndex = 1;
            this.dgrid_elementos.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgrid_elementos_CellDoubleClick);
            // 
            // frm_seleccion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Name = "frm_seleccion";
            this.Text = "Selección";
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgrid_elementos)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgrid_elementos;
    }
}
