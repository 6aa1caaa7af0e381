/*
 * Starts the program as its entry point does, running the real forms through Application.Run, and
 * checks a normal start and a start with no database server. The first test seeds a unit, client,
 * user, reservation and occupation. It then runs the splash screen, builds the main window from
 * what the splash loaded, and inspects the board once it is shown. The second test points the
 * connection file at an address where nothing listens and expects an error dialog. In both, a
 * Dialogos instance closes every modal dialog so the message loops never wait for a click, and it
 * records their texts for the asserts.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CLASES;
using CONTROLES;
using Xunit;

namespace ObnoRen.Tests
{
    public class InicioPruebas
    {
        /// <summary>
        /// As Program.Main: the splash screen connects and loads, and the main window, after the
        /// "Periodo finalizado" notice, draws a row per unit and a bar per occupation.
        /// </summary>
        [Fact]
        public void ArrancaYDibujaLaGrillaConLasUnidadesYReservasDeLaBase()
        {
            // Preparar must run before the inserts, since on its first call it drops and recreates
            // the database.
            Entorno.Preparar();
            int lugar = Entorno.Insertar("INSERT INTO Lugares (nombre, idTipoLugar, idTipoCondicion, idTipoReserva) VALUES ('Inicio 1', 1, 1, 1)");
            Entorno.Insertar("INSERT INTO Clientes (dni, nombre, mail) VALUES (30111222, 'Ana Inicio', 'ana@example.com')");
            int usuario = Entorno.Insertar("INSERT INTO Usuarios (nombre, dni, clave, idPermiso, idInterfaz) VALUES ('Usuario Inicio', 1, 'x', 1, 1)");
            // @p0, @p1 and @p2 bind to the trailing values in order: the user id, today and three
            // days later.
            int reserva = Entorno.Insertar("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) " +
                "VALUES (30111222, 2, 1, @p0, @p1, @p2, NOW(), '', '', 0, 0)", usuario, DateTime.Today, DateTime.Today.AddDays(3));
            // The occupation covers the same three days as the reservation and is tied to it by
            // id, so its bar lies within the visible board.
            int ocupacion = Entorno.Insertar("INSERT INTO Ocupaciones (idLugar, desde, hasta, idReserva, importe, compleja, pax, cuna) VALUES (@p0, @p1, @p2, @p3, 300, 1, 2, 0)",
                lugar, DateTime.Today, DateTime.Today.AddDays(3), reserva);

            // Must wrap both Application.Run calls, because both the splash and the main window
            // open modal dialogs.
            using (Dialogos dialogos = new Dialogos())
            {
                frm_splashScreem inicio = new frm_splashScreem();
                // Runs its own message loop and returns only when the splash closes itself,
                // whether or not it connected.
                Application.Run(inicio);
                Assert.True(inicio.ConeccionCorrecta);

                // The window takes the controllers and occupations the splash already loaded
                // rather than reloading them.
                Frm_index principal = new Frm_index(inicio.CtrlConf, inicio.CtrlUnidades, inicio.CtrlReservas, inicio.CtrlCaja, inicio.Ocupaciones);
                bool cerrar = false;
                PanelLugar[] filas = null;
                PanelOcupacion[] barras = null;
                // The trial check closes the window; the test keeps it open to look at the board.
                principal.FormClosing += (s, e) => e.Cancel = !cerrar;
                // Shown fires once the board is laid out. The panels are collected first, and only
                // then is cerrar set so the FormClosing handler lets the close through.
                principal.Shown += (s, e) =>
                {
                    filas = Entorno.Buscar<PanelLugar>(principal).ToArray();
                    // Only visible bars are kept, so the Single below sees just the drawn one.
                    barras = Entorno.Buscar<PanelOcupacion>(principal).Where(b => b.Visible).ToArray();
                    cerrar = true;
                    // BeginInvoke queues Close until the Shown handler has returned instead of
                    // closing from inside it.
                    principal.BeginInvoke(new Action(principal.Close));
                };
                Application.Run(principal);

                Assert.Contains(dialogos.Vistos, d => d.StartsWith("Periodo finalizado"));
                // One row per unit in the database, including units other tests inserted.
                Assert.Equal(new CONTROLADORA.ctrlUnidades().DevolverLista().Count, filas.Length);
                Assert.Contains(filas, f => f.oLugar.ID() == lugar);
                PanelOcupacion barra = Assert.Single(barras, b => b.Ocupacion.ID() == ocupacion);
                // The bar's colour is its reservation state's colour. ToArgb compares the values
                // only, since Color equality also compares names.
                Assert.Equal(((cEstadia)barra.Ocupacion).Reserva().Estado.Color.ToArgb(), barra.BackColor.ToArgb());
            }
        }

        [Fact]
        public void SinServidorDeBaseMuestraElErrorYNoAbreLaVentanaPrincipal()
        {
            // Prepare first, so Conectar in finally has a database to point at.
            Entorno.Preparar();
            // Nothing listens on 127.0.0.2: like MariaDB stopped.
            Entorno.EscribirConeccion("127.0.0.2");
            try
            {
                using (Dialogos dialogos = new Dialogos())
                {
                    frm_splashScreem inicio = new frm_splashScreem();
                    // Even with the connection failing, the splash must end its loop rather than
                    // hang.
                    Application.Run(inicio);
                    Assert.False(inicio.ConeccionCorrecta);
                    Assert.Contains(dialogos.Vistos, d => d.StartsWith("Error o aviso"));
                }
            }
            finally
            {
                Entorno.Conectar();
            }
        }
    }
}
