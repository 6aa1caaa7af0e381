/*
 * Creates or edits a causa, a place held between two dates with a description. The parameterless
 * constructor fills the place combo with the units followed by the additional items and defaults
 * the range to today through tomorrow; the second constructor then loads an existing causa over
 * those defaults. Guardar builds a new cCausa from the fields, adds it or saves it over the old
 * one, passes the result to MetodoDeActualizacion.Actualizar and has the active occupations panel
 * redraw.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using CONTROLES;

namespace ObnoRen
{
    /// <summary>
    /// Causa: blocks a place between two dates (repair…). Without a causa it creates a new one;
    /// with one, it shows it and saves its changes.
    /// </summary>
    public class frm_causa : frm_abmBaseChico
    {
        #region Atributos
        /// <summary>
        /// Null for a new causa; decides between Agregar and Guardar when saving.
        /// </summary>
        private cCausa _causa;
        #endregion

        #region Constructor
        public frm_causa()
        {
            InitializeComponent();
            // Both lists are cast to object so they share one combo; Guardar casts the selection
            // back to cLugar.
            cb_lugares.Items.AddRange(new ctrlUnidades().DevolverLista().Cast<object>().Concat(new ctrlAdicionales().DevolverLista().Cast<object>()).ToArray());
            dtp_desde.Value = DateTime.Today;
            dtp_hasta.Value = DateTime.Today.AddDays(1);
        }

        public frm_causa(cCausa causa) : this()
        {
            _causa = causa;
            Text = "Causa";
            cb_lugares.SelectedItem = causa.Lugar;
            dtp_desde.Value = causa.Desde;
            dtp_hasta.Value = causa.Hasta;
            txt_descripcion.Text = causa.Descripcion;
        }
        #endregion

        #region Eventos de los controles
        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // Both dates keep only the day, and the description is trimmed.
                cCausa nueva = new cCausa((cLugar)cb_lugares.SelectedItem, dtp_desde.Value.Date, dtp_hasta.Value.Date, txt_descripcion.Text.Trim());
                ctrlCausas ctrl = new ctrlCausas();
                MetodoDeActualizacion.Actualizar(_causa == null ? ctrl.Agregar(nueva) : ctrl.Guardar(_causa, nueva));
                // Places the new bar, or moves and resizes the edited one.
                ctrlPanelContenedorOcupaciones.Activa().CambiarOcupaciones();
                // Closes only when saving and redrawing succeed; on an exception the message is
                // shown and the form stays open.
                Close();
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                frm.ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        private ComboBox cb_lugares;
        private Label lbl_desde, lbl_hasta, lbl_descripcion;
        private DateTimePicker dtp_desde, dtp_hasta;
        private TextBox txt_descripcion;

        private void InitializeComponent()
        {
            cb_lugares = new ComboBox();
            lbl_desde = new Label();
            dtp_desde = new DateTimePicker();
            lbl_hasta = new Label();
            dtp_hasta = new DateTimePicker();
            lbl_descripcion = new Label();
            txt_descripcion = new TextBox();
            SuspendLayout();
            lbl_argumento.Text = "Lugar :";
            cb_lugares.Name = "cb_lugares";
            cb_lugares.DropDownStyle = ComboBoxStyle.DropDownList;
            lbl_desde.Name = "lbl_desde";
            lbl_desde.Text = "Desde :";
            dtp_desde.Name = "dtp_desde";
            dtp_desde.Format = DateTimePickerFormat.Short;
            lbl_hasta.Name = "lbl_hasta";
            lbl_hasta.Text = "Hasta :";
            dtp_hasta.Name = "dtp_hasta";
            dtp_hasta.Format = DateTimePickerFormat.Short;
            lbl_descripcion.Name = "lbl_descripcion";
            lbl_descripcion.Text = "Descripción :";
            txt_descripcion.Name = "txt_descripcion";
            txt_descripcion.Dock = DockStyle.Fill;
            txt_descripcion.MaxLength = 200;
            txt_descripcion.Multiline = true;
            // Each one goes in front, so they stack under lbl_argumento in this order.
            foreach (Control control in new Control[] { cb_lugares, lbl_desde, dtp_desde, lbl_hasta, dtp_hasta, lbl_descripcion, txt_descripcion })
            {
                if (control is Label) ((Label)control).AutoSize = true;
                if (control != txt_descripcion) control.Dock = DockStyle.Top;
                control.Font = new Font("Segoe UI Light", 13F);
                p_interiorIzquierdo.Controls.Add(control);
                p_interiorIzquierdo.Controls.SetChildIndex(control, 0);
            }
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            ClientSize = new Size(363, 400);
            Name = "frm_causa";
            Text = "Nueva causa";
            ResumeLayout(false);
        }
        #endregion
    }
}
