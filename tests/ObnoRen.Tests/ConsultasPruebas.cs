/*
 * Seeds one set of data in March 2033, only once per process, and checks query forms, reports and
 * charts against figures worked out from it. The constructor stores the ids of the places, the
 * third-party unit, one reservation and the user in static fields that the tests read. The helpers
 * reach private form fields and handlers through reflection, click buttons, read the DataTables
 * behind grids and reports, and read chart curves back from the last ZedGraph window. Most tests
 * close every open form at the end through CerrarTodo. The current-state test also adds
 * reservations for today and compares against counts taken before it adds them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using CONTROLES;
using ZedGraphControl = ZedGraph.ZedGraphControl;
using XDate = ZedGraph.XDate;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// Queries and statistics over March 2033: four reservations (one cancelled) in two rooms and
    /// a third-party unit, one of the year before, two registers and two contracts (one closed).
    /// </summary>
    public class ConsultasPruebas
    {
        /// <summary>
        /// Every seeded date is an offset from 1 March 2033, and chart points are looked up as M
        /// plus a day number.
        /// </summary>
        private static readonly DateTime M = new DateTime(2033, 3, 1);
        /// <summary>
        /// Static so the seed is inserted once even though xUnit creates an instance per test.
        /// Entorno.Preparar still runs every time.
        /// </summary>
        private static bool _datos;
        /// <summary>
        /// _nro numbers the clients created by Reserva, so their DNIs are 9100001, 9100002 and so
        /// on, in call order.
        /// </summary>
        private static int _hab1, _hab2, _depto, _r3, _usuario, _nro;

        public ConsultasPruebas()
        {
            Entorno.Preparar();
            if (_datos) return;
            _usuario = Sql("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Usuario Consultas', 9, 'x', 1, 1)");
            int dueno = Sql("INSERT INTO Propietarios (dni, nombre) VALUES (9009, 'Dueño Consultas')");
            int cuenta = Sql("INSERT INTO Cuentas (idBanco, numero, sucursal, idPropietario, propia) VALUES (@p0, '99-1', '', @p1, 0)", Sql("INSERT INTO Bancos (nombre) VALUES ('Banco Consultas')"), dueno);
            // The open contract runs one year from M with limits of 1000 a month and 5000 in
            // total.
            int contrato = Sql("INSERT INTO Contratos (idCuenta, descripcion, desde, hasta, limiteMensual, limiteTotal, cerrado) VALUES (@p0, 'Contrato C1', @p1, @p2, 1000, 5000, 0)", cuenta, M, M.AddYears(1));
            // A closed contract that starts and ends a year before M, listed only under closed
            // contracts.
            Sql("INSERT INTO Contratos (idCuenta, descripcion, desde, hasta, limiteMensual, limiteTotal, cerrado) VALUES (@p0, 'Contrato C0', @p1, @p1, 0, 0, 1)", cuenta, M.AddYears(-1));
            string lugar = "INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva, descripcion, idPropietario) VALUES (@p0, @p1, 1, 1, @p2, @p3)";
            _hab1 = Sql(lugar, "Consulta Hab 1", 1, null, null);
            _hab2 = Sql(lugar, "Consulta Hab 2", 1, null, null);
            // The third-party unit has type 2, a description and an owner, and its row in the
            // real-estate statement shows both.
            _depto = Sql(lugar, "Consulta Depto", 2, "Del dueño", dueno);
            // The arguments are place, start, nights, pax, amount, origin, state and meals. r1
            // holds room 1 from 1 to 5 March.
            int r1 = Reserva(_hab1, M, 4, 2, 400, 1, 3, 0);
            // Room 2 from 3 to 10 March, 7 nights at 1400, with origin 2 and meals 1. No operation
            // pays it.
            Reserva(_hab2, M.AddDays(2), 7, 3, 1400, 2, 2, 1);
            // The third-party unit from 2 to 6 March for 800. The deposit of 500 is tied to this
            // stay.
            _r3 = Reserva(_depto, M.AddDays(1), 4, 4, 800, 3, 3, 0);
            // State 5. The statistics expect no occupied unit on 10 March, so this stay must not
            // count.
            Reserva(_hab1, M.AddDays(9), 2, 2, 200, 1, 5, 0);
            // Three nights in March 2032, which the annual comparison reads as the previous year.
            Reserva(_hab1, M.AddYears(-1).AddDays(3), 3, 2, 300, 1, 3, 0);
            // Closed registers on 1 March and 1 April. The April one catches the operation dated
            // day 32.
            int caja1 = Sql("INSERT INTO Cajas (fecha, cerrada) VALUES (@p0, 1)", M), caja2 = Sql("INSERT INTO Cajas (fecha, cerrada) VALUES (@p0, 1)", M.AddMonths(1));
            int concepto = Sql("INSERT INTO Conceptos (descripcion) VALUES ('Concepto C')");
            string sub = "INSERT INTO Subconceptos (idConcepto, descripcion, ca, idUnidadExterna) VALUES (@p0, @p1, 0, @p2)";
            // Sub A and Sub B sit under Concepto C. The rent subconcept is under concept 3 and is
            // tied to the third-party unit.
            int subA = Sql(sub, concepto, "Sub A", null), subB = Sql(sub, concepto, "Sub B", null), alquiler = Sql(sub, 3, "Alquiler C", _depto);
            // Register, subconcept, payment method, amount, income, day of March, contract, stay of the reservation.
            Operacion(caja1, subA, 1, 300, true, 1, null, null);
            // A 50 expense by payment method 2, which the totals label Transferencia, on 3 March,
            // tied to the open contract.
            Operacion(caja1, subB, 2, 50, false, 2, contrato, null);
            // Day 32 is 2 April, in the April register. Only date-range queries reach it.
            Operacion(caja2, subA, 1, 120, true, 32, null, null);
            // The rent expense of 100 and the income of 30 below net −70 for the unit.
            Operacion(caja1, alquiler, 1, 100, false, 5, null, null);
            Operacion(caja1, alquiler, 1, 30, true, 6, null, null);
            // A 500 income by payment method 3 (Depósito) on 4 March, tied to the contract and to
            // r3's stay, so r3 owes 300.
            Operacion(caja1, 3, 3, 500, true, 3, contrato, Estadia(_r3));
            // Pays r1's 400 in full on 1 March.
            Operacion(caja1, 3, 1, 400, true, 0, null, Estadia(r1));
            _datos = true;
        }

        [Fact]
        public void ConceptosPorCajaYPorFechasConTotalesGraficoYReporte()
        {
            using (Dialogos dialogos = new Dialogos())
            {
                frm_consultaConceptos f = Abrir(new frm_consultaConceptos());
                ComboBox conceptos = C<ComboBox>(f, "cb_conceptos"), subconceptos = C<ComboBox>(f, "cb_subconceptos");
                conceptos.SelectedItem = conceptos.Items.Cast<cConcepto>().Single(c => c.Descripcion == "Concepto C");
                // The ID −1 entry stands for the whole concept and is left out of this list.
                Assert.Equal(new[] { "Sub A", "Sub B" }, subconceptos.Items.Cast<cSubconcepto>().Where(s => s.ID() != -1).Select(s => s.Descripcion));
                // The whole concept in the March register.
                subconceptos.SelectedItem = subconceptos.Items.Cast<cSubconcepto>().Single(s => s.ID() == -1);
                // Checked means the search runs by register. Unchecked, it runs by date range.
                C<CheckBox>(f, "cb_configuracion").Checked = true;
                ComboBox cajas = C<ComboBox>(f, "cb_cajas");
                cajas.SelectedItem = cajas.Items.Cast<cCaja>().Single(c => c.Fecha == M);
                Click(f, "btn_buscar");
                // The March register holds Sub A 300 in cash and Sub B 50 by transfer. The rent
                // lines are under another concept, so 2 rows and 300 − 50 = 250.
                Assert.Equal(2, Grilla(f).Rows.Count);
                Assert.Equal(" Efectivo $ 300,00 Transferencia $ -50,00 Total $250,00", C<Label>(f, "lbl_total").Text);

                // Sub A between dates takes both registers; 40 days chart by day.
                subconceptos.SelectedItem = subconceptos.Items.Cast<cSubconcepto>().Single(s => s.Descripcion == "Sub A");
                C<CheckBox>(f, "cb_configuracion").Checked = false;
                // The 40 days reach 10 April, so both Sub A incomes count: 300 + 120 = 420.
                Fechas(f, M, M.AddDays(40));
                Click(f, "btn_buscar");
                Assert.Equal(" Efectivo $ 420,00 Total $420,00", C<Label>(f, "lbl_total").Text);
                Click(f, "btn_grafico");
                // Points are keyed by day, so the operation at 10:00 on 2 March is read at
                // midnight of M + 1.
                Assert.Equal(300m, Punto("Sub A", 1));
                Assert.Equal(120m, Punto("Sub A", 32));
                Click(f, "btn_reporte");
                REPORTES.ReporteFrm r = Application.OpenForms.OfType<REPORTES.ReporteFrm>().Last();
                Assert.Equal("Desde: " + M.ToShortDateString() + " Hasta: " + M.AddDays(40).ToShortDateString(), r.Text);
                Assert.Equal(2, Reporte(r).Rows.Count);

                // A range with no data gives an empty grid and a plain zero total, with no notice.
                Fechas(f, M.AddYears(5), M.AddYears(5).AddDays(3));
                Click(f, "btn_buscar");
                Assert.Empty(Grilla(f).Rows);
                Assert.Equal(" Total $0", C<Label>(f, "lbl_total").Text);
                Assert.Empty(dialogos.Vistos);
            }
            CerrarTodo();
        }

        [Fact]
        public void ContratosConSusOperacionesEstadoSaldosDepositosYGrafico()
        {
            List<DataTable> reportes = new List<DataTable>();
            DataTable todas = null;
            using (Dialogos dialogos = new Dialogos(d =>
            {
                // Every report table is kept in the order shown, and the frm_seleccion grid is
                // captured when that window opens.
                if (d is REPORTES.ReporteFrm) reportes.Add(Reporte(d));
                if (d is frm_seleccion) todas = (DataTable)Entorno.Buscar<DataGridView>(d)[0].DataSource;
                return false;
            }))
            {
                frm_consultaContratos f = Abrir(new frm_consultaContratos());
                ComboBox contratos = C<ComboBox>(f, "cb_contratos");
                // Switching between closed and open changes the list: for account 99-1 only C0 is
                // closed and only C1 is open.
                C<RadioButton>(f, "rb_cerrados").Checked = true;
                Assert.Equal("Contrato C0", Assert.Single(contratos.Items.Cast<cContrato>(), c => c.Cuenta.Numero == "99-1").Descripcion);
                C<RadioButton>(f, "rb_abiertos").Checked = true;
                contratos.SelectedItem = Assert.Single(contratos.Items.Cast<cContrato>(), c => c.Cuenta.Numero == "99-1");

                // Before a search the statement has every operation of the contract.
                Click(f, "btn_reporte");
                Fechas(f, M, M.AddMonths(1));
                Click(f, "btn_buscar");
                Assert.Equal(" Transferencia $ -50,00 Depósito $ 500,00 Total $450,00", C<Label>(f, "lbl_total").Text);
                Click(f, "btn_reporte");
                // Running balance: the 50 expense leaves −50, then the 500 deposit brings it to
                // 450.
                Assert.Equal(new object[] { 0m, 50m, -50m, 500m, 0m, 450m }, reportes[1].Rows.Cast<DataRow>().SelectMany(r => new[] { r["Ingreso"], r["Egreso"], r["Saldo"] }));
                // Both contract operations fall inside March, so the filtered statement has as
                // many rows as the full one.
                Assert.Equal(reportes[0].Rows.Count, reportes[1].Rows.Count);
                Assert.Contains(dialogos.Vistos, v => v.Contains("Contrato C1") && v.Contains("Límite total $ 5000,00") && v.Contains("Saldo $ 450,00"));

                Click(f, "btn_ver");
                // The operation of 500 is linked to r3's stay, and column 2 of that row holds r3's
                // id.
                Assert.Equal(_r3, Fila(todas, "Importe", 500m)[2]);
                Click(f, "btn_saldosContratos");
                DataRow saldo = Fila(reportes.Last(), "Contrato", "Contrato C1");
                Assert.Equal(new object[] { 500m, 50m, 450m }, new[] { saldo["Ingresos"], saldo["Egresos"], saldo["Saldo"] });
                Click(f, "btn_imprimirDepositos");
                // Only the 500 by deposit shows up in the deposits report.
                Assert.Equal(500m, Assert.Single(reportes.Last().Rows.Cast<DataRow>())["Importe"]);
                Click(f, "btn_grafico");
                Assert.Equal(500m, Punto("Pago total", 3));
                Assert.Equal(50m, Punto("Sub B", 2));
            }
            CerrarTodo();
        }

        [Fact]
        public void UnidadDeTercerosConOperacionesFacturacionReporteYGrafico()
        {
            using (Dialogos dialogos = new Dialogos())
            {
                frm_consultaUnidadesExternas f = Abrir(new frm_consultaUnidadesExternas());
                ComboBox unidades = C<ComboBox>(f, "cb_unidades");
                unidades.SelectedItem = unidades.Items.Cast<cUnidadExterna>().Single(u => u.ID() == _depto);
                Fechas(f, M, M.AddDays(30));
                Click(f, "btn_buscar");
                // Operations are −100 + 30 = −70, billing is r3's 800, and together they give 730.
                Assert.Equal("Operaciones:  $ -70,00", C<Label>(f, "lbl_operaciones").Text);
                Assert.Equal("Facturación:  $ 800,00", C<Label>(f, "lbl_facturacion").Text);
                Assert.Equal(" Total $ 730,00", C<Label>(f, "lbl_total").Text);

                Click(f, "btn_reporte");
                DataTable reporte = Operaciones();
                // The two rent operations plus one billing row.
                Assert.Equal(3, reporte.Rows.Count);
                DataRow facturado = Fila(reporte, "Concepto", "Facturacion");
                // r3 is billed on its check-out date, 2 March plus 4 nights = 6 March.
                Assert.Equal(new object[] { _r3, 800m, M.AddDays(5) }, new[] { facturado["Num"], facturado["Importe"], facturado["Fecha"] });
                // 60 days or less: charted by day; the expense goes in negative.
                Click(f, "btn_grafico");
                Assert.Equal(new[] { -100m, 30m }, new[] { Punto("Operaciones", 5), Punto("Operaciones", 6) });
                Assert.Equal(800m, Punto("Facturado", 5));

                Fechas(f, M.AddYears(5), M.AddYears(5).AddDays(3));
                Click(f, "btn_buscar");
                Assert.Equal(" Total $ 0", C<Label>(f, "lbl_total").Text);
                Assert.Empty(dialogos.Vistos);
            }
            CerrarTodo();
        }

        [Fact]
        public void ClientesDelRangoConLoQueDebenYPagaron()
        {
            frm_consultaClientes f = Abrir(new frm_consultaClientes());
            Fechas(f, M, M.AddDays(30));
            Click(f, "btn_buscar");
            DataTable t = Grilla(f);
            // The cancelled reservation of the first client does not count.
            Assert.Equal(new object[] { 1, 4, 400m, 400m, 0m }, Valores(Fila(t, "DNI", 9100001)));
            Assert.Equal(new object[] { 1, 7, 1400m, 0m, 1400m }, Valores(Fila(t, "DNI", 9100002)));
            // r3: 800 with 500 paid, leaving 300. The total line sums 400 + 1400 + 800 = 2600 and
            // 400 + 500 = 900 paid.
            Assert.Equal(new object[] { 1, 4, 800m, 500m, 300m }, Valores(Fila(t, "DNI", 9100003)));
            Assert.Equal("Clientes: 3   Importe $ 2600,00   Pagado $ 900,00   Saldo $ 1700,00", C<Label>(f, "lbl_total").Text);
            Fechas(f, M.AddYears(5), M.AddYears(5));
            Click(f, "btn_buscar");
            Assert.Empty(Grilla(f).Rows);
            CerrarTodo();
        }

        [Fact]
        public void EstadoInmobiliarioSumaComoLaConsultaDeLaUnidad()
        {
            DataRow depto = null;
            using (Dialogos dialogos = new Dialogos(d =>
            {
                if (!(d is frm_consultaInmobiliaria)) return false;
                Fechas(d, M, M.AddDays(30));
                Click(d, "btn_buscar");
                depto = Fila(Grilla(d), "Unidad", "Consulta Depto");
                return false;
            }))
                Menu(Principal(), "tsm_estadoImnobiliario_Click");
            // The first column is skipped. The remaining columns must match the unit query: 1
            // reservation, 4 nights, 800 billed, −70 in operations, 730 in total.
            Assert.Equal(new object[] { "Del dueño", "Dueño Consultas", 1, 4, 800m, -70m, 730m }, depto.ItemArray.Skip(1));
        }

        [Fact]
        public void ConsultaAleatoriaMuestraUnSelectYRechazaLoDemas()
        {
            using (Dialogos dialogos = new Dialogos())
            {
                frm_ConsultasInternas f = Abrir(new frm_ConsultasInternas());
                TextBox consulta = C<TextBox>(f, "txt_consulta");
                consulta.Text = "select nombre, idTipoLugar from Lugares where nombre like 'Consulta %' order by nombre;";
                Click(f, "btn_buscar");
                Assert.Equal(new[] { "Consulta Depto", "Consulta Hab 1", "Consulta Hab 2" }, Grilla(f).Rows.Cast<DataRow>().Select(r => r[0]));
                // A plain DELETE and a SELECT followed by a DELETE must both be refused.
                foreach (string otra in new[] { "DELETE FROM Lugares", "SELECT 1; DELETE FROM Lugares" })
                {
                    consulta.Text = otra;
                    Click(f, "btn_buscar");
                }
                Assert.Equal(2, dialogos.Vistos.Count(v => v.Contains("Escriba una sola consulta SELECT.")));
                // The three seeded places are still there after both attempts.
                Assert.Equal(3, Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Lugares WHERE nombre LIKE 'Consulta %'")));
            }
            CerrarTodo();
        }

        [Fact]
        public void EstadisticaDeReservasEnSuHiloDiaPorDia()
        {
            Frm_index p = Principal();
            Menu(p, "tsm_estadisticasReservas_Click");
            // The handler keeps the statistics window in the private field _frm. The loop waits up
            // to 200 × 50 ms = 10 s for it to be shown with a handle.
            Form f = C<Form>(p, "_frm");
            for (int i = 0; i < 200 && !(f.Visible && f.IsHandleCreated); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            DataTable t = null;
            string total = null;
            Dictionary<string, SortedDictionary<DateTime, decimal>> grafico = null;
            // The window runs its dialog on the statistics thread: it is driven there.
            f.Invoke(new Action(() =>
            {
                try
                {
                    Fechas(f, M, M.AddDays(9));
                    Click(f, "btn_buscar");
                    t = Grilla(f);
                    total = C<Label>(f, "lbl_total").Text;
                    Click(f, "btn_grafico");
                    grafico = Grafico();
                }
                finally
                {
                    foreach (Form otra in Application.OpenForms.OfType<frm_grafico>().ToList()) otra.Close();
                    f.Close();
                }
            }));
            int unidades = Unidades();
            Assert.Equal(new[] { 1, 2, 3, 3, 2, 1, 1, 1, 1, 0 }, Columna(t, "Ocupadas"));
            Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 0, 0, 0, 1 }, Columna(t, "Salidas"));
            // Row for 3 March: 3 of the units occupied, occupancy 300/units percent, 1 arrival, no
            // departures, 3 reservations, 2 + 3 + 4 = 9 pax. The mean nightly rate is (400/4 +
            // 1400/7 + 800/4)/3 = 166.67.
            Assert.Equal(new object[] { 3, unidades - 3, Math.Round(300m / unidades, 2), 1, 0, 3, 9, 166.67m }, Fila(t, "Fecha", M.AddDays(2)).ItemArray.Skip(1));
            // From 1 to 10 March: 4 + 7 + 4 = 15 nights, and 2·4 + 3·7 + 4·4 = 45 pax.
            Assert.Equal("Noches ocupadas: 15   Pax: 45", total);
            Assert.Equal(1m, grafico["Salidas"][M.AddDays(9)]);
            Assert.Equal(3m, grafico["Ocupadas"][M.AddDays(3)]);
        }

        [Fact]
        public void OrigenesYPaxDiaPorDiaEnElGrafico()
        {
            Frm_index p = Principal();
            // Sets the private _estadoGrilla to a grid state built for M before the menu handlers
            // run.
            typeof(Frm_index).GetField("_estadoGrilla", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(p, new cEstadoGrillaOcupaciones(M));
            using (new Dialogos(Elegir(M, M.AddDays(10))))
                Menu(p, "tsm_estadisticaOcupacional_Click");
            // Nights by origin: r1 gives 4 for origin 1, r2 gives 7 for origin 2, r3 gives 4 for
            // origin 3. The cancelled reservation adds nothing.
            Assert.Equal(new[] { 4m, 7m, 4m }, new[] { "Directo", "Teléfono", "Página web" }.Select(o => Grafico()[o].Values.Sum()));
            // Free units count the third-party one as the stays do.
            Assert.Equal(Unidades() - 3, Punto("Desocupado", 2));
            using (new Dialogos(Elegir(M, M.AddDays(10))))
                Menu(p, "tsm_estadisticaTurisitica_Click");
            // The PAX curve sums to the same 45. On 3 March it is 2 + 3 + 4 = 9.
            Assert.Equal(45m, Grafico()["PAX"].Values.Sum());
            Assert.Equal(9m, Punto("PAX", 2));
            CerrarTodo();
        }

        [Fact]
        public void ComparacionAnualMesPorMesContraElAnioAnterior()
        {
            frm_consultaCompOcupaciones f = Abrir(new frm_consultaCompOcupaciones());
            Fechas(f, M, M.AddDays(30));
            Click(f, "btn_buscar");
            // One March row: 15 nights, 1500/(units·31) percent, 3 nights the year before, its own
            // percentage, and a difference of 15 − 3 = 12.
            Assert.Equal(new object[] { M, 15, Math.Round(1500m / (Unidades() * 31), 2), 3, Math.Round(300m / (Unidades() * 31), 2), 12 }, Assert.Single(Grilla(f).Rows.Cast<DataRow>()).ItemArray);
            Click(f, "btn_grafico");
            Assert.Equal(new[] { 15m, 3m }, new[] { "Período", "Año anterior" }.Select(s => Punto(s, 0)));
            // A range over two months: part of each, the last one up to its Hasta.
            Fechas(f, M.AddDays(-14), M.AddDays(1));
            Click(f, "btn_buscar");
            Assert.Equal(new[] { 0, 3 }, Columna(Grilla(f), "Noches"));
            Assert.Equal("Noches: 3   Año anterior: 0   Diferencia: 3", C<Label>(f, "lbl_total").Text);
            CerrarTodo();
        }

        [Fact]
        public void ForecastDeHastaUnMesYRechazoDeMasDias()
        {
            Frm_index p = Principal();
            // Chosen from M to M + 7, but the title ends at M + 6 and there are 7 rows, so the end
            // date is not included.
            using (new Dialogos(Elegir(M, M.AddDays(7))))
                Menu(p, "tsm_forecast_Click");
            REPORTES.ForecastFrm r = Application.OpenForms.OfType<REPORTES.ForecastFrm>().Single();
            Assert.Equal("Forecast del " + M.ToShortDateString() + " al " + M.AddDays(6).ToShortDateString(), r.Text);
            DataTable t = Reporte(r);
            Assert.Equal(new[] { 1, 2, 3, 3, 2, 1, 1 }, Columna(t, "Ocupadas"));
            Assert.Equal(new object[] { 1, 0, 3, 9, 166.67m }, Fila(t, "Fecha", M.AddDays(2)).ItemArray.Skip(4));
            CerrarTodo();

            // The queue answers the first run with a 32-day range, which is refused and opens no
            // forecast, and the second with 31 days, which gives 31 rows.
            using (Dialogos dialogos = new Dialogos(Elegir(M, M.AddDays(32), M, M.AddDays(31))))
            {
                Menu(p, "tsm_forecast_Click");
                Assert.Contains("Mensaje: Elija un pronostico menor a 1 mes", dialogos.Vistos);
                Assert.Empty(Application.OpenForms.OfType<REPORTES.ForecastFrm>());
                Menu(p, "tsm_forecast_Click");
                Assert.Equal(31, Reporte(Application.OpenForms.OfType<REPORTES.ForecastFrm>().Single()).Rows.Count);
            }
            CerrarTodo();
        }

        [Fact]
        public void EstadoActualDeHoyConLaUnidadDeTerceros()
        {
            Frm_index p = Principal();
            // Other tests may already have stays today, so every figure is compared as a
            // difference from this reading.
            Dictionary<string, decimal> antes = EstadoActual(p);
            DateTime hoy = DateTime.Today;
            // One reservation in two units, one in the third-party unit, one leaving today.
            Otra(Reserva(_hab1, hoy, 2, 2, 300, 1, 3, 0), _hab2, hoy, 1, 1, 100);
            // In the third-party unit since yesterday, 3 pax, meals 2.
            Reserva(_depto, hoy.AddDays(-1), 2, 3, 400, 2, 3, 2);
            // Started two days ago for 2 nights, so it leaves today with 4 pax.
            Reserva(_hab2, hoy.AddDays(-2), 2, 4, 500, 1, 3, 0);
            Dictionary<string, decimal> ahora = EstadoActual(p);

            // 3 occupations and 2 reservations, since the one leaving is not counted as staying.
            // Pax is 2 + 1 + 3 = 6: 3 without half board, 3 on half board with dinner, and 4
            // check-out breakfasts from the departing stay.
            Assert.Equal(new[] { 3m, 2m, 6m, 3m, 3m, 4m }, new[] { "Cantidad de ocupaciones", "Cantidad de reservas", "Pax totales", "Sin media pensión", "Media pensión con cena", "Desayuno check out" }
                .Select(k => ahora[k] - (antes.ContainsKey(k) ? antes[k] : 0)));
            Assert.Equal(Math.Round(100 * ahora["Cantidad de ocupaciones"] / Unidades(), 2), ahora["Porcentaje Ocupado"]);
            // The daily rate is computed again from the database: occupations covering today that
            // are not cancelled, averaging importe divided by their nights.
            DataTable hoyEnDb = cBaseDatos.Consultar("SELECT o.importe, DATEDIFF(o.hasta, o.desde) FROM Ocupaciones o JOIN Reservas r ON r.id = o.idReserva JOIN Estados e ON e.id = r.idEstado " +
                "WHERE o.compleja = 1 AND o.desde <= @p0 AND o.hasta > @p0 AND e.cancelada = 0", hoy);
            Assert.Equal(Math.Round(hoyEnDb.Rows.Cast<DataRow>().Sum(r => (decimal)r[0] / Convert.ToInt32(r[1])) / hoyEnDb.Rows.Count, 2), ahora["ADR"]);
            CerrarTodo();
        }

        #region Ayudantes
        // The series of the last chart window, read back from its curves.
        private static Dictionary<string, SortedDictionary<DateTime, decimal>> Grafico()
        {
            // The chart control is taken as the first control of the last chart window.
            ZedGraphControl grafico = (ZedGraphControl)Application.OpenForms.OfType<frm_grafico>().Last().Controls[0];
            // Each curve label maps to its points by date. The X values are XDate numbers
            // converted back to DateTime.
            return grafico.GraphPane.CurveList.ToDictionary(c => c.Label.Text, c => new SortedDictionary<DateTime, decimal>(
                Enumerable.Range(0, c.Points.Count).ToDictionary(i => XDate.XLDateToDateTime(c.Points[i].X), i => (decimal)c.Points[i].Y)));
        }

        // The table the last operations report shows.
        private static DataTable Operaciones() => (DataTable)Entorno.Buscar<DataGridView>(Application.OpenForms.OfType<REPORTES.ConsultaOperacionesFrm>().Last())[0].DataSource;

        private static int Sql(string sql, params object[] valores) => Entorno.Insertar(sql, valores);
        /// <summary>
        /// The first occupation of the reservation is the stay an operation is tied to.
        /// </summary>
        private static int Estadia(int reserva) => (int)cBaseDatos.Valor("SELECT MIN(id) FROM Ocupaciones WHERE idReserva = @p0", reserva);

        /// <summary>
        /// Each call creates a new client, a reservation ending desde plus noches, and one
        /// occupation of the place.
        /// </summary>
        private static int Reserva(int lugar, DateTime desde, int noches, int pax, decimal importe, int origen, int estado, int comida)
        {
            // The prefix ++ makes the first DNI 9100001.
            Sql("INSERT INTO Clientes (dni, nombre, idLocalidad) VALUES (@p0, @p1, 1)", 9100000 + ++_nro, "Cliente Consulta " + _nro);
            int id = Sql("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, NOW(), '', '', @p6, 0)", 9100000 + _nro, estado, origen, _usuario, desde, desde.AddDays(noches), comida);
            Otra(id, lugar, desde, noches, pax, importe);
            return id;
        }

        private static void Otra(int reserva, int lugar, DateTime desde, int noches, int pax, decimal importe) =>
            Sql("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, @p1, @p2, @p3, @p4, 1, @p5, 0)", lugar, desde, desde.AddDays(noches), reserva, importe, pax);

        /// <summary>
        /// The date is M plus dia at 10:00, whatever the register's own date.
        /// </summary>
        private static void Operacion(int caja, int sub, int forma, decimal importe, bool ingreso, int dia, int? contrato, int? estadia) =>
            Sql("INSERT INTO Operaciones (idCaja, idUsuario, idFormaDePago, idSubconcepto, idContrato, importe, comentario, fecha, esIngreso, vista, idOcupacion, senia, pendiente) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, '', @p6, @p7, 0, @p8, 0, 0)", caja, _usuario, forma, sub, contrato, importe, M.AddDays(dia).AddHours(10), ingreso, estadia);

        private static T C<T>(object o, string campo)
        {
            // Type.GetField does not return private fields declared on base classes, so each level
            // is searched. A missing field throws with its name.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new ArgumentException(campo);
        }

        private static void Click(Control c, string boton) => Entorno.Buscar<Button>(c).Single(b => b.Name == boton).PerformClick();

        // Shows the form as the menu does and lets its Shown handler run.
        private static T Abrir<T>(T f) where T : Form
        {
            f.Show();
            // Pumps the message queue five times so the Shown handler and any load it queues get
            // to run.
            for (int i = 0; i < 5; i++) Application.DoEvents();
            return f;
        }

        private static void Fechas(Form f, DateTime desde, DateTime hasta)
        {
            C<DateTimePicker>(f, "dtp_desde").Value = desde;
            C<DateTimePicker>(f, "dtp_hasta").Value = hasta;
        }

        private static DataTable Grilla(Form f) => (DataTable)C<BindingSource>(f, "bs_objetos").DataSource;
        /// <summary>
        /// Single throws when zero or several rows match. Equals on boxed values needs the same
        /// type, so the key must have the column's type.
        /// </summary>
        private static DataRow Fila(DataTable t, string columna, object valor) => t.Rows.Cast<DataRow>().Single(r => r[columna].Equals(valor));
        private static object[] Valores(DataRow r) => new[] { r["Reservas"], r["Noches"], r["Importe"], r["Pagado"], r["Saldo"] };
        private static DataTable Reporte(Form r) => (DataTable)Entorno.Buscar<DataGridView>(r)[0].DataSource;
        /// <summary>
        /// Counts places whose type is a unit or an external unit. This is the denominator of the
        /// occupancy figures.
        /// </summary>
        private static int Unidades() => Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Lugares l JOIN TiposLugares t ON t.id = l.idTipoLugar WHERE t.unidad OR t.unidadExterna"));
        /// <summary>
        /// Reads the point at midnight of M + dia in the last chart. A missing day throws.
        /// </summary>
        private static decimal Punto(string serie, int dia) => Grafico()[serie][M.AddDays(dia)];
        private static IEnumerable<int> Columna(DataTable t, string columna) => t.Rows.Cast<DataRow>().Select(r => (int)r[columna]);

        private static void CerrarTodo()
        {
            // The list is copied first because closing a form changes OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
        }

        // Answers the date dialogs of the statistics menu with these dates, in order.
        private static Func<Form, bool> Elegir(params DateTime[] fechas)
        {
            // Each date dialog takes the next date. More dialogs than dates makes Dequeue throw.
            Queue<DateTime> cola = new Queue<DateTime>(fechas);
            return d =>
            {
                if (!(d is frm_eleccionFechas)) return false;
                C<DateTimePicker>(d, "dtp_fecha").Value = cola.Dequeue();
                Click(d, "btn_guardar");
                return true;
            };
        }

        // The lines of Login > Estado actual, "name: value" or "name = value pax".
        private static Dictionary<string, decimal> EstadoActual(Frm_index p)
        {
            Menu(p, "tsm_estadoActual_Click");
            // The Estado actual window is found by its title, and only the label that starts with
            // Porcentaje is read.
            frm_confirmacion f = Application.OpenForms.OfType<frm_confirmacion>().Single(d => d.Text == "Estado actual");
            string texto = Entorno.Buscar<Label>(f).Single(l => l.Text.StartsWith("Porcentaje")).Text;
            f.Close();
            // Each line is split at ':' or '='. The value loses "pax", spaces, '%' and '$', so
            // "Pax totales = 6 pax" gives 6. decimal.Parse follows the current culture.
            return texto.Split('\n').Select(l => l.Split(':', '=')).ToDictionary(l => l[0].Trim(), l => decimal.Parse(l[1].Replace("pax", "").Trim(' ', '%', '$')));
        }

        /// <summary>
        /// Unlike ConfiguracionPruebas, real controllers are passed, since the statistics handlers
        /// use them.
        /// </summary>
        private static Frm_index Principal() => new Frm_index(new ctrlConfiguracion(), new ctrlUnidades(), new ctrlReservas(), new ctrlCajas(), new ctrlOcupaciones());
        /// <summary>
        /// The handler receives a null sender and EventArgs.Empty.
        /// </summary>
        private static void Menu(Frm_index f, string item) => f.GetType().GetMethod(item, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, EventArgs.Empty });
        #endregion
    }
}
