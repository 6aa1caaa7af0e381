using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Alta de una reserva nueva (asistente de reserva): cliente, reserva, estadías y seña.
    /// </summary>
    public class ctrlProcesosReserva
    {
        public ctrlProcesosReserva()
        {
        }

        /// <summary>
        /// Sin cliente existente guarda clienteNuevo y lo usa. Guarda la reserva (le da su id) y
        /// sus estadías y las deja en memoria.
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
        /// Imputa la seña a la estadía de pago y la guarda con ctrlCajas (que la agrega a Pagos()).
        /// El comentario que armó el asistente antes de tener número ("Reserva nro: X") recibe el
        /// número de la reserva.
        /// </summary>
        public cRegistro CrearSenia(cReserva reserva, cSenia senia)
        {
            senia.Ocupacion(new ctrlReservas().EstadiaParaPago(reserva));
            senia.Comentario = senia.Comentario.Replace("nro: X", "nro: " + reserva.ID());
            new ctrlCajas().GuardarOperacion(null, senia);
            return new cRegistro(senia.NroOcupacion(), 0, senia.ID(), 0, 0, true, false, false);
        }

        /// <summary>
        /// Manda al cliente la leyenda del estado de la reserva desde la cuenta del usuario; sin
        /// usuario ("Ninguno" o null) o sin leyenda no manda nada. true si se envió.
        /// </summary>
        public bool EnviarMail(cReserva reserva, cUsuario usuario)
        {
            if (usuario == null || usuario.ToString() == "Ninguno") return false;
            cLeyenda leyenda = new ctrlLeyendas().LeyendaCorrespondiente(reserva);
            return leyenda != null && new cMail().FormularMailyEnviar(reserva, leyenda, usuario, true);
        }
    }
}
