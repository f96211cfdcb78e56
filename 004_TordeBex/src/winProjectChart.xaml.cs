/*
 * Draws a project's yearly production data as two charts: the manufactured and increase quantities
 * per year as columns, and the running total as a dark green line. Setting Project to a different
 * object triggers BuildChart, which loads the timeline through ProjectController, copies each row
 * into ChartProdRate and replaces the series on both charts.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using Microsoft.EntityFrameworkCore;

namespace TordeBex;

/// <summary>
/// One chart point per timeline year; the series find these properties by their names given as
/// strings, so a rename must also change those strings.
/// </summary>
public class ChartProdRate
{
    public int Year { get; set; }
    public int ManuQuant { get; set; }
    public int Increase { get; set; }
    public int TotalQuant { get; set; }
}

public partial class winProjectChart : Window
{
    #region Properties

    private Project _project;

    public Project Project
    {
        get => _project;
        set
        {
            // Reference comparison: assigning the same object again does not rebuild, so to
            // refresh after the data changes, call BuildChart directly.
            if (_project != value)
            {
                _project = value;
                BuildChart();
            }
        }
    }

    #endregion

    #region Constructor

    public winProjectChart()
    {
        InitializeComponent();
        // Ctrl+P runs Common.PrintGrid for this window.
        CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Creates a new context on every call, so each rebuild reads the timeline anew; one values
    /// list backs all three series.
    /// </summary>
    public void BuildChart()
    {
        // Daten für die Chart anlegen
        TalriVel.DAL.TordeBexContext context = new(UserToken.ConnectionString);
        ProjectController controller = new(context);
        ObservableCollection<ProjectTimeline> timeline = controller.GetTimeline(Project);
        List<ChartProdRate> values = new();
        foreach (ProjectTimeline timelineRow in timeline)
        {
            values.Add(new ChartProdRate
            {
                Year = timelineRow.Year,
                ManuQuant = timelineRow.ManuQuant,
                Increase = timelineRow.Increase,
                TotalQuant = timelineRow.TotalQuant
            });
        }

        // Spalten für die Produktionsrate
        ColumnSeries spManu = new()
        {
            Title = Texts.LBL_MANUQUANT_PA,
            IndependentValuePath = "Year",
            DependentValuePath = "ManuQuant",
            ItemsSource = values
        };
        ColumnSeries spInc = new()
        {
            Title = Texts.LBL_INCREASE,
            IndependentValuePath = "Year",
            DependentValuePath = "Increase",
            ItemsSource = values
        };

        // Linie für die Rampe
        LineSeries spTotal = new()
        {
            Title = Texts.LBL_TOTALQUANT,
            IndependentValuePath = "Year",
            DependentValuePath = "TotalQuant",
            ItemsSource = values
        };
        Style lineStyle = new(typeof(LineDataPoint));
        lineStyle.Setters.Add(new Setter(BackgroundProperty, Brushes.DarkGreen));
        spTotal.DataPointStyle = lineStyle;

        // Clearing first lets repeated builds replace the series instead of stacking duplicates.
        chartProdRate.Series.Clear();
        chartProdRate.Series.Add(spManu);
        chartProdRate.Series.Add(spInc);

        chartProdSum.Series.Clear();
        chartProdSum.Series.Add(spTotal);
    }

    #endregion
}
