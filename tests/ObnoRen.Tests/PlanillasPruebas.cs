/*
 * Seeds, once per run, a fixed day F with six rooms, two units of a second type and two spare
 * units. The stays include arrivals, departures, stays that go on, a move between units and a
 * reservation in another state. Each printed report and form is then checked against that scene.
 * Reports go through Planilla, which shows the form, reads its grid, opens the print preview and
 * counts printed pages. Forms that need a user are driven by clicking their buttons from Shown
 * handlers or a Dialogos responder. Grid rows are filtered to this scene's P10 names and the Total
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using REPORTES;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// Printed sheets, maids and beach club over a day F with arrivals, departures, a change of
    /// unit, stays that go on, a cancelled reservation and two third-party units.
    /// </summary>
    public class PlanillasPruebas
    {
        /// <summary>
        /// Every date below is an offset in days from F: desde -3, hasta 0 is a stay that began
        /// three days before F and ends on F.
        /// </summary>
        private static readonly DateTime F = new DateTime(2031, 3, 10);
        /// <summary>
        /// xUnit makes a new instance per test, so these are static: the scene is seeded by the
        /// first constructor only, and the reservation ids stay known to later tests.
        /// </summary>
        private static bool _cargado;
        private static int _resBruno, _resDario;

        public PlanillasPruebas()
        {
            Entorno.Preparar();
            if (_cargado) return;
            // DNI 2 keeps this user apart from the one the start-up test inserts with DNI 1.
            int usuario = Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Usuario Planillas', 2, 'x', 1, 1)");
            // Creates a unit of the given type id, with condition and reservation type fixed at 1,
            // and returns its id.
            Func<string, int, int> lugar = (nombre, tipo) => Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES (@p0, @p1, 1, 1)", nombre, tipo);
            // u[0] to u[5] are rooms P10 101 to P10 106, all of type 1.
            int[] u = new[] { "101", "102", "103", "104", "105", "106" }.Select(n => lugar("P10 " + n, 1)).ToArray();
            int e1 = lugar("P10 E1", 2), e2 = lugar("P10 E2", 2);
            // The Q10 units take no stays: only the maid test uses them, and the P10 filter keeps
            // them out of reports.
            lugar("Q10 M1", 1);
            lugar("Q10 M2", 1);
            // Inserts the client, then its reservation with dates offset from F, observations "Obs
            // " plus the name, and the meal plan stored as its int value.
            Func<int, string, int, eComida, int, int, int> reserva = (dni, nombre, estado, comida, desde, hasta) =>
            {
                Entorno.Insertar("INSERT INTO Clientes (dni, nombre, telefono, mail) VALUES (@p0, @p1, '4455', '')", dni, nombre + " Planillas");
                return Entorno.Insertar("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                    "VALUES (@p0, @p1, 1, @p2, @p3, @p4, NOW(), '', @p5, @p6, 0)", dni, estado, usuario, F.AddDays(desde), F.AddDays(hasta), "Obs " + nombre, (int)comida);
            };
            // Inserts one occupation of a reservation into a unit, with a fixed amount of 100, its
            // passenger count and whether it has a crib.
            Action<int, int, int, int, int, bool> estadia = (res, lug, desde, hasta, pax, cuna) => Entorno.Insertar(
                "INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, @p1, @p2, @p3, 100, 1, @p4, @p5)",
                lug, F.AddDays(desde), F.AddDays(hasta), res, pax, cuna);
            // Ana arrives on F with a crib, which yields Check-In, Llegada and "Ingreso con cuna".
            estadia(reserva(41000001, "Ana", 2, eComida.ConCena, 0, 3), u[0], 0, 3, 2, true);
            // Bruno leaves on F; his reservation id appears in the pickup notice.
            estadia(_resBruno = reserva(41000002, "Bruno", 2, eComida.SinMedia, -3, 0), u[1], -3, 0, 3, false);
            estadia(reserva(41000003, "Carla", 3, eComida.ConTodasLasComidas, -2, 2), u[2], -2, 2, 2, false);
            // Eva's stay spans F, yet no expected list contains her: reservations in state 5 must
            // stay out of every report, and 104 reads as free.
            estadia(reserva(41000005, "Eva", 5, eComida.ConCena, -1, 1), u[3], -1, 1, 4, false);
            // Dario has one reservation with two occupations: 105 until F, then 106 from F, which
            // Novedades shows as a change of unit "P10 105 → P10 106".
            _resDario = reserva(41000004, "Dario", 2, eComida.SinMedia, -2, 2);
            estadia(_resDario, u[4], -2, 0, 1, false);
            estadia(_resDario, u[5], 0, 2, 1, false);
            // E1 and E2 are of type 2, the units shown in the third-party and beach reports.
            estadia(reserva(41000006, "Fabio", 2, eComida.SinMedia, -3, 1), e1, -3, 1, 2, false);
            estadia(reserva(41000007, "Gina", 2, eComida.ConAlmuerzo, -4, 3), e2, -4, 3, 1, false);
            _cargado = true;
        }

        /// <summary>
        /// Single throws if the type id is absent from the loaded list.
        /// </summary>
        private static cTipoLugar Tipo(int id)
        {
            return new ctrlTiposLugares().DevolverLista().Single(t => t.ID() == id);
        }

        /// <summary>
        /// Formats as the grids display dates, so expected rows match FormattedValue text.
        /// </summary>
        private static string D(int dias)
        {
            return F.AddDays(dias).ToShortDateString();
        }

        /// <summary>
        /// Shows the report, opens its print preview with the Vista previa button and returns the
        /// grid rows of this test's units (cells joined by " | ") and the totals.
        /// </summary>
        private static List<string> Planilla(ReporteFrm frm)
        {
            List<string> filas = null;
            int paginas = 0, esperas = 0;
            string vista = null;
            ((PrintDocument)typeof(ReporteFrm).GetField("pdoc_reporte", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm)).PrintPage += (s, e) => paginas++;
            // The preview stays open until it has drawn the sheet.
            using (Dialogos dialogos = new Dialogos(f => { vista = f is PrintPreviewDialog ? f.Text : vista; return f is PrintPreviewDialog && paginas == 0 && ++esperas < 100; }))
            {
                // The responder keeps only the preview open, and only while no page has printed,
                // giving up after 100 checks of the 100 ms timer. Any other dialog is recorded and
                // closed, and vista keeps the preview's title.
                frm.Shown += (s, e) =>
                {
                    // Reads the first grid's cells as displayed and joins them with " | ", so an
                    // empty cell shows as nothing between separators.
                    filas = Entorno.Buscar<DataGridView>(frm)[0].Rows.Cast<DataGridViewRow>()
                        .Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue))).ToList();
                    // Opens the preview modally, so the Dialogos timer runs inside that loop; the
                    // report form closes once the preview has closed.
                    Entorno.Buscar<Button>(frm).Single(b => b.Name == "btn_vistaPrevia").PerformClick();
                    frm.Close();
                };
                Application.Run(frm);
                Assert.NotNull(vista);
                // Every recorded dialog must start with the preview's title, so any other message
                // box fails the check.
                Assert.All(dialogos.Vistos, v => Assert.StartsWith(vista, v));
                // Counted through the PrintPage event of the form's private pdoc_reporte, reached
                // by reflection.
                Assert.True(paginas > 0);
            }
            return filas.Where(f => f.Contains("P10 ") || f.StartsWith("Total")).ToList();
        }

        [Fact]
        public void NovedadesListaLlegadasSalidasYCambiosDeUnidad()
        {
            // Departures, then changes, then arrivals. Carla and Eva, whose stays go on, are not
            // news.
            Assert.Equal(new[]
            {
                "Salida | P10 102 | Bruno Planillas | 3 | Obs Bruno",
                "Cambio de unidad | P10 105 → P10 106 | Dario Planillas | 1 | Obs Dario",
                "Llegada | P10 101 | Ana Planillas | 2 | Obs Ana",
            }, Planilla(new NovedadesFrm(F)));
        }

        [Fact]
        public void BolsoPlayeroUnoPorPasajeroAlojado()
        {
            // One row per unit with guests on F: Bruno and Dario's 105 have left. The total is
            // 2+2+1+2+1 = 8.
            Assert.Equal(new[]
            {
                "P10 101 | Ana Planillas | 2", "P10 103 | Carla Planillas | 2", "P10 106 | Dario Planillas | 1",
                "P10 E1 | Fabio Planillas | 2", "P10 E2 | Gina Planillas | 1", "Total |  | 8",
            }, Planilla(new BolsoPlayeroFrm(F)));
        }

        [Fact]
        public void CheckInYCheckOutDelDia()
        {
            // Dario appears twice, checking in to 106 and out of 105.
            Assert.Equal(new[]
            {
                "Check-In | P10 101 | Ana Planillas | 4455 | 2 | " + D(0) + " | " + D(3),
                "Check-In | P10 106 | Dario Planillas | 4455 | 1 | " + D(0) + " | " + D(2),
                "Check-Out | P10 102 | Bruno Planillas | 4455 | 3 | " + D(-3) + " | " + D(0),
                "Check-Out | P10 105 | Dario Planillas | 4455 | 1 | " + D(-2) + " | " + D(0),
            }, Planilla(new In_OutFrm(F)));
        }

        [Fact]
        public void RetiroLavaderoYMucamaDeUnTipoDeUnidad()
        {
            // Type 1 keeps E1 and E2 out. Pickup notices list only the departures, with their
            // reservation id last.
            cTipoLugar habitaciones = Tipo(1);
            // In the laundry check below, Carla is on day 2 of her stay on F, so she gets towels
            // for her 2 guests and no linen. Departures get everything for their guests. The
            // totals are linen 3+0+1 = 4 and towels 3+2+1 = 6.
            Assert.Equal(new[]
            {
                "P10 102 | Bruno Planillas | 3 | " + D(-3) + " | " + D(0) + " | " + _resBruno,
                "P10 105 | Dario Planillas | 1 | " + D(-2) + " | " + D(0) + " | " + _resDario,
            }, Planilla(new AvisosDeRetiroFrm(F, habitaciones)));
            // Blancos every 3 days, Toallas every 2; on departure day, everything.
            Assert.Equal(new[] { "P10 102 | 3 | 3 | 3", "P10 103 | 2 | 0 | 2", "P10 105 | 1 | 1 | 1", "Total |  | 4 | 6" },
                Planilla(new LavaderoFrm(F, habitaciones)));

            // Only 103 gets a maid, so its row alone shows a name and the others end blank.
            int rosa = Entorno.Insertar("INSERT INTO Mucamas (nombre) VALUES ('Rosa Planillas')");
            cBaseDatos.Ejecutar("INSERT INTO AsignacionesMucamas (idLugar, idMucama) SELECT id, @p0 FROM Lugares WHERE nombre = 'P10 103'", rosa);
            // Arrivals read Ingreso, with the crib noted; departures read Salida; Carla's second
            // day reads Toallas.
            Assert.Equal(new[]
            {
                "P10 101 | Ana Planillas | 2 | Ingreso con cuna | ",
                "P10 102 | Bruno Planillas | 3 | Salida | ",
                "P10 103 | Carla Planillas | 2 | Toallas | Rosa Planillas",
                "P10 105 | Dario Planillas | 1 | Salida | ",
                "P10 106 | Dario Planillas | 1 | Ingreso | ",
            }, Planilla(new CambiosUnidadesFrm(F, habitaciones)));

            // With a single unit type, listed after a type that is not one, the menu item runs
            // the report for that unit type.
            List<int> unidades = new ctrlTiposLugares().ListaSoloUnidades().Select(t => t.ID()).ToList();
            // Built with nulls only to reach the menu handler, and disposed in finally.
            Frm_index principal = new Frm_index(null, null, null, null, null);
            try
            {
                // (id = 2) gives 1 for type 2 and 0 for every other type that was a unit, leaving
                // type 2 as the single unit type.
                cBaseDatos.Ejecutar("UPDATE TiposLugares SET unidad = (id = 2) WHERE unidad");
                ToolStripMenuItem retiro = (ToolStripMenuItem)typeof(Frm_index).GetField("tsm_avisoRetiro", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(principal);
                // Calls the private MouseEnter handler directly, as hovering the menu item would.
                typeof(Frm_index).GetMethod("avisoDeRetiroToolStripMenuItem_MouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(principal, new object[] { retiro, EventArgs.Empty });
                // The Tag holds the cached type instance itself.
                Assert.Same(Tipo(2), retiro.Tag);
            }
            finally
            {
                // Marks again every type that was a unit before.
                foreach (int id in unidades) cBaseDatos.Ejecutar("UPDATE TiposLugares SET unidad = 1 WHERE id = @p0", id);
                // Reloading refreshes the cached type objects, so later tests see the restored
                // flags.
                new ctrlTiposLugares().DevolverLista();
                principal.Dispose();
            }
        }

        [Fact]
        public void UnidadesDeTercerosImprimenSoloLasTareasQueQuedanAsignadas()
        {
            List<string> filas = null;
            frm_asignacionesExternas frmAE = new frm_asignacionesExternas(F);
            using (new Dialogos(f =>
            {
                // Only this form is handled here; any other dialog is closed by Dialogos.
                if (f != frmAE) return false;
                DataGridView grilla = Entorno.Buscar<DataGridView>(f)[0];
                // Skip(1) drops the checkbox column, leaving unit, task, guest and the last cell.
                filas = grilla.Rows.Cast<DataGridViewRow>().Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.FormattedValue))).ToList();
                // Unchecking E2 must keep its task out of what gets printed.
                grilla.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "P10 E2").Cells[0].Value = false;
                // Returning true leaves the closing of the form to the print button.
                Entorno.Buscar<Button>(f).Single(b => b.Name == "btn_imprimir").PerformClick();
                return true;
            }))
                frmAE.ShowDialog();

            // On F, Fabio is on day 3 of his stay, so he gets linen. Gina is on day 4, so she gets
            // towels.
            Assert.Equal(new[] { "P10 E1 | Blancos | Fabio Planillas | ", "P10 E2 | Toallas | Gina Planillas | " }, filas.Where(f => f.Contains("P10 ")));
            Assert.True(frmAE.Imprimir);
            // After E2 was unchecked, frmAE.Lista holds E1 only, and the report prints just that
            // task.
            Assert.Equal(new[] { "P10 E1 | Fabio Planillas | 2 | Blancos | " }, Planilla(new CambiosUnidadesFrm(F, Tipo(2), frmAE.Lista)));

            // Closed without Imprimir: nothing to print.
            frm_asignacionesExternas cerrado = new frm_asignacionesExternas(F);
            // Closed by Dialogos without clicking print, so Imprimir stays false.
            using (new Dialogos())
                cerrado.ShowDialog();
            Assert.False(cerrado.Imprimir);
        }

        [Fact]
        public void PronosticoDeLimpiezaCuentaLosCambiosDeTercerosDiaADia()
        {
            // As Frm_index.tsm_pronosticoLimpieza_Click builds the chart.
            cGrafico grafico = new cGrafico("Limpieza", true);
            ctrlMucamas ctrlM = new ctrlMucamas();
            // Six days, F-3 to F+2, each giving one point per change type.
            for (DateTime fecha = F.AddDays(-3); fecha < F.AddDays(3); fecha = fecha.AddDays(1))
            {
                List<object> detalles = ctrlM.ExternasConDeberes(fecha);
                foreach (cTipoCambio tc in new ctrlTiposCambios().DevolverLista())
                    grafico.AgregarDato(tc.Descripcion, fecha, ctrlM.CantidadDe(detalles, tc));
            }
            // Counted per third-party unit. For linen, Gina has day 3 on F-1, Fabio has day 3 on
            // F, Fabio leaves on F+1, and Gina has day 6 on F+2. For towels, each day from F-2 has
            // one unit on an even day or leaving.
            Assert.Equal(new decimal[] { 0, 0, 1, 1, 1, 1 }, grafico.Series()["Blancos"].Values);
            Assert.Equal(new decimal[] { 0, 1, 1, 1, 1, 1 }, grafico.Series()["Toallas"].Values);
        }

        [Fact]
        public void ComedorDesayunoConHuespedesYAlmuerzoCenaSinEllos()
        {
            // Breakfast covers those who slept the night before F, so Ana is absent and Bruno and
            // Dario's 105 count. Totals go by plan: 3+1+2 = 6 without half board.
            Assert.Equal(new[]
            {
                "P10 102 | Bruno Planillas | 3 | Sin media pensión",
                "P10 103 | Carla Planillas | 2 | Pensión completa",
                "P10 105 | Dario Planillas | 1 | Sin media pensión",
                "P10 E1 | Fabio Planillas | 2 | Sin media pensión",
                "P10 E2 | Gina Planillas | 1 | Media pensión con almuerzo",
                "Total |  | 6 | Sin media pensión", "Total |  | 2 | Pensión completa", "Total |  | 1 | Media pensión con almuerzo",
            }, Planilla(new DesayunoFrm(F, true)));
            // Lunch and dinner cover those staying after F whose plan includes a meal, so Dario's
            // 106 and Fabio are left out.
            Assert.Equal(new[]
            {
                "P10 101 | 2 | Media pensión con cena", "P10 103 | 2 | Pensión completa", "P10 E2 | 1 | Media pensión con almuerzo",
                "Total | 2 | Media pensión con cena", "Total | 2 | Pensión completa", "Total | 1 | Media pensión con almuerzo",
            }, Planilla(new DesayunoFrm(F, false)));
        }

        [Fact]
        public void OcupacionDeHotelYDeBalnearioListanCadaUnidad()
        {
            // Only type 1 rooms are listed, each one even when empty; stays ending on F leave 102
            // and 105 blank.
            Assert.Equal(new[]
            {
                "P10 101 | Ana Planillas | 2 | " + D(0) + " | " + D(3), "P10 102 |  |  |  | ",
                "P10 103 | Carla Planillas | 2 | " + D(-2) + " | " + D(2), "P10 104 |  |  |  | ",
                "P10 105 |  |  |  | ", "P10 106 | Dario Planillas | 1 | " + D(0) + " | " + D(2),
            }, Planilla(new OcupacionFrm(F)));
            string hab = Tipo(1).Descripcion, ter = Tipo(2).Descripcion;
            List<string> balneario = Planilla(new OcupacionBalnearioFrm(F));
            // Eight rows for the eight P10 units of both types, each with its type's description.
            Assert.Equal(8, balneario.Count);
            Assert.Contains("P10 104 | " + hab + " |  |  |  | ", balneario);
            Assert.Contains("P10 E1 | " + ter + " | Fabio Planillas | 4455 | " + D(-3) + " | " + D(1), balneario);
        }

        [Fact]
        public void MucamasGuardanSusUnidadesQuePasanDeUnaAOtra()
        {
            List<string> vistos = null, buscadas = null;
            frm_asignacionesMucamas frm = new frm_asignacionesMucamas();
            Action<string, string[]> guardar = (nombre, unidades) =>
            {
                // Each call adds a maid, names her, checks exactly the given units, saves, and
                // leaves the edit mode.
                Entorno.Buscar<Button>(frm).Single(b => b.Name == "btn_agregar").PerformClick();
                Entorno.Buscar<TextBox>(frm).Single(t => t.Name == "txt_nombre").Text = nombre;
                CheckedListBox lista = Entorno.Buscar<CheckedListBox>(frm)[0];
                for (int i = 0; i < lista.Items.Count; i++)
                    lista.SetItemChecked(i, unidades.Contains(lista.Items[i].ToString()));
                Entorno.Buscar<Button>(frm).Single(b => b.Name == "btn_guardar").PerformClick();
                Entorno.Buscar<Button>(frm).Single(b => b.Name == "btn_cancelar").PerformClick();
            };
            using (Dialogos dialogos = new Dialogos())
            {
                frm.Shown += (s, e) =>
                {
                    guardar("Marta Planillas", new[] { "Q10 M1", "Q10 M2" });
                    // Nora takes Q10 M2, which must move it away from Marta.
                    guardar("Nora Planillas", new[] { "Q10 M2" });
                    // A blank name must raise the "Ingrese el nombre" message and save nothing, so
                    // Q10 M1 stays Marta's.
                    guardar("  ", new[] { "Q10 M1" });
                    // The last row selected, the search shrinks the list: the panel shows the maid left.
                    DataGridView grilla = Entorno.Buscar<DataGridView>(frm)[0];
                    // The last row is selected, so the search below removes the selected maid.
                    grilla.CurrentCell = grilla.Rows[grilla.Rows.Count - 1].Cells[0];
                    Entorno.Buscar<TextBox>(frm).Single(t => t.Name == "txt_buscar").Text = "Marta";
                    buscadas = grilla.Rows.Cast<DataGridViewRow>().Select(r => ((cMucama)r.DataBoundItem).Nombre).ToList();
                    // The name box must follow the selection to the remaining maid, hence Marta
                    // twice.
                    buscadas.Add(Entorno.Buscar<TextBox>(frm).Single(t => t.Name == "txt_nombre").Text);
                    frm.Close();
                };
                Application.Run(frm);
                vistos = dialogos.Vistos;
            }
            Assert.Contains(vistos, v => v.Contains("Ingrese el nombre de la mucama."));
            Assert.Equal(new[] { "Marta Planillas", "Marta Planillas" }, buscadas);
            Func<string, object> mucamaDe = u => cBaseDatos.Valor("SELECT m.nombre FROM AsignacionesMucamas a JOIN Mucamas m ON m.id = a.idMucama JOIN Lugares l ON l.id = a.idLugar WHERE l.nombre = @p0", u);
            Assert.Equal("Marta Planillas", mucamaDe("Q10 M1"));
            Assert.Equal("Nora Planillas", mucamaDe("Q10 M2"));
            cMucama marta = new ctrlMucamas().DevolverLista().Single(m => m.Nombre == "Marta Planillas");
            // Marta keeps only Q10 M1 after Q10 M2 passed to Nora.
            Assert.Equal(new[] { "Q10 M1" }, marta.Unidades().Select(u => u.Nombre));
        }

        [Fact]
        public void BalnearioMuestraCadaLugarConSuOcupacionDelDia()
        {
            frm_balneario frm = new frm_balneario(F);
            List<Label> lugares = null;
            frm.Shown += (s, e) =>
            {
                // Labels are taken in layout order, so index 3 is P10 104 and index 2 is P10 103.
                lugares = Entorno.Buscar<Label>(frm).Where(l => l.Text.StartsWith("P10 ")).ToList();
                frm.Close();
            };
            Application.Run(frm);
            string nl = Environment.NewLine;
            Assert.Equal(new[]
            {
                "P10 101" + nl + "Ana Planillas", "P10 102" + nl + "Libre", "P10 103" + nl + "Carla Planillas", "P10 104" + nl + "Libre",
                "P10 105" + nl + "Libre", "P10 106" + nl + "Dario Planillas", "P10 E1" + nl + "Fabio Planillas", "P10 E2" + nl + "Gina Planillas",
            }, lugares.Select(l => l.Text));
            // Free places are drawn in Silver.
            Assert.Equal(Color.Silver, lugares[3].BackColor);
            // An occupied place takes the colour of its reservation's state: Carla's reservation
            // is in state 3.
            Assert.Equal(new ctrlEstados().DevolverLista().Single(e => e.ID() == 3).Color.ToArgb(), lugares[2].BackColor.ToArgb());
        }
    }
}
