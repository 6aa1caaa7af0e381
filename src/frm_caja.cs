/*
 * Shows the operations of one cash box in a read-only grid, with its balance in a label above, and
 * lets the user add, edit and verify operations, change comments, find an operation by number,
 * close the box, and open reports and charts. The static AbrirFormulario keeps one window per box
 * through the ctrlFormsCajas registry: the form is added when created and removed in FormClosing.
 * Data goes from _oCaja.OperacionesConcretadas(false) through ActualizarGrilla into bs_operaciones
 * and the grid, and each row is then coloured by reservation state and Vista. Every change is
 * saved through _ctrl, its result is passed to MetodoDeActualizacion.Actualizar, and the grid is
 * then reloaded. _oOperacion is shared state: a right click on a row sets it, and the context
 * menu's Opening and Verificar handlers read it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CONTROLADORA;
using CLASES;
using CONTROLES;
using REPORTES;
using Newtonsoft.Json;

namespace ObnoRen
{
    public partial class frm_caja : Form
    {
        /// <summary>
        /// Opens the window for a box, or brings forward the one the registry already holds for it,
        /// so each box has at most one window as long as every caller goes through this method.
        /// </summary>
        public static void AbrirFormulario(cCaja obj)
        {
            MetodoDeActualizacion.Actualizar(null);
            // The registry returned by Activa is the one that frm_caja_FormClosing removes the
            // form from. A closed window is therefore not found again, and a new one is built.
            ctrlFormsCajas _activa = ctrlFormsCajas.Activa();
            Form _form = _activa.BuscarForm(obj);
            if (_form != null)
            {
                // Restoring the WindowState before Focus brings back a minimized window. A reused
                // window opens at normal size, even though the designer starts new ones maximized.
                _form.WindowState = FormWindowState.Normal;
                _form.Focus();
            }
            else
            {
                // The box goes to the constructor and to Tag. Registration comes after Show, so
                // the window is visible before the registry can return it.
                frm_caja nuevo = new frm_caja(obj);
                nuevo.Tag = obj;
                nuevo.Show();
                _activa.AgregarForm(nuevo);
                nuevo.Focus();
            }

        }

        /// <summary>
        /// _ctrl does every save, search, verification and close in this form. _oOperacion stays
        /// null until a row is right-clicked, and the add and edit handlers set it back to null
        /// when they finish.
        /// </summary>
        private ctrlCajas _ctrl = new ctrlCajas();
        cCaja _oCaja;
        cOperacion _oOperacion = null;

        /// <summary>
        /// Rebuilds the balance text from TotalenCaja and reloads the grid. Every path that saves
        /// an operation calls this, except the comment change, which reloads only the grid.
        /// </summary>
        public void Actualizar()
        {
            lbl_saldoCaja.Text = "Saldo en caja : $ " + _oCaja.TotalenCaja.ToString();
            ActualizarGrilla(_oCaja.OperacionesConcretadas(false));
        }

        /// <summary>
        /// Ties the close button to the Cajas permission. frm_caja_Shown sets the same button from
        /// _ctrl.PermitirCerrar instead.
        /// </summary>
        private void Permisos()
        {
            btn_cerrarCaja.Visible = cConfiguracion.UsuarioLogueado.Permiso.Cajas();
        }

        /// <summary>
        /// Only stores the box. No data is loaded until frm_caja_Shown calls Actualizar.
        /// </summary>
        public frm_caja(cCaja oCaja)
        {
            _oCaja = oCaja;
            InitializeComponent();

        }

        /// <summary>
        /// Rebinds the grid to the list and then colours rows in two passes per row: a payment
        /// whose reservation is cancelled gets the Fondo colour, then a row with Vista set gets the
        /// BtnDown colour. Because the Vista pass runs second, a cancelled payment that is verified
        /// ends up with the BtnDown colour. Any exception, such as a payment with no reservation,
        /// is shown in a message box, and the rows after it keep their default colour.
        /// </summary>
        public void ActualizarGrilla(List<cOperacion> _lista)
        {
            try
            {
                bs_operaciones.ResetBindings(false);
                bs_operaciones.DataSource = _lista;
                dgrid_operaciones.DataSource = bs_operaciones;
                // One ctrlReservas serves the whole refresh, but each cPago row still makes its
                // own DevolverReservaPorOcupacion lookup by occupation number.
                ctrlReservas _ctrlRsr = new ctrlReservas();
                foreach (DataGridViewRow fila in dgrid_operaciones.Rows)
                {
                    cOperacion operacion = (cOperacion)fila.DataBoundItem;
                    if (operacion is cPago)
                    {
                        if (_ctrlRsr.DevolverReservaPorOcupacion(((cPago)operacion).NroOcupacion()).Estado.Cancelada == true)
                        {
                            foreach (DataGridViewCell celda in fila.Cells)
                                celda.Style.BackColor = cConfiguracion.UsuarioLogueado.oInterfaz().Fondo().COLOR;
                        }
                    }


                    if (operacion.Vista == true)
                    {
                        foreach (DataGridViewCell celda in fila.Cells)
                            celda.Style.BackColor = cConfiguracion.UsuarioLogueado.oInterfaz().BtnDown().COLOR;
                    }
                }
                lbl_saldoCaja.Focus();
                // Columns are addressed by position, so these indexes follow the order of the
                // columns the grid generates for cOperacion. Column 0 is fixed at 90 pixels.
                dgrid_operaciones.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgrid_operaciones.Columns[0].Width = 90;
                // Column 4 is taken out of auto-sizing so that dgrid_operaciones_Resize can set its
                // width.
                dgrid_operaciones.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// frm_opeComun runs modally, and a null OperacionNueva means nothing was entered. If the
        /// subconcept has a DerivacionAUnidad, the user may attach the operation to a contract
        /// before it is saved. The null first argument to GuardarOperacion marks a new operation;
        /// the edit handler passes the original there instead.
        /// </summary>
        private void btn_agregar_Click(object sender, EventArgs e)
        {
            try
            {
                frm_opeComun _frm = new frm_opeComun();
                _frm.ShowDialog();

                if (_frm.OperacionNueva != null)
                {
                    cOperacion _operacion = _frm.OperacionNueva;

                    if (_operacion.Subconcepto.DerivacionAUnidad != null)
                    {
                        frm_confirmacion _confirmacion = new frm_confirmacion("Registro en cuenta", "¿Quiere registrar la operacion a algun contrato existente?", false);
                        _confirmacion.ShowDialog();
                        if (_confirmacion.RespuestaSi)
                        {
                            ctrlContratos ctrlCtr = new ctrlContratos();
                            frm_seleccion frm = new frm_seleccion(ctrlCtr.DevolverLista(), "Seleccione la cuenta a la que se realiza");
                            frm.ShowDialog();
                            if (frm.ObjetoSeleccionado != null)
                                _operacion.oContrato((cContrato)frm.ObjetoSeleccionado);
                        }
                    }

                    // The null call comes before the save result is passed on, in the same order
                    // that btn_cerrarCaja_Click uses before Cerrar.
                    MetodoDeActualizacion.Actualizar(null);
                    MetodoDeActualizacion.Actualizar(_ctrl.GuardarOperacion(null, _operacion));

                    // For a CA subconcept, when a ContraAsiento is configured, a second operation
                    // is saved with the same user, subconcept, amount, comment, date and box but
                    // the income flag inverted, linked to the chosen contract. For example, an
                    // income of 500 also records an expense of 500. If the user cancels the
                    // selection, only the first operation is saved.
                    if (_operacion.Subconcepto.CA && cConfiguracion.ContraAsiento != null)
                    {
                        var _ctrlContratos = new ctrlContratos();
                        frm_seleccion frm = new frm_seleccion(_ctrlContratos.DevolverLista(), "Seleccione la cuenta para el contra asiento");
                        frm.ShowDialog();
                        if (frm.ObjetoSeleccionado != null)
                        {
                            MetodoDeActualizacion.Actualizar(_ctrl.GuardarOperacion(null, new cOperacion(_operacion.Usuario, cConfiguracion.ContraAsiento, _operacion.Subconcepto, _operacion.Importe, _operacion.Comentario, _operacion.Fecha, !_operacion.EsIngreso(), false, (cContrato)frm.ObjetoSeleccionado, _operacion.Caja())));
                        }
                    }
                    Actualizar();
                }
                // Runs whether or not anything was saved, so no earlier right-click target
                // survives an add.
                _oOperacion = null;
            }
            catch (Exception ex)
            {
                frm_confirmacion _confirmacion = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                _confirmacion.ShowDialog();
            }
        }

        /// <summary>
        /// Edits the current row. With no current row, CurrentRow is null, and the exception is
        /// shown by the catch. GuardarOperacion gets the original and the edited copy, and the grid
        /// and balance refresh only when the dialog reports Guardar.
        /// </summary>
        private void btn_modificar_Click(object sender, EventArgs e)
        {
            try
            {
                _oOperacion = (cOperacion)dgrid_operaciones.CurrentRow.DataBoundItem;
                frm_opeComun _frm = new frm_opeComun(_oOperacion);
                _frm.ShowDialog();
                if (_frm.Guardar)
                {
                    MetodoDeActualizacion.Actualizar(_ctrl.GuardarOperacion(_oOperacion, _frm.OperacionNueva));
                    Actualizar();
                }
                _oOperacion = null;
            }
            catch (Exception ex)
            {
                frm_confirmacion _confirmacion = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                _confirmacion.ShowDialog();
            }
        }

        private void btn_eliminar_Click(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                frm_confirmacion _confirmacion = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                _confirmacion.ShowDialog();
            }
        }

        private void txt_busqueda_TextChanged(object sender, EventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                frm_confirmacion _confirmacion = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                _confirmacion.ShowDialog();
            }
        }

        /// <summary>
        /// Actualizar must run first: binding creates the grid columns, and CargarContexMenuStrip
        /// and the resize call both need them. Shown fires once per form, so the column items in
        /// the Ver submenu are added only once.
        /// </summary>
        private void frm_caja_Shown(object sender, EventArgs e)
        {
            Actualizar();
            this.Text = _oCaja.ToString() + " Nro de caja: " + _oCaja.ID().ToString();
            // The close button follows _ctrl.PermitirCerrar for this box, which replaces any
            // visibility set earlier. Adding is hidden once the box is closed.
            btn_cerrarCaja.Visible = _ctrl.PermitirCerrar(_oCaja);
            btn_agregar.Visible = !_oCaja.Cerrada;
            CargarContexMenuStrip();
            dgrid_operaciones_Resize(sender, e);
            dgrid_operaciones.Select();
        }

        /// <summary>
        /// Adds one item per grid column to the Ver submenu. Each item stores its column index in
        /// Tag, which cmsClick reads back, and its check mark starts from the column's current
        /// visibility.
        /// </summary>
        private void CargarContexMenuStrip()
        {
            foreach (DataGridViewColumn columna in dgrid_operaciones.Columns)
            {
                ToolStripMenuItem _tsm = new ToolStripMenuItem(columna.Name);
                _tsm.CheckState = CheckState.Checked;
                _tsm.Checked = columna.Visible;
                _tsm.Click += new System.EventHandler(cmsClick);
                _tsm.Tag = columna.Index;
                tsm_ver.DropDownItems.Add(_tsm);


            }
        }

        private void frm_caja_Load(object sender, EventArgs e)
        {

        }

        private void btn_salir_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Lets column 4 take up the grid's spare width while it is 160 pixels or less. For
        /// example, a grid 933 wide whose displayed columns total 800, with column 4 at 150, gets
        /// 933 + 150 − 800 = 283. After that the column is wider than 160, so later resizes leave
        /// it alone. If the columns already fill the grid, column 4 is set to 160.
        /// </summary>
        private void dgrid_operaciones_Resize(object sender, EventArgs e)
        {
            // Columns exist only after the grid is bound, so the handler does nothing until then.
            if (dgrid_operaciones.Columns.Count > 4)
            {
                if (dgrid_operaciones.Columns[4].Width <= 160)
                {
                    if (dgrid_operaciones.Width > dgrid_operaciones.Columns.GetColumnsWidth(DataGridViewElementStates.Displayed))
                    {
                        dgrid_operaciones.Columns[4].Width = dgrid_operaciones.Width + dgrid_operaciones.Columns[4].Width - dgrid_operaciones.Columns.GetColumnsWidth(DataGridViewElementStates.Displayed);

                    }
                    else
                    {
                        dgrid_operaciones.Columns[4].Width = 160;
                    }

                }
            }

        }

        /// <summary>
        /// Opens the reservation of a double-clicked payment. Clicks at Y of 33 or less, or at or
        /// below row height × row count + 33, are ignored. That bound uses the first row's height
        /// for every row. With 10 rows of 22 pixels the bound is 253, so a click at Y = 300 does
        /// nothing.
        /// </summary>
        private void dgrid_operaciones_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                DataGridView _grilla = (DataGridView)sender;
                if (_grilla.SelectedRows.Count > 0)
                {
                    int bordeInferiorFilas = _grilla.Rows[0].Height * _grilla.Rows.Count + 33;
                    if (bordeInferiorFilas > e.Location.Y && e.Location.Y > 33)
                    {
                        cOperacion _ope = (cOperacion)_grilla.CurrentRow.DataBoundItem;
                        if (_ope is cPago)
                        {
                            ctrlReservas _reservas = new ctrlReservas();
                            frm_reserva.AbrirFormulario(_reservas.DevolverReservaPorOcupacion(((cPago)_ope).NroOcupacion()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                frm_confirmacion _confirmacion = new frm_confirmacion("Mensaje", ex.Message, true);
                _confirmacion.ShowDialog();
            }
        }

        private void tsm_verificar_Click(object sender, EventArgs e)
        {

            // This acts on the operation picked by the last right click on a row, which made it the
            // grid's current row, and then recolours the current row by the new Vista value.
            MetodoDeActualizacion.Actualizar(_ctrl.CambiarVerificacion(_oOperacion));
            // An unverified row gets the Grilla colour rather than the cancelled-reservation
            // colour. A cancelled payment keeps that colour only until the next ActualizarGrilla
            // recolours it.
            if (_oOperacion.Vista == true)
            {
                foreach (DataGridViewCell celda in dgrid_operaciones.CurrentRow.Cells)
                    celda.Style.BackColor = cConfiguracion.UsuarioLogueado.oInterfaz().BtnDown().COLOR;
            }
            else
            {
                foreach (DataGridViewCell celda in dgrid_operaciones.CurrentRow.Cells)
                    celda.Style.BackColor = cConfiguracion.UsuarioLogueado.oInterfaz().Grilla().COLOR;
            }
        }

        private void dgrid_operaciones_SelectionChanged(object sender, EventArgs e)
        {
        }

        private void btn_resumen_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Asks for confirmation, then checks PermitirCerrar again before Cerrar. The close only
        /// happens if both the user and the controller agree. Errors are shown in a message dialog.
        /// </summary>
        private void btn_cerrarCaja_Click(object sender, EventArgs e)
        {
            frm_confirmacion _confirmacion;
            try
            {
                _confirmacion = new frm_confirmacion("Confirmación", "¿Está seguro que desea cerrar la caja de " + _oCaja.ToString() + "?", false);
                _confirmacion.ShowDialog();
                if (_confirmacion.RespuestaSi)
                {

                    if (_ctrl.PermitirCerrar(_oCaja))
                    {
                        MetodoDeActualizacion.Actualizar(null);
                        MetodoDeActualizacion.Actualizar(_ctrl.Cerrar(_oCaja));
                    }
                }
            }
            catch (Exception ex)
            {
                _confirmacion = new frm_confirmacion("Mensaje", ex.Message, true);
                _confirmacion.ShowDialog();
            }
        }

        /// <summary>
        /// The designer hides this button. It opens the duplicated-operations list without
        /// blocking, then shows the initial balances and the ConteoDeSero subtotals, one "
        /// FormaDePago Importe" line each, with the two groups separated by blank lines.
        /// </summary>
        private void btn_saldosAnteriores_Click(object sender, EventArgs e)
        {
            string texto = "";
            frm_seleccion _frm = new frm_seleccion(_ctrl.CompararDuplicas(_oCaja), "Operaciones duplicadas");
            _frm.Show();

            foreach (cSubtotal item in _oCaja.SaldosIniciales())
                texto = texto + " " + item.FormaDePago + " " + item.Importe + "\n";
            texto += "\n\n";
            foreach (cSubtotal item in _oCaja.ConteoDeSero())
                texto = texto + " " + item.FormaDePago + " " + item.Importe + "\n";


            MessageBox.Show(texto);

        }

        /// <summary>
        /// Toggles the column whose index is in the item's Tag, then copies the resulting
        /// visibility to the check mark so the two stay in step.
        /// </summary>
        private void cmsClick(object sender, EventArgs e)
        {
            var item = (ToolStripMenuItem)sender;
            int index = Convert.ToInt32(item.Tag);
            dgrid_operaciones.Columns[index].Visible = !dgrid_operaciones.Columns[index].Visible;
            item.Checked = dgrid_operaciones.Columns[index].Visible;

        }

        /// <summary>
        /// Taking the form out of the registry lets AbrirFormulario build a new window the next
        /// time this box is opened.
        /// </summary>
        private void frm_caja_FormClosing(object sender, FormClosingEventArgs e)
        {
            ctrlFormsCajas _activa = ctrlFormsCajas.Activa();
            _activa.EliminarForm(this);
        }

        private void dgrid_operaciones_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

        }

        /// <summary>
        /// Needs a selected row. Empty text or a cancelled dialog changes nothing. The reload
        /// passes only through the grid, since a comment does not change the balance label.
        /// </summary>
        private void cms_cambiarComentario_Click(object sender, EventArgs e)
        {
            try
            {
                if (dgrid_operaciones.SelectedRows.Count > 0)
                {
                    cOperacion operacion = (cOperacion)dgrid_operaciones.CurrentRow.DataBoundItem;
                    frm_modTexto _frm = new frm_modTexto(operacion.Comentario, "Operación " + operacion.Nro + " comentario", "Comentario nuevo", 200);
                    _frm.ShowDialog();
                    if (_frm.Guardar && _frm.Texto != "")
                    {
                        MetodoDeActualizacion.Actualizar(_ctrl.CambiarComentario(operacion, _frm.Texto));
                        ActualizarGrilla(_oCaja.OperacionesConcretadas(false));
                    }
                }

            }
            catch (Exception ex)
            {

                frm_confirmacion _confirmacion = new frm_confirmacion("Mensaje", ex.Message, true);
                _confirmacion.ShowDialog();
            }
        }

        /// <summary>
        /// A right click on a row selects only that row and makes it the menu's target. A right
        /// click on a header row index of −1 shows the menu but leaves _oOperacion as it was.
        /// </summary>
        private void dgrid_operaciones_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    if (e.RowIndex > -1)
                    {
                        foreach (DataGridViewRow row in dgrid_operaciones.SelectedRows)
                            row.Selected = false;

                        dgrid_operaciones.Rows[e.RowIndex].Selected = true;
                        // The clicked cell becomes the current one, so the current row is the
                        // clicked row.
                        dgrid_operaciones.CurrentCell = dgrid_operaciones.Rows[e.RowIndex].Cells[e.ColumnIndex];
                        // The field set here is the operation that tsm_verificar_Click and
                        // cms_grilla_Opening act on.
                        _oOperacion = (cOperacion)dgrid_operaciones.CurrentRow.DataBoundItem;
                    }

                    // dgrid_operaciones_MouseClick also shows this menu on a right click, which
                    // covers clicks on the empty grid area outside the cells.
                    cms_grilla.Show(Control.MousePosition);

                }
            }
            catch (Exception ex)
            {
                frm_confirmacion _confirmacion = new frm_confirmacion("Mensaje", ex.Message, true);
                _confirmacion.ShowDialog();
            }
        }

        /// <summary>
        /// Clicking the search box clears the placeholder text so a number can be typed.
        /// </summary>
        private void tstb_numOperacion_Click(object sender, EventArgs e)
        {
            ToolStripTextBox _texto = (ToolStripTextBox)sender;
            _texto.Text = "";
        }

        /// <summary>
        /// Accepts only digits, Enter and control keys; other keys are discarded, so typing "12a"
        /// leaves "12". Enter in an empty box returns focus to the menu. Otherwise the operation is
        /// looked up and shown, and the placeholder from Tag is put back. Char 13 and Keys.Return
        /// both stand for Enter.
        /// </summary>
        private void tstb_numOperacion_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                ToolStripTextBox _texto = (ToolStripTextBox)sender;
                string _numeros = "0123456789" + Convert.ToChar(13);

                if (_numeros.Contains(e.KeyChar.ToString()) == true || Char.IsControl(e.KeyChar))
                    e.Handled = false; else e.Handled = true;

                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    if (_texto.Text == "") _texto.Owner.Focus(); else
                    {

                        // The lookup is kept in a local, so it never changes the operation that the
                        // context menu targets. A number too large for Int32 throws, and the error is
                        // shown by the catch below.
                        cOperacion buscada = _ctrl.BuscarOperacion(Convert.ToInt32(_texto.Text));
                        string contrato = "";
                        string lineaVerificacion = "";


                        // This text applies to a closed box. For an open box it is replaced below
                        // by a question offering to change the verification.
                        if (buscada.Vista)
                            lineaVerificacion = "\nVerificada: Si";
                        else lineaVerificacion = "\nVerificada: No";
                        if (buscada.Contrato != null)
                            contrato = "\nContrato: " + buscada.Contrato.ToString();



                        // If the operation's box is open, the dialog asks yes or no, and a yes
                        // toggles verification. If the box is closed, the same details are only
                        // shown with the verification status. The reload after a toggle uses this
                        // window's box, even when the operation belongs to another box.
                        if (!buscada.Caja().Cerrada)
                        {
                            if (buscada.Vista)
                                lineaVerificacion = "\n¿Quiere desverificar la operación?";
                            else lineaVerificacion = "\n¿Quiere verificar la operación?";

                            frm_confirmacion _confirmar = new frm_confirmacion("Operación " + buscada.ID(), "Fecha: " + buscada.Fecha.ToString() +
                                "\nCaja: " + buscada.Caja().ToString() + " Estado: Abierta" +
                                "\nConcepto: " + buscada.Concepto.ToString() +
                                "\nSubconcepto: " + buscada.Subconcepto.ToString() +
                                "\nComentario: " + buscada.Comentario +
                                "\nForma de pago: " + buscada.FormaPago.ToString() +
                                "\nImporte: $" + buscada.Importe + contrato +
                                "\nUsuario: " + buscada.Usuario.ToString() + lineaVerificacion, false);
                            _confirmar.ShowDialog();
                            if (_confirmar.RespuestaSi)
                            {
                                _ctrl.CambiarVerificacion(buscada);
                                ActualizarGrilla(_oCaja.OperacionesConcretadas(false));
                            }
                        }
                        else
                        {
                            frm_confirmacion _confirmar = new frm_confirmacion("Operación " + buscada.ID(), "Fecha: " + buscada.Fecha.ToString() +
                                "\nCaja: " + buscada.Caja().ToString() + " Estado: Cerrada" +
                                "\nConcepto: " + buscada.Concepto.ToString() +
                                "\nSubconcepto: " + buscada.Subconcepto.ToString() +
                                "\nComentario: " + buscada.Comentario +
                                "\nForma de pago: " + buscada.FormaPago.ToString() +
                                "\nImporte: $" + buscada.Importe + contrato +
                                "\nUsuario: " + buscada.Usuario.ToString() + lineaVerificacion, true);
                            _confirmar.ShowDialog();
                        }
                    }
                    // Marking Enter as handled and restoring the placeholder happens whether or
                    // not a search ran.
                    e.Handled = true;
                    _texto.Text = _texto.Tag.ToString();
                }
            }
            catch (Exception ex)
            {

                frm_confirmacion _conf = new frm_confirmacion("Mensaje", ex.Message, true);
                _conf.ShowDialog();
            }
        }

        /// <summary>
        /// Each report window gets this box and opens without blocking, so several can stay open
        /// alongside the form.
        /// </summary>
        private void tsm_facturacion_Click(object sender, EventArgs e)
        {
            FacturacionMensualFrm _frm = new FacturacionMensualFrm(_oCaja);
            _frm.Show();
        }

        private void tsm_resumen_Click(object sender, EventArgs e)
        {
            CajaMensualResumenFrm _frm = new CajaMensualResumenFrm(_oCaja);
            _frm.Show();

        }

        private void tsm_detalle_Click(object sender, EventArgs e)
        {
            CajaMensualFrm _frm = new CajaMensualFrm(_oCaja);
            _frm.Show();
        }

        /// <summary>
        /// Runs each time the menu opens. Printing follows the Estadisticas permission, and the
        /// search box is reset to its placeholder. Verificar is shown only to a verifier who has
        /// right-clicked a row, and its label matches the row's current Vista: Desverificar for a
        /// verified operation.
        /// </summary>
        private void cms_grilla_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            tsm_impresiones.Visible = cConfiguracion.UsuarioLogueado.Permiso.Estadisticas();
            tstb_numOperacion.Text = "Buscar operación";
            if (cConfiguracion.UsuarioLogueado.Permiso.Verificador())
            {
                tsm_verificar.Visible = true;
                if (_oOperacion != null)
                {
                    if (_oOperacion.Vista)
                        tsm_verificar.Text = "Desverificar";
                    else tsm_verificar.Text = "Verificar";
                }
                else tsm_verificar.Visible = false;
            }
            else tsm_verificar.Visible = false;

        }

        /// <summary>
        /// Shows the box's own-account balances in a modal list. Any error goes to the message
        /// dialog.
        /// </summary>
        private void tsm_saldosCuentas_Click(object sender, EventArgs e)
        {
            try
            {
                frm_seleccion _frm = new frm_seleccion(_oCaja.SaldosCuentas(), "Saldos en cuentas propias");
                _frm.ShowDialog();
            }
            catch (Exception ex)
            {

                frm_confirmacion _conf = new frm_confirmacion("Mensaje", ex.Message, true);
                _conf.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the box's subtotals in a modal list, under the same title the own-accounts item
        /// uses.
        /// </summary>
        private void tsm_saldosSubtotales_Click(object sender, EventArgs e)
        {
            try
            {
                frm_seleccion _frm = new frm_seleccion(_oCaja.Subtotales(), "Saldos en cuentas propias");
                _frm.ShowDialog();
            }
            catch (Exception ex)
            {

                frm_confirmacion _conf = new frm_confirmacion("Mensaje", ex.Message, true);
                _conf.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the same context menu for right clicks anywhere on the grid control, including
        /// space outside the cells.
        /// </summary>
        private void dgrid_operaciones_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                cms_grilla.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// Shows the balance label again each time the window is activated.
        /// </summary>
        private void frm_caja_Activated(object sender, EventArgs e)
        {
            lbl_saldoCaja.Visible = true;
        }

        /// <summary>
        /// Only a ConstraintException is handled: the row and cell get error text, and the
        /// exception is not thrown. Other data errors are left as the grid reports them.
        /// </summary>
        private void dgrid_operaciones_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception is ConstraintException)
            {
                DataGridView _grilla = (DataGridView)sender;
                _grilla.Rows[e.RowIndex].ErrorText = "Un Error";
                _grilla.Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = "Un Error";
                e.ThrowException = false;
            }
        }

        /// <summary>
        /// The menu item's Tag picks the chart. With Tag 0, incomes are plotted positive and
        /// expenses negative by concept, so an income of 300 and an expense of 120 plot as +300 and
        /// −120. Tag 1 plots only incomes, and Tag 2 only expenses as positive values. Any other
        /// Tag plots signed amounts per contract account. A box with no operations opens no chart.
        /// </summary>
        private void tsm_grafOperaciones_Click(object sender, EventArgs e)
        {
            try
            {

                if(_oCaja.Operaciones().Count > 0)
                { 
                cGrafico _graf;
                if (Convert.ToInt32(((ToolStripMenuItem)sender).Tag) == 0)
                {


                    _graf = new cGrafico("Operaciones " + _oCaja.ToString(), true);
                    foreach (cOperacion operacionActual in _oCaja.OperacionesConcretadas(false))
                    {
                        if (operacionActual.EsIngreso())
                            _graf.AgregarDato(operacionActual.Concepto, operacionActual.Fecha, operacionActual.Importe);
                        else _graf.AgregarDato(operacionActual.Concepto, operacionActual.Fecha,(-1)* operacionActual.Importe);
                    }

                }
                else
                    if (Convert.ToInt32(((ToolStripMenuItem)sender).Tag) == 1)
                    {
                        _graf = new cGrafico("Ingresos " + _oCaja.ToString(), true);
                        foreach (cOperacion operacionActual in _oCaja.OperacionesConcretadas(false))
                        {
                            if (operacionActual.EsIngreso())
                                _graf.AgregarDato(operacionActual.Concepto, operacionActual.Fecha, operacionActual.Importe);
                        }
                    }
                    else
                        if (Convert.ToInt32(((ToolStripMenuItem)sender).Tag) == 2)
                        {
                            _graf = new cGrafico("Egresos " + _oCaja.ToString(), true);
                            foreach (cOperacion operacionActual in _oCaja.OperacionesConcretadas(false))
                            {
                                if (!operacionActual.EsIngreso())
                                    _graf.AgregarDato(operacionActual.Concepto, operacionActual.Fecha, operacionActual.Importe);
                            }
                        }
                        else
                        {
                            // Only operations whose form of payment has VerCuentas set and that
                            // have a contract are plotted, grouped by the contract's Cuenta.
                            _graf = new cGrafico("Cuentas " + _oCaja.ToString(), true);
                            foreach (cOperacion operacionActual in _oCaja.OperacionesConcretadas(false))
                            {                                
                                if (operacionActual.FormaPago.VerCuentas)
                                {
                                    if (operacionActual.Contrato != null)
                                    {
                                        
                                        if (operacionActual.EsIngreso())
                                            _graf.AgregarDato(operacionActual.Contrato.Cuenta, operacionActual.Fecha, operacionActual.Importe);
                                        else
                                            _graf.AgregarDato(operacionActual.Contrato.Cuenta, operacionActual.Fecha,(-1)*operacionActual.Importe);
                                    }
                                }

                            }

                        }

                frm_grafico frm = new frm_grafico(_graf);
                frm.Show();
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Asks for a day, starting from today, then lists the box's operations for that day from
        /// OperacionesDelDiaAlteraCaja in a window that does not block. The chooser's result is not
        /// checked; the list uses frm.Fecha as the dialog leaves it.
        /// </summary>
        private void btn_cajaDiaria_Click(object sender, EventArgs e)
        {
            try
            {
                frm_eleccionFechas frm = new frm_eleccionFechas("Elija el dia de la caja",DateTime.Today);
                frm.ShowDialog();
                ConsultaOperacionesFrm _frm = new ConsultaOperacionesFrm( _oCaja.OperacionesDelDiaAlteraCaja(frm.Fecha), "Caja del día: "+frm.Fecha.ToShortDateString());

                _frm.Show();
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }

       }

    }
}
