using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Grid;

namespace QualeMex.Shared
{
    /// <summary>
    /// Keeps a "layout changed" flag on a grid. The user resizing (or, in a DataGrid, reordering)
    /// columns sets it, restoring a saved layout clears it, and with a save delegate the layout is
    /// saved when the grid unloads while the flag is set.
    /// </summary>
    public static class DataGridLayoutTracker
    {
        public static readonly DependencyProperty DirtyProperty = DependencyProperty.RegisterAttached(
            "Dirty", typeof(bool), typeof(DataGridLayoutTracker), new PropertyMetadata(false));

        public static bool GetDirty(DependencyObject element) => (bool)element.GetValue(DirtyProperty);

        public static void SetDirty(DependencyObject element, bool value) => element.SetValue(DirtyProperty, value);

        public static void Attach(DataGrid grid, Func<DataGrid, Task> save = null)
        {
            grid.ColumnReordered += (s, e) => SetDirty(grid, true);
            Track(grid, save);
        }

        public static void Attach(TreeListView view, Func<TreeListView, Task> save = null) => Track(view, save);

        private static void Track<T>(T element, Func<T, Task> save) where T : FrameworkElement
        {
            // A column header's grip handles its own drag, so handled events are listened to too.
            element.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler((s, e) =>
            {
                if ((e.OriginalSource as FrameworkElement)?.TemplatedParent is DataGridColumnHeader or GridViewColumnHeader)
                    SetDirty(element, true);
            }), true);

            if (save == null)
                return;

            element.Unloaded += async (s, e) =>
            {
                if (!GetDirty(element))
                    return;
                try
                {
                    SetDirty(element, false);
                    await save(element);
                }
                catch (Exception ex)
                {
                    Common.ShowException(ex);
                }
            };
        }
    }
}
