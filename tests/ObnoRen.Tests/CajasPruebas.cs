using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CLASES;
using CONTROLADORA;
using CONTROLES;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// Cajas: la ventana de una caja, sus operaciones, el cierre, sus reportes y gráficos, la plata a
    /// cuenta, la rutina de inicio y las estadísticas.
    /// </summary>
    public class CajasPruebas
    {
        private static cUsuario _usuario;
        private static int _datos;

        public CajasPruebas()
        {
            Entorno.Preparar();
            if (_usuario == null)
                _usuario = new ctrlUsuarios().Buscar(Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Cajero Pruebas', 2, 'x', 1, 1)"));
            cConfiguracion.UsuarioLogueado = _usuario;
            // As at start-up (Frm_index.3.cs:640): there is a current register.
            new ctrlCajas().RutinaDeControl();
            // Records of other test classes are not this class's business.
            cConfiguracion.UltimoRegistro = DateTime.Now;
        }

        #region Ayudas
        private static T Campo<T>(object o, string nombre)
        {
            return (T)o.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Llamar(object o, string metodo, params object[] argumentos)
        {
            o.GetType().GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, argumentos);
        }

        private static T Control<T>(Control raiz, string nombre) where T : Control
        {
            return Entorno.Buscar<T>(raiz).Single(c => c.Name == nombre);
        }

        private static void Esperar(int ms = 300)
        {
            DateTime fin = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < fin) Application.DoEvents();
        }

        private static T Abierto<T>() where T : Form
        {
            Esperar();
            return Application.OpenForms.OfType<T>().Last();
        }

        /// <summary>
        /// A concept of its own per test, with an ordinary subconcept and one that needs a counter entry.
        /// </summary>
        private static cSubconcepto[] Subconceptos(string nombre)
        {
            int concepto = Entorno.Insertar("INSERT INTO Conceptos (descripcion) VALUES (@p0)", nombre);
            int comun = Entorno.Insertar("INSERT INTO Subconceptos (idConcepto, descripcion, ca) VALUES (@p0, @p1, 0)", concepto, nombre + " común");
            int ca = Entorno.Insertar("INSERT INTO Subconceptos (idConcepto, descripcion, ca) VALUES (@p0, @p1, 1)", concepto, nombre + " CA");
            new ctrlConceptos().DevolverLista();
            return new[] { ctrlConceptos.TraerSubconcepto(comun), ctrlConceptos.TraerSubconcepto(ca) };
        }

        private static cContrato Contrato(string nombre)
        {
            int banco = Entorno.Insertar("INSERT INTO Bancos (nombre) VALUES (@p0)", "Banco " + nombre);
            int duenio = Entorno.Insertar("INSERT INTO Propietarios (dni, nombre) VALUES (1, @p0)", "Dueño " + nombre);
            int cuenta = Entorno.Insertar("INSERT INTO Cuentas (idBanco, numero, idPropietario, propia) VALUES (@p0, '123', @p1, 1)", banco, duenio);
            return ctrlContratos.Traer(Entorno.Insertar("INSERT INTO Contratos (idCuenta, descripcion, desde, hasta, limiteMensual, limiteTotal, cerrado) VALUES (@p0, @p1, '2000-01-01', '2099-01-01', 0, 0, 0)", cuenta, nombre));
        }

        /// <summary>
        /// A stay of a new reservation, for payments.
        /// </summary>
        private static int Estadia(int dni)
        {
            Entorno.Insertar("INSERT INTO Clientes (dni, nombre, mail) VALUES (@p0, @p1, '')", dni, "Cliente " + dni);
            int lugar = Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES (@p0, 1, 1, 1)", "Caja " + dni);
            int reserva = Entorno.Insertar("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                "VALUES (@p0, 3, 1, @p1, '2001-01-01', '2001-01-05', NOW(), '', '', 0, 0)", dni, _usuario.ID());
            return Entorno.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, '2001-01-01', '2001-01-05', @p1, 5000, 1, 2, 0)", lugar, reserva);
        }

        private static cOperacion Operacion(cCaja caja, cSubconcepto sub, int forma, decimal importe, bool ingreso, DateTime fecha, cContrato contrato = null, int estadia = 0)
        {
            cOperacion o = estadia == 0
                ? new cOperacion(_usuario, ctrlFormasDePagos.Traer(forma), sub, importe, "", fecha, ingreso, false, contrato, caja)
                : new cPago(_usuario, ctrlFormasDePagos.Traer(forma), sub, importe, "", fecha, ingreso, false, contrato, caja, estadia);
            new ctrlCajas().GuardarOperacion(null, o);
            return o;
        }

        /// <summary>
        /// A register of its own month (not the current one) opening with $500 cash and $1000 in
        /// transfers, holding a cash payment of a stay, a cash expense, and a transfer in and out.
        /// </summary>
        private static cCaja CajaConOperaciones(DateTime mes, string nombre)
        {
            int id = Entorno.Insertar("INSERT INTO Cajas (fecha, cerrada) VALUES (@p0, 0)", mes);
            Entorno.Insertar("INSERT INTO SaldosIniciales (idCaja, idFormaDePago, importe) VALUES (@p0, 1, 500), (@p0, 2, 1000)", id);
            cCaja caja = ctrlCajas.Traer(id);
            cSubconcepto sub = Subconceptos(nombre)[0];
            cContrato contrato = Contrato(nombre);
            Operacion(caja, sub, 1, 1000, true, mes.AddDays(4), null, Estadia(40000000 + id));
            Operacion(caja, sub, 1, 200, false, mes.AddDays(4));
            Operacion(caja, sub, 2, 700, true, mes.AddDays(5), contrato);
            Operacion(caja, sub, 2, 100, false, mes.AddDays(6), contrato);
            return caja;
        }

        private static frm_caja AbrirVentana(cCaja caja)
        {
            frm_caja.AbrirFormulario(caja);
            Esperar();
            return (frm_caja)ctrlFormsCajas.Activa().BuscarForm(caja);
        }

        /// <summary>
        /// Mono does not dispose the context menu of a closed window: its text box, finalized at exit,
        /// would crash the run, so it is disposed here.
        /// </summary>
        private static void Cerrar(frm_caja ventana)
        {
            ventana.Close();
            Campo<ToolStripTextBox>(ventana, "tstb_numOperacion").Dispose();
        }

        private static List<cOperacion> Grilla(Form ventana)
        {
            return Entorno.Buscar<DataGridView>(ventana).Single().Rows.Cast<DataGridViewRow>().Select(f => (cOperacion)f.DataBoundItem).ToList();
        }

        private static string Saldo(frm_caja ventana)
        {
            return Control<Label>(ventana, "lbl_saldoCaja").Text;
        }

        private static DataTable Reporte(Form reporte)
        {
            return (DataTable)Entorno.Buscar<DataGridView>(reporte).Single().DataSource;
        }

        /// <summary>
        /// Fills frm_opeComun as a user would and saves it.
        /// </summary>
        private static Func<Form, bool> Cargar(cSubconcepto sub, string forma, string importe, bool ingreso, cContrato contrato = null)
        {
            return f =>
            {
                if (!(f is frm_opeComun)) return false;
                Control<ComboBox>(f, "cb_conceptos").Text = sub.oConcepto().ToString();
                Control<ComboBox>(f, "cb_subconceptos").Text = sub.ToString();
                Control<ComboBox>(f, "cb_formasDePago").Text = forma;
                if (contrato != null) Control<ComboBox>(f, "cb_contratos").SelectedItem = contrato;
                Control<TextBox>(f, "txt_importe").Text = importe;
                Control<RadioButton>(f, ingreso ? "rb_ingreso" : "rb_egreso").Checked = true;
                Control<Button>(f, "btn_guardar").PerformClick();
                return true;
            };
        }

        /// <summary>
        /// Answers Sí to a question.
        /// </summary>
        private static bool Si(Form f)
        {
            if (!(f is frm_confirmacion) || !Control<Button>(f, "btn_cancelar").Visible) return false;
            Control<Button>(f, "btn_guardar").PerformClick();
            return true;
        }

        /// <summary>
        /// Chooses in frm_seleccion the row of that item.
        /// </summary>
        private static Func<Form, bool> Elegir(object item)
        {
            return f =>
            {
                if (!(f is frm_seleccion)) return false;
                DataGridView grilla = Entorno.Buscar<DataGridView>(f).Single();
                grilla.CurrentCell = grilla.Rows.Cast<DataGridViewRow>().Single(r => r.DataBoundItem == item).Cells[0];
                Control<Button>(f, "btn_guardar").PerformClick();
                return true;
            };
        }

        private static Func<Form, bool> Y(params Func<Form, bool>[] responders)
        {
            return f => responders.Any(r => r(f));
        }

        private static void Elegir(frm_caja ventana, cOperacion operacion)
        {
            DataGridView grilla = Entorno.Buscar<DataGridView>(ventana).Single();
            DataGridViewRow fila = grilla.Rows.Cast<DataGridViewRow>().Single(r => r.DataBoundItem == operacion);
            grilla.CurrentCell = fila.Cells[0];
            fila.Selected = true;
        }

        /// <summary>
        /// Like a new start of the program: the registers and operations are loaded again from the database.
        /// </summary>
        private static void Reiniciar()
        {
            foreach (string campo in new[] { "_cajas", "_operaciones", "_cargadas" })
                ((System.Collections.IEnumerable)typeof(ctrlCajas).GetField(campo, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).GetType().GetMethod("Clear")
                    .Invoke(typeof(ctrlCajas).GetField(campo, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), null);
        }
        #endregion

        [Fact]
        public void AbreLaCajaActualLasAbiertasYLasCerradasUnaVentanaPorCaja()
        {
            using (Dialogos dialogos = new Dialogos()) {
            Frm_index principal = new Frm_index(null, null, null, new ctrlCajas(), null);
            cCaja actual = new ctrlCajas().TraerCajaActual();
            Campo<ToolStripMenuItem>(principal, "tsm_verCajaActual").PerformClick();
            frm_caja ventana = (frm_caja)ctrlFormsCajas.Activa().BuscarForm(actual);
            Esperar();
            Assert.Equal(actual.OperacionesConcretadas(false), Grilla(ventana));
            Assert.StartsWith(actual.ToString(), ventana.Text);

            ToolStripMenuItem abiertas = Campo<ToolStripMenuItem>(principal, "tsm_cajasAbiertas");
            Llamar(principal, "tsm_cajasAbiertas_MouseEnter", abiertas, EventArgs.Empty);
            Assert.Equal(new ctrlCajas().DevolverListaAbiertas().Select(c => c.ToString()).Reverse(), abiertas.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            abiertas.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == actual.ToString()).PerformClick();
            Esperar();
            Assert.Single(ctrlFormsCajas.Activa().Abiertos(), f => ((cCaja)f.Tag).ID() == actual.ID());

            cCaja cerrada = CajaConOperaciones(new DateTime(2002, 1, 1), "Caja cerrada");
            new ctrlCajas().Cerrar(cerrada);
            ToolStripMenuItem cerradas = Campo<ToolStripMenuItem>(principal, "tsm_cajasCerradas");
            Llamar(principal, "tsm_cajasCerradas_MouseEnter", cerradas, EventArgs.Empty);
            cerradas.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == cerrada.ToString()).PerformClick();
            frm_caja vCerrada = (frm_caja)ctrlFormsCajas.Activa().BuscarForm(cerrada);
            Esperar();
            Assert.Equal(4, Grilla(vCerrada).Count);
            Assert.False(Control<Button>(vCerrada, "btn_agregar").Visible);
            Assert.False(Control<Button>(vCerrada, "btn_cerrarCaja").Visible);
            Cerrar(ventana);
            Cerrar(vCerrada);
            Assert.Empty(dialogos.Vistos);
            }
        }

        [Fact]
        public void LasOperacionesDeLaVentanaSeGuardanYLaGrillaYElSaldoLasSiguen()
        {
            cSubconcepto[] sub = Subconceptos("Ventana");
            cContrato contrato = Contrato("Ventana");
            int estadia = Estadia(30500001);
            cCaja caja = new ctrlCajas().TraerCajaActual();
            cPago pago = (cPago)Operacion(caja, sub[0], 1, 400, true, DateTime.Now, null, estadia);
            frm_caja ventana = AbrirVentana(caja);
            decimal efectivo = caja.TotalenCaja;
            Action revisar = () =>
            {
                Assert.Equal(caja.OperacionesConcretadas(false), Grilla(ventana));
                Assert.Equal("Saldo en caja : $ " + efectivo, Saldo(ventana));
            };
            revisar();
            using (Dialogos dialogos = new Dialogos(Cargar(sub[0], "Efectivo", "1000", true)))
                Control<Button>(ventana, "btn_agregar").PerformClick();
            cOperacion ingreso = caja.Operaciones().Last();
            Assert.Equal(new object[] { sub[0], "Efectivo", 1000m, true }, new object[] { ingreso.Subconcepto, ingreso.FormaPago.Nombre, ingreso.Importe, ingreso.EsIngreso() });
            efectivo += 1000;
            revisar();

            // An expense by transfer from a contract, in a subconcept that needs a counter entry.
            using (Dialogos dialogos = new Dialogos(Y(Cargar(sub[1], "Transferencia", "300", false, contrato), Elegir(contrato))))
                Control<Button>(ventana, "btn_agregar").PerformClick();
            cOperacion egreso = caja.Operaciones()[caja.Operaciones().Count - 2], contra = caja.Operaciones().Last();
            Assert.Equal(new object[] { "Transferencia", 300m, false, contrato }, new object[] { egreso.FormaPago.Nombre, egreso.Importe, egreso.EsIngreso(), egreso.Contrato });
            Assert.Equal(new object[] { cConfiguracion.ContraAsiento, 300m, true, contrato }, new object[] { contra.FormaPago, contra.Importe, contra.EsIngreso(), contra.Contrato });
            revisar();

            Elegir(ventana, ingreso);
            using (Dialogos dialogos = new Dialogos(f =>
            {
                if (!(f is frm_modTexto)) return false;
                Control<TextBox>(f, "txt_texto").Text = "Cobro en mano";
                Control<Button>(f, "btn_guardar").PerformClick();
                return true;
            }))
                Campo<ToolStripMenuItem>(ventana, "cms_cambiarComentario").PerformClick();
            Assert.Equal("Cobro en mano", ingreso.Comentario);

            // Found by its number and verified; then unverified from the grid's menu.
            ToolStripTextBox buscar = Campo<ToolStripTextBox>(ventana, "tstb_numOperacion");
            buscar.Text = ingreso.Nro.ToString();
            using (Dialogos dialogos = new Dialogos(Si))
            {
                Llamar(ventana, "tstb_numOperacion_KeyPress", buscar, new KeyPressEventArgs('\r'));
                Assert.Contains("Operación " + ingreso.Nro + ": ", dialogos.Vistos.Single());
            }
            Assert.True(ingreso.Vista);
            revisar();
            DataGridView grilla = Entorno.Buscar<DataGridView>(ventana).Single();
            Llamar(ventana, "dgrid_operaciones_CellMouseClick", grilla, new DataGridViewCellMouseEventArgs(0, Grilla(ventana).IndexOf(ingreso), 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0)));
            Campo<ToolStripMenuItem>(ventana, "tsm_verificar").PerformClick();
            Campo<ContextMenuStrip>(ventana, "cms_grilla").Close();
            Assert.False(ingreso.Vista);

            // A double click on a payment opens its reservation.
            Elegir(ventana, pago);
            Llamar(ventana, "dgrid_operaciones_MouseDoubleClick", grilla, new MouseEventArgs(MouseButtons.Left, 2, 5, 34, 0));
            Esperar();
            Form reserva = ctrlFormsReservas.Activa().BuscarForm(new ctrlReservas().DevolverReservaPorOcupacion(estadia));
            Assert.NotNull(reserva);
            reserva.Close();

            // After a restart the register shows the same, read from the database.
            List<string> antes = Grilla(ventana).Select(o => o.Nro + " " + o.Importe.ToString("0.00") + " " + o.Comentario + " " + o.Vista + " " + o.FormaPago).ToList();
            string saldo = Saldo(ventana);
            Cerrar(ventana);
            Reiniciar();
            ventana = AbrirVentana(new ctrlCajas().TraerCajaActual());
            Assert.Equal(antes, Grilla(ventana).Select(o => o.Nro + " " + o.Importe.ToString("0.00") + " " + o.Comentario + " " + o.Vista + " " + o.FormaPago));
            Assert.Equal(decimal.Parse(saldo.Split('$')[1]), decimal.Parse(Saldo(ventana).Split('$')[1]));
            Cerrar(ventana);
        }
    }
}
