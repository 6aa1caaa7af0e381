/*
 * Dialog for writing a note to a chosen user, or a maintenance note that goes only to the logged
 * user. One constructor starts a new note with just the maintenance flag, and the other edits a
 * given cNota. When the form is shown, the receiver list is loaded from ctrlUsuarios before an
 * existing note's text and receiver are placed, because the combo can only select a loaded name.
 * Saving builds a new cNota from the fields and closes the form, and the caller reads the result
 * through Nota.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObnoRen
{
    public class frm_abmNotas : frm_abmBaseChico
    {
        #region Constructor
        public frm_abmNotas(bool obj)
        {
            InitializeComponent();
            this._mantenimiento = obj;
        }
        public frm_abmNotas(CLASES.cNota obj)
        {
            InitializeComponent();
            this._nota = obj;
        }
        #endregion

        #region Atributos
        CLASES.cNota _nota;
        bool _mantenimiento;
        #endregion

        #region Disponibles
        /// <summary>
        /// Null until a save unless the editing constructor was used; after a save it holds the
        /// note built from the form.
        /// </summary>
        public CLASES.cNota Nota
        {
            get { return this._nota; }
        }
        #endregion

        #region Los controles
        protected System.Windows.Forms.ComboBox cb_receptores;
        private System.Windows.Forms.BindingSource bs_receptores;
        private System.Windows.Forms.TextBox txt_nota;
        protected System.Windows.Forms.Label lbl_nota;
        #endregion

        #region Metodos Privados
        /// <summary>
        /// Resets the binding source before handing it the new user list, then binds the combo to
        /// it.
        /// </summary>
        private void ActualizarCB(List<CLASES.cUsuario> lista)
        {
            bs_receptores.ResetBindings(true);
            bs_receptores.DataSource = lista;
            cb_receptores.DataSource = bs_receptores;
        }
        #endregion

        #region Atributos
        CONTROLADORA.ctrlNotas _ctrl = new CONTROLADORA.ctrlNotas();
        CONTROLADORA.ctrlUsuarios _usuarios = new CONTROLADORA.ctrlUsuarios();
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Eventos de los controles
        private void frm_abmNotas_Shown(object sender, EventArgs e)
        {
            ActualizarCB(_usuarios.DevolverLista());

            if (this._nota != null)
            {
                txt_nota.Text = this._nota.Nota;
                // Selects the receiver by matching display name, which works only because the
                // users were loaded just above.
                cb_receptores.Text = this._nota.Receptor().Nombre;
                // For an edited note the maintenance flag comes from the note itself, not from a
                // constructor.
                this._mantenimiento = this._nota.Mantenimiento();
            }
            if (this._mantenimiento)  // si es un mantenimiento solamente lo mando a mi
            {
                cb_receptores.Text = CLASES.cConfiguracion.UsuarioLogueado.Nombre;
                cb_receptores.Visible = false;
            }
        }
        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // A new note gets the current time for both dates. An edited note keeps its ID and
                // Escrito value, and only the second date becomes now. The receiver is whatever
                // user the combo has selected.
                if (this._nota == null)
                    this._nota = new CLASES.cNota(CLASES.cConfiguracion.UsuarioLogueado, (CLASES.cUsuario)cb_receptores.SelectedItem, DateTime.Now, DateTime.Now, txt_nota.Text, "", this._mantenimiento, false);
                else
                    this._nota = new CLASES.cNota(_nota.ID(), CLASES.cConfiguracion.UsuarioLogueado, (CLASES.cUsuario)cb_receptores.SelectedItem, _nota.Escrito(), DateTime.Now, txt_nota.Text, "", this._mantenimiento, false);

                // Reached only once the note is built; on an exception the form stays open and
                // shows the message.
                this.Close();
            }
            catch (Exception ex)
            {
                var msgError = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                msgError.ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_abmNotas));
            this.cb_receptores = new System.Windows.Forms.ComboBox();
            this.bs_receptores = new System.Windows.Forms.BindingSource(this.components);
            this.txt_nota = new System.Windows.Forms.TextBox();
            this.lbl_nota = new System.Windows.Forms.Label();
            this.p_izquierdo.SuspendLayout();
            this.p_interiorIzquierdo.SuspendLayout();
            this.p_abajo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bs_receptores)).BeginInit();
            this.SuspendLayout();
            // 
            // p_izquierdo
            // 
            this.p_izquierdo.Size = new System.Drawing.Size(363, 303);
            // 
            // p_interiorIzquierdo
            // 
            this.p_interiorIzquierdo.Controls.Add(this.txt_nota);
            this.p_interiorIzquierdo.Controls.Add(this.lbl_nota);
            this.p_interiorIzquierdo.Controls.Add(this.cb_receptores);
            this.p_interiorIzquierdo.Size = new System.Drawing.Size(343, 283);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.lbl_argumento, 0);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.cb_receptores, 0);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.lbl_nota, 0);
            this.p_interiorIzquierdo.Controls.SetChildIndex(this.txt_nota, 0);
            // 
            // p_abajo
            // 
            this.p_abajo.Location = new System.Drawing.Point(0, 303);
            this.p_abajo.Size = new System.Drawing.Size(363, 57);
            // 
            // btn_guardar
            // 
            this.btn_guardar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_guardar.BackgroundImage")));
            this.btn_guardar.FlatAppearance.BorderSize = 0;
            this.btn_guardar.Location = new System.Drawing.Point(129, 13);
            this.btn_guardar.Click += new System.EventHandler(this.btn_guardar_Click);
            // 
            // btn_cancelar
            // 
            this.btn_cancelar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_cancelar.BackgroundImage")));
            this.btn_cancelar.FlatAppearance.BorderSize = 0;
            this.btn_cancelar.Location = new System.Drawing.Point(245, 13);
            // 
            // lbl_argumento
            // 
            this.lbl_argumento.Size = new System.Drawing.Size(50, 25);
            this.lbl_argumento.Text = "Para:";
            // 
            // cb_receptores
            // 
            this.cb_receptores.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.cb_receptores.Dock = System.Windows.Forms.DockStyle.Top;
            this.cb_receptores.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_receptores.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cb_receptores.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.cb_receptores.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.cb_receptores.FormattingEnabled = true;
            this.cb_receptores.Location = new System.Drawing.Point(10, 35);
            this.cb_receptores.Name = "cb_receptores";
            this.cb_receptores.Size = new System.Drawing.Size(323, 31);
            this.cb_receptores.TabIndex = 230;
            // 
            // txt_nota
            // 
            this.txt_nota.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.txt_nota.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_nota.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.txt_nota.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.txt_nota.Location = new System.Drawing.Point(10, 91);
            this.txt_nota.MaxLength = 1000;
            this.txt_nota.Multiline = true;
            this.txt_nota.Name = "txt_nota";
            this.txt_nota.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_nota.Size = new System.Drawing.Size(323, 182);
            this.txt_nota.TabIndex = 236;
            // 
            // lbl_nota
            // 
            this.lbl_nota.AutoSize = true;
            this.lbl_nota.BackColor = System.Drawing.Color.Transparent;
            this.lbl_nota.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_nota.Font = new System.Drawing.Font("Segoe UI Light", 13F);
            this.lbl_nota.Location = new System.Drawing.Point(10, 66);
            this.lbl_nota.Name = "lbl_nota";
            this.lbl_nota.Size = new System.Drawing.Size(58, 25);
            this.lbl_nota.TabIndex = 235;
            this.lbl_nota.Text = "Nota :";
            // 
            // frm_abmNotas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(363, 360);
            this.Name = "frm_abmNotas";
            this.Text = "ADM Nota";
            this.Shown += new System.EventHandler(this.frm_abmNotas_Shown);
            this.p_izquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.ResumeLayout(false);
            this.p_interiorIzquierdo.PerformLayout();
            this.p_abajo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.bs_receptores)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
