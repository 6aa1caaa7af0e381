/*
 * Lists, searches and edits owners with the shared person fields. The grid is refilled from the
 * controller on Shown and on each change of the search text. Agregar clears `_oPropietario` and
 * Modificar sets it to the grid's current row. Guardar sends that old value with a new owner built
 * from the fields, then refreshes the grid and presses Cancelar. Errors from saving or deleting
 * appear in a `frm_confirmacion` dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    public class frm_abmPropietarios : frm_abmPersonas
    {
        #region Atributos
        private ctrlPropietarios _ctrl = new ctrlPropietarios();
        /// <summary>
        /// Null after Agregar, the selected row after Modificar; it is the first argument of
        /// `_ctrl.Guardar`, next to the new owner built from the fields.
        /// </summary>
        private cPropietario _oPropietario;
        #endregion

        public frm_abmPropietarios()
        {
            InitializeComponent();
        }

        #region Privados
        /// <summary>
        /// The cast to `List&lt;cPropietario&gt;` provides `FindAll`. Matching is a
        /// case-insensitive substring search on `Nombre`, so "ana" keeps "Mariana", and an empty
        /// search text keeps every owner because `IndexOf("")` is 0.
        /// </summary>
        private void ActualizarGrilla(object sender, EventArgs e)
        {
            // Not through bs_objetos: under Mono a reused source keeps a stale position.
            dgrid_objetos.DataSource = ((List<cPropietario>)_ctrl.DevolverLista()).FindAll(p => p.Nombre.IndexOf(txt_buscar.Text, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public override void Ver(object o)
        {
            cPropietario propietario = (cPropietario)o;
            txt_dni.Text = propietario.DNI.ToString();
            txt_nombre.Text = propietario.Nombre;
            txt_mail.Text = propietario.Mail();
            txt_tel.Text = propietario.Telefono();
            txt_cel.Text = propietario.Celular();
            txt_direccion.Text = propietario.Direccion();
            // Province is set before locality because its SelectedIndexChanged reloads the
            // locality list. Without a locality, both combos keep their previous selection.
            if (propietario.oLocalidad() != null)
            {
                cb_provincias.Text = propietario.oLocalidad().oProvincia().Nombre;
                cb_localidades.Text = propietario.oLocalidad().Nombre;
            }
        }
        #endregion

        #region Eventos
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oPropietario = null;
            txt_dni.Focus();
        }

        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oPropietario = (cPropietario)dgrid_objetos.CurrentRow.DataBoundItem;
        }

        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty or non-numeric DNI is 0, which the controller refuses.
                int dni;
                int.TryParse(txt_dni.Text, out dni);
                // The `cPropietario` constructor takes DNI first, then name, phone, mobile,
                // address and mail.
                _ctrl.Guardar(_oPropietario, new cPropietario(dni, txt_nombre.Text, txt_tel.Text, txt_cel.Text, txt_direccion.Text, txt_mail.Text, (cLocalidad)cb_localidades.SelectedItem));
                ActualizarGrilla(null, EventArgs.Empty);
                // Refresh and Cancelar run only after a successful save; a failure leaves the
                // typed values in place.
                btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletes the grid's current row, then refills the grid so the row disappears.
                _ctrl.Eliminar((cPropietario)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(null, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                new frm_confirmacion("Mensaje de error o aviso", ex.Message, true).ShowDialog();
            }
        }
        #endregion

        #region Diseñador
        /// <summary>
        /// Attaches the handlers to the inherited buttons and search box, and limits mail to 60
        /// characters.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();

            btn_agregar.Click += new EventHandler(btn_agregar_Click);
            btn_modificar.Click += new EventHandler(btn_modificar_Click);
            btn_eliminar.Click += new EventHandler(btn_eliminar_Click);
            btn_guardar.Click += new EventHandler(btn_guardar_Click);
            txt_buscar.TextChanged += new EventHandler(ActualizarGrilla);

            txt_mail.MaxLength = 60;

            Name = "frm_abmPropietarios";
            Text = "ADM Propietarios";
            Shown += new EventHandler(ActualizarGrilla);
            ResumeLayout(false);
        }
        #endregion
    }
}
