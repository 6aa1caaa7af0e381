using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CONTROLES
{
    /// <summary>
    /// Header of the grid: one label per day and the month above.
    /// </summary>
    public class ctrlPanelesDias
    {
        #region Atributos
        private Panel _pDias;
        private Label _lblDia, _lblMes;
        private cEstadoGrillaOcupaciones _estado;
        private List<Label> _dias = new List<Label>();
        #endregion

        /// <param name="lblDia">Template label: the day labels copy its look.</param>
        public ctrlPanelesDias(Panel pDias, Label lblDia, Label lblMes, cEstadoGrillaOcupaciones estado)
        {
            _pDias = pDias;
            _lblDia = lblDia;
            _lblMes = lblMes;
            _estado = estado;
        }

        /// <summary>
        /// One column per day. The width leaves room for the grid's scroll bar, so the rows below
        /// never need to scroll sideways.
        /// </summary>
        public void DibujarDias()
        {
            _estado.AnchoDia = (_pDias.Width - SystemInformation.VerticalScrollBarWidth) / _estado.CantDias;
            Font fuente = new Font(_lblDia.Font.FontFamily, Math.Min(_lblDia.Font.Size, _estado.AnchoDia / 2f));
            _pDias.SuspendLayout();
            // The template label is removed too but not disposed: the form still owns it.
            _pDias.Controls.Clear();
            foreach (Label lbl in _dias) lbl.Dispose();
            _dias.Clear();
            for (int i = 0; i < _estado.CantDias; i++)
            {
                Label lbl = new Label();
                lbl.BorderStyle = _lblDia.BorderStyle;
                lbl.Font = fuente;
                lbl.ForeColor = _lblDia.ForeColor;
                lbl.TextAlign = _lblDia.TextAlign;
                lbl.Margin = _lblDia.Margin;
                lbl.Bounds = new Rectangle(i * _estado.AnchoDia, 0, _estado.AnchoDia, _pDias.Height);
                _dias.Add(lbl);
            }
            _pDias.Controls.AddRange(_dias.ToArray());
            _pDias.ResumeLayout();
            CambiarDias();
        }

        /// <summary>
        /// Texts and colours for the current Desde.
        /// </summary>
        public void CambiarDias()
        {
            TextInfo texto = CultureInfo.CurrentCulture.TextInfo;
            for (int i = 0; i < _dias.Count; i++)
            {
                DateTime dia = _estado.Desde.AddDays(i);
                _dias[i].Text = texto.ToUpper(dia.ToString("ddd")[0]) + "\n" + dia.Day;
                _dias[i].BackColor = ColorDia(dia, _pDias.BackColor);
            }
            DateTime ultimo = _estado.Hasta.AddDays(-1);
            string mes = _estado.Desde.ToString("MMMM yyyy");
            if (ultimo.Month != _estado.Desde.Month || ultimo.Year != _estado.Desde.Year)
                mes += " - " + ultimo.ToString("MMMM yyyy");
            _lblMes.Text = texto.ToTitleCase(mes);
        }

        /// <summary>
        /// Today highlighted and weekends shaded over the background colour; the background of the
        /// rows uses it too.
        /// </summary>
        internal static Color ColorDia(DateTime dia, Color fondo)
        {
            if (dia == DateTime.Today) return Mezclar(fondo, Color.SteelBlue, 0.4f);
            if (dia.DayOfWeek == DayOfWeek.Saturday || dia.DayOfWeek == DayOfWeek.Sunday)
                return Mezclar(fondo, fondo.GetBrightness() < 0.5f ? Color.White : Color.Black, 0.1f);
            return fondo;
        }

        private static Color Mezclar(Color fondo, Color otro, float parte)
        {
            return Color.FromArgb(fondo.R + (int)((otro.R - fondo.R) * parte), fondo.G + (int)((otro.G - fondo.G) * parte), fondo.B + (int)((otro.B - fondo.B) * parte));
        }
    }
}
