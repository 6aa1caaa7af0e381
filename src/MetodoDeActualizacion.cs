/*
 * Applies each pending change record to the in-memory data and the open windows, then queues a new
 * record. Each record from ctrlRegistros.NuevosRegistros is routed by which of its ids are
 * non-zero (Ocupacion, Reserva, Operacion, Venta, Lugar) and by its Agregar, Modificar and
 * Eliminar flags. The matching ctrlRegistros call updates the data, and the occupancy panel and
 * any open reservation form are redrawn. A failing record is logged and the loop moves on. Three
 * flags defer the costly refreshes of units, cash windows and notes until after the loop, and any
 * collected errors are shown in a dialog and mailed.
 */
using System;
using CLASES;
using CONTROLES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// Holds no state of its own; all state lives in ctrlRegistros and in the controllers reached
    /// through their static Activa() accessors.
    /// </summary>
    static class MetodoDeActualizacion
    {
        /// <summary>
        /// registroNuevo is not applied here; it is handed to ctrlRegistros.AgregarRegistro only
        /// after every pending record has been processed, including any that arrived during this
        /// pass.
        /// </summary>
        public static void Actualizar(cRegistro registroNuevo)
        {
            // Declared outside the inner try so that the per-record catch can still describe the
            // record that failed.
            cRegistro regActual = null; 
            // Collects one line per failure; if it is still empty at the end, no dialog is shown
            // and nothing is rethrown.
            string mensaje = "";
            try
            {
                // Deferred refresh flags: any record can set them, and they are acted on once
                // after the loop, so a batch of many records repaints units, cash windows or notes
                // only once.
                bool repintarUnidades=false, actualizarCajas=false, actualizarNotas=false;
                foreach (cRegistro reg in ctrlRegistros.NuevosRegistros())
                {
                    // Isolates each record: an exception is written to mensaje and the loop
                    // continues with the next record.
                    try
                    {
                        regActual = reg;
                        if (reg.Ocupacion != 0) //CAMBIOS DE UNA OCUPACION (ESTADIA O CAUSA COMUN EN MISMO DIA)
                        {
                            // A record with Operacion, Reserva and Lugar all non-zero matches
                            // neither branch here, so no action is taken for it.
                            if (!(reg.Operacion != 0 && reg.Reserva != 0 && reg.Lugar != 0)) //CAMBIOS SOBRE UNA ESTADIA ó CAUSA COMUN NORMAL
                            {
                                ctrlOcupaciones ctrlCausaComun = new ctrlOcupaciones();
                                // Looked up in memory rather than reloaded; the result may be
                                // null, and most branches below check for that before using it.
                                cOcupacion ocupacionActual = ctrlCausaComun.BuscarEnMemoria(reg.Ocupacion);
                                if (reg.Reserva != 0)
                                {
                                    if (reg.Lugar != 0) //SE CAMBIO LA UBICACION DE LA OCUPACION
                                    {
                                        if (ocupacionActual != null)
                                        {
                                            // The old place is read before ActualizarUbicacion
                                            // changes it, because CambiarLugar needs the previous
                                            // place to move the drawing from it.
                                            cLugar lugarACambiar = ocupacionActual.Lugar;
                                            ctrlCausaComun.ActualizarUbicacion(ocupacionActual, reg.Lugar);
                                            ctrlPanelContenedorOcupaciones.Activa().CambiarLugar(ocupacionActual, lugarACambiar);
                                            //si se modifico informacion de la ocupacion, se rehace la ocupacion
                                            if (reg.Modificar)
                                            {
                                                // ModificarOcupacionComun returns the rebuilt
                                                // occupation, and the reference is replaced so the
                                                // repaint draws the new object.
                                                ocupacionActual = ctrlRegistros.ModificarOcupacionComun(ocupacionActual, reg);
                                                ctrlPanelContenedorOcupaciones.Activa().RepintarOcupacion(ocupacionActual);
                                            }
                                        }
                                    }
                                    else //ES UNA CAUSA O ESTADIA SOBRE UNA RESERVA EXISTENTE
                                    {
                                        if(reg.Agregar) //SE AGREGA UNA CAUSA O ESTADIA EN MISMO DIA
                                        {
                                            // Adding does not redraw a single occupation; the
                                            // whole panel is refreshed after the loop through
                                            // repintarUnidades.
                                            ocupacionActual = ctrlRegistros.AgregarEstadiaComun(reg);
                                            repintarUnidades = true;
                                        }
                                        else if(reg.Modificar) //SE MODIFICÓ LA OCUPACION
                                        {
                                            if (ocupacionActual != null)
                                            {
                                                ocupacionActual = ctrlRegistros.ModificarOcupacionComun(ocupacionActual, reg);
                                                ctrlPanelContenedorOcupaciones.Activa().RepintarOcupacion(ocupacionActual);
                                            }
                                        }
                                        else //SE ELIMINO LA OCUPACION
                                        {
                                            // EliminarOcupacionComun returns the removed
                                            // occupation; when it returns null, there is nothing
                                            // on the panel to remove.
                                            ocupacionActual = ctrlRegistros.EliminarOcupacionComun(reg);
                                            if (ocupacionActual != null) ctrlPanelContenedorOcupaciones.Activa().EliminarOcupacion(ocupacionActual);
                                        }
                                        // An add, modify or delete on an existing reservation
                                        // always requests a unit repaint, even when the in-memory
                                        // lookup returned null.
                                        repintarUnidades = true;
                                    }
                                }
                                else //CAUSA COMUN E INFORMACION OPERACION (SEÑA)
                                {
                                    if (reg.Operacion != 0)
                                    {
                                        // Agregar and Modificar together mean that a deposit is
                                        // being confirmed. This test must come before the plain
                                        // Agregar case, which would otherwise also match.
                                        if(reg.Modificar && reg.Agregar)
                                        {
                                            ocupacionActual = ctrlRegistros.ConfirmarSeña(reg);
                                            if (ocupacionActual != null)
                                            {
                                                // The whole reservation of the confirmed stay is
                                                // repainted, not just this occupation, through the
                                                // cast to cEstadia.
                                                ctrlPanelContenedorOcupaciones.Activa().RepintarOcupaciones(((cEstadia)ocupacionActual).Reserva());
                                                repintarUnidades = true;
                                            }
                                        }
                                        else if (reg.Agregar)
                                        {
                                            // The operation is stored even when ocupacionActual is
                                            // null; only the reservation refresh that follows
                                            // needs both values.
                                            cOperacion operacionSeña = ctrlRegistros.AgregarOperacionYPago(reg);
                                            if (ocupacionActual != null && operacionSeña != null)
                                            {
                                                cReserva resAfectada = ctrlRegistros.TraerReserva(operacionSeña);
                                                ctrlReservas ctrlRes = new ctrlReservas();
                                                if (resAfectada != null)
                                                {
                                                    // The panel is redrawn only when
                                                    // CambiarEstadoPendiente reports a change, but the
                                                    // open reservation form is refreshed either way.
                                                    if (ctrlRes.CambiarEstadoPendiente(resAfectada))
                                                    {
                                                        ctrlPanelContenedorOcupaciones.Activa().RepintarOcupaciones(resAfectada);
                                                    }
                                                    frm_reserva formActualizar = (frm_reserva)ctrlFormsReservas.Activa().BuscarForm(resAfectada);
                                                    if (formActualizar != null) formActualizar.ActualizarDatos();
                                                }
                                            }
                                        }
                                        else
                                            ctrlRegistros.ModificarEliminarSeña(reg);
                                    }
                                    else if (reg.Venta != 0)
                                    {
                                        // Sale changes in this branch trigger no repaint or form
                                        // refresh.
                                        ctrlRegistros.abmVenta(reg);
                                    }
                                    else //MODIFICACIONES A UNA CAUSA COMUN, NO CONFIRMANDO SEÑA
                                    {
                                        // Set before the sub-branches, so the repaint after the
                                        // loop still happens even if one of them throws.
                                        repintarUnidades = true;
                                        if (reg.Modificar)
                                        {
                                            if (reg.Lugar != 0)
                                            {
                                                cLugar lugarACambiar = ocupacionActual.Lugar;
                                                ctrlCausaComun.ActualizarUbicacion(ocupacionActual, reg.Lugar);
                                                ctrlPanelContenedorOcupaciones.Activa().CambiarLugar(ocupacionActual, lugarACambiar);
                                            }
                                            // Here the returned occupation is not assigned, so
                                            // ocupacionActual keeps the object found in memory for
                                            // the form refresh below.
                                            ctrlRegistros.ModificarOcupacionComun(ocupacionActual, reg);
                                        }
                                        else if (reg.Agregar)
                                        {
                                            ocupacionActual = ctrlRegistros.AgregarCausaComun(reg);
                                        }
                                        else
                                        {
                                            ocupacionActual = ctrlRegistros.EliminarOcupacionComun(reg);
                                            if (ocupacionActual != null) ctrlPanelContenedorOcupaciones.Activa().EliminarOcupacion(ocupacionActual);
                                        }
                                    }
                                }
                                // Only stays have a reservation window to refresh; shared causes
                                // have none.
                                if (ocupacionActual != null)
                                {
                                    if (ocupacionActual is cEstadia)
                                    {
                                        frm_reserva formActualizar = (frm_reserva)ctrlFormsReservas.Activa().BuscarForm(((cEstadia)ocupacionActual).Reserva());
                                        if (formActualizar != null) formActualizar.ActualizarDatos();
                                    }
                                }
                            }
                        }
                        else//CAMBIOS EN RESERVA, CLIENTE, OPERACION
                        {
                            // Without an occupation id, a non-zero Reserva targets a reservation;
                            // otherwise the record targets the general level of units, cash and
                            // notes.
                            if (reg.Reserva != 0) //CAMBIOS A NIVEL RESERVA
                            {
                                cReserva resActualizar = null;
                                // Venta and Operacion are tested before any flag combination, so a
                                // record with either id set is never treated as a close, an
                                // observation or a date change.
                                if (reg.Venta != 0)
                                {
                                    resActualizar = ctrlRegistros.CambiarCliente(reg);
                                    repintarUnidades = true;
                                    ctrlPanelContenedorOcupaciones.Activa().RepintarOcupaciones(resActualizar);
                                }
                                else if(reg.Operacion != 0)
                                {
                                    resActualizar = ctrlRegistros.CambiarEstado(reg);
                                    if (resActualizar != null)
                                    {
                                        ctrlPanelContenedorOcupaciones.Activa().RepintarOcupaciones(resActualizar);
                                        repintarUnidades = true;
                                    }
                                }
                                else if ((reg.Agregar && reg.Modificar) && reg.Eliminar)
                                {
                                    // The panel follows whatever state Cerrada reports after the
                                    // call: a closed reservation is closed on the panel, otherwise
                                    // it is reopened.
                                    resActualizar = ctrlRegistros.CerrarReserva(reg);
                                    if (resActualizar != null)
                                    {
                                        if (resActualizar.Cerrada()) ctrlPanelContenedorOcupaciones.Activa().CerrarReserva(resActualizar);
                                        else ctrlPanelContenedorOcupaciones.Activa().AbrirReserva(resActualizar);
                                    }
                                }
                                else if (reg.Modificar && reg.Eliminar)
                                {
                                    // An observation change only updates the tooltip; no unit
                                    // repaint is requested.
                                    resActualizar = ctrlRegistros.CambiarObservacion(reg);
                                    if (resActualizar != null)
                                        ctrlPanelContenedorOcupaciones.Activa().ActualizarToolTip(resActualizar);
                                }
                                else if (reg.Agregar && reg.Eliminar)
                                {
                                    // The comment change itself triggers no panel update; only the
                                    // form refresh below applies.
                                    resActualizar = ctrlRegistros.CambiarComentarios(reg);
                                }
                                else if (reg.Agregar && reg.Modificar)
                                {
                                    //CAMBIOS desayuno
                                    resActualizar = ctrlRegistros.CambiarDesayuno(reg);
                                }
                                else if (reg.Agregar || reg.Modificar) //AGREGAR O MODIFICAR UNA NUEVA RESERVA
                                {
                                    repintarUnidades = true;
                                    resActualizar = ctrlRegistros.abmReserva(reg);
                                }
                                else if (reg.Eliminar)
                                {
                                    // Eliminar alone stands for a date change here, not a
                                    // deletion, and it requests a unit repaint.
                                    resActualizar = ctrlRegistros.CambiarFechas(reg);
                                    repintarUnidades = true;
                                }
                                // Shared tail for all reservation branches: if a form for that
                                // reservation is open, it reloads its data.
                                if (resActualizar != null)
                                {
                                    frm_reserva formActualizar = (frm_reserva)ctrlFormsReservas.Activa().BuscarForm(resActualizar);
                                    if (formActualizar != null) formActualizar.ActualizarDatos();
                                }
                            }
                            else //CAMBIOS A NIVEL GENERAL UNIDAD
                            {
                                // With Reserva zero, Operacion and Venta refer to cash-level and
                                // notes-level changes rather than reservation ones.
                                if (reg.Operacion != 0)
                                {
                                    if (reg.Venta != 0)
                                        ctrlRegistros.Contratos(reg);
                                    else
                                    {
                                        // Modificar with Eliminar is tested before the single
                                        // flags, because either flag alone would otherwise match
                                        // below.
                                        if(reg.Modificar && reg.Eliminar) ctrlRegistros.VerificarYDesverificar(reg);
                                        else
                                        {
                                            if (reg.Agregar)
                                            {
                                                cOperacion ope = ctrlRegistros.AgregarOperacionYPago(reg);
                                                if (ope != null)
                                                {
                                                    // The window of the operation's cash box reloads its
                                                    // grid at once with OperacionesConcretadas(false).
                                                    // The form of the linked reservation, if one is
                                                    // open, is refreshed too.
                                                    frm_caja formCajaActualizar = (frm_caja)ctrlFormsCajas.Activa().BuscarForm(ope.Caja());
                                                    if (formCajaActualizar != null) formCajaActualizar.ActualizarGrilla(ope.Caja().OperacionesConcretadas(false));
                                                    cReserva resOperacion = ctrlRegistros.TraerReserva(ope);
                                                    if (resOperacion != null)
                                                    {
                                                        frm_reserva formActualizar = (frm_reserva)ctrlFormsReservas.Activa().BuscarForm(resOperacion);
                                                        if (formActualizar != null) formActualizar.ActualizarDatos();
                                                    }
                                                }
                                            }
                                            else if(reg.Modificar) ctrlRegistros.ModificarComentario(reg);
                                            else if(reg.Eliminar) ctrlRegistros.CerrarCaja(reg);
                                        }
                                        // Set whichever branch above ran, so every open cash window
                                        // is reloaded once after the loop.
                                        actualizarCajas = true;
                                    }
                                }
                                else 
                                {
                                    if (reg.Venta != 0)
                                    {
                                        ctrlRegistros.Notas(reg);
                                        // Notes windows are refreshed once after the loop rather
                                        // than once per record.
                                        actualizarNotas = true;
                                    }
                                    else
                                    {
                                        // Only adding a place is handled; a Lugar record without
                                        // Agregar does nothing. The new place returned by
                                        // AgregarLugar is drawn as a unit immediately.
                                        if (reg.Lugar != 0)
                                        {
                                            if (reg.Agregar)
                                                ctrlPanelContenedorOcupaciones.Activa().DibujarNuevaUnidad(ctrlRegistros.AgregarLugar(reg.Lugar));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex) {
                        // Records every id and flag of the failed record, so that the combined
                        // error message identifies it.
                        mensaje += "Reg:" + regActual.ID + " ,Ocu: " + regActual.Ocupacion + ",Res: " + regActual.Reserva + ",Ope: " + regActual.Operacion + ",Ven: " + regActual.Venta + ",Lug: " + regActual.Lugar + ",A: " + regActual.Agregar + ",M: " + regActual.Modificar + ",B: " + regActual.Eliminar +"...Mensaje:" + ex.Message+"\n";
                    }
                }
                // Each refresh after the loop has its own try, so a failure in one, such as the
                // panel repaint, does not skip the cash or notes refresh.
                try
                {
                    // Runs once for the whole batch, however many records set the flag.
                    if (repintarUnidades) ctrlPanelContenedorOcupaciones.Activa().CambiarOcupaciones();
                }
                catch (Exception ex) { mensaje += "Error gráfico." + ex.Message + "\n"; }
                try
                {
                    if (actualizarCajas)
                    {
                        if (ctrlFormsCajas.Activa().HayFormulariosAbiertos())
                        {
                            foreach (System.Windows.Forms.Form frmActualizando in ctrlFormsCajas.Activa().Abiertos())
                            {
                                // Each open form listed by ctrlFormsCajas is cast to frm_caja; if
                                // the cast throws, the error is logged and the remaining forms are
                                // skipped.
                                frm_caja frmCajaActualizar = (frm_caja)frmActualizando;
                                frmCajaActualizar.Actualizar();
                            }
                        }
                    }
                }
                catch(Exception ex) { mensaje += " Error de caja:  " + ex.Message + "\n"; }

                try
                {
                    if (actualizarNotas)
                    {
                        if (ctrlFormsNotas.Activa().HayFormulariosAbiertos())
                        {
                            foreach (System.Windows.Forms.Form frmActualizando in ctrlFormsNotas.Activa().Abiertos())
                            {
                                frm_notas frmNotasActualizar = (frm_notas)frmActualizando;
                                // Every open notes window reloads itself through its own
                                // Actualizar.
                                frmNotasActualizar.Actualizar();
                            }
                        }
                    }
                }
                catch (Exception ex) { mensaje += " Error de caja:  " + ex.Message + "\n"; }
                // If more records arrived while this batch ran, the method calls itself with null
                // to process them before queuing registroNuevo; each nested pass repeats this
                // check.
                if (ctrlRegistros.FaltaActualizar()) Actualizar(null);
                // The new record is queued only after all pending records have been applied.
                ctrlRegistros.AgregarRegistro(registroNuevo);
                if (mensaje != "")
                {
                    // Rethrown so that the collected per-record errors reach the outer catch,
                    // which shows and mails them.
                    throw new Exception(mensaje);
                }
            }
            catch (Exception ex)
            {

                // The dialog appears only for collected sync errors. An exception raised while
                // mensaje is still empty skips the dialog but is still mailed.
                if (mensaje != "")
                {
                    frm_confirmacion frm = new frm_confirmacion("Mensaje de sincronización", ex.Message, true);
                    frm.ShowDialog();
                }
                cMail mail = new cMail();
                ctrlUsuarios ctrl = new ctrlUsuarios();
                // The version and the logged-in user are appended to the mail body to show where
                // the report came from.
                String mensajeMail = " Version=" + cConfiguracion.Version + " Usuario: " + cConfiguracion.UsuarioLogueado.Nombre;

                // One mail is sent for every exception that reaches this catch, whether or not the
                // dialog was shown.
                mail.EnviarMailDeErrores("errores@soporte.example", "Error individual", ex.Message + mensajeMail, "", ctrl.Buscar(32584738));
            }
        
        }
    }
}
