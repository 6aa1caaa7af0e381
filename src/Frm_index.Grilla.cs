/*
 * Runs the main occupancy grid form. It wires context-menu handlers for occupation panels, search
 * boxes, view filters, shortcut keys and reports to the shared grid state (_estadoGrilla), the day
 * header (_panelesDias) and the occupation container (_PanelOcupaciones). The Shown handler builds
 * these in order, and later changes go through CambioDeFecha or CambiarOcupaciones to redraw. The
 * occupation context menu stores the right-clicked panel in its Tag on opening, and the item
 * handlers read that Tag back. Most handlers catch any exception and show its message in a
 * confirmation dialog.
 */
using CLASES;
using CONTROLADORA;
using CONTROLES;
using Newtonsoft.Json;
using REPORTES;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ObnoRen
{
    /// <summary>
    /// En este formulario esta el calendario principal de ocupaciones y aqui se guarda y manipula el objeto PanelContenedoaroOcupaciones que guarda toda la informacion
    /// visual del calendario. Tambien tiene otro objeto igual al otro que funciona de referencia en el momento que se toma datos. Cada vez que cambia de estado 
    /// (por cambios en el calendario) se limpia el panel y se vuelve a guardar la informacion. Cuando hay una actualización se actualiza este objeto de referencia y se vuelve a 
    /// cargar la informacion del panel
    /// </summary>
    public partial class Frm_index : Form
    {
        #region Eventos Controles

        /// <summary>
        /// Rebuilds the "change place" submenu on every hover. It lists only the places that
        /// ctrlLugares reports as available for the occupation's own Desde–Hasta range. It also
        /// copies the panel into this item's Tag so the click handler can reach it through
        /// OwnerItem.
        /// </summary>
        private void cmsCambiarLugar_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripMenuItem menu = (System.Windows.Forms.ToolStripMenuItem)sender;
                ContextMenuStrip cms = (ContextMenuStrip)menu.GetCurrentParent();
                menu.DropDownItems.Clear();
                PanelOcupacion po = (PanelOcupacion)cms.Tag;
                menu.Tag = po;

                ctrlLugares ctrlLugares = new ctrlLugares();
                // The occupation itself is passed together with its dates.
                foreach (cLugar lugar in ctrlLugares.Disponibles(po.Ocupacion.Desde,po.Ocupacion.Hasta,po.Ocupacion))
                {
                    ToolStripMenuItem submenu = new ToolStripMenuItem(lugar.Nombre);
                    submenu.Click += cmsCambiarLugar_Click;
                    // The chosen place travels in the submenu item's Tag to cmsCambiarLugar_Click.
                    submenu.Tag = lugar;
                    menu.DropDownItems.Add(submenu);
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }

        }

        /// <summary>
        /// Moves the occupation to the clicked place. The change is saved through ctrlOcupaciones,
        /// the result goes to MetodoDeActualizacion, and the panel is then moved on the grid.
        /// </summary>
        private void cmsCambiarLugar_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripMenuItem itemNuevoLugar = (System.Windows.Forms.ToolStripMenuItem)sender;
                ToolStripMenuItem menu = (ToolStripMenuItem)itemNuevoLugar.OwnerItem;
                PanelOcupacion po = (PanelOcupacion)menu.Tag;
                ctrlOcupaciones ctrlOc = new ctrlOcupaciones();
                // The current place is read before CambiarUbicacion runs, so the container still
                // knows which row the panel came from.
                cLugar lugarAnterior = po.Ocupacion.Lugar;
                MetodoDeActualizacion.Actualizar(ctrlOc.CambiarUbicacion(po.Ocupacion, (cLugar)itemNuevoLugar.Tag));
                _PanelOcupaciones.CambiarLugar(po.Ocupacion, lugarAnterior);
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }
        /// <summary>
        /// The menu is shared by every occupation panel. Storing the source panel in the menu's Tag
        /// lets each item handler find which occupation was right-clicked. Items are then shown or
        /// hidden by occupation type and by the logged-in user's permissions.
        /// </summary>
        private void cms_opciones_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                ContextMenuStrip cms = (ContextMenuStrip)sender;
                PanelOcupacion pOcupacion = (PanelOcupacion)cms.SourceControl;
                cms.Tag = pOcupacion;
                // Stays get sales, state, mail and registration-card items but are never deleted
                // here. Other occupations only get change-place and delete, both gated by the
                // occupations permission.
                if (pOcupacion.Ocupacion is cEstadia)
                {
                    cmsNuevaVenta.Visible = cConfiguracion.UsuarioLogueado.Permiso.Ventas();
                    cmsCambiarEstado.Visible = cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
                    tsm_enviarCorreo.Visible = cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
                    cmsTarjetaDeRegistro.Visible = cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
                    cms_eliminarOcupacion.Visible = false;
                    cReserva oReserva = ((cEstadia)pOcupacion.Ocupacion).Reserva();
                    // Payments and sales are loaded before Cerrada() is checked.
                    _ctrlReservas.CargarPagos(oReserva);
                    _ctrlReservas.CargarVentas(oReserva);
                    // A closed reservation, or a user without occupation permission, cannot be
                    // moved, have its state changed, or get new sales. New sales also still need
                    // the sales permission.
                    if (oReserva.Cerrada() || !cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones())
                    {
                        cmsCambiarLugar.Visible = false;
                        cmsCambiarEstado.Visible = false;
                        cmsNuevaVenta.Visible = false;
                    }
                    else
                    {
                        cmsCambiarLugar.Visible = true;
                        cmsCambiarEstado.Visible = true;
                        cmsNuevaVenta.Visible = cConfiguracion.UsuarioLogueado.Permiso.Ventas();
                    }
                
                }
                else
                {
                    cmsCambiarLugar.Visible = cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
                    cmsNuevaVenta.Visible = false;
                    cmsCambiarEstado.Visible = false;
                    tsm_enviarCorreo.Visible = false;
                    cmsTarjetaDeRegistro.Visible = false;
                    cms_eliminarOcupacion.Visible = cConfiguracion.UsuarioLogueado.Permiso.Ocupaciones();
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }

        }

        private void cmsTarjetaDeRegistro_Click(object sender, EventArgs e)
        {
            try
            {   
                ToolStripMenuItem itemImprimir = (ToolStripMenuItem)sender;
                ContextMenuStrip menuOpciones = (ContextMenuStrip)itemImprimir.GetCurrentParent();
                PanelOcupacion panel = (PanelOcupacion)menuOpciones.Tag;

                cOcupacion oOcupacion = panel.Ocupacion;

                // Only reachable for stays, because the opening handler hides this item for any
                // other occupation type.
                TarjetaRegistroFrm frmTarjetaRegistro = new TarjetaRegistroFrm((cEstadia)oOcupacion);
                frmTarjetaRegistro.Show();

            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the sale form for the stay under the right-clicked panel. The cast to cEstadia
        /// relies on the opening handler showing this item only for stays.
        /// </summary>
        private void cmsNuevaVenta_Click(object sender, System.EventArgs e)
        {
            try
            {
                
                ToolStripMenuItem itemVenta = (ToolStripMenuItem)sender;
                ContextMenuStrip menuOpciones = (ContextMenuStrip)itemVenta.GetCurrentParent();
                PanelOcupacion panel = (PanelOcupacion)menuOpciones.Tag;

                cOcupacion oOcupacion = panel.Ocupacion;

                cEstadia oEstadia = (cEstadia)oOcupacion;

                frm_venta.AbrirFormulario(oEstadia);
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        /// <summary>
        /// Deletion only acts on cCausa occupations, and only after the user answers yes. The
        /// removal is saved, passed to MetodoDeActualizacion, and the panel is removed from the
        /// active container.
        /// </summary>
        private void cms_eliminarOcupacion_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripMenuItem itemVenta = (ToolStripMenuItem)sender;
                ContextMenuStrip menuOpciones = (ContextMenuStrip)itemVenta.GetCurrentParent();
                PanelOcupacion panel = (PanelOcupacion)menuOpciones.Tag;
                cOcupacion oOcupacion = panel.Ocupacion;
                if(oOcupacion is cCausa)
                {
                    frm_confirmacion fconf = new frm_confirmacion("Eliminación de una ocupación", "¿Está seguro que quiere eliminar la ocupacion de este lugar?",false);
                    fconf.ShowDialog();
                    if(fconf.RespuestaSi)
                    {
                        ctrlCausas ctrlC = new ctrlCausas();
                        MetodoDeActualizacion.Actualizar(ctrlC.Eliminar((cCausa)oOcupacion));
                        ctrlPanelContenedorOcupaciones.Activa().EliminarOcupacion(oOcupacion);
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        /// <summary>
        /// Mails the reservation using the legend that ctrlLeyendas picks for it. There is no
        /// try/catch here, but EnviarCorreo catches errors from the mailing itself.
        /// </summary>
        private void tsm_deEstado_Click(object sender, EventArgs e)
        {
            cOcupacion oOcupacion = ((PanelOcupacion)cms_opcionesOcupacion.Tag).Ocupacion;
            ctrlLeyendas ctrlLey = new ctrlLeyendas();
            cReserva oReserva = ((cEstadia)oOcupacion).Reserva();
            EnviarCorreo(oReserva, ctrlLey.LeyendaCorrespondiente(oReserva));
        }

        /// <summary>
        /// Sets which places the grid lists, then redraws the unit rows, the occupations and the
        /// background. The item's Text is what goes into _estadoGrilla.Lugares, so items with no
        /// Tag, such as the "G-" groups, still work.
        /// </summary>
        private void tsm_mostrar_Click(object sender, System.EventArgs e)
        {
            try
            {
                ToolStripMenuItem seleccionado = (ToolStripMenuItem)sender;
                // "Disponibles" asks for a range. The Hasta dialog defaults to two days after the
                // chosen Desde. For example, a Desde of the 10th gives a default Hasta of the
                // 12th, and Lugares becomes "Disponibles," followed by both dates as short date
                // strings, comma-separated.
                if(seleccionado.Text == "Disponibles")
                {
                    frm_eleccionFechas fElegirfechaD = new frm_eleccionFechas("Desde", _estadoGrilla.Desde);
                    fElegirfechaD.ShowDialog();
                    frm_eleccionFechas fElegirfechaH = new frm_eleccionFechas("Hasta", fElegirfechaD.Fecha.AddDays(2));
                    fElegirfechaH.ShowDialog();
                    _estadoGrilla.Lugares = "Disponibles," + fElegirfechaD.Fecha.ToShortDateString() + "," + fElegirfechaH.Fecha.ToShortDateString();
                }
                else
                    _estadoGrilla.Lugares = seleccionado.Text;
                _PanelOcupaciones.DibujarUnidades();
                _PanelOcupaciones.CambiarOcupaciones();
                _PanelOcupaciones.PonerImgDeFondo(lbl_unidades.Width);
                p_contenedorOcupaciones.Select();
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }

        }

        /// <summary>
        /// The item's Tag holds the number of days to show. The day header is redrawn first, then
        /// occupations are reloaded for the new range, then the background is resized.
        /// </summary>
        private void tsmDias30_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem seleccionado = (ToolStripMenuItem)sender;
             _estadoGrilla.CantDias = Convert.ToInt32(seleccionado.Tag);
            _panelesDias.DibujarDias();
              CambioDeFecha();
            _PanelOcupaciones.PonerImgDeFondo(lbl_unidades.Width);
        }

        /// <summary>
        /// The item's Tag holds a boolean that turns the display of cancelled occupations on or
        /// off. Only the filter is reapplied; no reload is done.
        /// </summary>
        private void tsmVerVigentes_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem seleccionado = (ToolStripMenuItem)sender;
            _estadoGrilla.VerCanceladas = Convert.ToBoolean(seleccionado.Tag);
            _PanelOcupaciones.CambiarOcupaciones();
        }

        /// <summary>
        /// Same as above, for closed occupations.
        /// </summary>
        private void tsmVistasAbiertas_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem seleccionado = (ToolStripMenuItem)sender;
            _estadoGrilla.VerCerradas = Convert.ToBoolean(seleccionado.Tag);
            _PanelOcupaciones.CambiarOcupaciones();
        }

        /// <summary>
        /// Each search box uses its ToolTipText as placeholder text, and it is put back on every
        /// hover of the search menu.
        /// </summary>
        private void tsm_buscar_MouseEnter(object sender, EventArgs e)
        {
            foreach (ToolStripTextBox tsn in tsm_buscar.DropDownItems)
            {
                tsn.Text = tsn.ToolTipText;
            }
        }

        /// <summary>
        /// Clicking a search box clears the placeholder so the user can type.
        /// </summary>
        private void tstb_textbox_Click(object sender, EventArgs e)
        {
            ToolStripTextBox textBox = (ToolStripTextBox)sender;
            textBox.Text = "";
        }

        /// <summary>
        /// Handles all the search boxes. Their Tag picks the search: 1 reservation number, 2 DNI, 3
        /// client name, 4 mail, 5 plate, 6 companion. Enter runs the search and opens the matching
        /// reservation.
        /// </summary>
        private void tstb_nroReserva_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                ToolStripTextBox txtBox = (ToolStripTextBox)sender;
                //tag indica el tipo de busqueda a realizar
                //1: Nro de reserva
                //2: Nro de DNI

                int oTag = Convert.ToInt32(txtBox.Tag);
                // Numeric searches accept only digits, carriage return and control keys such as
                // backspace; any other key is swallowed.
                if (oTag < 3)
                {
                    String nro = "0123456789" + Convert.ToChar(13);
                    if (nro.Contains(e.KeyChar + "") || Char.IsControl(e.KeyChar))
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }

                if (e.KeyChar == Convert.ToChar(Keys.Return))
                {
                    // Enter on an empty box only moves focus back to the menu.
                    if (txtBox.Text=="")
                    {
                        txtBox.Owner.Focus();
                    }
                    else
                    {
                        cReserva oReserva = null;
                        if (oTag == 1) oReserva = _ctrlReservas.DevolverReservaPorID(Convert.ToInt32(txtBox.Text));
                        else if (oTag == 2) oReserva = _ctrlReservas.DevolverReservaPorDNI(Convert.ToInt32(txtBox.Text));
                        else
                        {
                            List<cReserva> oListaReservas = null;
                            ctrlClientes ctrlCliente = new ctrlClientes();
                            List<object> listaClientesBuscados = null;

                            if (oTag == 3) listaClientesBuscados = ctrlCliente.BuscarPorNombre(txtBox.Text);
                            else if (oTag == 4) listaClientesBuscados = ctrlCliente.BuscarPorMail(txtBox.Text);
                            else if (oTag == 5) listaClientesBuscados = ctrlCliente.BuscarPorPatente(txtBox.Text);

                            if (oTag == 6) oListaReservas = _ctrlReservas.DevolverReservasDeAcompaniante(txtBox.Text.ToUpper());
                            else
                            {
                                cCliente oCliente = null;
                                // With exactly one client match it is used directly. With zero or
                                // several matches, the selection dialog is shown, and cancelling
                                // it leaves no client.
                                if (listaClientesBuscados.Count == 1) oCliente = (cCliente)listaClientesBuscados[0];
                                else
                                {
                                    frm_seleccion fSeleccion = new frm_seleccion(listaClientesBuscados, "Seleccione el cliente que busca");
                                    fSeleccion.ShowDialog();
                                    oCliente = (cCliente)fSeleccion.ObjetoSeleccionado;
                                }

                                if (oCliente != null)
                                {
                                    oListaReservas = _ctrlReservas.DevolverReservasDeCliente(oCliente);
                                }
                            }

                            if (oListaReservas != null)
                            {
                                // A single match is reloaded by its ID, as is a chosen match, so
                                // the form opens with the reservation as DevolverReservaPorID
                                // returns it rather than the list entry.
                                if (oListaReservas.Count == 1) oReserva = _ctrlReservas.DevolverReservaPorID(oListaReservas[0].ID());
                                else
                                {
                                    frm_seleccion fSeleccion = new frm_seleccion(oListaReservas, "Seleccione la reserva que desea abrir");
                                    fSeleccion.ShowDialog();
                                    if (fSeleccion.ObjetoSeleccionado != null) oReserva = _ctrlReservas.DevolverReservaPorID(((cReserva)fSeleccion.ObjetoSeleccionado).ID());
                                }
                            }
                        }

                        if (oReserva != null) frm_reserva.AbrirFormulario(oReserva);
                        cms_opcionesGrilla.Close();
                    }
                    // After Enter the key is consumed and the box goes back to its placeholder,
                    // whether or not anything was found.
                    e.Handled = true;
                    txtBox.Text = txtBox.ToolTipText;
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        /// <summary>
        /// The views submenu is offered only to users with reservations permission.
        /// </summary>
        private void cms_opcionesGrilla_Opening(object sender, CancelEventArgs e)
        {
            vistasToolStripMenuItem.Visible =cConfiguracion.UsuarioLogueado.Permiso.Reservas();
        }

        /// <summary>
        /// Fills the reservation-type list only while it is empty, so it is built on the first
        /// hover and kept afterwards.
        /// </summary>
        private void tsmMostrarUnidades_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                if (tsmMostrarUnidades.DropDownItems.Count == 0)
                {
                    ctrlTiposReservas ctrl = new ctrlTiposReservas();

                    foreach (cTipoReserva tUn in ctrl.DevolverLista())
                    {
                        ToolStripMenuItem tsm = new ToolStripMenuItem(tUn.Nombre);
                        tsm.Click += tsm_mostrar_Click;
                        tsm.Tag = tUn;
                        tsmMostrarUnidades.DropDownItems.Add(tsm);
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        /// <summary>
        /// Builds the place-filter list only while the menu still holds its two initial entries.
        /// Once place types and groups are added the count grows, so later hovers add nothing.
        /// </summary>
        private void tsm_mostrar_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                if (tsm_mostrar.DropDownItems.Count==2)
                {
                    ctrlTiposLugares ctrl = new ctrlTiposLugares();
                    foreach (cTipoLugar tL in ctrl.DevolverLista())
                    {
                        ToolStripMenuItem tsm = new ToolStripMenuItem(tL.Descripcion);
                        tsm.Click += tsm_mostrar_Click;
                        tsm.Tag = tL;
                        tsm_mostrar.DropDownItems.Add(tsm);
                    }

                    List<cTipoReserva> tiposReserva = new List<cTipoReserva>();

                    // Collects each distinct reservation type that appears as a unit condition,
                    // skipping units with no condition. An "Agrupados" entry is created only when
                    // at least one type exists.
                    foreach (cUnidad oUnidad in _ctrlUnidades.DevolverListaHotel())
                    {
                        if (oUnidad.Condicion != null)
                        {
                            if (!tiposReserva.Contains(oUnidad.Condicion.TipoReserva)) tiposReserva.Add(oUnidad.Condicion.TipoReserva);
                        }
                    }
                    if (tiposReserva.Count > 0)
                    {
                        ToolStripMenuItem tsmAgrupados = new ToolStripMenuItem("Agrupados");
                        tsm_mostrar.DropDownItems.Add(tsmAgrupados);
                        foreach (cTipoReserva tipoReserva in tiposReserva)
                        {
                            ToolStripMenuItem tsmGrupo = new ToolStripMenuItem("G-" + tipoReserva.Nombre);
                            tsmGrupo.Click += tsm_mostrar_Click;

                            tsmAgrupados.DropDownItems.Add(tsmGrupo);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        private void tsm_capturarImagen_Click(object sender, EventArgs e)
        {
            try
            {
                // Renders the whole reservation panel, including parts scrolled out of view at its
                // full size, into a 32-bit bitmap before asking where to save it.
                Bitmap capturaGrilla = new Bitmap(p_reservas.Width, p_reservas.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                p_reservas.DrawToBitmap(capturaGrilla, new Rectangle(0, 0, p_reservas.Width, p_reservas.Height));
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "JPeg Image|*.jpg|Bitmap Image|*.bmp";
                saveFileDialog.FileName = "Captura de reservas";
                if (saveFileDialog.ShowDialog()==DialogResult.OK)
                {
                    Stream ms = saveFileDialog.OpenFile();
                    if (ms != null)
                    {
                        // The first filter is JPEG, the second BMP.
                        capturaGrilla.Save(ms, saveFileDialog.FilterIndex == 1 ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Bmp);
                        capturaGrilla.Dispose();
                        ms.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Adds one item per particular legend under the send-mail menu. The legend rides in the
        /// item's Tag for cmsEnviarCorreo_Click. Called once from the Shown handler.
        /// </summary>
        private void CargarLeyendas()
        {
            ctrlLeyendas ctrlLeyen = new ctrlLeyendas();
            foreach (cLeyenda leyendaActual in ctrlLeyen.DevolverListaParticulares())
            {
                ToolStripMenuItem tsmLeyenda = new ToolStripMenuItem(leyendaActual.Titulo);
                tsmLeyenda.Click += cmsEnviarCorreo_Click;
                tsmLeyenda.Tag = leyendaActual;
                tsm_enviarCorreo.DropDownItems.Add(tsmLeyenda);
            }
        }

        /// <summary>
        /// Asks which user's mail to send from. The "Ninguno" entry from
        /// ListaParaComboBoxConNinguno means no mail is sent.
        /// </summary>
        private void EnviarCorreo(cReserva oReserva, cLeyenda oLeyenda)
        {
            try
            {
                ctrlUsuarios ctrlUsr = new ctrlUsuarios();
                frm_seleccion fSeleccion = new frm_seleccion(ctrlUsr.ListaParaComboBoxConNinguno(), "Seleccione mail de usuario");
                fSeleccion.ShowDialog();

                if (fSeleccion.ObjetoSeleccionado.ToString() != "Ninguno")
                {
                    cMail email = new cMail();
                    email.FormularMailyEnviar(oReserva, oLeyenda, (cUsuario)fSeleccion.ObjetoSeleccionado, true);
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        /// <summary>
        /// The occupation comes from the shared menu's Tag, set on opening. Non-stay occupations
        /// are ignored.
        /// </summary>
        private void cmsEnviarCorreo_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem itemCorreo = (ToolStripMenuItem)sender;
                PanelOcupacion panel = (PanelOcupacion)cms_opcionesOcupacion.Tag;
                if (panel.Ocupacion is cEstadia) EnviarCorreo(((cEstadia)panel.Ocupacion).Reserva(), (cLeyenda)itemCorreo.Tag);
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }

        }

        #endregion

        /// <summary>
        /// Builds the grid once the form is shown. The panel is hidden while it is laid out.
        /// </summary>
        private void Frm_index_Shown(object sender, EventArgs e)
        {
            try
            {
                // A non-hotel establishment gets its own colour and the beach-club button, and
                // hotel-only menus are hidden.
                if (!cConfiguracion.Establecimiento.Hotel)
                {
                    p_reservas.BackColor = cConfiguracion.Establecimiento.Color.COLOR;
                    btn_balneario.Visible = true;
                    tsm_servicios.Visible = false;
                    tsm_paquetes.Visible = false;
                    tsm_tiposReserva.Visible = false;
                    cms_opcionesUnidad.Visible = false;
                    tsm_configHotel.Text = "Información del balneario";
                    tsm_novedades.Visible = false;
                    tsm_bolsoPlayero.Visible = false;
                    tsm_avisoRetiro.Visible = false;
                    tsm_mucama.Visible = false;
                    tsm_cambiosUnidades.Visible = false;
                    tsm_comedor.Visible = false;
                }
                p_reservas.Visible = false;
                // Sizes derive from the configured row height. For example, a height of 30 gives a
                // 15.25-point font, a 30-pixel unit label and a 60-pixel day header.
                lbl_unidades.Font = new Font("Segoe UI Light", (float)(cConfiguracion.AlturaFilas / 2 + 0.25));
                lbl_unidades2.Font = lbl_unidades.Font;
                lbl_unidades.Height = cConfiguracion.AlturaFilas;
                p_cabeceraDias.Height = cConfiguracion.AlturaFilas * 2;

                DateTime FechaDeVersion = new DateTime(2021, 4, 1);

                if (DateTime.Today.Date > FechaDeVersion)
                {
                    frm_confirmacion conf = new frm_confirmacion("Periodo finalizado", "Muchas gracias por usar nuestra producto.\n Si a satisfecho sus necesidades y quiere seguir usandolo por favor contactece con nosotros.", true);
                    conf.ShowDialog();
                    Close();
                }
                Control.CheckForIllegalCrossThreadCalls = false;
                CargarLeyendas();
                this.Text += cConfiguracion.Version;
                // The grid state starts on today and must exist before the day panels and the
                // occupation container, because both are handed this same object.
                _estadoGrilla = new cEstadoGrillaOcupaciones(DateTime.Today);
                _panelesDias = new ctrlPanelesDias(p_dias, lbl_dia, lbl_mes, _estadoGrilla);
                _ctrlCaja.TraerCajaActual();
                _ctrlCaja.RutinaDeControl();
                _ctrlReservas.VerificarVencimientos();
                // The container receives this form's double-click and click handlers and both
                // context menus, so the panels it creates call back into this form.
                _PanelOcupaciones = new ctrlPanelContenedorOcupaciones(p_contenedorOcupaciones, label_ocupacion_DoubleClick, p_contenedorOcupaciones_Click, cms_opcionesOcupacion, _estadoGrilla, tt_mensaje, cms_opcionesUnidad);
                _panelesDias.DibujarDias();
                _PanelOcupaciones.DibujarUnidades();
                _PanelOcupaciones.PonerImgDeFondo(lbl_unidades.Width);
                // Loads occupations for the initial range after the units and days are drawn. The
                // final CambiarOcupaciones reapplies the view once the panel is visible.
                CambioDeFecha();
                cConfiguracion.UltimoRegistro = DateTime.Now;
                p_reservas.Visible = true;
                _PanelOcupaciones.CambiarOcupaciones();
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message + "\n" + ex.StackTrace, true);
                fConf.ShowDialog();
            }
        }

        private void btn_nuevaReserva_Click(object sender, EventArgs e)
        {
            frm_paso1reserva frmNuevaReserva = new frm_paso1reserva();

            frmNuevaReserva.Show();
        }

        /// <summary>
        /// Shifts the grid range forward, reloads, and gives focus back to the grid.
        /// </summary>
        private void btn_siguiente_Click(object sender, EventArgs e)
        {
            _estadoGrilla.Siguientes();
            CambioDeFecha();
            p_contenedorOcupaciones.Select();
        }
        private void btn_atras_Click(object sender, EventArgs e)
        {
            _estadoGrilla.Anteriores();
            CambioDeFecha();

            p_contenedorOcupaciones.Select();
        }

        /// <summary>
        /// The label sits directly on its PanelOcupacion, so the parent holds the occupation. Only
        /// stays open their reservation. This handler is given to the container when it is created.
        /// </summary>
        public virtual void label_ocupacion_DoubleClick(object sender, EventArgs e)
        {
            cOcupacion oOcupacion = ((PanelOcupacion)((Label)sender).Parent).Ocupacion;
            if (oOcupacion is cEstadia)
                frm_reserva.AbrirFormulario(((cEstadia)oOcupacion).Reserva());
        }

        /// <summary>
        /// Date strings are compared, so only the day counts. Picking today does nothing here; the
        /// today button handles that.
        /// </summary>
        private void btn_buscar_Click(object sender, EventArgs e)
        {
            if (dtp_fecha.Value.ToShortDateString() != DateTime.Today.ToShortDateString())
            {
                _estadoGrilla.Fechamedia = dtp_fecha.Value;
                CambioDeFecha();
            }
        }
        /// <summary>
        /// Loads occupations for the current Desde–Hasta range and paints them, refreshes the day
        /// header, then applies the view filters. Every range change goes through here.
        /// </summary>
        private void CambioDeFecha()
        {
            _PanelOcupaciones.PintarNuevasOcupaciones(_Ocupaciones.CargarDesde(_estadoGrilla.Desde, _estadoGrilla.Hasta));
            _panelesDias.CambiarDias();
            _PanelOcupaciones.CambiarOcupaciones();
        }

        private void btn_hoy_Click(object sender, EventArgs e)
        {
            _estadoGrilla.Fechamedia = DateTime.Today;
            CambioDeFecha();
        }
        private void dtp_fecha_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == Convert.ToChar(Keys.Return))
            {
                btn_buscar_Click(sender, e);
                e.Handled = true;
            }

        }

        private void btn_mostrar_Click(object sender, EventArgs e)
        {
            try
            {
                _ctrlCaja.ReodenarSubconceptosConUnidades();
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }
        private void p_contenedorOcupaciones_Click(object sender, EventArgs e)
        {
            p_contenedorOcupaciones.Select();
        }
        /// <summary>
        /// Calling the delegate's Invoke runs Anular at once on the calling thread, with the
        /// refresh button as argument.
        /// </summary>
        public void Actualizar()
        {
            Actuaizar a = Anular;
            a.Invoke(btn_actualizar);
        }

        /// <summary>
        /// Keeps the refresh button disabled during the refresh and for five seconds after it. The
        /// F5 shortcut checks Enabled, so it is blocked during that time too.
        /// </summary>
        public void Anular(ButtonImages actualizar)
        {
            actualizar.Enabled = false;
            MetodoDeActualizacion.Actualizar(null);
            _PanelOcupaciones.CambiarOcupaciones();
            Thread.Sleep(5000);
            actualizar.Enabled = true;
        }

        private void btn_actualizar_Click(object sender, EventArgs e)
        {
            try
            {
                MetodoDeActualizacion.Actualizar(null);
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        /// <summary>
        /// Only F1 to F8 pass the range check. F2 to F7 click the matching buttons, while F1 and F8
        /// do nothing.
        /// </summary>
        private void Frm_index_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyValue >= (int)Keys.F1 && e.KeyValue < (int)Keys.F9)
            {
                if ((int)Keys.F2 == e.KeyValue)
                {
                    btn_nuevaReserva.PerformClick();
                }
                else if ((int)Keys.F3 == e.KeyValue)
                {
                    btn_nuevaCausa.PerformClick();
                }
                else if ((int)Keys.F4 == e.KeyValue)
                {
                    btn_hoy.PerformClick();
                }
                else if ((int)Keys.F5 == e.KeyValue)
                {
                    if (btn_actualizar.Enabled) btn_actualizar.PerformClick();
                }
                else if ((int)Keys.F6 == e.KeyValue)
                {
                    btn_siguiente.PerformClick();
                }
                else if ((int)Keys.F7 == e.KeyValue)
                {
                    btn_atras.PerformClick();
                }
            }
        }

        private void btn_nuevaCausa_Click(object sender, EventArgs e)
        {
            try
            {
                frm_causa frmCausa = new frm_causa();
                frmCausa.Show();
            }
            catch (Exception ex)
            {
                frm_confirmacion fConf = new frm_confirmacion("Mensaje", ex.Message, true);
                fConf.ShowDialog();
            }
        }

        private void tsm_mucamas_Click(object sender, EventArgs e)
        {
            frm_asignacionesMucamas fMucama = new frm_asignacionesMucamas();
            fMucama.Show();
        }

        private void tsm_consultaUnidad_Click(object sender, EventArgs e)
        {
            frm_consultaUnidadesExternas f = new frm_consultaUnidadesExternas();
            f.Show();
        }

        private void tsm_pronosticoLimpieza_Click(object sender, EventArgs e)
        {
            
            // Charts cleaning work for each day in the current range, with Hasta excluded. Each
            // cleaning-change type gets one value per day, counted from that day's units with
            // duties.
            cGrafico grafico = new cGrafico("Limpieza",true);
            ctrlMucamas ctrlM = new ctrlMucamas();
            ctrlTiposCambios ctrlTC = new ctrlTiposCambios();
            
            List<object> detallesTotales = null;
            
            for (DateTime fecha = _estadoGrilla.Desde; fecha < _estadoGrilla.Hasta; fecha = fecha.AddDays(1))
            {
                detallesTotales = ctrlM.ExternasConDeberes(fecha);
                
                foreach(cTipoCambio tipoCambio in ctrlTC.DevolverLista())
                {
                    grafico.AgregarDato(tipoCambio.Descripcion, fecha, ctrlM.CantidadDe(detallesTotales, tipoCambio));
                }
            }

            frm_grafico fgrafico = new frm_grafico(grafico);
            fgrafico.Show();

        }
    }
}
