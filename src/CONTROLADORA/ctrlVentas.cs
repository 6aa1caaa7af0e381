using System;
using System.Collections.Generic;
using System.Linq;
using CLASES;

namespace CONTROLADORA
{
    /// <summary>
    /// Sales of articles to stays; they count in the sales total of their reservation.
    /// </summary>
    public class ctrlVentas
    {
        /// <summary>
        /// The reservation's sales; with a stay, only those of that stay.
        /// </summary>
        public List<cVenta> DevolverLista(cReserva reserva, cEstadia estadia)
        {
            return reserva._ventas.Where(v => estadia == null || v.NroOcupacion() == estadia.ID()).ToList();
        }

        /// <summary>
        /// vieja null adds nueva; otherwise saves nueva in place of vieja. The reservation's sales
        /// are reloaded: their instances change with each load.
        /// </summary>
        public cRegistro Guardar(cVenta vieja, cVenta nueva)
        {
            if (nueva.Articulo == null) throw new Exception("Elija el artículo vendido.");
            if (nueva.Cantidad <= 0) throw new Exception("La cantidad debe ser mayor a cero.");
            object[] valores = { nueva.NroOcupacion(), nueva.Articulo.ID(), nueva.Cantidad, nueva.Importe, nueva.Fecha, vieja?.ID() };
            if (vieja == null)
                nueva._id = cBaseDatos.Insertar("INSERT INTO Ventas (idOcupacion, idArticulo, cantidad, importe, fecha) VALUES (@p0, @p1, @p2, @p3, @p4)", valores);
            else
            {
                cBaseDatos.Ejecutar("UPDATE Ventas SET idOcupacion = @p0, idArticulo = @p1, cantidad = @p2, importe = @p3, fecha = @p4 WHERE id = @p5", valores);
                nueva._id = vieja.ID();
            }
            new ctrlReservas().CargarVentas(Reserva(nueva));
            return new cRegistro(nueva.NroOcupacion(), 0, 0, nueva._id, 0, vieja == null, vieja != null, false);
        }

        public cRegistro Eliminar(cVenta venta)
        {
            cBaseDatos.Ejecutar("DELETE FROM Ventas WHERE id = @p0", venta.ID());
            new ctrlReservas().CargarVentas(Reserva(venta));
            return new cRegistro(venta.NroOcupacion(), 0, 0, venta.ID(), 0, false, false, true);
        }

        private static cReserva Reserva(cVenta venta)
        {
            return ((cEstadia)ctrlOcupaciones.Traer(venta.NroOcupacion())).Reserva();
        }
    }
}
