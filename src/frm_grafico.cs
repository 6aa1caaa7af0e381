using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using CLASES;

namespace ObnoRen
{
    /// <summary>
    /// Draws every series of a cGrafico as columns over its dates (days or months); the same
    /// window serves every chart of the program.
    /// </summary>
    public class frm_grafico : Form
    {
        public frm_grafico(cGrafico grafico)
        {
            InitializeComponent();
            Text = grafico.Titulo;
            ch_grafico.Titles.Add(grafico.Titulo);
            ch_grafico.ChartAreas[0].AxisX.LabelStyle.Format = grafico.PorDias ? "dd/MM/yy" : "MM/yyyy";
            foreach (KeyValuePair<string, SortedDictionary<DateTime, decimal>> serie in grafico.Series())
            {
                Series s = ch_grafico.Series.Add(serie.Key);
                s.XValueType = ChartValueType.Date;
                s.ToolTip = "#SERIESNAME #VALX{d}: $ #VALY";
                foreach (KeyValuePair<DateTime, decimal> punto in serie.Value)
                    s.Points.AddXY(punto.Key, punto.Value);
            }
        }

        #region Diseñador
        private Chart ch_grafico;

        private void InitializeComponent()
        {
            this.ch_grafico = new System.Windows.Forms.DataVisualization.Charting.Chart();
            ((System.ComponentModel.ISupportInitialize)(this.ch_grafico)).BeginInit();
            this.SuspendLayout();
            // 
            // ch_grafico
            // 
            this.ch_grafico.ChartAreas.Add(new System.Windows.Forms.DataVisualization.Charting.ChartArea("Area"));
            this.ch_grafico.Legends.Add(new System.Windows.Forms.DataVisualization.Charting.Legend("Series"));
            this.ch_grafico.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ch_grafico.Name = "ch_grafico";
            // 
            // frm_grafico
            // 
            this.ClientSize = new System.Drawing.Size(900, 500);
            this.Controls.Add(this.ch_grafico);
            this.Name = "frm_grafico";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.ch_grafico)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
