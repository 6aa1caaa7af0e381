using System.Linq;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    /// <summary>
    /// Sales window of one stay, opened from the board; one window per stay.
    /// </summary>
    public class frm_venta : frm_abmVentas
    {
        private frm_venta(cEstadia estadia)
            : base(estadia.Reserva(), estadia)
        {
            Text = "Ventas de " + estadia.Lugar.Nombre + " - Reserva Nro " + estadia.Reserva().ID();
        }

        /// <summary>
        /// Shows the stay's window, restoring it when it is already open.
        /// </summary>
        public static void AbrirFormulario(cEstadia estadia)
        {
            frm_venta frm = Application.OpenForms.OfType<frm_venta>().FirstOrDefault(f => f._estadia.ID() == estadia.ID()) ?? new frm_venta(estadia);
            frm.Show();
            frm.WindowState = FormWindowState.Normal;
            frm.Focus();
        }
    }
}
