/*
 * Extends the extra-item form to unit stays. The place filter keeps only places whose type is a
 * unit. Its own designer step appends pax and cot rows to the base field table. The Crear and
 * Igual overrides carry those two values, so a change in pax or cot alone also produces a new
 * cEstadiaCompleja.
 */
using System;
using System.Windows.Forms;
using CLASES;

namespace ObnoRen
{
    /// <summary>
    /// Adds or edits a unit stay: a free unit, the dates, the price, the pax and the cot.
    /// </summary>
    public class frm_incluirEstadiaCompleja : frm_incluirAdicional
    {
        /// <summary>
        /// Edits estadia.
        /// </summary>
        public frm_incluirEstadiaCompleja(cEstadiaCompleja estadia, cReserva reserva)
            : base(reserva, estadia, l => l.oTipoLugar().Unidad)
        {
            // Runs after the base constructor has built its fields and loaded the places, so the
            // new rows follow the base ones and only then take the stay's values.
            InitializeComponent();
            nud_pax.Value = estadia.Pax;
            chk_cuna.Checked = estadia.Cuna();
        }

        public frm_incluirEstadiaCompleja(cReserva reserva)
            : base(reserva, null, l => l.oTipoLugar().Unidad)
        {
            InitializeComponent();
        }

        /// <summary>
        /// null when cancelled; the edited instance itself when nothing changed, else a new one.
        /// </summary>
        public cEstadiaCompleja oEstadia { get { return (cEstadiaCompleja)oItemAdicional; } }

        protected override cEstadia Crear(cLugar lugar, DateTime desde, DateTime hasta, decimal importe)
        {
            // Pax comes from nud_pax, which is limited to 1 to 20 and starts at 2 for a new stay.
            return new cEstadiaCompleja(_reserva, lugar, desde, hasta, importe, (int)nud_pax.Value, chk_cuna.Checked);
        }

        protected override bool Igual(cEstadia nueva)
        {
            // The cast holds because both constructors pass a cEstadiaCompleja or null, and Igual
            // is only reached with _estadia set.
            cEstadiaCompleja vieja = (cEstadiaCompleja)_estadia;
            return base.Igual(nueva) && ((cEstadiaCompleja)nueva).Pax == vieja.Pax && ((cEstadiaCompleja)nueva).Cuna() == vieja.Cuna();
        }

        #region Diseñador
        private NumericUpDown nud_pax;
        private CheckBox chk_cuna;

        private void InitializeComponent()
        {
            this.nud_pax = new NumericUpDown { Name = "nud_pax", Minimum = 1, Maximum = 20, Value = 2, Width = 200 };
            this.chk_cuna = new CheckBox { Name = "chk_cuna", Text = "Con cuna", AutoSize = true };
            this.tlp_campos.Controls.AddRange(new Control[] {
                new Label { Text = "Pax :", AutoSize = true, Anchor = AnchorStyles.Left }, this.nud_pax, new Label(), this.chk_cuna });
            this.lbl_argumento.Text = "Unidad";
            this.ClientSize = new System.Drawing.Size(363, 340);
            this.Name = "frm_incluirEstadiaCompleja";
            this.Text = "Estadía";
        }
        #endregion
    }
}
