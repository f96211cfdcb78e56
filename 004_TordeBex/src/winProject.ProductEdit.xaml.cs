/*
 * Event handlers and helpers for a project-editing window: a product tree whose components are
 * inserted, imported, deleted and dragged; buttons that pick files or open sub-dialogs; export and
 * import of a single idea through an encrypted file; grid editing with record locking and
 * follow-up recalculation; takt-time selection and ROI months from the project timeline; and
 * check-all filters for idea states and categories. Product-tree changes go through the product
 * controller `_ctrlProd`, then the tree is refreshed, and the background worker `bgWorkUpdateTree`
 * is started after `oNewTvProduct` is set. Grid rows holding a `ProjectMeeting` or `Idea` are
 * locked in `BeginningEdit` and unlocked in `RowEditEnding`, so those two handlers work as a pair.
 * Every handler catches its own exceptions and shows them through `Common.ShowException` with the
 * window's `Dispatcher`.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.Win32;
using SWindow = System.Windows.Window;
using SMessageBox = System.Windows.MessageBox;

using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using System.Windows.Documents;
using System.Windows.Media;

using TalriVel.DAL;
using TalriVel.Models;

using TorvoVex.Controller;
using TorvoVex;

using QualeMex;


namespace TordeBex
{
    public partial class winProject : SWindow, INotifyPropertyChanged
    {
        #region Product-Tree

        /// <summary>
        /// Creates a child product with the given name and entry type under the selected tree node,
        /// then persists it and refreshes the tree. Nothing happens when no node is selected. The
        /// time type comes from the controller's full list, matched on the user's default
        /// `Time_Type_ID`. `List.Find` returns null when nothing matches, so `TimeType` can end up
        /// null.
        /// </summary>
        private void InsertComponent(string stName, ProductEntryType entryType)
        {
            try
            {
                if (tvProduct.SelectedItem != null)
                {
                    Product oParentProduct = (Product)tvProduct.SelectedItem;

                    // The link is made in both directions: `ParentProduct` is set here, and the
                    // new product is added to the parent's `Products` collection below.
                    Product oProduct = new Product
                    {
                        Name = stName,
                        ParentProduct = oParentProduct,
                        Project = Project,
                        TimeType = new TorvoVex.Controller.TimeTypeController(_db).GetList(false).Find(t => t.ID == UserToken.Defaults.Time_Type_ID),
                        ProductEntryType = entryType
                    };

                    oParentProduct.Products.Add(oProduct);
                    // The product is attached in memory first and then handed to the controller,
                    // so the tree refresh sees it either way.
                    _ctrlProd.Add(oProduct);

                    RefreshTree();

                    // `BackgroundWorker.RunWorkerAsync` throws when the worker is already running.
                    // While it is busy, only the synchronous refresh above runs and
                    // `oNewTvProduct` keeps its previous value.
                    if (!bgWorkUpdateTree.IsBusy)
                    {
                        // This must be assigned before the worker starts, so that the worker reads
                        // the product that was just added.
                        oNewTvProduct = oProduct;
                        bgWorkUpdateTree.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Runs `ImportDFMAFile` on the selected product, then refreshes the tree and starts the
        /// background update in the same way as `InsertComponent`. Nothing happens without a
        /// selection.
        /// </summary>
        private void cmuProdImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (tvProduct.SelectedItem != null)
                {
                    Product oSelProduct = (Product)tvProduct.SelectedItem;
                    if (oSelProduct.ProductEntryTypeID == (int)enProductEntryType.Part)
                    {
                        ProductEntryType oEntryType = _ctrlEntryType.GetList().Find(t => t.ID == (int)enProductEntryType.Assembly);
                    }

                    ImportDFMAFile(oSelProduct);

                    RefreshTree();

                    if (!bgWorkUpdateTree.IsBusy)
                    {
                        oNewTvProduct = oSelProduct;
                        bgWorkUpdateTree.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Deletes the selected product and its whole subtree after the user confirms with Yes. If
        /// `RemoveProductComponent` reports that the node was not found in the in-memory tree, the
        /// tree is reloaded from the store and refreshed at the removed product. Otherwise only the
        /// part around the parent is refreshed.
        /// </summary>
        private void cmuProdDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((tvProduct.SelectedItem != null) && (MessageBoxResult.Yes == CommonMsg.DeleteQuery()))
                {
                    Product oRemove = (Product)tvProduct.SelectedItem;
                    // The parent is read before removal so the refresh can target the place where
                    // the node used to be.
                    Product oParent = oRemove.ParentProduct;

                    if (RemoveProductComponent(oRemove, true))
                    {
                        RefreshTree(oParent);
                    }
                    else
                    {
                        LoadProductTree(true);
                        RefreshTree(oRemove);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Removes a product and all of its descendants depth-first. The top-level call is the one
        /// with `lstRemove` null; it creates the collection list. Recursive calls append children
        /// before their parent, so the order is post-order: for A with child B, and B with child C,
        /// the list is C, B, A. Deletion then runs children first. Only the top-level call deletes,
        /// and only it touches the in-memory tree when `fromTree` is true.
        /// </summary>
        private bool RemoveProductComponent(Product prod, bool fromTree, List<Product> lstRemove = null)
        {
            bool blnTopLevel = false;
            if (lstRemove == null)
            {
                lstRemove = new List<Product>();
                blnTopLevel = true;
            }

            if (prod.Products != null)
            {
                foreach (Product p in prod.Products)
                {
                    // Children are always visited with `fromTree` false, so they never try to
                    // remove anything from `ProductList`.
                    if (!RemoveProductComponent(p, false, lstRemove)) return false;
                }
            }

            if (lstRemove != null)
                lstRemove.Add(prod);
            else
                _ctrlProd.Delete(prod);

            // Store deletions start only after the whole subtree has been collected, so a `false`
            // from any child stops the call before anything is deleted.
            if (blnTopLevel)
            {
                foreach (Product p in lstRemove)
                {
                    _ctrlProd.Delete(p);
                }
            }

            // The result only says whether the node was found in the in-memory tree. The store
            // deletions above have already happened by this point.
            if (fromTree) return RemoveFromTree(ProductList, prod);

            return true;
        }

        /// <summary>
        /// Searches the given list and then each product's `Products` collection for the node and
        /// removes it from the first collection that holds it. The search is breadth-first at each
        /// level and recurses downward.
        /// </summary>
        private bool RemoveFromTree(List<Product> products, Product pRemove)
        {
            foreach (Product product in products)
            {
                if (product == pRemove)
                {
                    // Removing from the list that is being enumerated is harmless here, because
                    // the method returns at once.
                    products.Remove(pRemove);
                    return true;
                }

                if (product.Products != null)
                {
                    if (product.Products.Remove(pRemove)) return true;
                    // The copy is only walked. Deeper removals go through each grandchild's real
                    // `Products` collection at the `Remove` call above. A direct match inside the
                    // copy cannot happen, because the previous line would already have removed
                    // that node from the real collection.
                    if (RemoveFromTree(product.Products.ToList(), pRemove)) return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The drop effect is decided only once the pointer is more than 10 units away in X or Y
        /// from the last left-button press. Inside that radius, `Effects` keeps the value that came
        /// with the event. The event is always marked handled.
        /// </summary>
        private void tvProduct_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                System.Windows.Point currentPosition = e.GetPosition(tvProduct);

                if ((System.Math.Abs(currentPosition.X - _lastMouseDown.X) > 10.0) || (System.Math.Abs(currentPosition.Y - _lastMouseDown.Y) > 10.0))
                {
                    // `OriginalSource` is usually an inner element such as the header text, so the
                    // code climbs up to the `TreeViewItem` that contains it.
                    TreeViewItem treeViewItem = GetNearestContainer(e.OriginalSource as UIElement);

                    if ((treeViewItem != null) && CheckDropTarget(_draggedItem, treeViewItem))
                    {
                        e.Effects = DragDropEffects.Move;
                    }
                    else
                    {
                        e.Effects = DragDropEffects.None;
                    }
                }
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Only records the target item in `_target` and reports `Move`. The actual move runs in
        /// `tvProduct_MouseMove` after `DoDragDrop` returns. The effect starts as `None`, so a drop
        /// that is not on an item, or happens without a dragged item, leaves it at `None`.
        /// </summary>
        private void tvProduct_Drop(object sender, DragEventArgs e)
        {
            try
            {
                e.Effects = System.Windows.DragDropEffects.None;
                e.Handled = true;
                TreeViewItem treeViewItem = this.GetNearestContainer(e.OriginalSource as UIElement);
                if ((treeViewItem != null) && (_draggedItem != null))
                {
                    _target = treeViewItem;
                    e.Effects = System.Windows.DragDropEffects.Move;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// A drag starts only while the left button is pressed, `EditMode` is true, and the pointer
        /// has moved past the 10-unit threshold from `_lastMouseDown`. `DoDragDrop` blocks until
        /// the drop finishes. After that, a `Move` result with a target whose header text differs
        /// leads to `MoveItem`, and then the drag fields are cleared.
        /// </summary>
        private void tvProduct_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if ((e.LeftButton == MouseButtonState.Pressed) && (EditMode == true))
                {
                    System.Windows.Point currentPosition = e.GetPosition(tvProduct);

                    if ((System.Math.Abs(currentPosition.X - _lastMouseDown.X) > 10.0) || (System.Math.Abs(currentPosition.Y - _lastMouseDown.Y) > 10.0))
                    {
                        // Finds the visual container for the selected data item, since the drag
                        // works on `TreeViewItem`s rather than on `Product` objects.
                        _draggedItem = Common.FindTviFromObjectRecursive(tvProduct, tvProduct.SelectedItem);

                        if (_draggedItem != null)
                        {
                            DragDropEffects finalDropEffect = System.Windows.DragDrop.DoDragDrop(tvProduct, tvProduct.SelectedValue, DragDropEffects.Move);

                            // Headers are compared through `ToString`, so two distinct items with
                            // the same text count as the same item and no move takes place.
                            if ((finalDropEffect == DragDropEffects.Move) && (_target != null) && !_draggedItem.Header.ToString().Equals(_target.Header.ToString()))
                            {
                                MoveItem(_draggedItem, _target);
                                _target = null;
                                _draggedItem = null;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Stores the left-button press position that both the drag-start check and the drag-over
        /// check measure against.
        /// </summary>
        private void tvProduct_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    _lastMouseDown = e.GetPosition(tvProduct);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Walks up the visual tree until it reaches a `TreeViewItem` or runs out of parents. It
        /// returns null when there is no container, or when an intermediate parent is not a
        /// `UIElement`.
        /// </summary>
        private TreeViewItem GetNearestContainer(UIElement element)
        {
            TreeViewItem container = element as TreeViewItem;
            while ((container == null) && (element != null))
            {
                element = VisualTreeHelper.GetParent(element) as UIElement;
                container = element as TreeViewItem;
            }
            return container;
        }

        /// <summary>
        /// Returns true, meaning a valid target, when the two header texts differ. Dragging an item
        /// onto itself, or onto another item with the same header text, gives false, and `DragOver`
        /// then shows `None`.
        /// </summary>
        private bool CheckDropTarget(TreeViewItem _sourceItem, TreeViewItem _targetItem)
        {
            bool _isEqual = false;

            if (!_sourceItem.Header.ToString().Equals(_targetItem.Header.ToString()))
            {
                _isEqual = true;
            }
            return _isEqual;
        }

        private void MoveItem(TreeViewItem _sourceItem, TreeViewItem _targetItem)
        {
        }

        /// <summary>
        /// In edit mode with a selection, every insert command and the delete command are enabled.
        /// Import is enabled only for the Head, Part and Assembly entry types. With no selection,
        /// or outside edit mode, every item is disabled.
        /// </summary>
        private void tvProduct_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if ((EditMode == true) && (tvProduct.SelectedItem != null))
                {
                    Product oSelProduct = (Product)tvProduct.SelectedItem;
                    switch (oSelProduct.ProductEntryTypeID)
                    {
                        case (int)enProductEntryType.Head:
                        case (int)enProductEntryType.Part:
                        case (int)enProductEntryType.Assembly:
                            cmuProdImport.IsEnabled = true;
                            break;
                        default:
                            cmuProdImport.IsEnabled = false;
                            break;
                    }

                    cmuInsertPart.IsEnabled = true;
                    cmuInsertAssembly.IsEnabled = true;
                    cmuInsertProcess.IsEnabled = true;
                    cmuInsertCheck.IsEnabled = true;
                    cmuProdDelete.IsEnabled = true;
                }
                else
                {
                    cmuInsertPart.IsEnabled = false;
                    cmuInsertAssembly.IsEnabled = false;
                    cmuInsertProcess.IsEnabled = false;
                    cmuInsertCheck.IsEnabled = false;
                    cmuProdDelete.IsEnabled = false;
                    cmuProdImport.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        #endregion

        #region User-Input

        /// <summary>
        /// Lets the user pick a `.dfax` file and stores its full path, taken from
        /// `FileStream.Name`, in `Project.DFAFile`. The stream is opened only to read that name and
        /// is closed by `using`. `UpdateTarget` then pushes the new source value into the text box.
        /// </summary>
        private void cmdDFAFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog od = Common.SelectFile("DFA File|*.dfax", 0);

                if (od.ShowDialog().Value)
                {
                    using (System.IO.FileStream fs = od.OpenFile() as System.IO.FileStream)
                    {
                        Project.DFAFile = fs.Name;
                    }
                    txtDFAFile.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty).UpdateTarget();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void txtDFAFile_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The path is passed through `ArgumentList` as a single argument, so paths that
                // contain spaces need no manual quoting. An empty path does nothing.
                if (!string.IsNullOrEmpty(Project.DFAFile)) System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("explorer.exe") { ArgumentList = { Project.DFAFile } });
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Opens the burn-down job dialog with this window's modes, the project, and the employee
        /// list taken from `cboEmployee.ItemsSource`. The cast requires that source to be a
        /// `List&lt;Employee&gt;`. `CheckChanges` runs after the dialog closes, whatever its
        /// result.
        /// </summary>
        private void cmdBurnDownAuto_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winBurnDownJob winJob = new winBurnDownJob
                {
                    Owner = this,
                    EditMode = this.EditMode,
                    ReadOnly = this.ReadOnly,
                    Project = this.Project,
                    EmployeeList = (List<Employee>)cboEmployee.ItemsSource
                };

                winJob.ShowDialog();

                CheckChanges();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        #endregion

        #region Idea-Grid

        /// <summary>
        /// Exports exactly one selected idea; any other selection count shows a message and stops.
        /// The default file name is the number, the description and today's date as yyyyMMdd,
        /// joined with underscores: number 12 with description Clamp gives 12_Clamp_ followed by
        /// eight date digits.
        /// </summary>
        private void cmuExportToXML_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgIdeas.SelectedItems.Count != 1)
                {
                    CommonMsg.SelectSingleEntry();
                    return;
                }

                TalriVel.Models.Idea oSelIdea = (Idea)dgIdeas.SelectedItems[0];
                SaveFileDialog sd = Common.SaveFile("Lansavex encrypted file (*.lansavex)|*.lansavex", 1, oSelIdea.Number + "_" + oSelIdea.Description + "_" + DateTime.Today.ToString("yyyyMMdd"));

                if (sd.ShowDialog().Value)
                {
                    XMLController xml = new XMLController();
                    // All references are loaded before serialization so that `CreateDocFragment`
                    // can include the related data.
                    new TorvoVex.Controller.IdeaController(_db).LoadAllReferences(oSelIdea);

                    xml.AppendDocElementChild(xml.CreateDocFragment(oSelIdea));
                    xml.Save(sd.FileName, "<FILE_PASSWORD>");

                    CommonMsg.ExportFinished();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Loads an encrypted file into an `XMLController` and hands it to the import window, with
        /// this project's ID as the parent. Only when that dialog returns true are the ideas
        /// reloaded, then the categories, then the grid.
        /// </summary>
        private void cmuImportFromXML_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog of = Common.SelectFile("Lansavex encrypted file (*.lansavex)|*.lansavex", 0);

                if (of.ShowDialog().Value)
                {
                    XMLController xml = new XMLController();
                    xml.Load(of.FileName, "<FILE_PASSWORD>");

                    winXMLImport ximport = new winXMLImport
                    {
                        Owner = this,
                        ImportType = typeof(Idea),
                        WindowState = UserToken.Settings.Fullscreen_ImportXML ? WindowState.Maximized : WindowState.Normal,
                        XMLController = xml,
                        ParentID = Project.ID
                    };

                    if (ximport.ShowDialog().Value)
                    {
                        GetIdeasForProject();
                        LoadIdeaCategories();
                        RefreshGrid();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmuGridColumns_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            try
            {
                // Builds the column show/hide submenu from the menu that raised the event.
                QualeMex.Common.BuildColumnsMenu(sender);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private async void Grid_LoadedAsync(object sender, RoutedEventArgs e)
        {
            try
            {
                // `ConfigureAwait(true)` returns to the UI thread, so any exception is caught and
                // shown there.
                await QualeMex.Common.RestoreGridLayoutAsync(sender as System.Windows.Controls.DataGrid).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        #endregion

        #region Project

        /// <summary>
        /// Copies the project ID as text to the clipboard and then confirms it to the user. Nothing
        /// happens without a project.
        /// </summary>
        private void ID2Clipboard(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Project != null)
                {
                    System.Windows.Clipboard.SetText(Project.ID.ToString());
                    CommonMsg.ID2Clipboard(Project.ID.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void ShowHistory(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Project != null)
                {
                    // Two lists are shown: this project's change history, and deleted projects
                    // limited to the current user's client.
                    ObservableCollection<ModelHistory> oHistory = new ObservableCollection<ModelHistory>(_ctrlProject.GetHistory(Project.ID).Cast<ModelHistory>());
                    ObservableCollection<ModelHistory> oDeleted = new ObservableCollection<ModelHistory>(_ctrlProject.GetDeleted(x => x.ClientID == UserToken.Client.ID).Cast<ModelHistory>());

                    SWindow win = new winShowHistory(_db, oHistory, oDeleted)
                    {
                        Owner = this
                    };
                    win.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        #endregion

        #region Input-Controls

        /// <summary>
        /// `RowEditEnding` is raised on both commit and cancel, so a locked row is unlocked either
        /// way. When `gridNewLineOnCommit` is true, the new-line helper runs first. After that, the
        /// follow-up recalculation depends on the row type: ideas, timeline entries or product
        /// variants.
        /// </summary>
        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                if (gridNewLineOnCommit)
                {
                    Common.DataGrid_EditNewLine((DataGrid)sender);
                }

                if ((e.Row.Item is ProjectMeeting) || (e.Row.Item is Idea))
                {
                    Locking.Instance.Unlock(e.Row.Item as ModelBase);
                }

                if (e.Row.Item is Idea)
                {
                    Idea oIdea = e.Row.Item as Idea;
                    if (oIdea != null)
                    {
                        // Buffer fields are recomputed only for ideas without sub-items. Then the
                        // totals are updated, and ROI is recalculated for this one idea only.
                        if (!oIdea.HasItems) oIdea.UpdateBufferFields();
                    }

                    UpdateIdeaTotals();
                    CalcROI(oIdea);
                }

                if (e.Row.Item is ProjectTimeline)
                {
                    UpdateProjectTimeline(true);
                }

                if (e.Row.Item is ProductVariant)
                {
                    RecalcIdeas();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// If another user already holds the lock, the edit is cancelled, so the row stays
        /// read-only.
        /// </summary>
        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            try
            {
                if ((e.Row.Item is ProjectMeeting) || (e.Row.Item is Idea))
                {
                    if (!Locking.Instance.Lock(e.Row.Item as ModelBase))
                    {
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window's `ToString` value is passed to the manual as the topic key.
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        #endregion

        #region Grid-Controls

        /// <summary>
        /// Pressing Delete on a committed row that is not the new-item placeholder is blocked when
        /// the variant is assigned to any idea. Otherwise the user is asked: No or Cancel marks the
        /// key as handled and so blocks the delete, while Yes lets the grid's own delete go ahead.
        /// </summary>
        private void dgProductVariant_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                if (EditMode && (dataGrid != null) && (dataGrid.SelectedIndex >= 0))
                {
                    DataGridRow r = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);

                    if ((e.Key == Key.Delete) && (r.IsEditing == false) && !Common.IsNewItemPlaceholder(r))
                    {
                        var oVar = new ProductVariantController(_db).GetAssignedIdeas(r.Item as ProductVariant);
                        if (oVar.Count > 0)
                        {
                            CommonMsg.VariantInUse();
                            e.Handled = true;
                        }
                        else
                        {
                            MessageBoxResult result = CommonMsg.DeleteQuery();
                            e.Handled = (result == MessageBoxResult.No) || (result == MessageBoxResult.Cancel);
                        }
                    }

                    // The new-line behaviour is switched off around tab navigation, so a row
                    // commit caused by the tab move skips `Common.DataGrid_EditNewLine` in
                    // `RowEditEnding`. It is switched back on afterwards.
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dataGrid, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void dgTimetable_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                if (EditMode && (dataGrid != null) && (dataGrid.SelectedIndex >= 0))
                {
                    // Same guard as in the variant grid: commits caused by tab navigation do not
                    // create a new line.
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dataGrid, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void RadioButton_Changed(object sender, RoutedEventArgs e)
        {
            try
            {
                SetTaktTimeSelection();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// The Min and Max options set the takt time to the smallest or largest `CycleTime` in the
        /// timeline and refresh the text box. The text box is editable only when the manual option
        /// is checked. Changes are then re-evaluated.
        /// </summary>
        private void SetTaktTimeSelection()
        {
            if (optTaktTimeMin.IsChecked.Value)
            {
                Project.TaktTime = ProjectTimeline.Min(t => t.CycleTime);
                txtTaktTime.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
            else if (optTaktTimeMax.IsChecked.Value)
            {
                Project.TaktTime = ProjectTimeline.Max(t => t.CycleTime);
                txtTaktTime.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }

            txtTaktTime.IsEnabled = optTaktTimeMan.IsChecked.Value;

            CheckChanges();
        }

        /// <summary>
        /// Works out which option fits the stored takt time. With cycle times 40, 55 and 70: a takt
        /// time of 40 selects Min, 70 selects Max, and 50 selects manual. When min and max are
        /// equal, Min wins. With an empty timeline, all three flags stay false.
        /// </summary>
        private void LoadTaktTime()
        {
            _project.TaktTimeMin = _project.TaktTimeMax = _project.TaktTimeMan = false;
            if (ProjectTimeline.Count() > 0)
            {
                if (_project.TaktTime == ProjectTimeline.Min(t => t.CycleTime)) _project.TaktTimeMin = true;
                else if (_project.TaktTime == ProjectTimeline.Max(t => t.CycleTime)) _project.TaktTimeMax = true;
                else _project.TaktTimeMan = true;
            }
        }

        /// <summary>
        /// Works out the ROI months either for one idea or for all of the project's ideas, and does
        /// nothing when the timeline is empty. For each idea, its yearly costs give a zero-crossing
        /// year, which can be null. That year is turned into months counted from the year of the
        /// timeline's first entry in collection order.
        /// </summary>
        private void CalcROI(Idea singleIdea = null)
        {
            if (ProjectTimeline.Count == 0) return;

            List<Idea> oIdeas;

            if (singleIdea != null)
            {
                oIdeas = new List<Idea>();
                oIdeas.Add(singleIdea);
            }
            else oIdeas = Project.Ideas;

            foreach (var idea in oIdeas)
            {
                double? dZeroCross = Idea.FindZeroCrossingYear(_ctrlIdea.GetCostsByYear(ProjectTimeline, idea, CostsMode.All));
                idea.ROIMonths = Idea.YearToMonthsFromStart(dZeroCross, ProjectTimeline.First().Year);
            }
        }

        #endregion

        #region State/Category selector

        private void cmdStateAll_Click(object sender, RoutedEventArgs e)
        {
            StateCheck(true);
        }

        private void cmdStateNone_Click(object sender, RoutedEventArgs e)
        {
            StateCheck(false);
        }

        /// <summary>
        /// Sets every state filter entry to the same value, redraws the list so the checkboxes show
        /// it, and re-filters the ideas.
        /// </summary>
        private void StateCheck(bool bValue)
        {
            try
            {
                foreach (IdeaStateItem sel in lvStateFilter.Items)
                {
                    sel.IsChecked = bValue;
                }

                lvStateFilter.Items.Refresh();

                FilterIdeas();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdCategoryAll_Click(object sender, RoutedEventArgs e)
        {
            CategoryCheck(true);
        }

        private void cmdCategoryNone_Click(object sender, RoutedEventArgs e)
        {
            CategoryCheck(false);
        }

        /// <summary>
        /// Works like `StateCheck`, but the idea totals are recalculated before filtering, because
        /// the totals depend on the category selection.
        /// </summary>
        private void CategoryCheck(bool bValue)
        {
            try
            {
                foreach (CategoryItem sel in lvCategory.Items)
                {
                    sel.IsChecked = bValue;
                }

                lvCategory.Items.Refresh();

                UpdateIdeaTotals();
                FilterIdeas();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        #endregion

        /// <summary>
        /// Double-clicking a linked idea with a non-empty ID opens its detail window. The wait
        /// cursor covers only the window setup. Categories are reloaded after every close. Only on
        /// an OK result are the product's linked ideas queried again and both grids refreshed.
        /// Totals are updated in every case.
        /// </summary>
        private void dgProductIdeas_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dgProductIdeas.SelectedItem != null)
                {
                    if ((dgProductIdeas.SelectedItem is Idea) && (((Idea)dgProductIdeas.SelectedItem).ID != Guid.Empty))
                    {
                        Common.CursorWait();
                        winIdea win = new winIdea
                        {
                            Owner = this,
                            EditMode = this.EditMode,
                            EditButton = this.EditButton,
                            ReadOnly = this.ReadOnly,
                            WindowState = UserToken.Settings.Fullscreen_IdeaDetails ? WindowState.Maximized : WindowState.Normal
                        };
                        win.Idea = (Idea)dgProductIdeas.SelectedItem;
                        Common.CursorDefault();

                        bool? dialogResult = win.ShowDialog();
                        LoadIdeaCategories();

                        if (dialogResult.GetValueOrDefault())
                        {
                            Product.LinkedIdeas = _ctrlProd.GetLinkedIdeas(Product.ID);
                            dgProductIdeas.Items.Refresh();
                            RefreshGrid(win.Idea);
                        }

                        UpdateIdeaTotals();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
    }
}
