/*
 * Draws a project's production timeline into two charts: assigning Project loads the timeline
 * through ProjectController and rebuilds both. Each timeline row is copied into a ChartProdRate,
 * and one list backs all three series, keyed by Year. chartProdRate shows yearly manufactured
 * quantity and increase as columns, and chartProdSum shows total quantity as a line with dark
 * green points.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;

namespace TordeBex
{
    public partial class winProjectChart : Window
    {
        /// <summary>
        /// Null until Project is assigned, and BuildChart passes this value to GetTimeline.
        /// </summary>
        private Project _project    = null!;

        public Project Project
        {
            get { return _project; }
            set
            {
                // Assigning the same project again skips the rebuild and its database query.
                if (_project != value)
                {
                    _project = value;

                    BuildChart();
                }
            }
        }

        public winProjectChart()
        {
            InitializeComponent();

            // Ctrl+P runs Common.PrintGrid on this window.
            this.CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
        }

        public void BuildChart()
        {
            // Opens a new context on every build, using the user's connection string.
            var UData = new ProjectController(new TordeBexContext(UserToken.ConnectionString)).GetTimeline(Project);
            List<ChartProdRate> ChartData = [];
            // Copying into ChartProdRate gives the series named properties they can bind by path.
            foreach (var item in UData)
            {
                ChartData.Add(new ChartProdRate { Year = item.Year, ManuQuant = item.ManuQuant, Increase = item.Increase, TotalQuant = item.TotalQuant });
            }

            #region For the left chart
            ColumnSeries dsProdPA = new ColumnSeries();
            dsProdPA.Title = TordeBex.Properties.Resources.LBL_MANUQUANT_PA;
            // These path strings must match ChartProdRate property names.
            dsProdPA.IndependentValuePath = "Year";
            dsProdPA.DependentValuePath = "ManuQuant";
            dsProdPA.ItemsSource = ChartData;

            ColumnSeries dsProdIncrease = new ColumnSeries();
            dsProdIncrease.Title = TordeBex.Properties.Resources.LBL_INCREASE;
            dsProdIncrease.IndependentValuePath = "Year";
            dsProdIncrease.DependentValuePath = "Increase";
            dsProdIncrease.ItemsSource = ChartData;
            #endregion

            #region For the right chart
            LineSeries dsProdTotalQ = new LineSeries();
            dsProdTotalQ.Title = TordeBex.Properties.Resources.LBL_TOTALQUANT;
            dsProdTotalQ.IndependentValuePath = "Year";
            dsProdTotalQ.DependentValuePath = "TotalQuant";
            dsProdTotalQ.ItemsSource = ChartData;

            // Colours the line's data points dark green through their Background.
            Style pointStyle = new Style(typeof(LineDataPoint));
            pointStyle.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.DarkGreen));
            dsProdTotalQ.DataPointStyle = pointStyle;
            #endregion

            // Clearing first keeps repeated builds from stacking duplicate series.
            chartProdRate.Series.Clear();
            chartProdRate.Series.Add(dsProdPA);
            chartProdRate.Series.Add(dsProdIncrease);

            chartProdSum.Series.Clear();
            chartProdSum.Series.Add(dsProdTotalQ);
        }
    }

}
