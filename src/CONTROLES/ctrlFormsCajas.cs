using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CLASES;

namespace CONTROLES
{
    /// <summary>
    /// Ventanas de caja abiertas (una por caja); el Tag de cada una es su cCaja.
    /// </summary>
    public class ctrlFormsCajas
    {
        private static ctrlFormsCajas _activa;
        private List<Form> _forms = new List<Form>();

        public static ctrlFormsCajas Activa()
        {
            if (_activa == null) _activa = new ctrlFormsCajas();
            return _activa;
        }

        /// <summary>
        /// Por ID(): quien pregunta puede tener otra instancia de la caja. null si no hay.
        /// </summary>
        public Form BuscarForm(cCaja caja)
        {
            return Abiertos().FirstOrDefault(f => ((cCaja)f.Tag).ID() == caja.ID());
        }

        public void AgregarForm(Form form) { _forms.Add(form); }
        public void EliminarForm(Form form) { _forms.Remove(form); }
        public bool HayFormulariosAbiertos() { return Abiertos().Any(); }
        public IEnumerable<Form> Abiertos() { return _forms.Where(f => !f.IsDisposed).ToList(); }
    }
}
