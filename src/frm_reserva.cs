/*
 * Shows one booking in its own window and lets the user edit its stays, additional items,
 * payments, deposits, dates, client, state and texts. AbrirFormulario reuses a window that the
 * ctrlFormsReservas registry already holds for the booking, and registers new ones.
 * frm_reserva_Closing removes them again. frm_reserva_Shown loads payments and sales into _obj,
 * binds the three grids and subscribes Activated; from then on every activation reruns
 * ActualizarDatos to redraw the window from _obj. Grid and label context menus open modal dialogs
 * and pass the results to ctrlReservas or ctrlCajas. They then rebind the affected grid, rewrite
 * the totals and update the occupation panel returned by ctrlPanelContenedorOcupaciones.Activa().
 * ConfiguracionDeEstado and Permisos enable buttons and menus from the booking's closed flag and
 * the logged-in user's rights.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLES;
using CONTROLADORA;
using Newtonsoft.Json.Linq;

namespace ObnoRen
{
    public partial class frm_reserva : Form
    {
        #region Atributos
        private ctrlProcesosReserva _ctrlProcesos = new ctrlProcesosReserva();
        /// <summary>
        /// Booking controller behind most edits here: it loads payments and sales, changes stays,
        /// dates, client, state, texts and meal plan, and closes or reopens the booking.
        /// </summary>
        private ctrlReservas _ctrl = new ctrlReservas();
        /// <summary>
        /// Supplies the states reachable from the booking's current state, listed when the state
        /// label's menu item is used.
        /// </summary>
        private ctrlEstados _estados = new ctrlEstados();
        /// <summary>
        /// While false, ActualizarDatos leaves the date pickers alone. btn_guardarFechas_Click
        /// clears it while it shows its confirmation dialogs. Each dialog's closing reactivates
        /// this form and frm_reserva_Activated calls ActualizarDatos. Without the flag, the pickers
        /// would be reset to the booking's old dates before ModificarFechas reads them.
        /// </summary>
        private bool _actualizarFecha = true;
        /// <summary>
        /// The booking this window shows; set once by the constructor and dereferenced by every
        /// handler without a null check.
        /// </summary>
        private cReserva _obj = null;
        #endregion
        #region Constructor
        /// <summary>
        /// Only stores the booking; nothing is loaded or bound until frm_reserva_Shown runs.
        /// </summary>
        public frm_reserva(cReserva obj)
        {
            this._obj = obj;
            this.InitializeComponent();
        }
        #endregion
        #region Metodos Publicos
        /// <summary>
        /// Abre el formulario si no esta activo
        /// si ya esta activo lo muestra
        /// </summary>
        public static void AbrirFormulario(cReserva obj)
        {
            MetodoDeActualizacion.Actualizar(null);
            // Windows are added to this registry here and removed in frm_reserva_FormClosing, so a
            // booking whose window was closed gets a fresh form on the next call.
            ctrlFormsReservas ctrl = ctrlFormsReservas.Activa();
            Form exist = ctrl.BuscarForm(obj);
            if (exist != null)
            {
                // A window already registered for the booking is restored from minimized and
                // focused instead of opening a second one.
                exist.WindowState = FormWindowState.Normal;
                exist.Focus();
            }
            else
            {
                frm_reserva frm = new frm_reserva(obj);
                frm.Tag = obj;
                frm.Show();
                ctrl.AgregarForm(frm);
                frm.Focus();
            }
        }
        /// <summary>
        /// Devuelve la reserva que pertenece al formulario (obj)
        /// </summary>
        public cReserva Reserva { get { return this._obj; } }
        #region ActualizarDatos
        /// <summary>
        /// Muestra por pantalla la informacion de la reserva que contiene
        /// </summary>
        public void ActualizarDatos()
        {
            // Redraws the whole window from _obj. It runs from Shown, on every activation, and
            // after a client or meal-plan change, so it must be safe to repeat. Each
            // ActualizarGrilla call picks its overload from the list's element type.
            this.Text = "Reserva Nro: " + this._obj.ID();
            this.ActualizarGrilla(this._obj.Pagos());
            this.ActualizarGrilla(this._obj.Adicionales());
            this.ActualizarGrilla(this._obj.EstadiasComplejas());
            this.ConfiguracionDeEstado();
            // Skipped while btn_guardarFechas_Click is asking about amounts, so the user's new
            // dates survive the reactivations its dialogs cause.
            if (this._actualizarFecha)
            {
                this.dtp_desde.Value = this._obj.Desde;
                this.dtp_hasta.Value = this._obj.Hasta;
            }
            //datos generales
            this.lbl_estado.Text = this._obj.Estado.Nombre;
            this.lbl_estado.BackColor = this._obj.Estado.Color;
            // Reads the DescriptionAttribute on the current eComida member. Every value the
            // booking can hold needs that attribute: for a member without it, or a number with no
            // named member, the [0] index throws. frm_reserva_Activated then shows the error
            // message.
            this.lbl_mediaPension.Text = ((DescriptionAttribute)this._obj.Comida().GetType().GetMember(this._obj.Comida().ToString())[0].GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
            this.lbl_comentario.Text = "Comentarios al pax: " + this.Reserva.Comentarios;
            this.lbl_origen.Text = "Origen: " + this._obj.Origen.Descripcion;
            // Appends one note per stay with a crib; stays "A" (crib) and "B" (none) give " A con
            // cuna." after the observations text.
            string cunas = "";
            foreach (cEstadiaCompleja est in this._obj.EstadiasComplejas())
            {
                if (est.Cuna())
                    cunas += " " + est.Lugar.Nombre + " con cuna.";
            }
            this.lbl_observacion.Text = "Observaciones int: " + this.Reserva.Observaciones + cunas;
            // The unit and due-date texts come ready-made from ctrlReservas.
            this.lbl_unidad.Text = this._ctrl.UnidadDesignada(this._obj);
            this.lbl_vencimiento.Text = this._ctrl.Vencimiento(this._obj);
            this.lbl_cliente.Text = "Reserva Nro : " + this._obj.ID() + " - Cliente : " + this._obj.Cliente.ToString();
            this.lbl_ultimaModificacion.Text = "Ultima modificación: " + this._obj.Usuario.Nombre;
            this.lbl_fechaCreada.Text = "Creada el: " + this._obj.Creada.ToShortDateString();
            //resultados
            this.MostrarResultados();
        }
        #endregion
        #endregion
        #region Metodos//Privados
        #region Permisos
        /// <summary>
        /// Applies the logged-in user's rights. Closing needs Reservas and sales need Ventas. Date
        /// changes and the stay and booking menus need Ocupaciones, and the payments menu needs
        /// Operaciones. Only the open-booking branch of ConfiguracionDeEstado calls it.
        /// </summary>
        private void Permisos()
        {
            btn_cerrarReserva.Enabled = cConfiguracion.UsuarioLogueado.Permiso.Reservas();
            btn_ventas.Enabled = cConfiguracion.UsuarioLogueado.Permiso.Ventas();
            btn_guardarFechas.Enabled = cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
            cms_opciones.Enabled = cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
            cms_modReserva.Enabled = cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
            cms_pagos.Enabled = cConfiguracion.UsuarioLogueado.Permiso.Operaciones();
        }
        #region Configuracion de Estado
        /// <summary>
        /// Sets buttons, menus and the situation label from whether the booking is closed. A closed
        /// booking locks every edit except reopening, which only verifiers see, and verifying
        /// payments. An open booking re-enables everything and then narrows it with Permisos.
        /// </summary>
        private void ConfiguracionDeEstado()
        {
            if (this._obj.Cerrada())
            {
                // Inside this branch Cerrada() is true, so every !Cerrada() assignment below
                // disables its control.
                this.btn_cerrarReserva.Visible = cConfiguracion.UsuarioLogueado.Permiso.Verificador();
                this.btn_cerrarReserva.Text = "Abrir reserva";
                this.lbl_cerradaAbierta.Text = "Reserva cerrada";
                this.lbl_cerradaAbierta.BackColor = cConfiguracion.UsuarioLogueado.oInterfaz().BtnNormal().COLOR;
                this.cms_opciones.Enabled = !this._obj.Cerrada();
                this.cms_modReserva.Enabled = !this._obj.Cerrada();
                // Every payment item is disabled, then Verificar is turned back on so a verifier
                // can still mark operations on a closed booking. The cast assumes cms_pagos holds
                // only ToolStripMenuItem entries.
                foreach (ToolStripMenuItem item in this.cms_pagos.Items)
                    item.Enabled = false;
                this.tsm_verificar.Enabled = true;
                this.btn_guardarFechas.Enabled = !this._obj.Cerrada();
                this.btn_ventas.Enabled = !this._obj.Cerrada();
            }
            else
            {
                // Items are enabled first and Permisos runs last, so a user without Operaciones
                // still gets the whole strip disabled. btn_cerrarReserva.Visible is not set in
                // this branch, so it keeps the value frm_reserva_Shown or the closed branch gave
                // it.
                foreach (ToolStripMenuItem item in this.cms_pagos.Items)
                    item.Enabled = true;
                this.btn_cerrarReserva.Text = "Cerrar reserva";
                this.lbl_cerradaAbierta.Text = "Reserva abierta";
                this.lbl_cerradaAbierta.BackColor = Color.Transparent;
                this.Permisos();
            }
        }
        #endregion
        #endregion
        #region ActualizarGrilla
        /// <summary>
        /// Stays overload. List&lt;T&gt; is invariant, so a List&lt;cEstadiaCompleja&gt; can only
        /// reach this overload. The element type therefore decides which grid is rebound: complex
        /// stays go to dgrid_estadias, cEstadia lists to dgrid_adicionales and cPago lists to
        /// dgrid_pagos.
        /// </summary>
        private void ActualizarGrilla(List<cEstadiaCompleja> lista)
        {
            // Bindings are reset, and the grid unbound, before the list is swapped so the grid
            // drops the rows of the previous list (under Mono a bound grid keeps a stale position).
            this.dgrid_estadias.DataSource = null;
            this.bs_estadiasComplejas.ResetBindings(true);
            this.bs_estadiasComplejas.DataSource = lista;
            this.dgrid_estadias.DataSource = this.bs_estadiasComplejas;
        }
        /// <summary>
        /// Same unbind, reset and rebind sequence as the stays overload, applied to the additional
        /// items grid.
        /// </summary>
        private void ActualizarGrilla(List<cEstadia> lista)
        {
            this.dgrid_adicionales.DataSource = null;
            this.bs_adicionales.ResetBindings(true);
            this.bs_adicionales.DataSource = lista;
            this.dgrid_adicionales.DataSource = this.bs_adicionales;
        }
        /// <summary>
        /// Colors a payment row. Verified (Vista) rows take the interface background color and the
        /// rest take the grid color. Called for every row after binding and again for a single row
        /// after its verification is toggled.
        /// </summary>
        private void PintarFilaVerificada(cPago obj, DataGridViewRow DR)
        {
            if (obj.Vista)
            {
                foreach (DataGridViewCell DC in DR.Cells)
                    DC.Style.BackColor = cConfiguracion.UsuarioLogueado.oInterfaz().Fondo().COLOR;
            }
            else
            {
                foreach (DataGridViewCell DC in DR.Cells)
                    DC.Style.BackColor = cConfiguracion.UsuarioLogueado.oInterfaz().Grilla().COLOR;
            }
            // Runs after the whole-row loop so the first cell's highlight for the configured
            // on-account subconcept is not painted over.
            if (obj.Subconcepto == cConfiguracion.SubconceptoACuenta)
                DR.Cells[0].Style.BackColor = cConfiguracion.UsuarioLogueado.oInterfaz().BtnHover().COLOR;
        }

        /// <summary>
        /// Payments overload: it also clears the selection, paints every row by verification state
        /// and hides the Saldo column.
        /// </summary>
        private void ActualizarGrilla(List<cPago> lista)
        {
            this.dgrid_pagos.DataSource = null;
            this.bs_pagos.ResetBindings(true);
            this.bs_pagos.DataSource = lista;            
            this.dgrid_pagos.DataSource = this.bs_pagos;
            // With no row selected, cms_pagos_Opening finds no payment and offers only the new
            // payment and new deposit entries until the user right-clicks a row.
            this.dgrid_pagos.ClearSelection();
            foreach (DataGridViewRow DR in this.dgrid_pagos.Rows)
            {
                cPago obj = (cPago)DR.DataBoundItem;
                this.PintarFilaVerificada(obj, DR);
            }
            // The name indexer returns null when no such column exists, so the bound payment type
            // must expose a Saldo property or this line throws.
            this.dgrid_pagos.Columns["Saldo"].Visible = false;
        }
        #endregion
        /// <summary>
        /// First full load of the window; the order matters because every later refresh reads what
        /// is loaded here.
        /// </summary>
        private void frm_reserva_Shown(object sender, EventArgs e)
        {
            this.lbl_mediaPension.Visible = cConfiguracion.Establecimiento.Hotel;
            // Payments and sales are loaded into _obj before any grid or total reads them.
            this._ctrl.CargarPagos(this._obj);
            this._ctrl.CargarVentas(this._obj);
            this.PintarLabelEstado();
            // The form's first displayed size becomes its minimum, so it can grow but never shrink
            // below the layout.
            this.MinimumSize = this.Size;
            this.ActualizarGrilla(this._obj.EstadiasComplejas());
            ctrlAdicionales ctrlAdicionales = new ctrlAdicionales();
            // When no additional item types exist at all, the additional items panel is hidden and
            // dgrid_estadias fills the right side.
            if (ctrlAdicionales.DevolverLista().Count > 0)
            {
                if (this._obj.Adicionales().Count > 0)
                    this.ActualizarGrilla(this._obj.Adicionales());
            }
            else
                this.p_adicionales.Visible = false;
            this.ActualizarGrilla(this._obj.Pagos());
            // The close button stays hidden while the booking ends after today.
            // ConfiguracionDeEstado only shows it again for a closed booking and a verifier.
            if (Reserva.Hasta > DateTime.Today)
                this.btn_cerrarReserva.Visible = false;
            this.ConfiguracionDeEstado();
            // Activated fires before Shown when the form opens. Subscribing here keeps that first
            // activation from running ActualizarDatos before payments and sales are loaded.
            this.Activated += new EventHandler(this.frm_reserva_Activated);
            this.ActualizarDatos();
        }
        private void ConfigurarCMSOpciones()
        {
            ctrlTiposLugares ctrlLug = new ctrlTiposLugares();
            foreach (cTipoLugar tipo in ctrlLug.DevolverLista())
            {
                ToolStripMenuItem tsm = new ToolStripMenuItem(tipo.Descripcion);
                tsm.Click += new EventHandler(cmsAdicionales_Click);
                tsm.Tag = tipo;
                this.cmsNueva.DropDownItems.Add(tsm);
            }
        }
        private void btn_cambiarEstado_Click(object sender, EventArgs e)
        {
            frm_seleccion frm = new frm_seleccion(this._obj.Estado.Siguientes());
            frm.ShowDialog();
            MetodoDeActualizacion.Actualizar(null);
            if (frm.ObjetoSeleccionado != null)
                this._ctrl.ModificarEstado(this._obj, (cEstado)frm.ObjetoSeleccionado);
            this.ActualizarDatos();
        }

        /// <summary>
        /// Sets the state label's background to the state's color and picks a readable text color
        /// from the integer average of R, G and B. Color (166,70,134) averages 370/3 = 123, below
        /// 140, so the text is WhiteSmoke. Yellow (255,255,0) averages 170 and gets black text.
        /// </summary>
        private void PintarLabelEstado()
        {
            this.lbl_estado.BackColor = this._obj.Estado.Color;
            int clarity = (this._obj.Estado.Color.R + this._obj.Estado.Color.G + this._obj.Estado.Color.B) / 3;
            if (clarity >= 140)
                this.lbl_estado.ForeColor = Color.Black;
            else
                this.lbl_estado.ForeColor = Color.WhiteSmoke;
        }

        /// <summary>
        /// Close raises FormClosing, which may offer to close the booking and then unregisters this
        /// window.
        /// </summary>
        private void btn_cancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Redraws from _obj each time the window regains focus, so changes saved from dialogs or
        /// other windows show up. An exception is shown as a message instead of propagating out of
        /// the event.
        /// </summary>
        private void frm_reserva_Activated(object sender, EventArgs e)
        {
            try
            {
                this.ActualizarDatos();
                this.ConfiguracionDeEstado();
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Writes five lines in the same order as label8's captions: stays, additional items,
        /// sales, payments, remaining. Only payments and remaining are rounded to two decimals,
        /// with Math.Round's default to-even rule; 1234.567 shows as 1234.57.
        /// </summary>
        private void MostrarResultados()
        {
            this.lbl_totalEstadias.Text = this._obj.TotalEstadiasComplejas().ToString() + "\n"
                + this._obj.TotalItemsAdicionales().ToString() + "\n"
                + this._obj.TotalVentas().ToString() + "\n"
                + Math.Round(this._obj.TotalPagos(), 2).ToString() + "\n"
                + Math.Round(this._obj.TotalRestante(), 2).ToString();
            // Replaces the Estado.Nombre text that ActualizarDatos wrote with Estado.ToString(),
            // then recolors the label.
            this.lbl_estado.Text = this._obj.Estado.ToString();
            this.PintarLabelEstado();
        }

        /// <summary>
        /// InitializeComponent wires this to both dgrid_estadias and dgrid_adicionales, so sender
        /// tells which grid was clicked.
        /// </summary>
        private void dgrid_estadias_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dgrid = (DataGridView)sender;
            if (e.Button == MouseButtons.Right)
            {
                // RowIndex is -1 for the column header. Such a click changes no selection and
                // leaves edit and delete as dgrid_adicionales_MouseClick set them, hidden.
                if (e.RowIndex > -1)
                {
                    foreach (DataGridViewRow DR in dgrid.SelectedRows)
                        DR.Selected = false;
                    dgrid.Rows[e.RowIndex].Selected = true;
                    // The menu's items act on the current row: the clicked cell becomes current.
                    dgrid.CurrentCell = dgrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    this.cmsEliminar.Visible = true;
                    this.cmsModificar.Visible = true;
                }
            }
        }

        /// <summary>
        /// Wired to both stay grids. It hides edit and delete, which dgrid_estadias_CellMouseClick
        /// shows again for a data row. Select() makes the clicked grid the form's ActiveControl,
        /// which cms_opciones_Opening stores in the menu's Tag so the menu items know which grid to
        /// act on.
        /// </summary>
        private void dgrid_adicionales_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView dgrid = (DataGridView)sender;
            if (e.Button == MouseButtons.Right)
            {
                this.cmsEliminar.Visible = false;
                this.cmsModificar.Visible = false;
                dgrid.Select();
                this.cms_opciones.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// Edits the current row of the grid stored in the menu's Tag. A complex stay opens
        /// frm_incluirEstadiaCompleja; any other item opens frm_incluirAdicional. Neither branch
        /// does anything unless the dialog returns an object other than the original. A missing
        /// current row throws and ends in the message dialog.
        /// </summary>
        private void cmsModificar_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                ContextMenuStrip cms = (ContextMenuStrip)item.GetCurrentParent();
                DataGridView dgrid = (DataGridView)cms.Tag;
                cEstadia est = (cEstadia)dgrid.CurrentRow.DataBoundItem;
                if (est is cEstadiaCompleja)
                {
                    frm_incluirEstadiaCompleja frm = new frm_incluirEstadiaCompleja((cEstadiaCompleja)est, this.Reserva);
                    frm.ShowDialog();
                    MetodoDeActualizacion.Actualizar(null);
                    // A null result or the same instance means nothing to save; only a different
                    // object is passed to ModificarEstadia.
                    if (frm.oEstadia != null)
                        if (frm.oEstadia != est)
                        {
                            ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                            if (!(frm.oEstadia.Lugar == est.Lugar && frm.oEstadia.Desde == est.Desde && frm.oEstadia.Hasta == est.Hasta))
                            {
                                // The old place is taken before ModificarEstadia runs, so the
                                // occupation panel can move the occupation from that place even if
                                // est now carries the new one.
                                cLugar lugAnterior = est.Lugar;
                                MetodoDeActualizacion.Actualizar(this._ctrl.ModificarEstadia(est, frm.oEstadia));
                                ctrlPanel.ModificarOcupacion(est, lugAnterior);
                            }
                            else
                                MetodoDeActualizacion.Actualizar(this._ctrl.ModificarEstadia(est, frm.oEstadia));
                            this.ActualizarGrilla(this.Reserva.EstadiasComplejas());
                            ctrlPanel.RepintarOcupacion(est);
                            ctrlPanel.ActualizarToolTip(est);
                            this.MostrarResultados();
                        }
                }
                else
                {
                    frm_incluirAdicional frm = new frm_incluirAdicional(est, this.Reserva);
                    frm.ShowDialog();
                    MetodoDeActualizacion.Actualizar(null);
                    if (frm.oItemAdicional != null)
                        if (frm.oItemAdicional != est)
                        {
                            ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                            if (!(frm.oItemAdicional.Lugar == est.Lugar && frm.oItemAdicional.Desde == est.Desde && frm.oItemAdicional.Hasta == est.Hasta))
                            {
                                cLugar lugAnterior = est.Lugar;
                                MetodoDeActualizacion.Actualizar(this._ctrl.ModificarEstadia(est, frm.oItemAdicional));
                                ctrlPanel.ModificarOcupacion(est, lugAnterior);
                            }
                            else
                                MetodoDeActualizacion.Actualizar(this._ctrl.ModificarEstadia(est, frm.oItemAdicional));
                            ctrlPanel.ActualizarToolTip(est);
                            this.ActualizarGrilla(this.Reserva.Adicionales());
                        }
                }
                // Runs on every path, including a cancelled dialog, so the totals are always
                // rewritten.
                this.MostrarResultados();
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Records the grid that opened the menu; its items read it back from cms.Tag. If the
        /// active control is not a grid, the cast throws and the message dialog is shown.
        /// </summary>
        private void cms_opciones_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                ContextMenuStrip cms = (ContextMenuStrip)sender;
                cms.Tag = (DataGridView)this.ActiveControl;
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Deletes the current row of the grid in the menu's Tag after a confirmation naming its
        /// place and dates. It then removes the occupation from the panel and rebinds the grid the
        /// item came from.
        /// </summary>
        private void cmsEliminar_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                ContextMenuStrip cms = (ContextMenuStrip)item.GetCurrentParent();
                DataGridView dgrid = (DataGridView)cms.Tag;
                cEstadia est = (cEstadia)dgrid.CurrentRow.DataBoundItem;
                frm_confirmacion frm = new frm_confirmacion("Eliminar estadia", "Esta seguro que desea eliminar la ocupación de la unidad: " + est.Lugar.Nombre + " fechas: " + est.Desde.ToShortDateString() + "/" + est.Hasta.ToShortDateString(), false);
                frm.ShowDialog();
                if (frm.RespuestaSi)
                {
                    MetodoDeActualizacion.Actualizar(this._ctrl.Eliminar(est));
                    ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                    ctrlPanel.EliminarOcupacion(est);
                    // The runtime type picks the grid: complex stays rebind dgrid_estadias and
                    // anything else rebinds dgrid_adicionales.
                    if (est is cEstadiaCompleja)
                        this.ActualizarGrilla(this.Reserva.EstadiasComplejas());
                    else
                        this.ActualizarGrilla(this.Reserva.Adicionales());

                    this.MostrarResultados();
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Fills the Nueva submenu for the grid that opened the menu. dgrid_estadias (Tag "0")
        /// offers only Unidad. dgrid_adicionales (Tag "1") offers one entry per place type that is
        /// not a unit.
        /// </summary>
        private void cmsNueva_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                ContextMenuStrip cms = (ContextMenuStrip)item.GetCurrentParent();
                DataGridView dgrid = (DataGridView)cms.Tag;
                // For the stays grid, any added type entries are hidden (Count > 1 means they
                // exist) and only Unidad is shown.
                if (Convert.ToInt32(dgrid.Tag) == 0)
                {
                    if (this.cmsNueva.DropDownItems.Count > 1)
                        foreach (ToolStripMenuItem items in this.cmsNueva.DropDownItems)
                            items.Visible = false;
                    this.cmsUnidad.Visible = true;
                }
                else
                {
                    // Count == 1 means only Unidad exists, so the type entries are built the first
                    // time and afterwards only made visible. With two non-unit types the submenu
                    // grows to three items. Types added while the window is open do not appear,
                    // and with no non-unit types the list is queried again on each hover.
                    if (this.cmsNueva.DropDownItems.Count == 1)
                    {
                        ctrlTiposLugares ctrlTipos = new ctrlTiposLugares();
                        foreach (cTipoLugar tipo in ctrlTipos.DevolverLista())
                        {
                            if (!tipo.Unidad)
                            {
                                ToolStripMenuItem tsm = new ToolStripMenuItem(tipo.Descripcion);
                                tsm.Click += new EventHandler(cmsAdicionales_Click);
                                tsm.Tag = tipo;
                                this.cmsNueva.DropDownItems.Add(tsm);
                            }
                        }
                    }
                    else
                        foreach (ToolStripMenuItem items in this.cmsNueva.DropDownItems)
                            items.Visible = true;
                    this.cmsUnidad.Visible = false;
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Adds a new complex stay chosen in frm_incluirEstadiaCompleja. It then has the occupation
        /// panel reload its occupations and rebinds the stays grid and totals. A cancelled dialog
        /// returns null and changes nothing.
        /// </summary>
        private void cmsUnidad_Click(object sender, EventArgs e)
        {
            try
            {
                frm_incluirEstadiaCompleja frm = new frm_incluirEstadiaCompleja(this.Reserva);
                frm.ShowDialog();
                if (frm.oEstadia != null)
                {
                    MetodoDeActualizacion.Actualizar(null);
                    MetodoDeActualizacion.Actualizar(this._ctrl.AgregarEstadia(this._obj, frm.oEstadia));
                    ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                    ctrlPanel.CambiarOcupaciones();
                    this.ActualizarGrilla(this.Reserva.EstadiasComplejas());
                    this.MostrarResultados();
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Adds an additional item of the place type stored in the clicked entry's Tag. That Tag is
        /// set in cmsNueva_MouseEnter.
        /// </summary>
        private void cmsAdicionales_Click(object sender, EventArgs e)
        {
            try
            {
                frm_incluirAdicional frm = null;
                string centro = "";
                // The selected stay's place name, or an empty string when no stay row is selected,
                // is passed to frm_incluirAdicional along with the type.
                if (dgrid_estadias.SelectedRows.Count > 0)
                    centro = ((cEstadia)dgrid_estadias.CurrentRow.DataBoundItem).Lugar.Nombre;
                cTipoLugar tipo = (cTipoLugar)((ToolStripMenuItem)sender).Tag;
                frm = new frm_incluirAdicional(tipo, this.Reserva, centro);
                frm.ShowDialog();
                if (frm.oItemAdicional != null)
                {
                    MetodoDeActualizacion.Actualizar(null);
                    MetodoDeActualizacion.Actualizar(this._ctrl.AgregarEstadia(this._obj, frm.oItemAdicional));
                    this.ActualizarGrilla(this.Reserva.Adicionales());
                    this.MostrarResultados();
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// Sales are edited in a modal dialog. Afterwards the state configuration and totals are
        /// reapplied, because sales change the totals but appear in no grid here.
        /// </summary>
        private void btn_ventas_Click(object sender, EventArgs e)
        {
            frm_abmVentas frm = new frm_abmVentas(this.Reserva);
            frm.ShowDialog();
            this.ConfiguracionDeEstado();
            this.MostrarResultados();
        }

        /// <summary>
        /// Shapes the payments menu for the selected row; with no selection (as after
        /// ActualizarGrilla clears it) pago stays null.
        /// </summary>
        private void cms_pagos_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                cPago pago = null;
                if (this.dgrid_pagos.SelectedRows.Count > 0)
                    pago = (cPago)this.dgrid_pagos.CurrentRow.DataBoundItem;
                bool senia = false;
                // Only a pending cSenia counts as a deposit here. A confirmed one is treated like
                // an ordinary payment and offers its receipt.
                if (pago is cSenia)
                {
                    if (((cSenia)pago).Pendiente)
                        senia = true;
                }
                if (senia)
                {
                    tsm_modificarSenia.Visible = true;
                    tsm_confirmarSenia.Visible = true;
                    tsm_eliminarSenia.Visible = true;
                    tsm_comprobantePago.Visible = false;
                }
                else
                {
                    // The receipt entry is shown only when a payment row is selected.
                    if (pago != null)
                        tsm_comprobantePago.Visible = true;
                    tsm_modificarSenia.Visible = false;
                    tsm_confirmarSenia.Visible = false;
                    tsm_eliminarSenia.Visible = false;
                }
                // Verificar is offered only to verifiers and only with a selected payment. Its
                // text shows the action the click will take: Desverificar for a payment already
                // verified.
                if (cConfiguracion.UsuarioLogueado.Permiso.Verificador())
                {
                    tsm_verificar.Visible = true;
                    if (pago != null)
                    {
                        if (pago.Vista)
                            tsm_verificar.Text = "Desverificar";
                        else
                            tsm_verificar.Text = "Verificar";
                    }
                    else
                        tsm_verificar.Visible = false;
                }
                else
                {
                    tsm_verificar.Visible = false;
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// Wired to tsm_modificarSenia. It edits the selected pending deposit; the cast to cSenia
        /// throws for any other row and ends in the message dialog.
        /// </summary>
        private void tsm_modificarPago_Click(object sender, EventArgs e)
        {
            try
            {
                cSenia pago = (cSenia)this.dgrid_pagos.CurrentRow.DataBoundItem;
                ctrlCajas ctrlCaja = new ctrlCajas();
                frm_opeSenia frm = new frm_opeSenia(pago, this._obj, false);
                frm.ShowDialog();
                if (frm.Guardar)
                {
                    cSenia senia = frm.Senia;
                    // The edited deposit takes over the original's occupation number, so
                    // GuardarOperacion(pago, senia) replaces it on the same stay.
                    senia.NroOcupacion(pago.NroOcupacion());
                    MetodoDeActualizacion.Actualizar(null);
                    MetodoDeActualizacion.Actualizar(ctrlCaja.GuardarOperacion(pago, senia));
                    this.ActualizarGrilla(this._obj.Pagos());
                    this.MostrarResultados();
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// Records a new deposit. After it is saved, it asks which user's mail to use;
        /// ListaParaComboBoxConNinguno includes a "Ninguno" choice.
        /// </summary>
        private void tsm_nuevaSenia_Click(object sender, EventArgs e)
        {
            try
            {
                ctrlCajas ctrlCaja = new ctrlCajas();
                frm_opeSenia frm = new frm_opeSenia(this._obj);
                frm.ShowDialog();
                if (frm.Guardar)
                {
                    ctrlUsuarios ctrlUsu = new ctrlUsuarios();
                    frm_seleccion frmUsu = new frm_seleccion(ctrlUsu.ListaParaComboBoxConNinguno(),"Seleccione mail de usuario");
                    frmUsu.ShowDialog();
                    cSenia senia = frm.Senia;
                    // The stay that receives the deposit is chosen by
                    // ctrlReservas.EstadiaParaPago, not by the grid selection.
                    senia.Ocupacion(this._ctrl.EstadiaParaPago(this._obj));
                    MetodoDeActualizacion.Actualizar(null);
                    MetodoDeActualizacion.Actualizar(ctrlCaja.GuardarOperacion(null, senia));
                    this.ActualizarGrilla(this._obj.Pagos());
                    // GuardarOperacion with a null original stores the deposit as new. NuevaSenia
                    // then runs with the chosen user. Totals and the occupation panel are
                    // refreshed only when it returns true; the grid has already been rebound
                    // either way.
                    if (this._ctrl.NuevaSenia(this._obj, senia, (cUsuario)frmUsu.ObjetoSeleccionado))
                    {
                        this.MostrarResultados();
                        ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                        ctrlPanel.RepintarOcupaciones(this.Reserva);
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// The payment dialog is bound to the stay chosen by EstadiaParaPago. After a save, the new
        /// operation is stored, the grid and totals are refreshed and a receipt window opens
        /// without blocking this form.
        /// </summary>
        private void tsm_nuevoPago_Click(object sender, EventArgs e)
        {
            try
            {
                ctrlCajas ctrlCaja = new ctrlCajas();
                frm_opePago frm = new frm_opePago(this._ctrl.EstadiaParaPago(this._obj));
                frm.ShowDialog();
                if (frm.Guardar)
                {
                    MetodoDeActualizacion.Actualizar(null);
                    MetodoDeActualizacion.Actualizar(ctrlCaja.GuardarOperacion(null, frm.OperacionNueva));
                    this.ActualizarGrilla(this._obj.Pagos());
                    this.MostrarResultados();
                    REPORTES.PagoFrm pFrm = new REPORTES.PagoFrm((cPago)frm.OperacionNueva, this.Reserva);
                    pFrm.Show();
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// Confirms the selected pending deposit. An edit dialog in confirmation mode, a yes/no
        /// prompt showing amount and date, and a user choice for mail all come before anything is
        /// saved.
        /// </summary>
        private void tsm_confirmarSenia_Click(object sender, EventArgs e)
        {
            try
            {
                cSenia senia = (cSenia)this.dgrid_pagos.CurrentRow.DataBoundItem;
                frm_opeSenia opeFrm = new frm_opeSenia(senia, this._obj, true);
                opeFrm.ShowDialog();
                if (opeFrm.Guardar)
                {
                    cSenia nuevaSenia = opeFrm.Senia;
                    frm_confirmacion frm = new frm_confirmacion("Confirmación", "Esta por confirmar la seña del importe: $" + nuevaSenia.Importe + " de la fecha: " + nuevaSenia.Fecha.ToShortDateString() + ". ¿Desea continuar?", false);
                    frm.ShowDialog();
                    if (frm.RespuestaSi)
                    {
                        ctrlUsuarios ctrlUsu = new ctrlUsuarios();
                        frm_seleccion frmUsu = new frm_seleccion(ctrlUsu.ListaParaComboBoxConNinguno(),"Seleccione mail de usuario");
                        frmUsu.ShowDialog();
                        ctrlCajas ctrlCaja = new ctrlCajas();
                        // The replacement keeps the original's occupation number. It is saved over
                        // the original first, and ConfirmacionDeSenia then runs on the original
                        // deposit object.
                        nuevaSenia.NroOcupacion(senia.NroOcupacion());
                        MetodoDeActualizacion.Actualizar(null);
                        MetodoDeActualizacion.Actualizar(ctrlCaja.GuardarOperacion(senia, nuevaSenia));
                        MetodoDeActualizacion.Actualizar(this._ctrl.ConfirmacionDeSenia(this.Reserva, senia, (cUsuario)frmUsu.ObjetoSeleccionado));
                        this.ActualizarGrilla(this._obj.Pagos());
                        this.MostrarResultados();
                        ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                        ctrlPanel.RepintarOcupaciones(this.Reserva);
                        // A receipt window is opened only when the original deposit's payment
                        // method has EnviarDatos off.
                        if (!senia.FormaPago.EnviarDatos)
                        {
                            REPORTES.PagoFrm PFrm = new REPORTES.PagoFrm(senia, this.Reserva);
                            PFrm.Show();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// A right click anywhere on the payments grid, including empty space below the rows, opens
        /// the payments menu.
        /// </summary>
        private void dgrid_pagos_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.cms_pagos.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// A right click on a data row makes it the only selected and current row, so
        /// cms_pagos_Opening and the item handlers work on it.
        /// </summary>
        private void dgrid_pagos_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.RowIndex > -1)
                {
                    foreach (DataGridViewRow DR in this.dgrid_pagos.SelectedRows)
                        DR.Selected = false;
                    this.dgrid_pagos.Rows[e.RowIndex].Selected = true;
                    this.dgrid_pagos.CurrentCell = this.dgrid_pagos.Rows[e.RowIndex].Cells[e.ColumnIndex];
                }
                this.cms_pagos.Show(Control.MousePosition);
            }
        }

        /// <summary>
        /// Saves new booking dates. It runs only when a picker differs from the booking, and first
        /// offers a prorated amount for each stay.
        /// </summary>
        private void btn_guardarFechas_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.dtp_desde.Value != Reserva.Desde || this.dtp_hasta.Value != Reserva.Hasta)
                {
                    // Stops the reactivations from the dialogs below resetting the pickers; set
                    // back to true once ModificarFechas has run.
                    this._actualizarFecha = false;
                    string error = "";
                    frm_confirmacion frm = null;
                    foreach (cEstadia obj in Reserva.Estadias())
                    {
                        // Items with a zero amount, or with no night to prorate by, are never
                        // prorated or asked about; they keep their amount.
                        if (obj.Importe != 0 && (obj.Hasta - obj.Desde).Days != 0)
                        {
                            decimal importe = 0;
                            if (obj.Importe != 0)
                                importe = decimal.Round((obj.Importe / (obj.Hasta - obj.Desde).Days) * (this.dtp_hasta.Value - this.dtp_desde.Value).Days);
                            frm = new frm_confirmacion("Actualizar el importe", "Se ha calculado el nuevo importe para " + obj.Lugar.Nombre + " de $" + importe + ",\n¿Quiere actualizarlo?", false);
                            frm.ShowDialog();
                            if (frm.RespuestaSi)
                                obj.Importe = importe;
                        }
                    }
                    // Amounts the user accepted are already written to the stays. Non-fatal
                    // problems come back in error and are shown after the grids, totals and
                    // occupation panel are refreshed.
                    MetodoDeActualizacion.Actualizar(this._ctrl.ModificarFechas(this.Reserva, this.dtp_desde.Value, this.dtp_hasta.Value, ref error));
                    this._actualizarFecha = true;
                    this.ActualizarGrilla(this.Reserva.EstadiasComplejas());
                    this.ActualizarGrilla(this.Reserva.Adicionales());
                    this.MostrarResultados();
                    ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                    ctrlPanel.CambiarOcupaciones();
                    if (error != "")
                    {
                        frm = new frm_confirmacion("Mensaje de error o aviso", error, true);
                        frm.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje de error o aviso", ex.Message, true);
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// Toggles the booking between open and closed after a confirmation whose wording depends
        /// on the current state.
        /// </summary>
        private void btn_cerrarReserva_Click(object sender, EventArgs e)
        {
            try
            {
                frm_confirmacion frm;
                if (this.Reserva.Cerrada())
                    frm = new frm_confirmacion("Confirmación", "Esta seguro que desea abrir la reserva?", false);
                else
                    frm = new frm_confirmacion("Confirmación", "Esta seguro que desea cerrar la reserva?", false);
                frm.ShowDialog();
                if (frm.RespuestaSi)
                {
                    ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                    if (Reserva.Cerrada())
                    {
                        // Reopening keeps the window and reapplies the open-state configuration.
                        MetodoDeActualizacion.Actualizar(this._ctrl.Abrir(this._obj));
                        ctrlPanel.AbrirReserva(this._obj);
                        ConfiguracionDeEstado();
                    }
                    else
                    {
                        // Closing also closes the window. FormClosing then finds the booking
                        // closed and does not offer to close it again.
                        MetodoDeActualizacion.Actualizar(this._ctrl.Cerrar(this._obj));
                        ctrlPanel.CerrarReserva(this._obj);
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the account statement report for the booking without blocking this form.
        /// </summary>
        private void btn_estadoCuenta_Click(object sender, EventArgs e)
        {
            REPORTES.ResumenDeCuentaFrm frm = new REPORTES.ResumenDeCuentaFrm(this.Reserva, "Estado actual de cuenta");
            frm.Show();
        }

        /// <summary>
        /// Offers to close an open booking with nothing remaining that ended before today. Its
        /// window is then unregistered so AbrirFormulario will not find it.
        /// </summary>
        private void frm_reserva_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A booking ending yesterday with TotalRestante() exactly 0 is offered closing; one
            // ending today, or with 0.01 remaining, is not.
            if (!this._obj.Cerrada() && this._obj.TotalRestante() == 0 && this._obj.Hasta < DateTime.Today.Date)
            {
                frm_confirmacion frm = new frm_confirmacion("Terminar reserva", "Hemos notado que ya no queda nada por hacer con esta reserva.\n¿Quiere cerrar la reserva para que no se pueda modificar?", false);
                frm.ShowDialog();
                if (frm.RespuestaSi)
                    this._ctrl.Cerrar(this._obj);
            }
            ctrlFormsReservas ctrl = ctrlFormsReservas.Activa();
            ctrl.EliminarForm(this);
        }

        /// <summary>
        /// One menu item serves several labels. SourceControl tells which label was right-clicked,
        /// and each branch edits the matching field. The final else covers lbl_estado, the only
        /// other label using this menu.
        /// </summary>
        private void tsm_modReserva_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.lbl_cliente == (Label)this.cms_modReserva.SourceControl)
                {
                    String nombreViejo = this.Reserva.Cliente.Nombre;
                    frm_modCliente frm = new frm_modCliente(this.Reserva.Cliente, true);
                    frm.ShowDialog();
                    // The client is edited in place. A changed name is detected by comparing it
                    // with the name taken before the dialog, and only then are the panel and the
                    // client label updated.
                    if (nombreViejo != this.Reserva.Cliente.Nombre)
                    {
                        ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                        ctrlPanel.ActualizarToolTip(this._obj);
                        ctrlPanel.RepintarOcupaciones(this._obj);
                        ctrlPanel.CambiarOcupaciones();
                        this.lbl_cliente.Text = "Reserva Nro : " + this._obj.ID() + " - Cliente : " + this._obj.Cliente.ToString();
                    }
                }
                else if (this.lbl_comentario == (Label)this.cms_modReserva.SourceControl)
                {
                    frm_modTexto frm = new frm_modTexto(this.Reserva.Comentarios, "Modificar comentario", "Comentarios al pasajero", 150);
                    frm.ShowDialog();
                    if (frm.Guardar)
                    {
                        MetodoDeActualizacion.Actualizar(this._ctrl.ModificarComentario(this.Reserva, frm.Texto));
                        this.lbl_comentario.Text = "Comentarios: " + this.Reserva.Comentarios;
                    }
                }
                else if (this.lbl_observacion == (Label)this.cms_modReserva.SourceControl)
                {
                    frm_modTexto frm = new frm_modTexto(this.Reserva.Observaciones, "Modificar observaciones", "Observaciones internas", 500);
                    frm.ShowDialog();
                    if (frm.Guardar)
                    {
                        MetodoDeActualizacion.Actualizar(this._ctrl.ModificarObservaciones(this.Reserva, frm.Texto));
                        this.lbl_observacion.Text = "Observaciones: " + this.Reserva.Observaciones;
                        ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                        ctrlPanel.ActualizarToolTip(this.Reserva);
                    }
                }
                else if (this.lbl_mediaPension == (Label)this.cms_modReserva.SourceControl)
                {
                    // Cycles the meal plan to the next underlying enum value and wraps from
                    // ConTodasLasComidas back to SinMedia. The values between them must be
                    // consecutive integers with a DescriptionAttribute, or ActualizarDatos fails
                    // to read the label text.
                    if (this._obj.Comida() == eComida.ConTodasLasComidas)
                        this._obj.Comida(eComida.SinMedia);
                    else
                    {
                        int comida = (int)this._obj.Comida() + 1;
                        this._obj.Comida((eComida)comida);
                    }
                    MetodoDeActualizacion.Actualizar(this._ctrl.ModificarDesayuno(this._obj, this._obj.Comida()));
                    this.ActualizarDatos();
                }
                else if (this.lbl_origen == (Label)this.cms_modReserva.SourceControl)
                {
                    ctrlOrigenes ctrlOrigen = new ctrlOrigenes();
                    frm_seleccion frm = new frm_seleccion(ctrlOrigen.DevolverLista());
                    frm.ShowDialog();
                    if (frm.ObjetoSeleccionado != null)
                    {
                        cOrigen origen = (cOrigen)frm.ObjetoSeleccionado;
                        this._ctrl.ModificarOrigen(this._obj, origen);
                        this.lbl_origen.Text = "Origen: " + origen.Descripcion;
                    }
                }
                else
                {
                    // State change: only the states that ctrlEstados allows from the current one
                    // are listed.
                    frm_seleccion frm = new frm_seleccion(this._estados.DevolverEstadosCorrespondientes(this._obj.Estado));
                    frm.ShowDialog();
                    if (frm.ObjetoSeleccionado != null)
                    {
                        cEstado estado = (cEstado)frm.ObjetoSeleccionado;
                        this.lbl_estado.Text = estado.Nombre;
                        MetodoDeActualizacion.Actualizar(this._ctrl.ModificarEstado(this._obj, estado));
                        ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                        ctrlPanel.RepintarOcupaciones(this._obj);
                        ctrlPanel.CambiarOcupaciones();
                        this.PintarLabelEstado();
                        // When mailing is enabled and a legend matches the booking, the user picks
                        // a sender. Choosing "Ninguno" or closing the list sends nothing.
                        if (cConfiguracion.EnviarEmail)
                        {
                            ctrlLeyendas ctrl = new ctrlLeyendas();
                            cLeyenda ley = ctrl.LeyendaCorrespondiente(this._obj);
                            if (ley != null)
                            {
                                ctrlUsuarios ctrlUsu = new ctrlUsuarios();
                                frm_seleccion frmUsu = new frm_seleccion(ctrlUsu.ListaParaComboBoxConNinguno(), "Seleccione mail de usuario");
                                frmUsu.ShowDialog();
                                if (frmUsu.ObjetoSeleccionado != null)
                                    if (frmUsu.ObjetoSeleccionado.ToString() != "Ninguno")
                                    {
                                        cMail mail = new cMail();
                                        mail.FormularMailyEnviar(this._obj, ley, (cUsuario)frmUsu.ObjetoSeleccionado, true);
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }
        private void tsm_verReserva_Click(object sender, EventArgs e)
        {
            if (this.lbl_cliente == (Label)this.cms_modReserva.SourceControl)
            {
                frm_modCliente frm = new frm_modCliente(this.Reserva.Cliente, false);
                frm.ShowDialog();
            }
            else if (this.lbl_comentario == (Label)this.cms_modReserva.SourceControl)
            {
                frm_confirmacion frm = new frm_confirmacion("Comentarios al pasajero", Reserva.Comentarios, true);
                frm.ShowDialog();
            }
            else
            {
                frm_confirmacion frm = new frm_confirmacion("Observaciones internas", Reserva.Observaciones, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Deletes the selected pending deposit through ctrlCajas after a confirmation, then
        /// refreshes the payments grid and totals.
        /// </summary>
        private void tsm_eliminarSenia_Click(object sender, EventArgs e)
        {
            try
            {
                cSenia senia = (cSenia)this.dgrid_pagos.CurrentRow.DataBoundItem;
                ctrlCajas ctrlCaja = new ctrlCajas();
                frm_confirmacion frm = new frm_confirmacion("Confirmación", "¿Está seguro que desea eliminar la senia de la reserva?", false);
                frm.ShowDialog();
                if (frm.RespuestaSi)
                {
                    MetodoDeActualizacion.Actualizar(ctrlCaja.EliminarOperacion(senia));
                    this.ActualizarGrilla(this._obj.Pagos());
                    this.MostrarResultados();
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Adjusts the booking menu for the label that opened it. Only lbl_cliente has Tag "1".
        /// Labels without a Tag give Convert.ToInt32(null) = 0 and take the else branch.
        /// </summary>
        private void cms_modReserva_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip cms = (ContextMenuStrip)sender;
            if (Convert.ToInt32(((Label)cms.SourceControl).Tag) == 1)
            {
                this.tsm_cambiarCliente.Visible = true;
                this.tsm_historialCliente.Visible = true;
                if (!this._obj.Cerrada())
                {
                    // On an open booking, the Reservas right enables the client menu even for a
                    // user whose Ocupaciones right let Permisos disable it.
                    if (cConfiguracion.UsuarioLogueado.Permiso.Reservas())
                    {
                        this.cms_modReserva.Enabled = true;
                        this.tsm_cambiarCliente.Enabled = true;
                    }
                }
            }
            else
            {
                this.tsm_cambiarCliente.Visible = false;
                this.tsm_historialCliente.Visible = false;
                // For any other label on an open booking, the menu follows the occupations right
                // (as Permisos). On a closed booking it stays as ConfiguracionDeEstado left it.
                if (!this._obj.Cerrada())
                    this.cms_modReserva.Enabled = cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
            }
        }

        /// <summary>
        /// Lists the client's bookings. The chosen one is fetched again by ID and opened through
        /// AbrirFormulario, which focuses its window if it is already open.
        /// </summary>
        private void tsm_historialCliente_Click(object sender, EventArgs e)
        {
            frm_seleccion frm = new frm_seleccion(this._ctrl.DevolverReservasDeCliente(this._obj));
            frm.ShowDialog();
            if (frm.ObjetoSeleccionado != null)
                frm_reserva.AbrirFormulario(this._ctrl.DevolverReservaPorID(((cReserva)frm.ObjetoSeleccionado).ID()));
        }

        /// <summary>
        /// Toggles the verified mark of the selected operation after a confirmation showing its
        /// concept, subconcept, amount and payment method.
        /// </summary>
        private void tsm_verificar_Click(object sender, EventArgs e)
        {
            try
            {
                ctrlCajas ctrlCaja = new ctrlCajas();
                cPago pago = (cPago)this.dgrid_pagos.CurrentRow.DataBoundItem;
                // For a verified payment the text becomes "¿Quiere desverificar…"; otherwise
                // "¿Quiere verificar…".
                string texto = "¿Quiere ";
                if (pago.Vista)
                    texto += "des";
                texto += "verificar la siguiente operación? Concepto:" + pago.Concepto + " Subconcepto: " + pago.Subconcepto + " \nImporte: $" + pago.Importe + " Forma de pago: " + pago.FormaPago;
                frm_confirmacion frm = new frm_confirmacion("Operación: " + pago.ID(), texto, false);
                frm.ShowDialog();
                if (frm.RespuestaSi)
                {
                    MetodoDeActualizacion.Actualizar(ctrlCaja.CambiarVerificacion(pago));
                    // Only the current row is repainted, from its bound payment, instead of
                    // rebinding the whole grid.
                    this.PintarFilaVerificada((cPago)this.dgrid_pagos.CurrentRow.DataBoundItem, this.dgrid_pagos.CurrentRow);
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Replaces the booking's client with one picked in frm_modCliente. On a change it redraws
        /// the window and updates the panel's tooltip, colors and occupations.
        /// </summary>
        private void tsm_cambiarCliente_Click(object sender, EventArgs e)
        {
            try
            {
                frm_modCliente frm = new frm_modCliente();
                frm.ShowDialog();
                if (frm.Nuevocliente != null)
                {
                    MetodoDeActualizacion.Actualizar(_ctrl.ModificarCliente(_obj, frm.Nuevocliente));
                    this.ActualizarDatos();
                    ctrlPanelContenedorOcupaciones ctrlPanel = ctrlPanelContenedorOcupaciones.Activa();
                    ctrlPanel.ActualizarToolTip(_obj);
                    ctrlPanel.RepintarOcupaciones(_obj);
                    ctrlPanel.CambiarOcupaciones();
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        private void buttonImages1_Click(object sender, EventArgs e)
        {
            try
            {
                _ctrl.Eliminar(_obj);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void cmsNueva_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the receipt for the current payment row; with no current row the exception is
        /// shown in a message box.
        /// </summary>
        private void tsm_comprobantePago_Click(object sender, EventArgs e)
        {
            try
            {
                REPORTES.PagoFrm PFrm = new REPORTES.PagoFrm((cPago)this.dgrid_pagos.CurrentRow.DataBoundItem, this.Reserva);
                PFrm.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        #endregion
        
    }
}
