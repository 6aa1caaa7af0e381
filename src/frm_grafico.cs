/*
 * Builds a bar-chart window from a cGrafico. The constructor titles the pane, sets a date x-axis
 * labelled by day or by month, and adds one bar set per series, each in the next rotating colour.
 * AxisChange runs last so the scales cover the added points. The designer section docks the
 * ZedGraph control to fill the window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CLASES;
using ZedGraph;

namespace ObnoRen
{
    /// <summary>
    /// Draws every series of a cGrafico as bars over its dates (days or months); the same window
    /// serves every chart of the program. ZedGraph draws it: the chart control of
    /// System.Windows.Forms.DataVisualization is not implemented under Mono.
    /// </summary>
    public class frm_grafico : Form
    {
        public frm_grafico(cGrafico grafico)
        {
            InitializeComponent();
            Text = grafico.Titulo;
            GraphPane panel = zg_grafico.GraphPane;
            panel.Title.Text = grafico.Titulo;
            panel.XAxis.Title.Text = "Fecha";
            panel.YAxis.Title.IsVisible = false;
            panel.XAxis.Type = AxisType.Date;
            panel.XAxis.Scale.Format = grafico.PorDias ? "dd/MM/yy" : "MM/yyyy";
            ColorSymbolRotator colores = new ColorSymbolRotator();
            foreach (KeyValuePair<string, SortedDictionary<DateTime, decimal>> serie in grafico.Series())
            {
                PointPairList puntos = new PointPairList();
                // Each series is a SortedDictionary, so its points are added in date order.
                foreach (KeyValuePair<DateTime, decimal> punto in serie.Value)
                    puntos.Add(new XDate(punto.Key), (double)punto.Value);
                panel.AddBar(serie.Key, puntos, colores.NextColor);
            }
            // Recalculates the axis ranges for the bars just added.
            zg_grafico.AxisChange();
        }

        #region Diseñador
        private ZedGraphControl zg_grafico;

        private void InitializeComponent()
        {
            this.zg_grafico = new ZedGraph.ZedGraphControl();
            this.SuspendLayout();
            // 
            // zg_grafico
            // 
            this.zg_grafico.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zg_grafico.IsShowPointValues = true;
            this.zg_grafico.Name = "zg_grafico";
            // 
            // frm_grafico
            // 
            this.ClientSize = new System.Drawing.Size(900, 500);
            this.Controls.Add(this.zg_grafico);
            this.Name = "frm_grafico";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
