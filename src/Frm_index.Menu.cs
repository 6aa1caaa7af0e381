/*
 * Menu and context-menu handlers for the main form, most of which open a maintenance, query or
 * report window. Several submenus are filled from controller lists, and each item's Tag holds the
 * domain object it stands for, so a shared click handler can cast it back. Unit types, additionals
 * and reservation states load once. Open and closed cash boxes are rebuilt on every hover.
 * Changing a state from the context menu takes two steps: the hover builds the reachable states
 * and stores the panel in the parent item's Tag, then the click reads it back, updates the
 * reservation, repaints and may send a mail. Many handlers catch any exception and show its
 * message in a frm_confirmacion dialog.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


namespace ObnoRen
{
	public partial class Frm_index
	{
		/// <summary>
		/// Fills the units drop-down once, using the menu's Tag as a loaded flag. A value of 0, or
		/// an unset Tag (which Convert.ToInt32 turns into 0), means not yet loaded. Each unit type
		/// becomes an item whose Tag holds the cTipoLugar for ts_unidades_Click.
		/// </summary>
		private void ts_unidades_DropDownOpened(object sender, System.EventArgs e)
		{
			if (Convert.ToInt32(ts_unidades.Tag) == 0)
			{
				// The flag is set before loading, so later openings of the menu do not add the
				// items a second time.
				ts_unidades.Tag = 1;
				var ctrlTiposLugares = new CONTROLADORA.ctrlTiposLugares();
				foreach (CLASES.cTipoLugar tipoLugar in ctrlTiposLugares.ListaSoloUnidades())
				{
					System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(tipoLugar.Descripcion);
					item.Click += ts_unidades_Click;
					item.Tag = tipoLugar;
					// Inserting at index 0 puts each item above those already present, so the
					// types appear in reverse of the order ListaSoloUnidades returns them.
					ts_unidades.DropDownItems.Insert(0, item);
				}
			}
		}

		private void tsm_tiposReserva_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmTiposReservas.AbrirForm();
			frm.Show();
		}

		private void tsm_articulos_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmArticulos.AbrirForm();
			frm.Show();
		}

		private void tms_adicionales_Click(object sender, System.EventArgs e)
		{
			// The clicked item's Tag must hold a cTipoLugar. The window is modal, so this handler
			// waits until it closes.
			var frm = new frm_abmAdicionales((CLASES.cTipoLugar)(((ToolStripMenuItem)sender).Tag));
			frm.ShowDialog();
		}

		private void tsm_formasDePago_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmFormasDePago.AbrirForm();
			frm.Show();
		}

		private void tsm_Permisos_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmPermisos.AbrirForm();
			frm.Show();
		}

		private void tsm_abmUsuarios_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmUsuarios.AbrirForm();
			frm.Show();
		}

		private void tsm_origenes_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmOrigenes.AbrirForm(false);
			frm.Show();
		}

		private void tsm_Adicionales_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_abmAdicionales((CLASES.cTipoLugar)(((ToolStripMenuItem)sender).Tag));
			frm.ShowDialog();
		}

		private void ts_unidades_Click(object sender, System.EventArgs e)
		{
			// The Tag was set in ts_unidades_DropDownOpened. UnidadExterna chooses between the
			// external-units window and the own-units window for that place type.
			CLASES.cTipoLugar tipo = (CLASES.cTipoLugar)(((ToolStripMenuItem)sender).Tag);
			if (tipo.UnidadExterna)
			{
				var frm = new frm_abmUnidadesExternas(tipo);
				frm.Show();
			}
			else
			{
				var frm = new frm_abmUnidades(tipo);
				frm.Show();
			}
		}

		private void tsm_consumos_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_abmConsumos();
			frm.Show();
		}

		/// <summary>
		/// Shared by the current-cash item and by the sub-items built in
		/// tsm_cajasAbiertas_MouseEnter. A reference comparison against tsm_verCajaActual tells
		/// them apart.
		/// </summary>
		private void tsm_caja_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripMenuItem seleccionado = (System.Windows.Forms.ToolStripMenuItem)(sender);
				if ((tsm_verCajaActual == seleccionado))
				{
					var ctr = new CONTROLADORA.ctrlCajas();
					// For the current-cash item the cash box comes from the controller. For any
					// other item it comes from the Tag set when the sub-menu was built.
					frm_caja.AbrirFormulario(ctr.TraerCajaActual());
				}
				else
				{
					frm_caja.AbrirFormulario((CLASES.cCaja)(seleccionado.Tag));
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		/// <summary>
		/// The closed cash box from the Tag is passed to CargarCajaCerrada before the window opens.
		/// The window therefore receives the object after that call has run on it.
		/// </summary>
		private void tsmCajaCerrada_Click(object sender, System.EventArgs e)
		{
			ToolStripMenuItem seleccionado = (ToolStripMenuItem)(sender);
			CLASES.cCaja _cajaCerrada = (CLASES.cCaja)(seleccionado.Tag);
			var _ctrl = new CONTROLADORA.ctrlConsultas();
			_ctrl.CargarCajaCerrada(_cajaCerrada);
			frm_caja.AbrirFormulario(_cajaCerrada);
		}

		private void tsm_contratos_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmContratos.AbrirForm();
			frm.Show();
		}

		private void tsm_Interfaces_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmInterfaces.AbrirForm();
			frm.Show();
		}

		private void tsm_Servicios_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmServicios.AbrirForm();
			frm.Show();
		}

		private void tsm_Paquetes_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmPaquetes.AbrirForm();
			frm.Show();
		}

		private void tsm_Bancos_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmBancos.AbrirForm();
			frm.Show();
		}

		private void tsm_Cuentas_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmCuentas.AbrirForm();
			frm.Show();
		}

		private void tsm_estados_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmEstados.AbrirForm();
			frm.Show();
		}

		private void tsm_conceptos_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmConceptos.AbrirForm();
			frm.Show();
		}

		private void tsm_configHotel_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_configHotel();
			frm.Show();
		}

		private void tsm_configInmobiliaria_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_configInmobiliaria();
			frm.Show();
		}

		private void tsm_configSistema_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_configSistem();
			frm.Show();
		}

		private void tsm_configEmail_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_configMails();
			frm.Show();
		}

		private void tsm_checkINCheckOUT_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_configCheckInOut();
			frm.Show();
		}

		private void tsm_novedades_Click(object sender, System.EventArgs e)
		{
			var frm = new REPORTES.NovedadesFrm(DateTime.Today);
			frm.Show();
		}

		private void tsm_planillaCambios_Click(object sender, System.EventArgs e)
		{
			// The modal date dialog starts on tomorrow. Whatever Fecha it holds when it closes is
			// passed to the report.
			var frm = new frm_eleccionFechas("Seleccione la fecha", DateTime.Today.AddDays(1));
			frm.ShowDialog();
			var frm2 = new REPORTES.In_OutFrm(frm.Fecha);
			frm2.Show();
		}

		private void tsm_retiroHotel_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_eleccionFechas("Seleccione la fecha", DateTime.Today.AddDays(1));
			frm.ShowDialog();
			// The clicked item's Tag supplies the place type passed to the report together with
			// the chosen date.
			var frm2 = new REPORTES.AvisosDeRetiroFrm(frm.Fecha, (CLASES.cTipoLugar)(((ToolStripMenuItem)sender).Tag));
			frm2.Show();
		}

		private void tsm_mucama_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_eleccionFechas("Seleccione la fecha", DateTime.Today.AddDays(1));
			frm.ShowDialog();
			var frm2 = new REPORTES.LavaderoFrm(frm.Fecha, (CLASES.cTipoLugar)(((ToolStripMenuItem)sender).Tag));
			frm2.Show();
		}



		/// <summary>
		/// Own units go straight to the report. External units first show a modal assignment dialog
		/// for the chosen day, and the report opens only if that dialog sets Imprimir, with its
		/// Lista passed along. Fecha.Date drops the time part.
		/// </summary>
		private void tsm_cambiosUnidades_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_eleccionFechas("Elija la fecha");
			frm.ShowDialog();

			CLASES.cTipoLugar unidad = (CLASES.cTipoLugar)(((ToolStripMenuItem)sender).Tag);
			REPORTES.CambiosUnidadesFrm frm2;
			if (!unidad.UnidadExterna)
			{
				frm2 = new REPORTES.CambiosUnidadesFrm(frm.Fecha.Date, unidad);
				frm2.Show();
			}
			else
			{
				var frmAE = new frm_asignacionesExternas(frm.Fecha.Date);
				frmAE.ShowDialog();
				if (frmAE.Imprimir)
				{
					frm2 = new REPORTES.CambiosUnidadesFrm(frm.Fecha.Date, unidad, frmAE.Lista);
					frm2.Show();
				}
			}
		}



		private void tsm_facturaciones_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Logs out by clearing the static logged-in user and by disabling or hiding the menus,
		/// context items, button and panel that need a session. The login menu's text returns to
		/// "Login" and its sub-items are hidden.
		/// </summary>
		private void tsm_cerrarSesion_Click(object sender, System.EventArgs e)
		{
			CLASES.cConfiguracion.UsuarioLogueado = null;
			ts_login.Text = "Login";
			ts_reservas.Enabled = false;
			ts_unidades.Enabled = false;
			ts_usuarios.Enabled = false;
			ts_impresiones.Enabled = false;
			foreach (ToolStripMenuItem item in ts_login.DropDownItems)
				item.Visible = false;
			ts_caja.Enabled = false;
			ts_operaciones.Enabled = false;
			ts_configuracion.Enabled = false;
			ts_bar.Enabled = false;
			ts_bancarias.Enabled = false;
			ts_clientes.Enabled = false;
			ts_propietarios.Enabled = false;
			cmsCambiarLugar.Visible = false;
			cmsVer.Visible = false;
			cmsCambiarEstado.Visible = false;
			tsm_buscar.Visible = false;
			btn_nuevaReserva.Enabled = false;
			p_reservas.Enabled = false;
		}

		private void tsm_reparaciones_Click(object sender, System.EventArgs e)
		{
			try
			{
				var frm = new frm_abmTiposReparaciones();
				frm.Show();
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		private void tsm_consultaClientes_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_consultaClientes();
			frm.Show();
		}

		private void tsm_misReservas_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The selection list holds the reservations returned for the logged-in user.
				// Nothing opens if the dialog closes without a selection.
				var frm = new frm_seleccion(_ctrlReservas.DevolverLista(CLASES.cConfiguracion.UsuarioLogueado));
				frm.ShowDialog();
				if (frm.ObjetoSeleccionado != null)
				{
					frm_reserva.AbrirFormulario((CLASES.cReserva)(frm.ObjetoSeleccionado));
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		private void tsm_bolsoPlayero_Click(object sender, System.EventArgs e)
		{
			var frm = new REPORTES.BolsoPlayeroFrm(DateTime.Today);
			frm.Show();
		}

		/// <summary>
		/// An empty text from the dialog creates nothing. Otherwise a new place type is built with
		/// both flags false and stored through the controller. It is then appended to the
		/// additionals menu with the same click handler and Tag layout as the items loaded on
		/// hover.
		/// </summary>
		private void tsm_nuevoAdcional_Click(object sender, System.EventArgs e)
		{
			try
			{
				var frmT = new frm_texto("Nuevo Adicional", "Nombre/Descripción:", 100);
				frmT.ShowDialog();
				if (frmT.Texto != "")
				{
					var ctrl = new CONTROLADORA.ctrlTiposLugares();
					CLASES.cTipoLugar adicional = new CLASES.cTipoLugar(frmT.Texto, false, false);
					ctrl.Agregar(adicional);
					System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(adicional.Descripcion);
					item.Click += tsm_Adicionales_Click;
					item.Tag = adicional;
					tsm_adicionales.DropDownItems.Add(item);
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		/// <summary>
		/// Loads the additionals only while the sub-menu holds exactly one item, which is its state
		/// before the first load. After that the count is higher and hovering does nothing. Only
		/// place types whose Unidad flag is false are listed, each inserted at the top.
		/// </summary>
		private void tsm_adicionales_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				if (tsm_adicionales.DropDownItems.Count == 1)
				{
					var ctrl = new CONTROLADORA.ctrlTiposLugares();
					foreach (CLASES.cTipoLugar adicional in ctrl.DevolverLista())
					{
						if (!adicional.Unidad)
						{
							System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(adicional.Descripcion);
							item.Click += tsm_Adicionales_Click;
							item.Tag = adicional;
							tsm_adicionales.DropDownItems.Insert(0, item);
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
		/// Rebuilt on every hover, so it shows the cash boxes open at that moment. Insert(0)
		/// reverses the controller's order. Each sub-item routes to tsm_caja_Click with its cCaja
		/// in the Tag.
		/// </summary>
		private void tsm_cajasAbiertas_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripMenuItem item = (ToolStripMenuItem)(sender);
				item.DropDownItems.Clear();
				foreach (CLASES.cCaja caja in _ctrlCaja.DevolverListaAbiertas())
				{
					System.Windows.Forms.ToolStripMenuItem subitem = new System.Windows.Forms.ToolStripMenuItem(caja.ToString());
					subitem.Click += tsm_caja_Click;
					subitem.Tag = caja;
					item.DropDownItems.Insert(0, subitem);
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}

		}

		/// <summary>
		/// Rebuilt the same way as the open cash boxes, but clicks go to tsmCajaCerrada_Click.
		/// </summary>
		private void tsm_cajasCerradas_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripMenuItem item = (ToolStripMenuItem)(sender);
				item.DropDownItems.Clear();
				foreach (CLASES.cCaja caja in _ctrlCaja.DevolverListaCerradas())
				{
					System.Windows.Forms.ToolStripMenuItem subitem = new System.Windows.Forms.ToolStripMenuItem(caja.ToString());
					subitem.Click += tsmCajaCerrada_Click;
					subitem.Tag = caja;
					item.DropDownItems.Insert(0, subitem);
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		private void tsm_consultasConceptos_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_consultaConceptos();
			frm.Show();
		}

		private void tsm_consultaContratos_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_consultaContratos();
			frm.Show();
		}

		private void tsm_desayuno_Click(object sender, System.EventArgs e)
		{
			try
			{
				var frmT = new frm_eleccionFechas("Fecha que quiere ver");
				frmT.ShowDialog();
				// The report opens only if the dialog reports a choice through Eligio.
				if (frmT.Eligio)
				{
					bool mostrarDatos = true;
					// The item's Tag chooses the variant. A value of 2 hides the data. Any other
					// value, including a missing Tag that converts to 0, shows it.
					if (Convert.ToInt32(((ToolStripMenuItem)(sender)).Tag) == 2)
						mostrarDatos = false;
					var frm = new REPORTES.DesayunoFrm(frmT.Fecha, mostrarDatos);
					frm.Show();
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		private void tsm_plataAcuenta_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Builds the summary of payments on account. The window title is "Estado de "
				// followed by the configured SubconceptoACuenta name.
				CLASES.cResumen est = _ctrlCaja.ResumenDePagosACuenta();
				frm_consultaBase frm = new frm_consultaBase(est, "Estado de " + CLASES.cConfiguracion.SubconceptoACuenta);
				frm.Show();
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		private void tsm_consultaEscrita_Click(object sender, System.EventArgs e)
		{
			var frm = new frm_ConsultasInternas();
			frm.Show();
		}

		private void tsm_crearBackup_Click(object sender, System.EventArgs e)
		{
			try
			{
				var saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
				saveFileDialog1.Filter = "Bak backup|*.bak";
				saveFileDialog1.Title = "Guardar backup";
				var ctr = new CONTROLADORA.ctrlConfiguracion();
				// Only the folder of the chosen path reaches CrearBackup, so the file name typed
				// in the dialog is not used. Cancelling the dialog does nothing.
				if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					ctr.CrearBackup(Path.GetDirectoryName(saveFileDialog1.FileName));
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		private void tsm_estadoImnobiliario_Click(object sender, EventArgs e)
		{
			frm_consultaInmobiliaria frm = new frm_consultaInmobiliaria();
			frm.ShowDialog();
		}

		/// <summary>
		/// Handles the state sub-items built in tsm_reservas_MouseEnter and the item named
		/// "tsm_abiertas". That item is recognised by its Name and lists reservations via
		/// DevolverLista(true). For a state item the Tag holds a cEstado.
		/// </summary>
		private void tsm_consultaEstadosClick(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripMenuItem item = (ToolStripMenuItem)(sender);
				if (item.Name == "tsm_abiertas")
				{
					var seleccion = new frm_seleccion(_ctrlReservas.DevolverLista(true));
					seleccion.ShowDialog();
					if (seleccion.ObjetoSeleccionado != null)
					{
						frm_reserva.AbrirFormulario((CLASES.cReserva)(seleccion.ObjetoSeleccionado));
					}
				}
				else
				{
					CLASES.cEstado est = (CLASES.cEstado)(item.Tag);
					// The configured expired state opens the expired-reservations query instead of
					// a selection list of reservations in that state.
					if (est == CLASES.cConfiguracion.EstadoVencido)
					{
						var frm = new frm_consultaVencidas();
						frm.Show();
					}
					else
					{
						var seleccion = new frm_seleccion(_ctrlReservas.DevolverLista(est));
						seleccion.ShowDialog();
						if (seleccion.ObjetoSeleccionado != null)
						{
							frm_reserva.AbrirFormulario((CLASES.cReserva)(seleccion.ObjetoSeleccionado));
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

		private void tsm_leyendasEstados_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmLeyendasEstados.AbrirForm();
			frm.Show();
		}

		private void tsm_leyendasParticulares_Click(object sender, System.EventArgs e)
		{
			var frm = frm_abmLeyendas.AbrirForm();
			frm.Show();
		}

		private void tsm_estadisticasReservas_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The form is stored in the _frm field before the thread starts, so
				// AbrirEnOtroHilo, running on the new thread, can reach it. This catch covers only
				// creating the form and starting the thread, not the work done on that thread.
				_frm = new frm_estadisticaOcupacion();
				System.Threading.Thread tt = new System.Threading.Thread(AbrirEnOtroHilo);
				tt.Start();
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		private void tsm_reservasDeudas_Click(object sender, System.EventArgs e)
		{
			try
			{
				CONTROLADORA.ctrlConsultas ctr = new CONTROLADORA.ctrlConsultas();
				frm_seleccion frm = new frm_seleccion(ctr.ReservasDeudas(), "Deudas de reservas");
				frm.ShowDialog();
				if (frm.ObjetoSeleccionado != null)
				{
					// The selected object is a DataRowView. Its first column is converted to an
					// int and passed to DevolverReservaPorID, and the reservation returned is
					// opened.
					frm_reserva.AbrirFormulario(_ctrlReservas.DevolverReservaPorID(Convert.ToInt32(((DataRowView)(frm.ObjetoSeleccionado))[0])));
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		private void tsm_notas_Click(object sender, System.EventArgs e)
		{
			try
			{
				var mgr = CONTROLES.ctrlFormsNotas.Activa();
				// The item's Tag, converted to bool, picks which notes window is meant. The
				// manager from Activa is asked for an open one with that flag, which is restored
				// and focused instead of opening a second copy.
				Form existe = mgr.BuscarForm(Convert.ToBoolean(((ToolStripMenuItem)sender).Tag));
				if (existe != null)
				{
					existe.WindowState = FormWindowState.Normal;
					existe.Focus();
				}
				else
				{
					var frm = new frm_notas(Convert.ToBoolean(((ToolStripMenuItem)sender).Tag));
					// A new window gets the same flag in its own Tag and is registered with the
					// manager after Show, so the next click finds it.
					frm.Tag = Convert.ToBoolean(((ToolStripMenuItem)sender).Tag);
					frm.Show();
					mgr.AgregarForm(frm);
					frm.Focus();
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		/// <summary>
		/// States load once, while the sub-menu still holds only its initial item. They are
		/// appended with Add, so they keep the controller's order below that item. Each gets a 5×5
		/// swatch painted pixel by pixel (25 SetPixel calls) in the state's colour, and
		/// tsm_consultaEstadosClick as its click handler.
		/// </summary>
		private void tsm_reservas_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				var ctrl = new CONTROLADORA.ctrlEstados();
				ToolStripMenuItem item = (ToolStripMenuItem)(sender);
				if (item.DropDownItems.Count == 1)
				{
					foreach (CLASES.cEstado estado in ctrl.DevolverLista())
					{
						var bmp = new Bitmap(5, 5);
						for (int i = 0; i <= 4; i++)
						{
							for (int j = 0; j <= 4; j++)
							{
								bmp.SetPixel(i, j, estado.oColor().COLOR);
							}
						}
						System.Windows.Forms.ToolStripMenuItem subitem = new System.Windows.Forms.ToolStripMenuItem(estado.Nombre, bmp, tsm_consultaEstadosClick);
						subitem.Tag = estado;
						item.DropDownItems.Add(subitem);
					}
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

	
		private void cmsVer_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The context menu's Tag holds the PanelOcupacion that was clicked. A stay opens
				// its reservation. Any other occupation is cast to a cause and edited in a modal
				// dialog, after which the panel is repainted with true.
				ContextMenuStrip menu = (ContextMenuStrip)(((ToolStripMenuItem)(sender)).GetCurrentParent());
				CLASES.cOcupacion ocupacion = ((CONTROLES.PanelOcupacion)(menu.Tag)).Ocupacion;
				if (ocupacion is CLASES.cEstadia)
					frm_reserva.AbrirFormulario(((CLASES.cEstadia)(ocupacion)).Reserva());
				else
				{
					var frmC = new frm_causa((CLASES.cCausa)(ocupacion));
					frmC.ShowDialog();
					((CONTROLES.PanelOcupacion)(menu.Tag)).Repintar(true);
				}
			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}

		private void cmsCambiarEstado_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripMenuItem item = (ToolStripMenuItem)(sender);
				ContextMenuStrip menu = (ContextMenuStrip)(item.GetCurrentParent());
				// Nothing is rebuilt unless the menu was opened from a control and the occupation
				// is a stay. In any other case the sub-menu is left as it was.
				if (menu.SourceControl != null)
				{
					CLASES.cOcupacion ocupacion = ((CONTROLES.PanelOcupacion)(menu.Tag)).Ocupacion;
					if (ocupacion is CLASES.cEstadia)
					{
						// Cleared on every hover so that only the states reachable from the
						// reservation's current state are offered; the old swatches are freed.
						foreach (ToolStripItem viejo in item.DropDownItems) viejo.Image.Dispose();
						item.DropDownItems.Clear();
						// The source control is kept in the parent item's Tag because
						// cmsCambiarEstado_Click receives only the sub-item and finds the panel
						// through OwnerItem.
						item.Tag = (CONTROLES.PanelOcupacion)(menu.SourceControl);
						// The states offered are those returned by Siguientes on the reservation's
						// current state.
						foreach (CLASES.cEstado siguiente in ((CLASES.cEstadia)(ocupacion)).Reserva().Estado.Siguientes())
						{
							var bmp = new Bitmap(5, 5);
							for (int i = 0; i <= 4; i++)
							{
								for (int j = 0; j <= 4; j++)
								{
									bmp.SetPixel(i, j, siguiente.oColor().COLOR);
								}
							}
							System.Windows.Forms.ToolStripMenuItem subitem = new System.Windows.Forms.ToolStripMenuItem(siguiente.Nombre, bmp, cmsCambiarEstado_Click);
							subitem.Tag = siguiente;
							item.DropDownItems.Add(subitem);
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
		/// Reads back the panel from the parent item's Tag, set on hover, and the chosen cEstado
		/// from the sub-item's Tag. A state flagged Cancelada asks for confirmation first.
		/// Answering no skips the update but still clears the panel reference.
		/// </summary>
		private void cmsCambiarEstado_Click(object sender, System.EventArgs e)
		{
			try
			{
				ToolStripMenuItem subitem = (ToolStripMenuItem)(sender);
				ToolStripMenuItem item = (ToolStripMenuItem)(subitem.OwnerItem);
				CONTROLES.PanelOcupacion panel = (CONTROLES.PanelOcupacion)(item.Tag);
                if (panel.Ocupacion is CLASES.cEstadia)
                {
                    CLASES.cEstado estado = (CLASES.cEstado)(subitem.Tag);
                    bool continuar = true;
                    if (estado.Cancelada)
                    {
                        var frm1 = new frm_confirmacion("Confirmación", "¿Esta seguro que desea cancelar la reserva?", false);
                        frm1.ShowDialog();
                        continuar = frm1.RespuestaSi;
                    }
                    if (continuar)
                    {
                        // The controller's result goes to MetodoDeActualizacion.Actualizar. A
                        // reservation with more than one stay has all its occupations repainted.
                        // With a single stay only this panel is repainted, using the grid's
                        // VerCanceladas setting.
                        MetodoDeActualizacion.Actualizar(_ctrlReservas.ModificarEstado(((CLASES.cEstadia)(panel.Ocupacion)).Reserva(), estado));
                        if (((CLASES.cEstadia)(panel.Ocupacion)).Reserva().Estadias().Count > 1)
                            _PanelOcupaciones.RepintarOcupaciones(((CLASES.cEstadia)(panel.Ocupacion)).Reserva());
                        else
                            panel.Repintar(_estadoGrilla.VerCanceladas);
                        CLASES.cReserva res = ((CLASES.cEstadia)(panel.Ocupacion)).Reserva();
                        var ctrlLey = new CONTROLADORA.ctrlLeyendas();
                        // When a legend applies to the reservation, the user picks whose mail to
                        // use. Choosing the "Ninguno" entry, or closing without a choice, sends
                        // nothing.
                        CLASES.cLeyenda ley = ctrlLey.LeyendaCorrespondiente(res);
                        if (ley != null)
                        {
                            var ctrlUS = new CONTROLADORA.ctrlUsuarios();
                            frm_seleccion frm = new frm_seleccion(ctrlUS.ListaParaComboBoxConNinguno(), "Seleccione mail de usuario");
                            frm.ShowDialog();
                            if (frm.ObjetoSeleccionado != null)
                            {
                                if (frm.ObjetoSeleccionado.ToString() != "Ninguno")
                                {
                                    CLASES.cMail _mail = new CLASES.cMail();
                                    _mail.FormularMailyEnviar(res, ley, (CLASES.cUsuario)frm.ObjetoSeleccionado, true);
                                }
                            }
                        }

                    }
                    // Clears the stored panel. The next hover over the state item sets it again.
                    item.Tag = null;
                }

			}
			catch (Exception ex)
			{
				frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
				frm.ShowDialog();
			}
		}
	}
}
