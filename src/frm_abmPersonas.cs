using System;
using CLASES;
using CONTROLADORA;

namespace ObnoRen
{
    /// <summary>
    /// CRUD base with the person fields (DNI, name, contact, address and locality).
    /// </summary>
    public partial class frm_abmPersonas : frm_abmBase
    {
        protected ctrlLocalidades _ctrlLocalidades = new ctrlLocalidades();

        public frm_abmPersonas()
        {
            InitializeComponent();
            cb_provincias.DataSource = _ctrlLocalidades.DevolverListaProvincias();
        }

        private void cb_provincias_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting a province by Text (Ver) reloads its localities before the locality is set.
            cb_localidades.DataSource = _ctrlLocalidades.DevolverLista((cProvincia)cb_provincias.SelectedItem);
        }
    }
}
