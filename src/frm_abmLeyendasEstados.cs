using CLASES;
using CONTROLADORA;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ObnoRen
{
    public partial class frm_abmLeyendasEstados : frm_abmBase
    {
        private static frm_abmLeyendasEstados frm;
        private cLeyendaEstado _oLeyenda;
        private ctrlEstados _estados = new ctrlEstados();
        private ctrlFormasDePagos _formas = new ctrlFormasDePagos();
        private ctrlLeyendas _ctrl = new ctrlLeyendas();
        public frm_abmLeyendasEstados()
            : base()
        {
            InitializeComponent();
        }
        public static frm_abmLeyendasEstados AbrirForm()
        {
            // One instance is shared and reused until it is disposed, then created again.
            if (frm == null || frm.IsDisposed)
            {
                frm = new frm_abmLeyendasEstados();
                frm.DejarPanelDerechoVisible = true;
            }
            frm.Focus();
            return frm;
        }
        #region Metodos
        /// <summary>
        /// Actualiza la grilla de la lista.
        /// </summary>
        private void ActualizarGrilla(List<cLeyendaEstado> lista)
        {
            // Unbound while the list is swapped: under Mono a bound grid kept an empty row for a
            // deleted last item.
            dgrid_objetos.DataSource = null;
            bs_objetos.ResetBindings(true);
            bs_objetos.DataSource = lista;
            dgrid_objetos.DataSource = bs_objetos;
        }
        /// <summary>
        /// Actualiza el combo box de la lista para las formas de pago.
        /// </summary>
        private void ActualizarCB(List<cFormaDePago> lista)
        {
            // No ResetBindings of the old list here: it selected the "add new" item again and
            // reopened the payment-method form without end.
            bs_formasPagos.DataSource = lista;
            cb_formasPagos.DataSource = bs_formasPagos;
        }
        /// <summary>
        /// Actualiza el combo box de la lista para los estados.
        /// </summary>
        private void ActualizarCB(List<cEstado> lista)
        {
            bs_estados.ResetBindings(true);
            bs_estados.DataSource = lista;
            cb_estados.DataSource = bs_estados;
        }
        #endregion
        #region Botones
        /// <summary>
        /// Limpia la leyenda en uso.
        /// </summary>
        private void Limpiar()
        {
            _oLeyenda = null;
        }
        /// <summary>
        /// Activa la opción para poder agregar un nuevo objeto cLeyendaEstado.
        /// </summary>
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            _oLeyenda = null;
            txt_leyTitulo.Focus();
        }
        /// <summary>
        /// Muestra el objeto cLeyendaEstado seleccionado en la pantalla que debe mostrar los datos. (Abre el panel de la derecha)
        /// </summary>
        public override void Ver(object o)
        {
            cLeyendaEstado leyenda = (cLeyendaEstado)o;
            // The combos are DropDownList, so items are chosen by matching their display text to
            // ToString().
            cb_estados.Text = leyenda.Estado.ToString();
            cb_formasPagos.Text = leyenda.FormaPago.ToString();
            txt_leyDescripcion.Text = leyenda.Descripcion;
            txt_leyTitulo.Text = leyenda.Titulo;
            cb_predefinido.Checked = leyenda.Predefinido;
        }
        /// <summary>
        /// Activa la opción para poder modificar un objeto cLeyendaEstado.
        /// </summary>
        private void btn_modificar_Click(object sender, EventArgs e)
        {
            _oLeyenda = (cLeyendaEstado)dgrid_objetos.CurrentRow.DataBoundItem;
            txt_leyTitulo.Focus();
        }
        /// <summary>
        /// Limpia la leyenda en uso.
        /// </summary>
        public void btn_cancelar_Click(object sender, EventArgs e)
        {
            Limpiar();
        }
        /// <summary>
        /// Guarda en la base de datos el objeto cLeyendaEstado.
        /// </summary>
        private void btn_guardar_Click(object sender, EventArgs e)
        {
            try
            {
                cEstado estado = (cEstado)cb_estados.SelectedItem;
                cFormaDePago forma = (cFormaDePago)cb_formasPagos.SelectedItem;
                cLeyendaEstado aux = new cLeyendaEstado(estado, forma, cb_predefinido.Checked, txt_leyTitulo.Text, txt_leyDescripcion.Text);
                // _oLeyenda is null after Agregar or Cancelar and holds the grid row after
                // Modificar; Guardar receives it together with the values read from the screen.
                _ctrl.Guardar(_oLeyenda, aux);
                ActualizarGrilla(_ctrl.DevolverListaEstadosLeyendas());
                // This runs the cancel handler, which clears _oLeyenda only after a successful
                // save. On an error the selection is kept so saving can be retried.
                btn_cancelar.PerformClick();
            }
            catch (Exception ex)
            {
                frm_confirmacion msgError = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                msgError.ShowDialog();
            }
        }
        /// <summary>
        /// Elimina el objeto cLeyendaEstado de la base de datos.
        /// </summary>
        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {
                _ctrl.Eliminar((cLeyendaEstado)dgrid_objetos.CurrentRow.DataBoundItem);
                ActualizarGrilla(_ctrl.DevolverListaEstadosLeyendas());
            }
            catch (Exception ex)
            {
                frm_confirmacion msgError = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                msgError.ShowDialog();
            }
        }
        /// <summary>
        /// Dispara la busqueda por la tabla de acuerdo a lo escrito.
        /// </summary>
        private void txt_busqueda_TextChanged(object sender, EventArgs e)
        {
            // The list is queried again on every keystroke.
            ActualizarGrilla(_ctrl.DevolverListaEstadosLeyendas(txt_buscar.Text));
        }
        private void cb_formasPagos_SelectedIndexChanged(object sender, EventArgs e)
        {
            cFormaDePago forma = (cFormaDePago)cb_formasPagos.SelectedItem;
            // The item whose ID() is -1 opens the payment-method screen modally, and the list is
            // reloaded afterwards, with that item again, so methods added there can be chosen.
            if (forma != null)
                if (forma.ID() == -1)
                {
                    frm_abmFormasDePago frm = frm_abmFormasDePago.AbrirForm();
                    frm.DejarPanelDerechoVisible = true;
                    frm.ShowDialog();
                    // The first method is chosen before the reload; a reload on the "add new"
                    // item would keep it selected and open the screen again.
                    cb_formasPagos.SelectedIndex = 0;
                    ActualizarCB(_formas.ListaParaComboBox());
                }
        }
        #endregion
        private void frm_abmLeyendasEstados_Shown(object sender, EventArgs e)
        {
            ActualizarGrilla(_ctrl.DevolverListaEstadosLeyendas());
            ActualizarCB(_formas.ListaParaComboBox());
            ActualizarCB(_estados.DevolverLista());
            // This handler is attached only after both combos are bound, so filling the lists on
            // show does not open the payment-method screen.
            cb_formasPagos.SelectedIndexChanged += new EventHandler(cb_formasPagos_SelectedIndexChanged);
        }
        private void cmsInsertarEtiqueta_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem seleccionado = (ToolStripMenuItem)sender;
            int cursor = txt_leyDescripcion.SelectionStart;
            // Every menu item shares this handler and inserts its Tag at the caret. Any selected
            // text stays in place rather than being replaced.
            txt_leyDescripcion.Text = txt_leyDescripcion.Text.Insert(cursor, seleccionado.Tag.ToString());
            // Setting Text moves the caret, so it is put back just after the inserted tag. With
            // the caret at 5, inserting "#<1>" leaves it at 9.
            txt_leyDescripcion.SelectionStart = cursor + seleccionado.Tag.ToString().Length;
        }
    }
}
