namespace QualeMex.Controls;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

using TalriVel.Models;

using QualeMex.ViewModel;

/// <summary>Interaktionslogik für ctrProductTree.xaml.</summary>
public partial class ctrProductTree : UserControl
{
    /// <summary>
    /// Resolved on every access, so a replaced DataContext is picked up.
    /// </summary>
    private vmProductTree? _viewModel => this.DataContext as vmProductTree;

    /// <summary>
    /// A missing view model or EditState counts as not editing.
    /// </summary>
    private bool IsEditMode => this._viewModel?.EditState?.IsEditMode == true;

    private bool _layoutTrackerAttached;
    private Point? _dragStartPoint;
    private Point? _dragStartInView;
    private bool _isDragging;
    private bool _dragBlocked; // Drag aus dieser Mouse-Down-Sequenz blockieren

    /// <summary>
    /// Initializes a new instance of the <see cref="ctrProductTree"/> class.
    /// </summary>
    public ctrProductTree()
    {
        this.InitializeComponent();
    }

    #region Layout

    private void TreeListControl_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            var tlc = sender as TreeListControl;
            var view = tlc?.View;
            if (view == null)
            {
                return;
            }

            _ = Common.RestoreGridLayoutAsync(view);

            // Loaded fires again whenever the control re-enters the visual tree, so the tracker is
            // attached only once.
            if (!this._layoutTrackerAttached)
            {
                QualeMex.Shared.DataGridLayoutTracker.Attach(view, async v => await Common.SaveGridColumnsLayout(v));
                this._layoutTrackerAttached = true;
            }
        }
        catch (Exception ex)
        {
            ex.ShowException(this.Dispatcher);
        }
    }

    #endregion

    #region DragDrop

    /// <summary>
    /// Prüft, ob das Event von interaktiven Chrom-Elementen (Scrollbar, Splitter, Spalten-Header,
    /// Editoren) kommt. Spaltenbreiten-/Sort-/Filter-Klicks dürfen NIE einen Drag starten.
    /// </summary>
    private static bool IsInteractiveChrome(DependencyObject? src)
    {
        // VisualTreeHelper.GetParent accepts only Visual or Visual3D, so content elements are
        // walked via the logical tree instead.
        while (src != null)
        {
            // Thumb covers splitters and column resize grips.
            if (src is ScrollBar || src is Thumb || src is ButtonBase ||
                src is GridColumnHeader || src is BaseEdit)
            {
                return true;
            }
            src = src is Visual || src is System.Windows.Media.Media3D.Visual3D
                ? VisualTreeHelper.GetParent(src)
                : LogicalTreeHelper.GetParent(src);
        }
        return false;
    }

    private void tvProduct_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Nur für Produkt-TreeListView
        if (sender is not TreeListView)
        {
            return;
        }

        // Drag funktioniert nur im Bearbeitungsmodus
        if (!this.IsEditMode)
        {
            return;
        }

        // Klicks auf Scrollbar, Splitter, Spalten-Header, eingebettete Editoren etc.
        // nicht als potentiellen Drag-Start verwenden.
        if (IsInteractiveChrome(e.OriginalSource as DependencyObject))
        {
            return;
        }

        // Taken relative to the window, matching the position read in the mouse-move handler, so
        // the two can be subtracted.
        this._dragStartPoint = e.GetPosition(null);
        this._dragStartInView = e.GetPosition(sender as IInputElement);
        // Each mouse-down starts a fresh sequence; a block from an earlier press must not carry
        // over.
        this._dragBlocked = false;

        // Zeile am Mouse-Down ermitteln, um den Drag von Klassen
        // oder aus dem Leerbereich gleich zu blockieren.
        var view = sender as TreeListView;
        // The row is checked at the press point, so a press on empty space or a refused row blocks
        // the whole sequence.
        var hit = view?.CalcHitInfo(e.GetPosition(view));

        // Kein Daten-Row (Leerbereich) → Drag gar nicht erst starten
        if (hit is null || !hit.InRow)
        {
            this._dragBlocked = true;
            return;
        }

        var prodHit = view?.DataControl?.GetRow(hit.RowHandle) as Product;
        if (prodHit is null || prodHit.ProductEntryTypeID == (int)TorvoVex.enProductEntryType.Head)
        {
            this._dragBlocked = true;
        }
    }

    private void tvProduct_PreviewMouseMove(object sender, MouseEventArgs e)
    {
        if (!this.IsEditMode)
        {
            return;
        }

        if (IsInteractiveChrome(e.OriginalSource as DependencyObject))
        {
            return;
        }

        if (!this._dragStartPoint.HasValue)
        {
            return;
        }

        // Nur bei aktuell gedrückter linker Maustaste weitermachen – und NICHT, wenn
        // der Drag bereits am Mouse-Down blockiert wurde.
        if (e.LeftButton != MouseButtonState.Pressed || this._isDragging || this._dragBlocked)
        {
            if (this._dragBlocked)
            {
                // Marking the move handled keeps the view from acting on it while this sequence is
                // blocked.
                e.Handled = true;
            }

            return;
        }

        Point currentPosition = e.GetPosition(null);
        Vector dragDistance = this._dragStartPoint.Value - currentPosition;

        // Movement within the system drag thresholds is treated as a click. With thresholds of 4,
        // a move of 3 right and 2 down starts nothing.
        if (Math.Abs(dragDistance.X) <= SystemParameters.MinimumHorizontalDragDistance &&
            Math.Abs(dragDistance.Y) <= SystemParameters.MinimumVerticalDragDistance)
        {
            return;
        }

        // Drag-Source ermitteln
        var source = sender as TreeListView;
        if (source is null)
        {
            return;
        }

        // The dragged row is read at the press point, not at the current pointer position.
        var hitInfo = source.CalcHitInfo(this._dragStartInView ?? e.GetPosition(source));
        if (hitInfo is null || !hitInfo.InRow)
        {
            return;
        }

        var product = source.DataControl?.GetRow(hitInfo.RowHandle) as Product;

        // Klassen dürfen nicht gezogen werden
        if (product is null || product.ProductEntryTypeID == (int)TorvoVex.enProductEntryType.Head)
        {
            e.Handled = true;
            return;
        }

        // Drag starten
        this._isDragging = true;
        // DoDragDrop blocks until the drop ends; _isDragging ignores moves raised during that
        // loop. The row is stored under typeof(Product): loaded rows are lazy-loading proxies, and
        // under their runtime type the drop handlers' GetData(typeof(Product)) would find nothing.
        DragDrop.DoDragDrop(source, new DataObject(typeof(Product), product), DragDropEffects.Move);
        this._isDragging = false;
    }

    private void tvProduct_PreviewDragOver(object sender, DragEventArgs e)
    {
        // Refused and handled by default, so every early return below shows no drop cursor and
        // bypasses the view's own drag handling.
        e.Effects = DragDropEffects.None;
        e.Handled = true;

        var dragged = e.Data.GetData(typeof(Product)) as Product;
        if (dragged is null)
        {
            return;
        }

        var source = sender as TreeListView;
        var hitInfo = source?.CalcHitInfo(e.GetPosition(source));
        if (hitInfo is null || !hitInfo.InRow)
        {
            return;
        }

        // These checks match the ones in the drop handler; the drop handler repeats them, and both
        // must be kept in step.
        var target = source.DataControl?.GetRow(hitInfo.RowHandle) as Product;
        if (target is null)
        {
            return;
        }

        // Klasse ist kein Verschiebungsziel
        if (target.ProductEntryTypeID == (int)TorvoVex.enProductEntryType.Head)
        {
            return;
        }

        // Auf sich selbst
        if (target.ID == dragged.ID)
        {
            return;
        }

        // Nicht in eigenen Unterbaum
        if (this.IsDescendant(dragged, target))
        {
            return;
        }

        e.Effects = DragDropEffects.Move;
    }

    private void tvProduct_PreviewDrop(object sender, DragEventArgs e)
    {
        if (!this.IsEditMode)
        {
            return;
        }

        // Handled only in edit mode; otherwise the view's default drop handling still runs.
        e.Handled = true;

        var dragged = e.Data.GetData(typeof(Product)) as Product;
        if (dragged is null)
        {
            return;
        }

        var source = sender as TreeListView;
        var hitInfo = source?.CalcHitInfo(e.GetPosition(source));
        if (hitInfo is null || !hitInfo.InRow)
        {
            return;
        }

        var target = source.DataControl?.GetRow(hitInfo.RowHandle) as Product;
        if (target is null)
        {
            return;
        }

        // Klasse ist kein Verschiebungsziel
        if (target.ProductEntryTypeID == (int)TorvoVex.enProductEntryType.Head)
        {
            return;
        }

        // Auf sich selbst → keine Aktion
        if (target.ID == dragged.ID)
        {
            return;
        }

        // Nicht in eigenen Unterbaum → zirkuläre Referenz verhindern
        if (this.IsDescendant(dragged, target))
        {
            return;
        }

        // Reached only when every check has passed.
        this._viewModel?.MoveProduct(dragged, target);
    }

    /// <summary>
    /// Prüft, ob <paramref name="target"/> ein Nachfahre von <paramref name="draggedProduct"/> ist.
    /// </summary>
    private bool IsDescendant(Product draggedProduct, Product target)
    {
        if (this._viewModel == null)
        {
            return false;
        }

        var current = target;
        while (current is not null)
        {
            // Walks up from the target; a match means the target lies under the dragged product.
            // Example: A is the parent of B, B the parent of C; dropping A on C finds B's parent A
            // and refuses.
            if (current.ParentID.HasValue && current.ParentID == draggedProduct.ID)
            {
                return true;
            }

            // The walk ends at a root or at a parent missing from ItemList, because FirstOrDefault
            // then returns null.
            current = this._viewModel.ItemList.FirstOrDefault(p => p.ID == current.ParentID);
        }

        return false;
    }

    #endregion
}
