// Stand-in for the DevExpress WPF grid (DevExpress.Xpf.Grid): a tree list that shows the rows of its
// ItemsSource in tree order (KeyFieldName/ParentFieldName, siblings in source order), each row
// indented by its level, in plain WPF ListView/GridView columns. No expand/collapse, no editors.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Grid;

public class TreeListControl : ContentControl
{
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
        nameof(ItemsSource), typeof(IEnumerable), typeof(TreeListControl),
        new PropertyMetadata(null, (d, e) => ((TreeListControl)d).OnItemsSourceChanged(e)));

    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
        nameof(SelectedItem), typeof(object), typeof(TreeListControl),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            (d, e) => ((TreeListControl)d).View?.Select(e.NewValue)));

    private TreeListView view;

    public TreeListControl()
    {
        Columns.CollectionChanged += (s, e) =>
        {
            foreach (var column in e.NewItems?.Cast<ColumnBase>() ?? [])
                column.Owner = this;
            SyncColumns();
        };
        View = new TreeListView();
    }

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public object SelectedItem
    {
        get => GetValue(SelectedItemProperty);
        set => SetValue(SelectedItemProperty, value);
    }

    public ObservableCollection<ColumnBase> Columns { get; } = new();

    public TreeListView View
    {
        get => view;
        set
        {
            if (view != null)
            {
                ((GridView)view.View).Columns.Clear();
                view.DataControl = null;
            }
            view = value;
            Content = value;
            if (view != null)
            {
                view.DataControl = this;
                SyncColumns();
                view.ShowRows();
            }
        }
    }

    /// <summary>The row at a row handle (its position in the view), or null.</summary>
    public object GetRow(int rowHandle)
        => view != null && rowHandle >= 0 && rowHandle < view.Items.Count ? view.Items[rowHandle] : null;

    private void OnItemsSourceChanged(DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is INotifyCollectionChanged oldList)
            CollectionChangedEventManager.RemoveHandler(oldList, OnItemsChanged);
        if (e.NewValue is INotifyCollectionChanged newList)
            CollectionChangedEventManager.AddHandler(newList, OnItemsChanged);
        view?.ShowRows();
    }

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => view?.ShowRows();

    /// <summary>Shows the visible columns: shown ones keep their place, newly visible ones go last.</summary>
    internal void SyncColumns()
    {
        if (view?.View is not GridView grid) return;
        foreach (var shown in grid.Columns.Where(g => !Columns.Any(c => c.Visible && c.ViewColumn == g)).ToList())
            grid.Columns.Remove(shown);
        foreach (var column in Columns.Where(c => c.Visible && !grid.Columns.Contains(c.ViewColumn)))
            grid.Columns.Add(column.ViewColumn);
    }
}

public class TreeListView : ListView
{
    private readonly Dictionary<object, int> levels = new(ReferenceEqualityComparer.Instance);
    private string keyFieldName;
    private string parentFieldName;
    private bool syncing;

    public TreeListView()
    {
        View = new GridView();
    }

    public TreeListControl DataControl { get; internal set; }

    public string KeyFieldName
    {
        get => keyFieldName;
        set { keyFieldName = value; ShowRows(); }
    }

    public string ParentFieldName
    {
        get => parentFieldName;
        set { parentFieldName = value; ShowRows(); }
    }

    /// <summary>The row under a point given relative to the view.</summary>
    public TreeListViewHitInfo CalcHitInfo(Point point)
    {
        var row = InputHitTest(point) is DependencyObject hit ? ContainerFromElement(hit) : null;
        return new TreeListViewHitInfo(row == null ? -1 : ItemContainerGenerator.IndexFromContainer(row));
    }

    /// <summary>
    /// Lists the rows depth first from the roots (no parent, or a parent not among the rows); a row
    /// in a parent cycle is not reached. Keeps the selection.
    /// </summary>
    internal void ShowRows()
    {
        var items = DataControl?.ItemsSource?.Cast<object>().ToList() ?? [];
        levels.Clear();
        var rows = new List<object>();
        if (string.IsNullOrEmpty(KeyFieldName) || string.IsNullOrEmpty(ParentFieldName))
            rows = items;
        else
        {
            var root = new object();
            var keys = items.Select(i => Field(i, KeyFieldName)).Where(k => k != null).ToHashSet();
            var children = items.ToLookup(i => Field(i, ParentFieldName) is { } p && keys.Contains(p) ? p : root);
            void Add(object parentKey, int level)
            {
                foreach (var item in children[parentKey])
                {
                    if (!levels.TryAdd(item, level)) continue;
                    rows.Add(item);
                    if (Field(item, KeyFieldName) is { } key) Add(key, level + 1);
                }
            }
            Add(root, 0);
        }
        Select(DataControl?.SelectedItem, rows);
    }

    /// <summary>Selects the control's item (in new rows if given) without handing it back to the control.</summary>
    internal void Select(object item, List<object> rows = null)
    {
        syncing = true;
        if (rows != null) ItemsSource = rows;
        SelectedItem = item;
        syncing = false;
    }

    private static object Field(object item, string name) => TypeDescriptor.GetProperties(item)[name]?.GetValue(item);

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);
        if (element is FrameworkElement row)
            row.Margin = new Thickness(16 * levels.GetValueOrDefault(item), 0, 0, 0);
    }

    protected override void OnSelectionChanged(SelectionChangedEventArgs e)
    {
        base.OnSelectionChanged(e);
        if (!syncing && DataControl != null)
            DataControl.SelectedItem = SelectedItem;
    }
}

public class TreeListViewHitInfo(int rowHandle)
{
    public int RowHandle { get; } = rowHandle;
    public bool InRow => RowHandle >= 0;
}

/// <summary>A column: its cells show the row's FieldName value as text.</summary>
public abstract class ColumnBase : FrameworkContentElement
{
    internal readonly GridViewColumn ViewColumn = new();
    internal TreeListControl Owner;
    private string fieldName;
    private bool visible = true;

    public string FieldName
    {
        get => fieldName;
        set { fieldName = value; ViewColumn.DisplayMemberBinding = new Binding(value); }
    }

    public object Header
    {
        get => ViewColumn.Header;
        set => ViewColumn.Header = value;
    }

    public bool Visible
    {
        get => visible;
        set { visible = value; Owner?.SyncColumns(); }
    }

    /// <summary>Position among the shown columns, -1 while not shown; setting it moves the column.</summary>
    public int VisibleIndex
    {
        get => ShownColumns?.IndexOf(ViewColumn) ?? -1;
        set
        {
            int index = ShownColumns?.IndexOf(ViewColumn) ?? -1;
            if (index >= 0 && value >= 0)
                ShownColumns.Move(index, Math.Min(value, ShownColumns.Count - 1));
        }
    }

    public GridColumnWidth Width
    {
        get => new(ViewColumn.Width);
        set => ViewColumn.Width = value.Value;
    }

    public double ActualWidth => ViewColumn.ActualWidth;

    private GridViewColumnCollection ShownColumns => (Owner?.View?.View as GridView)?.Columns;
}

public class TreeListColumn : ColumnBase
{
}

/// <summary>A column width in pixels (NaN: sized to its content).</summary>
public readonly struct GridColumnWidth(double value)
{
    public double Value { get; } = value;
}

/// <summary>
/// The header of a grid column. The stand-in's headers are WPF GridViewColumnHeaders (a ButtonBase,
/// like this type); the type completes callers' type tests.
/// </summary>
public class GridColumnHeader : GridViewColumnHeader
{
}
