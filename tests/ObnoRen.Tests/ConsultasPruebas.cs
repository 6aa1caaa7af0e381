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
using HarmonyLib;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// Consultas y estadísticas sobre marzo de 2033: cuatro reservas (una cancelada) en dos
    /// habitaciones y una unidad de terceros, una del año anterior, dos cajas y un contrato.
    /// </summary>
    public class ConsultasPruebas
    {
        private static readonly DateTime M = new DateTime(2033, 3, 1);
        private static bool _datos;
        private static int _hab1, _hab2, _depto, _r3, _usuario, _nro;
        // What the program hands to the chart and to the operations report (another issue's windows).
        private static readonly List<cGrafico> _graficos = new List<cGrafico>();
        private static readonly List<DataTable> _operaciones = new List<DataTable>();

        public ConsultasPruebas()
        {
            Entorno.Preparar();
            if (_datos) return;
            _datos = true;
            Harmony h = new Harmony("ConsultasPruebas");
            h.Patch(typeof(frm_grafico).GetConstructor(new[] { typeof(cGrafico) }), new HarmonyMethod(typeof(ConsultasPruebas).GetMethod(nameof(VerGrafico), BindingFlags.Static | BindingFlags.NonPublic)));
            h.Patch(typeof(REPORTES.ConsultaOperacionesFrm).GetConstructor(new[] { typeof(DataTable), typeof(string) }), new HarmonyMethod(typeof(ConsultasPruebas).GetMethod(nameof(VerOperaciones), BindingFlags.Static | BindingFlags.NonPublic)));

            _usuario = Sql("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Usuario Consultas', 9, 'x', 1, 1)");
            int dueno = Sql("INSERT INTO Propietarios (dni, nombre) VALUES (9009, 'Dueño Consultas')");
            int cuenta = Sql("INSERT INTO Cuentas (idBanco, numero, sucursal, idPropietario, propia) VALUES (@p0, '99-1', '', @p1, 0)", Sql("INSERT INTO Bancos (nombre) VALUES ('Banco Consultas')"), dueno);
            int contrato = Sql("INSERT INTO Contratos (idCuenta, descripcion, desde, hasta, limiteMensual, limiteTotal, cerrado) VALUES (@p0, 'Contrato C1', @p1, @p2, 1000, 5000, 0)", cuenta, M, M.AddYears(1));
            Sql("INSERT INTO Contratos (idCuenta, descripcion, desde, hasta, limiteMensual, limiteTotal, cerrado) VALUES (@p0, 'Contrato C0', @p1, @p1, 0, 0, 1)", cuenta, M.AddYears(-1));
            _hab1 = Sql("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES ('Consulta Hab 1', 1, 1, 1)");
            _hab2 = Sql("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES ('Consulta Hab 2', 1, 1, 1)");
            _depto = Sql("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva, descripcion, idPropietario) VALUES ('Consulta Depto', 2, 1, 1, 'Del dueño', @p0)", dueno);
            int r1 = Reserva(_hab1, M, 4, 2, 400, 1, 3, 0);
            Reserva(_hab2, M.AddDays(2), 7, 3, 1400, 2, 2, 1);
            _r3 = Reserva(_depto, M.AddDays(1), 4, 4, 800, 3, 3, 0);
            Reserva(_hab1, M.AddDays(9), 2, 2, 200, 1, 5, 0);
            Reserva(_hab1, M.AddYears(-1).AddDays(3), 3, 2, 300, 1, 3, 0);
            int caja1 = Sql("INSERT INTO Cajas (fecha, cerrada) VALUES (@p0, 1)", M), caja2 = Sql("INSERT INTO Cajas (fecha, cerrada) VALUES (@p0, 1)", M.AddMonths(1));
            int concepto = Sql("INSERT INTO Conceptos (descripcion) VALUES ('Concepto C')");
            int subA = Sql("INSERT INTO Subconceptos (idConcepto, descripcion, ca) VALUES (@p0, 'Sub A', 0)", concepto);
            int subB = Sql("INSERT INTO Subconceptos (idConcepto, descripcion, ca) VALUES (@p0, 'Sub B', 0)", concepto);
            int alquiler = Sql("INSERT INTO Subconceptos (idConcepto, descripcion, ca, idUnidadExterna) VALUES (3, 'Alquiler C', 0, @p0)", _depto);
            // Register, subconcept, payment method, amount, income, day of March, contract, stay of the reservation.
            Operacion(caja1, subA, 1, 300, true, 1, null, null);
            Operacion(caja1, subB, 2, 50, false, 2, contrato, null);
            Operacion(caja2, subA, 1, 120, true, 32, null, null);
            Operacion(caja1, alquiler, 1, 100, false, 5, null, null);
            Operacion(caja1, alquiler, 1, 30, true, 6, null, null);
            Operacion(caja1, 3, 3, 500, true, 3, contrato, Estadia(_r3));
            Operacion(caja1, 3, 1, 400, true, 0, null, Estadia(r1));
        }

        [Fact]
        public void ConceptosPorCajaYPorFechasConTotalesGraficoYReporte()
        {
            using (Dialogos dialogos = new Dialogos())
            {
                frm_consultaConceptos f = Abrir(new frm_consultaConceptos());
                ComboBox conceptos = C<ComboBox>(f, "cb_conceptos"), subconceptos = C<ComboBox>(f, "cb_subconceptos");
                conceptos.SelectedItem = conceptos.Items.Cast<cConcepto>().Single(c => c.Descripcion == "Concepto C");
                Assert.Equal(new[] { "Sub A", "Sub B" }, subconceptos.Items.Cast<cSubconcepto>().Where(s => s.ID() != -1).Select(s => s.Descripcion));
                // The whole concept in the March register.
                subconceptos.SelectedItem = subconceptos.Items.Cast<cSubconcepto>().Single(s => s.ID() == -1);
                C<CheckBox>(f, "cb_configuracion").Checked = true;
                ComboBox cajas = C<ComboBox>(f, "cb_cajas");
                cajas.SelectedItem = cajas.Items.Cast<cCaja>().Single(c => c.Fecha == M);
                Click(f, "btn_buscar");
                Assert.Equal(2, Grilla(f).Rows.Count);
                Assert.Equal(" Efectivo $ 300,00 Transferencia $ -50,00 Total $250,00", C<Label>(f, "lbl_total").Text);

                // Sub A between dates takes both registers; 40 days chart by day.
                subconceptos.SelectedItem = subconceptos.Items.Cast<cSubconcepto>().Single(s => s.Descripcion == "Sub A");
                C<CheckBox>(f, "cb_configuracion").Checked = false;
                Fechas(f, M, M.AddDays(40));
                Click(f, "btn_buscar");
                Assert.Equal(" Efectivo $ 420,00 Total $420,00", C<Label>(f, "lbl_total").Text);
                Click(f, "btn_grafico");
                cGrafico g = _graficos.Last();
                Assert.Equal(300m, Punto(g, "Sub A", 1));
                Assert.Equal(120m, Punto(g, "Sub A", 32));
                Click(f, "btn_reporte");
                REPORTES.ReporteFrm r = Application.OpenForms.OfType<REPORTES.ReporteFrm>().Last();
                Assert.Equal("Desde: " + M.ToShortDateString() + " Hasta: " + M.AddDays(40).ToShortDateString(), r.Text);
                Assert.Equal(2, Reporte(r).Rows.Count);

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
                if (d is REPORTES.ReporteFrm) reportes.Add(Reporte(d));
                if (d is frm_seleccion) todas = (DataTable)Entorno.Buscar<DataGridView>(d)[0].DataSource;
                return false;
            }))
            {
                frm_consultaContratos f = Abrir(new frm_consultaContratos());
                ComboBox contratos = C<ComboBox>(f, "cb_contratos");
                Assert.Contains(contratos.Items.Cast<cContrato>(), c => c.Descripcion == "Contrato C0");
                C<RadioButton>(f, "rb_cerrados").Checked = true;
                Assert.DoesNotContain(contratos.Items.Cast<cContrato>(), c => c.Descripcion == "Contrato C1");
                C<RadioButton>(f, "rb_abiertos").Checked = true;
                Assert.DoesNotContain(contratos.Items.Cast<cContrato>(), c => c.Descripcion == "Contrato C0");
                contratos.SelectedItem = contratos.Items.Cast<cContrato>().Single(c => c.Descripcion == "Contrato C1");

                // Before a search the statement has every operation of the contract.
                Click(f, "btn_reporte");
                Fechas(f, M, M.AddMonths(1));
                Click(f, "btn_buscar");
                Assert.Equal(" Transferencia $ -50,00 Depósito $ 500,00 Total $450,00", C<Label>(f, "lbl_total").Text);
                Click(f, "btn_reporte");
                Assert.Equal(new object[] { 0m, 50m, -50m, 500m, 0m, 450m }, reportes[1].Rows.Cast<DataRow>().SelectMany(r => new[] { r["Ingreso"], r["Egreso"], r["Saldo"] }));
                Assert.Equal(reportes[0].Rows.Count, reportes[1].Rows.Count);
                Assert.Contains(dialogos.Vistos, v => v.Contains("Contrato C1") && v.Contains("Límite total $ 5000,00") && v.Contains("Saldo $ 450,00"));

                Click(f, "btn_ver");
                Assert.Equal(_r3, Fila(todas, "Importe", 500m)[2]);
                Click(f, "btn_saldosContratos");
                DataRow saldo = Fila(reportes.Last(), "Contrato", "Contrato C1");
                Assert.Equal(new object[] { 500m, 50m, 450m }, new[] { saldo["Ingresos"], saldo["Egresos"], saldo["Saldo"] });
                Click(f, "btn_imprimirDepositos");
                Assert.Equal(500m, Assert.Single(_operaciones.Last().Rows.Cast<DataRow>())["Importe"]);
                Click(f, "btn_grafico");
                Assert.Equal(500m, Punto(_graficos.Last(), "Pago total", 3));
                Assert.Equal(50m, Punto(_graficos.Last(), "Sub B", 2));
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
                Assert.Equal("Operaciones:  $ -70,00", C<Label>(f, "lbl_operaciones").Text);
                Assert.Equal("Facturación:  $ 800,00", C<Label>(f, "lbl_facturacion").Text);
                Assert.Equal(" Total $ 730,00", C<Label>(f, "lbl_total").Text);

                Click(f, "btn_reporte");
                DataTable reporte = _operaciones.Last();
                Assert.Equal(3, reporte.Rows.Count);
                DataRow facturado = Fila(reporte, "Concepto", "Facturacion");
                Assert.Equal(new object[] { _r3, 800m, M.AddDays(5) }, new[] { facturado["Num"], facturado["Importe"], facturado["Fecha"] });
                // 60 days or less: the chart gets false, by month (GAPS 4.7).
                Click(f, "btn_grafico");
                Assert.Equal(130m, Punto(_graficos.Last(), "Operaciones", 0));
                Assert.Equal(800m, Punto(_graficos.Last(), "Facturado", 0));

                Fechas(f, M.AddYears(5), M.AddYears(5).AddDays(3));
                Click(f, "btn_buscar");
                Assert.Equal(" Total $ 0", C<Label>(f, "lbl_total").Text);
                Assert.Empty(dialogos.Vistos);
            }
            CerrarTodo();
        }

        #region Ayudantes
        private static void VerGrafico(object[] __args) { _graficos.Add((cGrafico)__args[0]); }
        private static void VerOperaciones(object[] __args) { _operaciones.Add((DataTable)__args[0]); }

        private static int Sql(string sql, params object[] valores) => Entorno.Insertar(sql, valores);
        private static int Estadia(int reserva) => (int)cBaseDatos.Valor("SELECT MIN(id) FROM Ocupaciones WHERE idReserva = @p0", reserva);

        private static int Reserva(int lugar, DateTime desde, int noches, int pax, decimal importe, int origen, int estado, int comida)
        {
            Sql("INSERT INTO Clientes (dni, nombre, idLocalidad) VALUES (@p0, @p1, 1)", 9100000 + ++_nro, "Cliente Consulta " + _nro);
            int id = Sql("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, NOW(), '', '', @p6, 0)", 9100000 + _nro, estado, origen, _usuario, desde, desde.AddDays(noches), comida);
            Otra(id, lugar, desde, noches, pax, importe);
            return id;
        }

        private static void Otra(int reserva, int lugar, DateTime desde, int noches, int pax, decimal importe) =>
            Sql("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, @p1, @p2, @p3, @p4, 1, @p5, 0)", lugar, desde, desde.AddDays(noches), reserva, importe, pax);

        private static void Operacion(int caja, int sub, int forma, decimal importe, bool ingreso, int dia, int? contrato, int? estadia) =>
            Sql("INSERT INTO Operaciones (idCaja, idUsuario, idFormaDePago, idSubconcepto, idContrato, importe, comentario, fecha, esIngreso, vista, idOcupacion, senia, pendiente) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, '', @p6, @p7, 0, @p8, 0, 0)", caja, _usuario, forma, sub, contrato, importe, M.AddDays(dia).AddHours(10), ingreso, estadia);

        private static T C<T>(object o, string campo)
        {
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
            for (int i = 0; i < 5; i++) Application.DoEvents();
            return f;
        }

        private static void Fechas(Form f, DateTime desde, DateTime hasta)
        {
            C<DateTimePicker>(f, "dtp_desde").Value = desde;
            C<DateTimePicker>(f, "dtp_hasta").Value = hasta;
        }

        private static DataTable Grilla(Form f) => (DataTable)C<BindingSource>(f, "bs_objetos").DataSource;
        private static DataRow Fila(DataTable t, string columna, object valor) => t.Rows.Cast<DataRow>().Single(r => r[columna].Equals(valor));
        private static DataTable Reporte(Form r) => (DataTable)Entorno.Buscar<DataGridView>(r)[0].DataSource;
        private static int Unidades() => Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Lugares l JOIN TiposLugares t ON t.id = l.idTipoLugar WHERE t.unidad OR t.unidadExterna"));
        private static decimal Punto(cGrafico g, string serie, int dia) => g.Series()[serie][M.AddDays(dia)];

        private static void CerrarTodo()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
        }

        // Answers the date dialogs of the statistics menu with these dates, in order.
        private static Func<Form, bool> Elegir(params DateTime[] fechas)
        {
            Queue<DateTime> cola = new Queue<DateTime>(fechas);
            return d =>
            {
                if (!(d is frm_eleccionFechas)) return false;
                C<DateTimePicker>(d, "dtp_fecha").Value = cola.Dequeue();
                Click(d, "btn_guardar");
                return true;
            };
        }

        private static Frm_index Principal() => new Frm_index(new ctrlConfiguracion(), new ctrlUnidades(), new ctrlReservas(), new ctrlCajas(), new ctrlOcupaciones());
        private static void Menu(Frm_index f, string item) => f.GetType().GetMethod(item, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, EventArgs.Empty });
        #endregion
    }
}
