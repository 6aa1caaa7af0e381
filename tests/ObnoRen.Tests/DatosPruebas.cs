/*
 * Checks three data-layer rules against the shared test database. Loading a unit again hands back
 * the same object, refreshed from the database. Saving a client over a found one changes both that
 * instance and the stored row. The change log returns another workstation's entries once and never
 * this workstation's own. Each test builds the class, so Entorno.Preparar runs first, but the
 * database is rebuilt only once per run, so rows from other tests remain and each test uses its
 * own names and DNIs.
 */
using System;
using System.Data;
using System.Linq;
using CLASES;
using CONTROLADORA;
using Xunit;

namespace ObnoRen.Tests
{
    /// <summary>
    /// Data-layer rules the rest relies on: one instance per id, what is saved stays in the
    /// database, and the log of changes between workstations.
    /// </summary>
    public class DatosPruebas
    {
        public DatosPruebas()
        {
            // Runs before every test, but only the first call recreates the database, so no test
            // may expect an empty table.
            Entorno.Preparar();
        }

        [Fact]
        public void UnaInstanciaPorIdQueSeRefrescaAlRecargar()
        {
            // Assert.Same rather than Equal: the configured EstadoVencido must be the very object
            // the state list holds.
            Assert.Same(cConfiguracion.EstadoVencido, new ctrlEstados().DevolverLista().Single(e => e.ID() == cConfiguracion.EstadoVencido.ID()));

            // Insertar returns the new row's id, which is then used to find the unit among the
            // loaded ones.
            int id = Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES ('Datos 1', 1, 1, 1)");
            cUnidad unidad = new ctrlUnidades().DevolverLista().Single(u => u.ID() == id);
            // Another workstation changes the unit: the next load refreshes the same instance.
            cBaseDatos.Ejecutar("UPDATE Lugares SET nombre = 'Datos 1b', idTipoCondicion = 2 WHERE id = @p0", id);
            // The reload must update the cached object in place, so a reference taken earlier sees
            // the new values.
            Assert.Same(unidad, new ctrlUnidades().DevolverLista().Single(u => u.ID() == id));
            Assert.Equal("Datos 1b", unidad.Nombre);
            // The condition is rebuilt from the changed id: id 2 is expected to carry the name
            // Sucia.
            Assert.Equal("Sucia", unidad.Condicion.TipoCondicion.Nombre);
        }

        [Fact]
        public void LoGuardadoSeLeeDeLaBaseYModificaLaMismaInstancia()
        {
            ctrlClientes clientes = new ctrlClientes();
            cLocalidad localidad = new ctrlLocalidades().DevolverLista(new ctrlLocalidades().DevolverListaProvincias()[0])[0];
            // A null first argument creates the client; Buscar by DNI then yields the instance the
            // second Guardar overwrites.
            clientes.Guardar(null, new cCliente(27333444, "Luis Datos", "", "", "", "luis@example.com", localidad, "", new DateTime(1980, 5, 1), ""));
            cCliente guardado = clientes.Buscar(27333444);

            clientes.Guardar(guardado, new cCliente(27333444, "Luis Datos Gómez", "", "", "", "luis@example.com", localidad, "", new DateTime(1980, 5, 1), "AB123CD"));

            // The held reference itself changed, not only the database.
            Assert.Equal("Luis Datos Gómez", guardado.Nombre);
            // Read back with plain SQL so the check does not go through the cached objects.
            DataRow fila = cBaseDatos.Consultar("SELECT nombre, patente, idLocalidad FROM Clientes WHERE dni = 27333444").Rows[0];
            Assert.Equal("Luis Datos Gómez", fila["nombre"]);
            Assert.Equal("AB123CD", fila["patente"]);
            Assert.Equal(localidad.ID(), fila["idLocalidad"]);
            // A DNI of 0 is refused; Assert.Throws needs exactly Exception, not a subclass.
            Assert.Throws<Exception>(() => clientes.Guardar(null, new cCliente(0, "Sin DNI", "", "", "", "", localidad, "", DateTime.Today, "")));
        }

        [Fact]
        public void LosRegistrosDeOtroPuestoSeLeenUnaVezYLosPropiosNo()
        {
            // Moving the last-read mark one second back makes the rows written below newer than
            // it.
            cConfiguracion.UltimoRegistro = DateTime.Now.AddSeconds(-1);
            ctrlRegistros.AgregarRegistro(new cRegistro(0, 0, 0, 0, 5, true, false, false));
            ctrlRegistros.AgregarRegistro(null);
            // equipo names another workstation; NOW(3) keeps milliseconds so the row sorts after
            // the mark.
            Entorno.Insertar("INSERT INTO Registros (ocupacion, reserva, operacion, venta, lugar, agregar, modificar, eliminar, fecha, equipo) VALUES (0, 7, 0, 0, 0, 0, 0, 1, NOW(3), 'otro puesto')");

            Assert.True(ctrlRegistros.FaltaActualizar());
            // Only the foreign row counts; neither local AgregarRegistro call, the null one
            // included, is returned.
            cRegistro leido = Assert.Single(ctrlRegistros.NuevosRegistros());
            Assert.Equal(7, leido.Reserva);
            Assert.True(leido.Eliminar);
            // Reading moved the mark past the entry: nothing left to update, and a second read is
            // empty.
            Assert.False(ctrlRegistros.FaltaActualizar());
            Assert.Empty(ctrlRegistros.NuevosRegistros());
        }
    }
}
