/*
 * Handlers for the main form's reports, statistics and support menus. The chart handlers ask for a
 * start and an end date in two modal date dialogs, which default to the grid state's Desde and
 * Hasta. They then query the reservations controller for each day's occupancies, add the totals to
 * a cGrafico and show it in a frm_grafico. The other handlers open report or query forms, build
 * report submenus when the mouse enters them, or send a support mail. Most handlers catch
 * exceptions and show the message in a frm_confirmacion dialog.
 */
using CLASES;
using CONTROLADORA;
using CONTROLES;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace ObnoRen
{
    public partial class Frm_index : Form
    {
        /// <summary>
        /// Charts, for each day, how many units are occupied, grouped by each reservation's origin,
        /// next to the free units. Both date dialogs are shown before either answer is checked.
        /// </summary>
        private void tsm_estadisticaOcupacional_Click(object sender, EventArgs e)
        {
            cGrafico grafico = new cGrafico("Dias ocupados segun su origen Reservas/Dias", true);
            frm_eleccionFechas frm = new frm_eleccionFechas("Desde",_estadoGrilla.Desde);
            frm.ShowDialog();

            frm_eleccionFechas frmhasta = new frm_eleccionFechas("Hasta",_estadoGrilla.Hasta);
            frmhasta.ShowDialog();
            // Cancelling either dialog charts nothing.
            if (!frm.Eligio || !frmhasta.Eligio) return;

            List<cEstadiaCompleja> lista;
            int unidades = _ctrlUnidades.DevolverLista().Count;

            // The start day is included and the end day is not, e.g. Desde 1 and Hasta 4 chart
            // days 1, 2 and 3. If Hasta is not after Desde, the chart is shown empty.
            for (DateTime fecha = frm.Fecha; fecha < frmhasta.Fecha; fecha = fecha.AddDays(1))
            {
                lista = _ctrlReservas.OcupacionesDelDia(fecha);
                foreach (cEstadiaCompleja estadia in lista)
                {
                    // Each occupancy adds 1 to the series named after its reservation's origin.
                    grafico.AgregarDato(estadia.Reserva().Origen, fecha, 1);
                }
                // The free count is all the units minus the day's occupancies, e.g. 20 units
                // with 14 occupancies charts 6 as "Desocupado".
                grafico.AgregarDato("Desocupado", fecha, unidades - lista.Count);
            }

            frm_grafico frmgrafico = new frm_grafico(grafico);
            frmgrafico.Show();
        }

        /// <summary>
        /// Charts one "PAX" series that sums the guests of all occupancies of each day, over the
        /// same half-open range from Desde up to the day before Hasta.
        /// </summary>
        private void tsm_estadisticaTurisitica_Click(object sender, EventArgs e)
        {
            cGrafico grafico = new cGrafico("Cant de turistas diarios", true);
            frm_eleccionFechas frm = new frm_eleccionFechas("Desde", _estadoGrilla.Desde);
            frm.ShowDialog();
            frm_eleccionFechas frmhasta = new frm_eleccionFechas("Hasta", _estadoGrilla.Hasta);
            frmhasta.ShowDialog();
            if (!frm.Eligio || !frmhasta.Eligio) return;
            List<cEstadiaCompleja> lista;
            for (DateTime fecha = frm.Fecha; fecha < frmhasta.Fecha; fecha = fecha.AddDays(1))
            {
                lista = _ctrlReservas.OcupacionesDelDia(fecha);
                foreach (cEstadiaCompleja estadia in lista)
                {
                    grafico.AgregarDato("PAX", fecha, estadia.Pax);
                }
            }

            frm_grafico frmgrafico = new frm_grafico(grafico);
            frmgrafico.Show();
        }

        /// <summary>
        /// The menu item's Tag picks the constructor flag: "1" passes true, and any other text
        /// passes false. The form is kept in _frm so AbrirEnOtroHilo can open it on a new thread.
        /// </summary>
        private void tsm_estadisticasCajas_Click(object sender, EventArgs e)
        {
            try
            {
                if(((ToolStripMenuItem)sender).Tag.ToString() == "1")
                    _frm = new frm_estadisticasCajas(true);
                else
                    _frm = new frm_estadisticasCajas(false);

                // _frm is assigned before the thread starts, because AbrirEnOtroHilo reads it from
                // there. Exceptions raised inside that thread are not caught by this try block.
                Thread dThread = new Thread(new ThreadStart(AbrirEnOtroHilo));
                dThread.Start();
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        private void tsm_Comparaciones_Click(object sender, EventArgs e)
        {
            try
            {
                frm_consultaCompOcupaciones frm = new frm_consultaCompOcupaciones();
                frm.Show();
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the forecast report for a chosen range. The start defaults to today and the end to
        /// a week later, and cancelling either dialog ends the handler quietly.
        /// </summary>
        private void tsm_forecast_Click(object sender, EventArgs e)
        {
            try
            {
                frm_eleccionFechas frm = new frm_eleccionFechas("Desde que fecha", DateTime.Today);
                frm.ShowDialog();
                if (frm.Eligio)
                {
                    frm_eleccionFechas frmhasta = new frm_eleccionFechas("Hasta que fecha", DateTime.Today.AddDays(7));
                    frmhasta.ShowDialog();
                    if (frmhasta.Eligio)
                    {
                        // A span longer than 31 days is rejected by throwing, and the catch shows
                        // the message. For example, a range from today to today plus 40 days is
                        // refused, while exactly 31 days is accepted.
                        if (frmhasta.Fecha.Subtract(frm.Fecha).TotalDays > 31)
                            throw new Exception("Elija un pronostico menor a 1 mes");
                        REPORTES.ForecastFrm frmReporte = new REPORTES.ForecastFrm(frm.Fecha, frmhasta.Fecha);
                        frmReporte.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message,true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Wires the report items to their handlers the first time the mouse enters them. An
        /// integer Tag matching a cTipoInforme value chooses the handler: Retiro, Mucama or
        /// Cambios.
        /// </summary>
        private void avisoDeRetiroToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                ctrlTiposLugares tiposlugares = new ctrlTiposLugares();
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                // With a single unit place type, the item itself becomes the clickable entry.
                if (tiposlugares.ListaSoloUnidades().Count == 1)
                {
                    // Once the Tag holds a cTipoLugar, later hovers skip this block, so the
                    // handler is subscribed only once.
                    if (!(item.Tag is cTipoLugar))
                    {
                        if (Convert.ToInt32(item.Tag) == (int)cTipoInforme.Retiro)
                            item.Click += tsm_retiroHotel_Click;
                        if (Convert.ToInt32(item.Tag) == (int)cTipoInforme.Mucama)
                            item.Click += tsm_mucama_Click;
                        if (Convert.ToInt32(item.Tag) == (int)cTipoInforme.Cambios)
                            item.Click += tsm_cambiosUnidades_Click;
                        // The Tag takes the single unit type, and the handler reads that place
                        // type from the Tag.
                        item.Tag = tiposlugares.ListaSoloUnidades()[0];
                    }
                }
                else
                {
                    // With several unit place types, a drop-down entry is built for each one. The
                    // build is skipped once the item has two or more drop-down entries, so
                    // repeated hovers do not add duplicates.
                    if (item.DropDownItems.Count < 2)
                    {
                        foreach (cTipoLugar tipo in tiposlugares.ListaSoloUnidades())
                        {
                            ToolStripMenuItem itemdrop = new ToolStripMenuItem(tipo.Descripcion);
                            if (Convert.ToInt32(item.Tag) == (int)cTipoInforme.Retiro)
                                itemdrop.Click += tsm_retiroHotel_Click;
                            if (Convert.ToInt32(item.Tag) == (int)cTipoInforme.Mucama)
                                itemdrop.Click += tsm_mucama_Click;
                            if (Convert.ToInt32(item.Tag) == (int)cTipoInforme.Cambios)
                                itemdrop.Click += tsm_cambiosUnidades_Click;
                            itemdrop.Tag = tipo;
                            // Inserting each entry at index 0 puts the entries in reverse order of
                            // ListaSoloUnidades, ahead of any existing drop-down items.
                            item.DropDownItems.Insert(0, itemdrop);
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
        /// Sends the text typed in frm_texto, up to 1000 characters, as an HTML support mail. The
        /// mail carries the hotel data and the logged-in user. An empty text sends nothing.
        /// </summary>
        private void tsm_soporte_Click(object sender, EventArgs e)
        {
            try
            {
                frm_texto frm = new frm_texto("Soporte EvdeNix","Mensaje",1000);
                frm.ShowDialog();
                if (frm.Texto != "")
                {
                    cMail mail = new cMail();
                    if (mail.EnviarMail("instalaciones@soporte.example", "SMTP_PASSWORD_PLACEHOLDER", "info@soporte.example",
                                        "Consulta soporte de " + cConfiguracion.Hotel.Nombre,
                                        mail.FormularDatosHotel() + "<h4>Mensaje: " + frm.Texto + "</h4>",
                                        cConfiguracion.UsuarioLogueado))
                    {
                        // Both success and failure are reported by throwing an exception, so the
                        // catch below shows the result in the confirmation dialog.
                        throw new Exception("El mensaje se envio correctamente. Por faavor espere a su respuesta.");
                    }
                    else
                    {
                        throw new Exception("El mensaje no se pudo enviar. Por faavor verifique su conección a internet.");
                    }
                }
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        private void tsm_localidades_Click(object sender, EventArgs e)
        {
            frm_abmLocalidades frm = new frm_abmLocalidades(false);
            frm.Show();
        }

        /// <summary>
        /// Builds a text summary of today's occupancies. It lists the occupancy percentage, the
        /// occupancy count, the count of distinct reservations, total pax, ADR, pax per meal plan
        /// and breakfast pax for check-outs.
        /// </summary>
        private void tsm_estadoActual_Click(object sender, EventArgs e)
        {
            try
            {
                List<cEstadiaCompleja> ocupaciones = _ctrlReservas.OcupacionesDelDia(DateTime.Today);
                int paxTotales = 0;
                List<cReserva> reservas = new List<cReserva>();

                foreach (cEstadiaCompleja item in ocupaciones)
                {
                    paxTotales += item.Pax;
                    // Contains keeps each reservation once, even when it has several occupancies
                    // today.
                    if(!reservas.Contains(item.Reserva())) 
                        reservas.Add(item.Reserva());
                }

                // Convert.ToDecimal makes this a decimal division, so the result keeps its
                // fraction. For example, 14 occupancies over 20 units gives 0.7, shown as 70, and
                // 1 over 3 gives 33.33 after rounding. With zero units the division throws, and
                // the catch shows the message.
                decimal porcentaje = Convert.ToDecimal(ocupaciones.Count) / _ctrlUnidades.DevolverLista().Count;
                porcentaje = Math.Round(porcentaje * 100, 2);

                string mensaje = "Porcentaje Ocupado: " + porcentaje + "% " +
                                 "\nCantidad de ocupaciones: " + ocupaciones.Count + 
                                 "\nCantidad de reservas: " + reservas.Count + 
                                 "\nPax totales: " + paxTotales +
                                 "\nADR: $" + _ctrlReservas.CalcularADRDiario(ocupaciones);

                Dictionary<string, int> dicc = _ctrlReservas.CalcularRegimenDiario(ocupaciones, DateTime.Today, null, false);

                // Adds one line per meal-plan key with its pax count.
                foreach (var kvp in dicc)
                {
                    mensaje += "\n" + kvp.Key + " = " + kvp.Value + " pax" + " ";
                }

                mensaje += "\nDesayuno check out = " + _ctrlReservas.PaxDesayunosPorCheckOut(DateTime.Today);
                frm_confirmacion frm = new frm_confirmacion("Estado actual", mensaje, true);
                frm.Show();
            }
            catch (Exception ex)
            {
                frm_confirmacion frm = new frm_confirmacion("Mensaje", ex.Message, true);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the beach-club status form for the date picked in the modal dialog.
        /// </summary>
        private void btn_balneario_Click(object sender, EventArgs e)
        {
            frm_eleccionFechas elegirfecha = new frm_eleccionFechas("Dia de estado");
            elegirfecha.ShowDialog();

            frm_balneario frm = new frm_balneario(elegirfecha.Fecha);
            frm.Show();
        }

        /// <summary>
        /// Opens the occupancy report for one chosen date. The Hotel setting of the establishment
        /// picks the hotel report, and any other establishment gets the beach-club report.
        /// </summary>
        private void tsm_ocupacion_Click(object sender, EventArgs e)
        {
            try
            {
                frm_eleccionFechas frm = new frm_eleccionFechas("Fecha que quiere ver");
                frm.ShowDialog();
                if (frm.Eligio)
                {
                    if(cConfiguracion.Establecimiento.Hotel)
                    {
                        REPORTES.OcupacionFrm frmReporte = new REPORTES.OcupacionFrm(frm.Fecha);
                        frmReporte.Show();
                    }
                    else
                    {
                        REPORTES.OcupacionBalnearioFrm frmReporte = new REPORTES.OcupacionBalnearioFrm(frm.Fecha);
                        frmReporte.Show();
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
        /// Disposes the designer's components container only when called from Dispose, then lets
        /// the base Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
