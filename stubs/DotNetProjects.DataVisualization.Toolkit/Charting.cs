// Stand-in for the WPF charting toolkit (DotNetProjects.DataVisualization.Toolkit,
// System.Windows.Controls.DataVisualization.Charting): a chart is a plain control that holds its
// title, series and axes, and a series its data, paths, styles and axes; it draws no chart. A stacked
// column series keeps one legend item per series definition.
using System.Collections;
using System.Collections.ObjectModel;

namespace System.Windows.Controls.DataVisualization.Charting;

public class Chart : Control
{
    /// <summary>
    /// Title, like every property here but StringFormat, is a plain property, so a binding or style
    /// setter cannot target it, unlike the toolkit, where these are dependency properties.
    /// </summary>
    public object Title { get; set; }
    public Collection<Series> Series { get; } = new();
    public Collection<Axis> Axes { get; } = new();
}

public abstract class Series : Control
{
    public object Title { get; set; }
}

public abstract class DataPointSeries : Series
{
    public IEnumerable ItemsSource { get; set; }
    public string IndependentValuePath { get; set; }
    public string DependentValuePath { get; set; }
    public Style DataPointStyle { get; set; }
}

public class PieSeries : DataPointSeries
{
}

public class ColumnSeries : DataPointSeries
{
}

public class LineSeries : DataPointSeries
{
    public Axis IndependentAxis { get; set; }
    public Axis DependentRangeAxis { get; set; }
}

public class StackedColumnSeries : Series
{
    public StackedColumnSeries()
    {
        SeriesDefinitions.CollectionChanged += (s, e) =>
        {
            var old = LegendItems.Cast<LegendItem>().ToList();
            LegendItems.Clear();
            foreach (var definition in SeriesDefinitions)
                LegendItems.Add(old.FirstOrDefault(i => i.DataContext == definition)
                                ?? new LegendItem { Content = definition.Title, DataContext = definition });
        };
    }

    public ObservableCollection<SeriesDefinition> SeriesDefinitions { get; } = new();
    public Axis DependentAxis { get; set; }
    public ObservableCollection<object> LegendItems { get; } = new();
}

public class SeriesDefinition
{
    public object Title { get; set; }
    public IEnumerable ItemsSource { get; set; }
    public string IndependentValuePath { get; set; }
    public string DependentValuePath { get; set; }
    public Style DataPointStyle { get; set; }
}

public class LegendItem : ContentControl
{
}

public class DataPoint : Control
{
}

public class PieDataPoint : DataPoint
{
}

public class ColumnDataPoint : DataPoint
{
}

public class LineDataPoint : DataPoint
{
}

public enum AxisOrientation
{
    None,
    X,
    Y
}

public enum AxisLocation
{
    Auto,
    Left,
    Right
}

public abstract class Axis : Control
{
    public AxisOrientation Orientation { get; set; }
    public AxisLocation Location { get; set; }
    public object Title { get; set; }
    public bool ShowGridLines { get; set; }
    public Style AxisLabelStyle { get; set; }
}

public class LinearAxis : Axis
{
    public double? Minimum { get; set; }
    public double? Maximum { get; set; }
    public double? Interval { get; set; }
}

public class AxisLabel : Control
{
    public static readonly DependencyProperty StringFormatProperty =
        DependencyProperty.Register(nameof(StringFormat), typeof(string), typeof(AxisLabel));

    public string StringFormat
    {
        get => (string)GetValue(StringFormatProperty);
        set => SetValue(StringFormatProperty, value);
    }
}
