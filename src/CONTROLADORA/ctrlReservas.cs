using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Reservations. The static map holds the only instance of each reservation; loading one loads
    /// its stays (those of ctrlOcupaciones), its payments (those of ctrlCajas) and its sales.
    /// </summary>
    public class ctrlReservas
    {
        #region Atributos
        internal static readonly Dictionary<int, cReserva> _reservas = new Dictionary<int, cReserva>();
        private static bool _cargadas;
        #endregion

        /// <summary>
        /// The first time, loads the open reservations.
        /// </summary>
        public ctrlReservas()
        {
            if (_cargadas) return;
            Listar("WHERE cerrada = 0");
            _cargadas = true;
        }

        #region Carga
        internal static cReserva Traer(int id)
        {
            cReserva reserva;
            return _reservas.TryGetValue(id, out reserva) ? reserva : Listar("WHERE id = @p0", id).FirstOrDefault();
        }

        private static List<cReserva> Listar(string condicion, params object[] valores)
        {
            List<cReserva> lista = new List<cReserva>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT * FROM Reservas " + condicion, valores).Rows)
            {
                cReserva reserva;
                lista.Add(_reservas.TryGetValue((int)fila["id"], out reserva) ? reserva : Crear(fila));
            }
            return lista;
        }

        private static cReserva Crear(DataRow fila)
        {
            cReserva reserva = new cReserva(new ctrlClientes().Buscar((int)fila["dniCliente"]), (DateTime)fila["desde"], (DateTime)fila["hasta"],
                ctrlEstados.Traer((int)fila["idEstado"]), ctrlOrigenes.Traer((int)fila["idOrigen"]), (eComida)(int)fila["comida"],
                (string)fila["comentarios"], (string)fila["observaciones"], ctrlUsuarios.Traer((int)fila["idUsuario"]));
            reserva._id = (int)fila["id"];
            reserva.Creada = (DateTime)fila["creada"];
            reserva._cerrada = (bool)fila["cerrada"];
            // Registered before its stays are loaded: each stay looks its reservation up here.
            _reservas[reserva._id] = reserva;
            foreach (DataRow estadia in cBaseDatos.Consultar("SELECT id FROM Ocupaciones WHERE idReserva = @p0 ORDER BY desde, id", reserva._id).Rows)
                reserva._estadias.Add((cEstadia)ctrlOcupaciones.Traer((int)estadia["id"]));
            CargarVentasDe(reserva);
            CargarPagosDe(reserva);
            return reserva;
        }

        /// <summary>
        /// Rereads from the database, into the same instance, the reservation another workstation
        /// changed: its data, stays, payments and sales. null if this workstation did not load it.
        /// </summary>
        internal static cReserva Recargar(int id)
        {
            cReserva reserva;
            if (!_reservas.TryGetValue(id, out reserva)) return null;
            // Crear registers the fresh copy while it loads the stays; the shared instance goes back.
            cBaseDatos.Copiar(Crear(cBaseDatos.Consultar("SELECT * FROM Reservas WHERE id = @p0", id).Rows[0]), reserva);
            _reservas[id] = reserva;
            foreach (cEstadia estadia in reserva._estadias) estadia._reserva = reserva;
            return reserva;
        }

        public void CargarPagos(cReserva reserva)
        {
            CargarPagosDe(reserva);
        }

        public void CargarVentas(cReserva reserva)
        {
            CargarVentasDe(reserva);
        }

        /// <summary>
        /// The payments of its stays by date; Saldo is what was left to pay after each one.
        /// </summary>
        private static void CargarPagosDe(cReserva reserva)
        {
            reserva._pagos.Clear();
            decimal saldo = reserva.TotalEstadia() + reserva.TotalVentas();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT o.id FROM Operaciones o JOIN Ocupaciones c ON c.id = o.idOcupacion WHERE c.idReserva = @p0 ORDER BY o.fecha, o.id", reserva.ID()).Rows)
            {
                cPago pago = (cPago)ctrlCajas.TraerOperacion((int)fila["id"]);
                pago._nroReserva = reserva.ID();
                if (!(pago is cSenia && ((cSenia)pago).Pendiente))
                    saldo -= pago.EsIngreso() ? pago.Importe : -pago.Importe;
                pago.Saldo = saldo;
                reserva._pagos.Add(pago);
            }
        }

        private static void CargarVentasDe(cReserva reserva)
        {
            reserva._ventas.Clear();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT v.* FROM Ventas v JOIN Ocupaciones c ON c.id = v.idOcupacion WHERE c.idReserva = @p0 ORDER BY v.fecha, v.id", reserva.ID()).Rows)
            {
                cVenta venta = new cVenta((int)fila["idOcupacion"], ctrlArticulos.Traer((int)fila["idArticulo"]), (int)fila["cantidad"], (decimal)fila["importe"], (DateTime)fila["fecha"]);
                venta._id = (int)fila["id"];
                reserva._ventas.Add(venta);
            }
        }
        #endregion

        #region Listas
        public List<cReserva> DevolverLista(cUsuario usuario)
        {
            return Listar("WHERE idUsuario = @p0 ORDER BY desde DESC", usuario.ID());
        }

        public List<cReserva> DevolverLista(bool abiertas)
        {
            return Listar("WHERE cerrada = @p0 ORDER BY desde", !abiertas);
        }

        /// <summary>
        /// The open reservations in that state.
        /// </summary>
        public List<cReserva> DevolverLista(cEstado estado)
        {
            return Listar("WHERE idEstado = @p0 AND cerrada = 0 ORDER BY desde", estado.ID());
        }

        /// <summary>
        /// Those that overlap [desde, hasta).
        /// </summary>
        public List<cReserva> DevolverLista(DateTime desde, DateTime hasta)
        {
            return Listar("WHERE desde < @p1 AND hasta > @p0 ORDER BY desde", desde.Date, hasta.Date);
        }

        /// <summary>
        /// Throws the message for the user if it does not exist (the search by number shows it).
        /// </summary>
        public cReserva DevolverReservaPorID(int id)
        {
            cReserva reserva = Traer(id);
            if (reserva == null) throw new Exception("No existe la reserva número " + id + ".");
            return reserva;
        }

        /// <summary>
        /// The latest reservation of the client with that DNI, or null.
        /// </summary>
        public cReserva DevolverReservaPorDNI(int dni)
        {
            return Listar("WHERE dniCliente = @p0 ORDER BY desde DESC LIMIT 1", dni).FirstOrDefault();
        }

        public cReserva DevolverReservaPorOcupacion(int nroOcupacion)
        {
            cEstadia estadia = ctrlOcupaciones.Traer(nroOcupacion) as cEstadia;
            if (estadia == null) throw new Exception("No existe la estadía nro " + nroOcupacion + ".");
            return estadia.Reserva();
        }

        public List<cReserva> DevolverReservasDeCliente(cCliente cliente)
        {
            return Listar("WHERE dniCliente = @p0 ORDER BY desde DESC", cliente.DNI);
        }

        public List<cReserva> DevolverReservasDeCliente(cReserva reserva)
        {
            return DevolverReservasDeCliente(reserva.Cliente);
        }

        public List<cReserva> DevolverReservasDeAcompaniante(string nombre)
        {
            return Listar("WHERE id IN (SELECT idReserva FROM Acompaniantes WHERE UPPER(nombre) LIKE @p0) ORDER BY desde DESC", "%" + nombre + "%");
        }

        public int UltimoID()
        {
            return Convert.ToInt32(cBaseDatos.Valor("SELECT COALESCE(MAX(id), 0) FROM Reservas"));
        }
        #endregion

        #region Estadisticas
        /// <summary>
        /// Stays in units of non-cancelled reservations that occupy that day.
        /// </summary>
        public List<cEstadiaCompleja> OcupacionesDelDia(DateTime dia)
        {
            List<cEstadiaCompleja> lista = new List<cEstadiaCompleja>();
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT o.id FROM Ocupaciones o JOIN Reservas r ON r.id = o.idReserva JOIN Estados e ON e.id = r.idEstado WHERE o.compleja = 1 AND o.desde <= @p0 AND o.hasta > @p0 AND e.cancelada = 0 ORDER BY o.id", dia.Date).Rows)
                lista.Add((cEstadiaCompleja)ctrlOcupaciones.Traer((int)fila["id"]));
            return lista;
        }

        /// <summary>
        /// Average daily rate: the average price per night of the stays.
        /// </summary>
        public decimal CalcularADRDiario(List<cEstadiaCompleja> ocupaciones)
        {
            if (ocupaciones.Count == 0) return 0;
            return Math.Round(ocupaciones.Sum(e => e.Importe / (e.Hasta - e.Desde).Days) / ocupaciones.Count, 2);
        }

        /// <summary>
        /// Pax per meal plan (key: its description) of the stays that occupy the day.
        /// filtro: a cTipoLugar to count only its places; null = all. soloDesayuno: only those who
        /// have breakfast that day without leaving, that is, without those arriving that day (those
        /// leaving are counted by PaxDesayunosPorCheckOut).
        /// </summary>
        public Dictionary<string, int> CalcularRegimenDiario(List<cEstadiaCompleja> ocupaciones, DateTime dia, object filtro, bool soloDesayuno)
        {
            Dictionary<string, int> regimen = new Dictionary<string, int>();
            foreach (cEstadiaCompleja estadia in ocupaciones)
            {
                if (estadia.Desde > dia.Date || estadia.Hasta <= dia.Date || (soloDesayuno && estadia.Desde == dia.Date)) continue;
                if (filtro != null && (object)estadia.Lugar.oTipoLugar() != filtro) continue;
                eComida comida = estadia.Reserva().Comida();
                string clave = ((DescriptionAttribute)typeof(eComida).GetField(comida.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
                int pax;
                regimen.TryGetValue(clave, out pax);
                regimen[clave] = pax + estadia.Pax;
            }
            return regimen;
        }

        /// <summary>
        /// Pax of the stays in units (non-cancelled reservations) that leave that day.
        /// </summary>
        public int PaxDesayunosPorCheckOut(DateTime dia)
        {
            return Convert.ToInt32(cBaseDatos.Valor("SELECT COALESCE(SUM(o.pax), 0) FROM Ocupaciones o JOIN Reservas r ON r.id = o.idReserva JOIN Estados e ON e.id = r.idEstado WHERE o.compleja = 1 AND o.hasta = @p0 AND e.cancelada = 0", dia.Date));
        }

        /// <summary>
        /// One row per day of [desde, hasta) over all units: occupied, free, percentage,
        /// arrivals, departures, reservations, pax and ADR, as the current data counts them.
        /// </summary>
        public DataTable OcupacionDiaria(DateTime desde, DateTime hasta)
        {
            DataTable tabla = ctrlConsultas.Tabla("Fecha", typeof(DateTime), "Ocupadas", typeof(int), "Libres", typeof(int), "Porcentaje", typeof(decimal), "Llegadas", typeof(int),
                "Salidas", typeof(int), "Reservas", typeof(int), "Pax", typeof(int), "ADR", typeof(decimal));
            int unidades = new ctrlUnidades().DevolverLista().Count;
            List<cEstadiaCompleja> anterior = OcupacionesDelDia(desde.Date.AddDays(-1));
            for (DateTime dia = desde.Date; dia < hasta.Date; dia = dia.AddDays(1))
            {
                List<cEstadiaCompleja> lista = OcupacionesDelDia(dia);
                tabla.Rows.Add(dia, lista.Count, unidades - lista.Count, Math.Round(100m * lista.Count / unidades, 2), lista.Count(e => e.Desde == dia),
                    anterior.Count(e => e.Hasta == dia), lista.Select(e => e.Reserva()).Distinct().Count(), lista.Sum(e => e.Pax), CalcularADRDiario(lista));
                anterior = lista;
            }
            return tabla;
        }
        #endregion

        #region Estado y seña
        /// <summary>
        /// Fetches the saved state (another workstation may have changed it); true if it differed.
        /// </summary>
        public bool CambiarEstadoPendiente(cReserva reserva)
        {
            cEstado estado = ctrlEstados.Traer(Convert.ToInt32(cBaseDatos.Valor("SELECT idEstado FROM Reservas WHERE id = @p0", reserva.ID())));
            if (estado == reserva.Estado) return false;
            reserva.Estado = estado;
            return true;
        }

        /// <summary>
        /// Puts open, non-cancelled reservations with an overdue pending deposit in EstadoVencido.
        /// </summary>
        public void VerificarVencimientos()
        {
            if (cConfiguracion.EstadoVencido == null) return;
            foreach (DataRow fila in cBaseDatos.Consultar("SELECT DISTINCT r.id FROM Reservas r JOIN Estados e ON e.id = r.idEstado JOIN Ocupaciones c ON c.idReserva = r.id JOIN Operaciones o ON o.idOcupacion = c.id " +
                "WHERE o.senia = 1 AND o.pendiente = 1 AND o.vencimiento < @p0 AND e.cancelada = 0 AND r.idEstado <> @p1 AND r.cerrada = 0", DateTime.Today, cConfiguracion.EstadoVencido.ID()).Rows)
                ModificarEstado(Traer((int)fila["id"]), cConfiguracion.EstadoVencido);
        }

        public cRegistro ModificarEstado(cReserva reserva, cEstado estado)
        {
            reserva.Estado = estado;
            Modificada(reserva, "idEstado = @p2, ", estado.ID());
            return new cRegistro(0, reserva.ID(), estado.ID(), 0, 0, false, true, false);
        }

        /// <summary>
        /// The stay that payments are assigned to: the first unit stay, otherwise the first stay.
        /// </summary>
        public cEstadia EstadiaParaPago(cReserva reserva)
        {
            return (cEstadia)reserva.EstadiasComplejas().OrderBy(e => e.Desde).FirstOrDefault() ?? reserva.Estadias().OrderBy(e => e.Desde).FirstOrDefault();
        }

        /// <summary>
        /// After saving a new deposit (frm_reserva already assigned it and saved it via ctrlCajas):
        /// takes the reservation out of the expired state if due and sends the legend to the client
        /// from the user's account. true if the state changed and a repaint is needed.
        /// </summary>
        public bool NuevaSenia(cReserva reserva, cSenia senia, cUsuario usuario)
        {
            bool repintar = QuitarVencimiento(reserva);
            new ctrlProcesosReserva().EnviarMail(reserva, usuario);
            return repintar;
        }

        /// <summary>
        /// Confirms the deposit (already saved with the confirmation date and register), takes the
        /// reservation out of the expired state if due and sends the legend as NuevaSenia does.
        /// </summary>
        public cRegistro ConfirmacionDeSenia(cReserva reserva, cSenia senia, cUsuario usuario)
        {
            cBaseDatos.Ejecutar("UPDATE Operaciones SET pendiente = 0 WHERE id = @p0", senia.ID());
            senia.Pendiente = false;
            CargarPagosDe(reserva);
            Modificada(reserva, "");
            QuitarVencimiento(reserva);
            new ctrlProcesosReserva().EnviarMail(reserva, usuario);
            return new cRegistro(senia.NroOcupacion(), 0, senia.ID(), 0, 0, true, true, false);
        }

        /// <summary>
        /// An expired reservation with no overdue pending deposits goes back to the first
        /// non-cancelled state that follows the expired one.
        /// </summary>
        private bool QuitarVencimiento(cReserva reserva)
        {
            if (reserva.Estado != cConfiguracion.EstadoVencido || reserva.Pagos().OfType<cSenia>().Any(s => s.Pendiente && s.Vencimiento.Date < DateTime.Today)) return false;
            cEstado siguiente = reserva.Estado.Siguientes().FirstOrDefault(e => !e.Cancelada);
            if (siguiente == null) return false;
            ModificarEstado(reserva, siguiente);
            return true;
        }
        #endregion

        #region Textos
        public string UnidadDesignada(cReserva reserva)
        {
            List<string> unidades = reserva.EstadiasComplejas().Select(e => e.Lugar.Nombre).Distinct().ToList();
            return unidades.Count == 0 ? "Sin unidad designada" : "Unidades: " + string.Join(", ", unidades);
        }

        public string Vencimiento(cReserva reserva)
        {
            List<cSenia> pendientes = reserva.Pagos().OfType<cSenia>().Where(s => s.Pendiente).ToList();
            return pendientes.Count == 0 ? "Sin seña pendiente" : "Vencimiento de seña: " + pendientes.Min(s => s.Vencimiento).ToShortDateString();
        }
        #endregion

        #region Estadias
        public cRegistro ModificarEstadia(cEstadia vieja, cEstadia nueva)
        {
            cEstadiaCompleja compleja = nueva as cEstadiaCompleja;
            cBaseDatos.Ejecutar("UPDATE Ocupaciones SET idLugar = @p0, desde = @p1, hasta = @p2, importe = @p3, pax = @p4, cuna = @p5 WHERE id = @p6",
                nueva.Lugar.ID(), nueva.Desde.Date, nueva.Hasta.Date, nueva.Importe, compleja?.Pax, compleja?.Cuna(), vieja.ID());
            int id = vieja.ID();
            cReserva reserva = vieja.Reserva();
            bool otroLugar = nueva.Lugar.ID() != vieja.Lugar.ID();
            cBaseDatos.Copiar(nueva, vieja);
            vieja._id = id;
            vieja._reserva = reserva;
            Modificada(reserva, "");
            return new cRegistro(id, reserva.ID(), 0, 0, otroLugar ? vieja.Lugar.ID() : 0, false, true, false);
        }

        public cRegistro AgregarEstadia(cReserva reserva, cEstadia estadia)
        {
            estadia._reserva = reserva;
            ctrlOcupaciones.Insertar(estadia);
            reserva._estadias.Add(estadia);
            Modificada(reserva, "");
            return new cRegistro(estadia.ID(), reserva.ID(), 0, 0, 0, true, false, false);
        }

        public cRegistro Eliminar(cEstadia estadia)
        {
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT (SELECT COUNT(*) FROM Operaciones WHERE idOcupacion = @p0) + (SELECT COUNT(*) FROM Ventas WHERE idOcupacion = @p0)", estadia.ID())) > 0)
                throw new Exception("No se puede eliminar la estadía de " + estadia.Lugar.Nombre + " porque tiene pagos o ventas.");
            cBaseDatos.Ejecutar("DELETE FROM Ocupaciones WHERE id = @p0", estadia.ID());
            cReserva reserva = estadia.Reserva();
            reserva._estadias.Remove(estadia);
            ctrlOcupaciones._ocupaciones.Remove(estadia.ID());
            Modificada(reserva, "");
            return new cRegistro(estadia.ID(), reserva.ID(), 0, 0, 0, false, false, false);
        }

        /// <summary>
        /// Deletes the reservation with its stays and companions if it has no payments or sales.
        /// </summary>
        public cRegistro Eliminar(cReserva reserva)
        {
            if (Convert.ToInt32(cBaseDatos.Valor("SELECT (SELECT COUNT(*) FROM Operaciones o JOIN Ocupaciones c ON c.id = o.idOcupacion WHERE c.idReserva = @p0) + (SELECT COUNT(*) FROM Ventas v JOIN Ocupaciones c ON c.id = v.idOcupacion WHERE c.idReserva = @p0)", reserva.ID())) > 0)
                throw new Exception("No se puede eliminar la reserva " + reserva.ID() + " porque tiene pagos o ventas.");
            cBaseDatos.Ejecutar("DELETE FROM Acompaniantes WHERE idReserva = @p0", reserva.ID());
            cBaseDatos.Ejecutar("DELETE FROM Ocupaciones WHERE idReserva = @p0", reserva.ID());
            cBaseDatos.Ejecutar("DELETE FROM Reservas WHERE id = @p0", reserva.ID());
            foreach (cEstadia estadia in reserva._estadias)
                ctrlOcupaciones._ocupaciones.Remove(estadia.ID());
            reserva._estadias.Clear();
            _reservas.Remove(reserva.ID());
            return null;
        }

        /// <summary>
        /// Moves the reservation and all its stays to [desde, hasta), saving the amounts the form
        /// already prorated in the stays. error comes by ref (frm_reserva.btn_guardarFechas_Click)
        /// and gathers the warnings; rejections are thrown, after restoring the saved amounts.
        /// </summary>
        public cRegistro ModificarFechas(cReserva reserva, DateTime desde, DateTime hasta, ref string error)
        {
            desde = desde.Date;
            hasta = hasta.Date;
            if (hasta <= desde)
            {
                foreach (cEstadia estadia in reserva.Estadias())
                    estadia.Importe = (decimal)cBaseDatos.Valor("SELECT importe FROM Ocupaciones WHERE id = @p0", estadia.ID());
                throw new Exception("La fecha de salida debe ser posterior a la de ingreso.");
            }
            // A place occupied on the new dates does not block the change: it stays as a warning.
            foreach (cEstadia estadia in reserva.Estadias())
                if (Convert.ToInt32(cBaseDatos.Valor("SELECT COUNT(*) FROM Ocupaciones o LEFT JOIN Reservas r ON r.id = o.idReserva LEFT JOIN Estados e ON e.id = r.idEstado " +
                    "WHERE o.idLugar = @p0 AND o.desde < @p2 AND o.hasta > @p1 AND (o.idReserva IS NULL OR (o.idReserva <> @p3 AND e.cancelada = 0))", estadia.Lugar.ID(), desde, hasta, reserva.ID())) > 0)
                    error += estadia.Lugar.Nombre + " está ocupado entre el " + desde.ToShortDateString() + " y el " + hasta.ToShortDateString() + ".\n";
            foreach (cEstadia estadia in reserva.Estadias())
            {
                cBaseDatos.Ejecutar("UPDATE Ocupaciones SET desde = @p0, hasta = @p1, importe = @p2 WHERE id = @p3", desde, hasta, estadia.Importe, estadia.ID());
                estadia.Desde = desde;
                estadia.Hasta = hasta;
            }
            reserva.Desde = desde;
            reserva.Hasta = hasta;
            Modificada(reserva, "desde = @p2, hasta = @p3, ", desde, hasta);
            return new cRegistro(0, reserva.ID(), 0, 0, 0, false, false, true);
        }
        #endregion

        #region Datos de la reserva
        public cRegistro Abrir(cReserva reserva)
        {
            reserva._cerrada = false;
            Modificada(reserva, "cerrada = @p2, ", false);
            return new cRegistro(0, reserva.ID(), 0, 0, 0, true, true, true);
        }

        public cRegistro Cerrar(cReserva reserva)
        {
            reserva._cerrada = true;
            Modificada(reserva, "cerrada = @p2, ", true);
            return new cRegistro(0, reserva.ID(), 0, 0, 0, true, true, true);
        }

        public cRegistro ModificarComentario(cReserva reserva, string comentario)
        {
            reserva.Comentarios = comentario;
            Modificada(reserva, "comentarios = @p2, ", comentario);
            return new cRegistro(0, reserva.ID(), 0, 0, 0, true, false, true);
        }

        public cRegistro ModificarObservaciones(cReserva reserva, string observaciones)
        {
            reserva.Observaciones = observaciones;
            Modificada(reserva, "observaciones = @p2, ", observaciones);
            return new cRegistro(0, reserva.ID(), 0, 0, 0, false, true, true);
        }

        public cRegistro ModificarDesayuno(cReserva reserva, eComida comida)
        {
            reserva.Comida(comida);
            Modificada(reserva, "comida = @p2, ", (int)comida);
            return new cRegistro(0, reserva.ID(), 0, 0, 0, true, true, false);
        }

        public void ModificarOrigen(cReserva reserva, cOrigen origen)
        {
            reserva.Origen = origen;
            Modificada(reserva, "idOrigen = @p2, ", origen.ID());
        }

        public cRegistro ModificarCliente(cReserva reserva, cCliente cliente)
        {
            reserva.Cliente = cliente;
            Modificada(reserva, "dniCliente = @p2, ", cliente.DNI);
            return new cRegistro(0, reserva.ID(), 0, cliente.DNI, 0, false, true, false);
        }

        /// <summary>
        /// Saves the given changes ("columna = @p2, …", values from @p2) and the logged-in user
        /// as the last one who modified the reservation.
        /// </summary>
        private static void Modificada(cReserva reserva, string cambios, params object[] valores)
        {
            if (cConfiguracion.UsuarioLogueado != null) reserva.Usuario = cConfiguracion.UsuarioLogueado;
            cBaseDatos.Ejecutar("UPDATE Reservas SET " + cambios + "idUsuario = @p0 WHERE id = @p1", new object[] { reserva.Usuario.ID(), reserva.ID() }.Concat(valores).ToArray());
        }
        #endregion
    }
}
