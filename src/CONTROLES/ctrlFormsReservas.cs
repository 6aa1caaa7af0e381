using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CLASES;

namespace CONTROLES
{
    /// <summary>
    /// Ventanas de reserva abiertas (una por reserva); el Tag de cada una es su cReserva.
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
        /// Por ID(): quien pregunta puede tener otra instancia de la reserva. null si no hay.
        /// </summary>
        public Form BuscarForm(cReserva reserva)
        {
            return _forms.FirstOrDefault(f => !f.IsDisposed && ((cReserva)f.Tag).ID() == reserva.ID());
        }

        public void AgregarForm(Form form) { _forms.Add(form); }
        public void EliminarForm(Form form) { _forms.Remove(form); }
    }
}
