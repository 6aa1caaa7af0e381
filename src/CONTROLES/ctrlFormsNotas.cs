using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CONTROLES
{
    /// <summary>
    /// Open notes windows (news and maintenance); the Tag of each one is the maintenance bool.
    /// Nobody removes them when they close: closed ones are skipped.
    /// </summary>
    public class ctrlFormsNotas
    {
        private static ctrlFormsNotas _activa;
        private List<Form> _forms = new List<Form>();

        public static ctrlFormsNotas Activa()
        {
            if (_activa == null) _activa = new ctrlFormsNotas();
            return _activa;
        }

        public Form BuscarForm(bool mantenimiento)
        {
            return Abiertos().FirstOrDefault(f => (bool)f.Tag == mantenimiento);
        }

        public void AgregarForm(Form form)
        {
            _forms.RemoveAll(f => f.IsDisposed);
            _forms.Add(form);
        }

        public bool HayFormulariosAbiertos() { return Abiertos().Any(); }
        public IEnumerable<Form> Abiertos() { return _forms.Where(f => !f.IsDisposed).ToList(); }
    }
}
