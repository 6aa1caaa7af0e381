using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CLASES;

namespace CONTROLES
{
    /// <summary>
    /// Open reservation windows (one per reservation); the Tag of each one is its cReserva.
    /// </summary>
    public class ctrlFormsReservas
    {
        private static ctrlFormsReservas _activa;
        private List<Form> _forms = new List<Form>();

        public static ctrlFormsReservas Activa()
        {
            if (_activa == null) _activa = new ctrlFormsReservas();
            return _activa;
        }

        /// <summary>
        /// By ID(): the caller may hold another instance of the reservation. null if there is none.
        /// </summary>
        public Form BuscarForm(cReserva reserva)
        {
            return _forms.FirstOrDefault(f => !f.IsDisposed && ((cReserva)f.Tag).ID() == reserva.ID());
        }

        public void AgregarForm(Form form) { _forms.Add(form); }
        public void EliminarForm(Form form) { _forms.Remove(form); }
    }
}
