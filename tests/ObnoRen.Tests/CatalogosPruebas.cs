/*
 * Drives the catalog ABM forms for reservations and units through a real show-and-close cycle.
 * `Operar` runs steps on a shown form and rethrows their failure after the form closes. `Abm` uses
 * it to add, rename, delete and refuse an empty name, then compares the grid with a query on the
 * database. The rules tests call the controllers directly: they check that items in use are not
 * deleted, that incomplete units are refused, and that modifying updates the instance other
 * objects hold.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using CLASES;
using CONTROLADORA;
using CONTROLES;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// The Reservas and Unidades ABMs (issue 3): each one adds two, modifies one, deletes another
    /// and refuses the empty name; the grid shows what is left in the database.
    /// </summary>
    public class CatalogosPruebas
    {
        public CatalogosPruebas()
        {
            Entorno.Preparar();
        }

        #region Ayudas
        /// <summary>
        /// `Single` makes a missing or repeated control name fail the test.
        /// </summary>
        private static T C<T>(Form f, string nombre) where T : Control
        {
            return Entorno.Buscar<T>(f).Single(c => c.Name == nombre);
        }

        private static void Clic(Form f, string boton)
        {
            C<Button>(f, boton).PerformClick();
        }

        private static string Nombre(object o)
        {
            // Places show their `Nombre`; every other item shows its `ToString`.
            return (o as cLugar)?.Nombre ?? o.ToString();
        }

        private static List<string> Filas(Form f)
        {
            return C<DataGridView>(f, "dgrid_objetos").Rows.Cast<DataGridViewRow>().Select(r => Nombre(r.DataBoundItem)).ToList();
        }

        private static void Elegir(Form f, string nombre)
        {
            DataGridView grilla = C<DataGridView>(f, "dgrid_objetos");
            grilla.CurrentCell = grilla.Rows.Cast<DataGridViewRow>().Single(r => Nombre(r.DataBoundItem) == nombre).Cells[0];
        }

        /// <summary>
        /// Shows the form, does the steps once it is on screen and closes it.
        /// </summary>
        private static void Operar(Form f, Action pasos)
        {
            // The error is kept instead of thrown inside `Shown`, so the form still closes and
            // `Application.Run` returns. `Capture(...).Throw()` then rethrows it with its original
            // stack trace.
            Exception error = null;
            f.Shown += (s, e) =>
            {
                try { pasos(); }
                catch (Exception ex) { error = ex; }
                // Closing the form ends the message loop that `Application.Run` started.
                f.Close();
            };
            // Not modal, so Dialogos only closes the dialogs it opens.
            Application.Run(f);
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>
        /// Adds a and b, renames a to "a bis", deletes b and tries to save one without a name;
        /// campos fills in the rest before each save. Checks the search and that the grid is what
        /// the query returns (names in the database), and returns the dialogs seen.
        /// </summary>
        private static List<string> Abm(Form f, string a, string b, string consulta, object filtro = null, Action campos = null, string txtNombre = "txt_nombre")
        {
            using (Dialogos dialogos = new Dialogos())
            {
                List<string> grilla = null;
                Operar(f, () =>
                {
                    // Adds a, adds b, renames a (the only item selected first) and finally tries
                    // an empty name, which is refused and leaves the form editing.
                    foreach (string nombre in new[] { a, b, a + " bis", "" })
                    {
                        if (nombre == a + " bis")
                        {
                            Elegir(f, a);
                            Clic(f, "btn_modificar");
                        }
                        else
                            Clic(f, "btn_agregar");
                        C<TextBox>(f, txtNombre).Text = nombre;
                        // Runs before every save, the empty one included, so the name is the only
                        // thing that save lacks.
                        campos?.Invoke();
                        Clic(f, "btn_guardar");
                    }
                    // Leaves the edit that the refused save kept open.
                    Clic(f, "btn_cancelar");
                    Elegir(f, b);
                    Clic(f, "btn_eliminar");
                    grilla = Filas(f);
                    // The search filter narrows the grid to the renamed item alone.
                    C<TextBox>(f, "txt_buscar").Text = a + " bis";
                    Assert.Equal(new[] { a + " bis" }, Filas(f));
                    C<TextBox>(f, "txt_buscar").Text = "";
                });
                // `filtro` is passed to the query as its `@p0` parameter.
                List<string> enBase = cBaseDatos.Consultar(consulta, filtro).Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList();
                Assert.Contains(a + " bis", enBase);
                Assert.DoesNotContain(a, enBase);
                Assert.DoesNotContain(b, enBase);
                // The grid and the query must hold the same names, compared without regard to
                // order.
                Assert.Equal(enBase.OrderBy(n => n), grilla.OrderBy(n => n));
                // The empty name was refused with a message that contains "Ingrese".
                Assert.Contains(dialogos.Vistos, d => d.StartsWith("Mensaje de error o aviso") && d.Contains("Ingrese"));
                return dialogos.Vistos;
            }
        }
        #endregion

        #region Trabajos
        [Fact]
        public void TiposDeReservaQueListaCambiarArmado()
        {
            Abm(frm_abmTiposReservas.AbrirForm(), "Suite", "Cuádruple", "SELECT nombre FROM TiposReservas");
            // The renamed type reaches the list the controller returns.
            Assert.Contains(new ctrlTiposReservas().DevolverLista(), t => t.Nombre == "Suite bis");
        }

        [Fact]
        public void Servicios()
        {
            Abm(frm_abmServicios.AbrirForm(), "Spa", "Lavandería", "SELECT nombre FROM Servicios");
        }

        [Fact]
        public void Paquetes()
        {
            Abm(frm_abmPaquetes.AbrirForm(), "Luna de miel", "Escapada", "SELECT nombre FROM Paquetes");
        }

        [Fact]
        public void EstadosConColorCanceladaYSiguientes()
        {
            Form f = frm_abmEstados.AbrirForm();
            Abm(f, "Reclamada", "En espera", "SELECT nombre FROM Estados", null, () =>
            {
                // The chosen color is stored as its ARGB integer.
                C<Label>(f, "lbl_color").BackColor = Color.FromArgb(255, 10, 20, 30);
                C<CheckBox>(f, "chk_cancelada").Checked = true;
                CheckedListBox siguientes = C<CheckedListBox>(f, "clb_siguientes");
                // Ticks "Confirmada" as a state that may follow.
                siguientes.SetItemChecked(siguientes.Items.Cast<cEstado>().ToList().FindIndex(e => e.Nombre == "Confirmada"), true);
            });
            DataRow fila = cBaseDatos.Consultar("SELECT * FROM Estados WHERE nombre = 'Reclamada bis'").Rows[0];
            Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), fila["color"]);
            Assert.Equal(true, fila["cancelada"]);
            cEstado estado = new ctrlEstados().DevolverLista().Single(e => e.Nombre == "Reclamada bis");
            Assert.Equal(new[] { "Confirmada" }, new ctrlEstados().DevolverEstadosCorrespondientes(estado).Select(e => e.Nombre));
        }

        [Fact]
        public void NuevoTipoDeAdicionalYSusItems()
        {
            // The handler is called directly; the `frm_texto` it opens is answered with
            // "Sombrillas".
            Frm_index principal = new Frm_index(null, null, null, null, null);
            using (new Dialogos(f =>
            {
                if (!(f is frm_texto)) return false;
                C<TextBox>(f, "txt_descripcion").Text = "Sombrillas";
                Clic(f, "btn_aceptar");
                return true;
            }))
                typeof(Frm_index).GetMethod("tsm_nuevoAdcional_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(principal, new object[] { null, EventArgs.Empty });
            ToolStripMenuItem menu = (ToolStripMenuItem)typeof(Frm_index).GetField("tsm_adicionales", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(principal);
            // The new type is the last item of the menu, carried in its `Tag`.
            cTipoLugar tipo = (cTipoLugar)menu.DropDownItems[menu.DropDownItems.Count - 1].Tag;
            principal.Dispose();
            Assert.Equal("Sombrillas", tipo.Descripcion);
            // The new type is neither a unit nor an external unit.
            Assert.False(tipo.Unidad || tipo.UnidadExterna);
            Assert.Contains(new ctrlTiposLugares().DevolverLista(), t => t == tipo);

            // The grid is compared with the places of the new type only.
            Abm(new frm_abmAdicionales(tipo), "Sombrilla 1", "Sombrilla 2", "SELECT nombre FROM Lugares WHERE idTipoLugar = @p0", tipo.ID());
        }

        [Fact]
        public void LeyendasDeEstadosYParticulares()
        {
            Form f = frm_abmLeyendasEstados.AbrirForm();
            List<string> vistos = Abm(f, "Aviso seña", "Aviso pago", "SELECT titulo FROM Leyendas WHERE idEstado IS NOT NULL", null, () =>
            {
                C<ComboBox>(f, "cb_estados").SelectedIndex = 1;
                ComboBox formas = C<ComboBox>(f, "cb_formasPagos");
                // The "add new" item opens the payment-method form, and the list comes back with
                // it; then a real one is chosen.
                formas.SelectedItem = formas.Items.Cast<cFormaDePago>().Single(p => p.ID() == -1);
                Assert.Contains(formas.Items.Cast<cFormaDePago>(), p => p.ID() == -1);
                formas.SelectedItem = formas.Items.Cast<cFormaDePago>().Single(p => p.Nombre == "Transferencia");
                C<TextBox>(f, "txt_leyDescripcion").Text = "#<1>Datos#DatosReserva";
            }, "txt_leyTitulo");
            Assert.Contains(vistos, d => d.StartsWith(new frm_abmFormasDePago().Text));
            DataRow fila = cBaseDatos.Consultar("SELECT * FROM Leyendas WHERE titulo = 'Aviso seña bis'").Rows[0];
            // `SelectedIndex` 1 is stored as `idEstado` 2.
            Assert.Equal(2, fila["idEstado"]);
            Assert.Equal(new ctrlFormasDePagos().Buscar("Transferencia").ID(), fila["idFormaDePago"]);

            // Legends without a state are listed by this second form.
            Abm(frm_abmLeyendas.AbrirForm(), "Promoción", "Saludo", "SELECT titulo FROM Leyendas WHERE idEstado IS NULL", null, null, "txt_leyTitulo");
            // The board's "Enviar correo" menu lists these.
            Assert.Contains(new ctrlLeyendas().DevolverListaParticulares(), l => l.Titulo == "Promoción bis");
        }

        [Fact]
        public void Origenes()
        {
            Abm(frm_abmOrigenes.AbrirForm(false), "Agencia", "Redes", "SELECT descripcion FROM Origenes");
        }

        [Fact]
        public void UnidadesConFilaEnLaGrillaYUnidadesDeTerceros()
        {
            // The panel controller builds one row per unit over 10 days. The new unit must get a
            // visible row of its own, and the deleted one must not.
            Panel contenedor = new Panel();
            new ctrlPanelContenedorOcupaciones(contenedor, null, null, null, new cEstadoGrillaOcupaciones(DateTime.Today) { Lugares = "Unidades", CantDias = 10 }, new ToolTip(), new ContextMenuStrip());
            cTipoLugar habitaciones = ctrlTiposLugares.Traer(1), terceros = ctrlTiposLugares.Traer(2);
            Form f = new frm_abmUnidades(habitaciones);
            Action elegir = () =>
            {
                // Indices 1 and 2 give the condition "Sucia / Triple", as checked below.
                C<ComboBox>(f, "cb_condiciones").SelectedIndex = 1;
                C<ComboBox>(f, "cb_armados").SelectedIndex = 2;
            };
            Abm(f, "U-201", "U-202", "SELECT nombre FROM Lugares WHERE idTipoLugar = @p0", 1, elegir);
            cUnidad unidad = new ctrlUnidades().DevolverLista(habitaciones).Single(u => u.Nombre == "U-201 bis");
            Assert.Equal("Sucia / Triple", unidad.Condicion.ToString());
            // The row made for U-201 takes the new name.
            Assert.Contains(Entorno.Buscar<PanelLugar>(contenedor), p => p.oLugar == unidad && p.Visible && p.Controls[0].Text == "U-201 bis");
            Assert.DoesNotContain(Entorno.Buscar<PanelLugar>(contenedor), p => p.oLugar.Nombre == "U-202" && p.Visible);
            // The record the other workstations read to add the row.
            Assert.Equal(1L, cBaseDatos.Valor("SELECT COUNT(*) FROM Registros WHERE lugar = @p0 AND agregar AND NOT modificar AND ocupacion = 0 AND reserva = 0", unidad.ID()));

            // An owner to choose, since external units are refused without one.
            new ctrlPropietarios().Agregar(new cPropietario(20111222, "Dueño Unidades", "", "", "", "", null));
            f = new frm_abmUnidadesExternas(terceros);
            Abm(f, "D-1", "D-2", "SELECT nombre FROM Lugares WHERE idTipoLugar = @p0", 2, () =>
            {
                elegir();
                C<TextBox>(f, "txt_descripcion").Text = "Dos ambientes";
                ComboBox duenios = C<ComboBox>(f, "cb_propietarios");
                duenios.SelectedItem = duenios.Items.Cast<cPropietario>().Single(p => p.Nombre == "Dueño Unidades");
            });
            cUnidadExterna externa = new ctrlUnidadesExternas().DevolverLista(terceros).Single(u => u.Nombre == "D-1 bis");
            Assert.Equal("Dos ambientes", externa.Descripcion);
            Assert.Equal("Dueño Unidades", externa.oPropietario().Nombre);
        }

        [Fact]
        public void TiposDeReparaciones()
        {
            Abm(new frm_abmTiposReparaciones(), "Plomería", "Pintura", "SELECT nombre FROM TiposReparaciones");
        }

        [Fact]
        public void TiposDeCondicionesConColorQueListaCambiarCondicion()
        {
            Form f = new frm_abmTiposCondiciones();
            Abm(f, "Revisada", "Bloqueada", "SELECT nombre FROM TiposCondiciones", null, () => C<Label>(f, "lbl_color").BackColor = Color.FromArgb(255, 1, 2, 3));
            Assert.Equal(Color.FromArgb(255, 1, 2, 3), new ctrlTiposCondiciones().DevolverLista().Single(t => t.Nombre == "Revisada bis").oColor().COLOR);
        }
        #endregion

        #region Reglas
        [Fact]
        public void NoSeEliminaLoQueEstaEnUsoNiUnaUnidadIncompleta()
        {
            // The type, condition, origin and state below all end up used by a reservation and its
            // occupation, so none of them may be deleted.
            cTipoReserva armado = new cTipoReserva("Armado en uso");
            new ctrlTiposReservas().Guardar(null, armado);
            cTipoCondicion condicion = new cTipoCondicion("Condición en uso", Color.Red);
            new ctrlTiposCondiciones().Guardar(null, condicion);
            cOrigen origen = new cOrigen("Origen en uso");
            new ctrlOrigenes().Guardar(null, origen);
            cEstado estado = new cEstado("Estado en uso", Color.Blue, false), siguiente = new cEstado("Estado que sigue", Color.Green, false);
            new ctrlEstados().Guardar(null, siguiente);
            estado.Siguientes().Add(siguiente);
            new ctrlEstados().Guardar(null, estado);
            ctrlLugares lugares = new ctrlLugares();
            cUnidad unidad = new cUnidad("Unidad en uso", ctrlTiposLugares.Traer(1), new cCondicion(condicion, armado));
            lugares.Guardar(null, unidad);
            Entorno.Insertar("INSERT INTO Clientes (dni, nombre) VALUES (30999888, 'Cliente Catálogos')");
            int usuario = Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Usuario Catálogos', 2, 'x', 1, 1)");
            int reserva = Entorno.Insertar("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) "
                + "VALUES (30999888, @p0, @p1, @p2, CURDATE(), CURDATE() + INTERVAL 2 DAY, NOW(), '', '', 0, 0)", estado.ID(), origen.ID(), usuario);
            Entorno.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, CURDATE(), CURDATE() + INTERVAL 2 DAY, @p1, 100, 1, 2, 0)", unidad.ID(), reserva);

            // Each refusal is an `Exception` whose message names what is in use.
            Assert.Contains("armado", Assert.Throws<Exception>(() => new ctrlTiposReservas().Eliminar(armado)).Message);
            Assert.Contains("condición", Assert.Throws<Exception>(() => new ctrlTiposCondiciones().Eliminar(condicion)).Message);
            Assert.Contains("origen", Assert.Throws<Exception>(() => new ctrlOrigenes().Eliminar(origen)).Message);
            Assert.Contains("en uso", Assert.Throws<Exception>(() => new ctrlEstados().Eliminar(estado)).Message);
            Assert.Contains("ocupaciones", Assert.Throws<Exception>(() => lugares.Eliminar(unidad)).Message);
            // The refused deletion left the unit's row in place.
            Assert.Equal(1L, cBaseDatos.Valor("SELECT COUNT(*) FROM Lugares WHERE id = @p0", unidad.ID()));

            // A state that others may follow takes its transitions with it.
            new ctrlEstados().Eliminar(siguiente);
            Assert.Empty(new ctrlEstados().DevolverEstadosCorrespondientes(estado));
            // No transition row pointing at the deleted state remains.
            Assert.Equal(0L, cBaseDatos.Valor("SELECT COUNT(*) FROM EstadosSiguientes WHERE idSiguiente = @p0", siguiente.ID()));

            // A unit without a layout is refused; an external unit without an owner is refused
            // with "propietario" in the message.
            Assert.Throws<Exception>(() => lugares.Guardar(null, new cUnidad("Sin armado", ctrlTiposLugares.Traer(1), new cCondicion(condicion, null))));
            Assert.Contains("propietario", Assert.Throws<Exception>(() => lugares.Guardar(null,
                new cUnidadExterna("Sin dueño", ctrlTiposLugares.Traer(2), new cCondicion(condicion, armado), "", null))).Message);
        }

        [Fact]
        public void ModificarActualizaLaMismaInstanciaQueUsanLasUnidades()
        {
            cTipoReserva armado = new cTipoReserva("Armado viejo");
            new ctrlTiposReservas().Guardar(null, armado);
            cUnidad unidad = new cUnidad("Unidad armado", ctrlTiposLugares.Traer(1), new cCondicion(ctrlTiposCondiciones.Traer(1), armado));
            new ctrlLugares().Guardar(null, unidad);

            // Saving a new object over an existing one changes the existing instance. The unit and
            // the controller list keep the same object, which now carries the new name.
            new ctrlTiposReservas().Guardar(armado, new cTipoReserva("Armado nuevo"));

            Assert.Same(armado, unidad.Condicion.TipoReserva);
            Assert.Equal("Armado nuevo", unidad.Condicion.TipoReserva.Nombre);
            Assert.Same(armado, new ctrlTiposReservas().DevolverLista().Single(t => t.ID() == armado.ID()));
        }
        #endregion
    }
}
