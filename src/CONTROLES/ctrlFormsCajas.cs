using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CLASES;

namespace CONTROLES
{
    /// <summary>
    /// Open cash register windows (one per register); the Tag of each one is its cCaja.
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
        /// By ID(): the caller may hold another instance of the register. null if there is none.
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
