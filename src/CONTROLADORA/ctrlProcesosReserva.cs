using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Creation of a new reservation (reservation wizard): client, reservation, stays and deposit.
    /// </summary>
    public class ctrlProcesosReserva
    {
        public ctrlProcesosReserva()
        {
        }

        /// <summary>
        /// With no existing client, saves clienteNuevo and uses it. Saves the reservation (gives it
        /// its id) and its stays, and keeps them in memory.
        /// </summary>
        public cRegistro CrearReserva(cReserva reserva, cCliente cliente, cCliente clienteNuevo)
        {
            if (cliente == null)
            {
                new ctrlClientes().Guardar(null, clienteNuevo);
                cliente = clienteNuevo;
            }
            reserva.Cliente = cliente;
            if (cConfiguracion.UsuarioLogueado != null) reserva.Usuario = cConfiguracion.UsuarioLogueado;
            reserva._id = cBaseDatos.Insertar("INSERT INTO Reservas (dniCliente, idEstado, idOrigen, idUsuario, desde, hasta, creada, comentarios, observaciones, comida, cerrada) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, 0)",
                cliente.DNI, reserva.Estado.ID(), reserva.Origen.ID(), reserva.Usuario.ID(), reserva.Desde.Date, reserva.Hasta.Date, reserva.Creada, reserva.Comentarios, reserva.Observaciones, (int)reserva.Comida());
            ctrlReservas._reservas[reserva._id] = reserva;
            foreach (cEstadia estadia in reserva.Estadias())
            {
                estadia._reserva = reserva;
                ctrlOcupaciones.Insertar(estadia);
            }
            return new cRegistro(0, reserva.ID(), 0, 0, 0, true, false, false);
        }

        /// <summary>
        /// Assigns the deposit to the payment stay and saves it with ctrlCajas (which adds it to
        /// Pagos()). The comment the wizard wrote before there was a number ("Reserva nro: X") gets
        /// the reservation number.
        /// </summary>
        public cRegistro CrearSenia(cReserva reserva, cSenia senia)
        {
            senia.Ocupacion(new ctrlReservas().EstadiaParaPago(reserva));
            senia.Comentario = senia.Comentario.Replace("nro: X", "nro: " + reserva.ID());
            new ctrlCajas().GuardarOperacion(null, senia);
            return new cRegistro(senia.NroOcupacion(), 0, senia.ID(), 0, 0, true, false, false);
        }

        /// <summary>
        /// Sends the client the legend of the reservation's state from the user's account; with no
        /// user ("Ninguno" or null) or no legend it sends nothing. true if it was sent.
        /// </summary>
        public bool EnviarMail(cReserva reserva, cUsuario usuario)
        {
            if (usuario == null || usuario.ToString() == "Ninguno") return false;
            cLeyenda leyenda = new ctrlLeyendas().LeyendaCorrespondiente(reserva);
            return leyenda != null && new cMail().FormularMailyEnviar(reserva, leyenda, usuario, true);
        }
    }
}
