/*
 * Window that lists ideas and narrows them with a search box and several filter controls. The full
 * idea list is fetched once into _allVIdeas, and every filter change re-runs LoadIdeas, which
 * filters that cached list in memory and assigns the result to vIdeas, raising PropertyChanged.
 * Double-clicking a row opens the idea in a modal detail window; when that window returns true,
 * the cache is dropped and the list is fetched again. Clicking a cell in the sketch column loads
 * and shows that idea's post sketch. On load the window checks read permission and closes itself
 * if it is missing, while grid column layout is restored on load and saved through a tracker.
 */
using TorvoVex;
using TorvoVex.Controller;
using TorvoVex.ModelController;
using QualeMex;
using QualeMex.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace TordeBex
{
    /// <summary>
    /// Interaktionslogik für winIdeaList.xaml
    /// </summary>
    public partial class winIdeaList : Window, System.ComponentModel.INotifyPropertyChanged
    {
        // Attribute------------------------------------------------
        const enAuthObject _AUTH_OBJECT = enAuthObject.Idea;

        /// <summary>
        /// One context shared by every controller in this window, so the entity returned by
        /// _ctrlIdea.Get can be inspected through _db.Entry in the sketch click handler.
        /// </summary>
        private TalriVel.DAL.TordeBexContext _db;
        private IdeaController _ctrlIdea;
        private InnoPrincipleController _ctrlInnoPrinciple;
        private IdeaPackageController _ctrlPackage;
        /// <summary>
        /// Unfiltered cache of ideas; null means the next LoadIdeas call must fetch it again
        /// through GetSimpleList.
        /// </summary>
        private List<TorvoVex.vIdea> _allVIdeas;
        // Eigenschaften--------------------------------------------
        private List<TorvoVex.vIdea> _vIdeas;
        /// <summary>
        /// Filtered result that LoadIdeas assigns; it is the only property that raises
        /// PropertyChanged here.
        /// </summary>
        public List<TorvoVex.vIdea> vIdeas
        {
            get => _vIdeas;
            set
            {
                // Reference comparison: with no filter active LoadIdeas assigns the cache itself,
                // so a second pass with no filters raises no notification, while any filtered pass
                // builds a new list and always notifies.
                if (_vIdeas != value)
                {
                    _vIdeas = value; 
                    OnPropertyChanged();
                }
            }
        }
        // Konstruktoren--------------------------------------------
        public winIdeaList()
        {
            // Controls must exist before the tracker, item sources and LoadIdeas below touch them.
            InitializeComponent();

            // Register layout persistence for ideas list
            DataGridLayoutTracker.Attach(dgIdea, async (g) =>
            {
                // ConfigureAwait(true) keeps the continuation on the UI thread that owns the grid.
                await QualeMex.Common
                    .SaveGridColumnsLayout(g)
                    .ConfigureAwait(true);
            });

            _db = new TalriVel.DAL.TordeBexContext(UserToken.ConnectionString);
            _ctrlIdea = new IdeaController(_db);
            _ctrlInnoPrinciple = new InnoPrincipleController(_db);
            _ctrlPackage = new IdeaPackageController(_db);

            // Controllers are built first because the combo boxes take their item lists from them.
            this.cboState.ItemsSource = new IdeaStatusController(_db).GetList();
            var ctrlProject = new ProjectController(_db);
            this.cboCustomer.ItemsSource = ctrlProject.GetCustomers();
            this.cboProject.ItemsSource = ctrlProject.GetList();
            this.cboInnoPrinciple.ItemsSource = _ctrlInnoPrinciple.GetList();
            this.cboFunctionCarrier.ItemsSource = _ctrlIdea.GetIdeaFunctionCarriers();
            this.cboPackage.ItemsSource = _ctrlPackage.GetListWithIdeas();

            // First load fills _allVIdeas; at this point no filter is set by this code, so the
            // whole list is shown.
            LoadIdeas();

            // Ctrl+P prints the grid and F1 runs the same handler as the manual button.
            this.CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            this.CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
            // Without the DoE module the innovation-principle filter is hidden; its SelectedItem
            // stays as it is, so LoadIdeas only skips it while it is null.
            if (!TorvoVex.UserToken.LicenseTerms.IsModuleActive(TorvoVex.LicenseTerms.enModules.DoE))
            {
                lblInnoPrinciple.Visibility = Visibility.Hidden;
                cboInnoPrinciple.Visibility = Visibility.Hidden;
            }
        }
        // INotifyPropertyChanged-----------------------------------
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the caller, so the vIdeas setter raises "vIdeas" without
        /// naming it.
        /// </summary>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        // Methoden-------------------------------------------------
        private void dgIdea_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A double-click with no selected row does nothing.
                if (dgIdea.SelectedItem != null)
                {
                    Common.CursorWait();
                    winIdea wdw = new winIdea()
                    {
                        Owner = this,
                    };
                    wdw.WindowState = UserToken.Settings.Fullscreen_IdeaDetails ? WindowState.Maximized : WindowState.Normal;

                    TorvoVex.vIdea videa = (TorvoVex.vIdea)dgIdea.SelectedItem;
                    wdw.Idea = _ctrlIdea.Get(videa.ID);

                    // Cursor is reset before the modal dialog opens, so the wait cursor only
                    // covers loading the idea.
                    Common.CursorDefault();
                    // Cache is refreshed only when the dialog reports true; cancelling keeps the
                    // current list.
                    if (wdw.ShowDialog() == true)
                    {
                        RefreshGrid();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true);
            }
        }
        private void RefreshGrid()
        {
            // Clearing the cache forces LoadIdeas to query the ideas again instead of refiltering
            // stale data.
            _allVIdeas = null;
            LoadIdeas();
        }
        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true);
            }
        }
        /// <summary>
        /// Each filter handler re-runs LoadIdeas over the cached list; nothing is queried again.
        /// </summary>
        private void cboState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadIdeas();
        }
        private void cboCustomer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadIdeas();
        }
        private void cboProject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadIdeas();
        }
        private void txtIdea_TextChanged(object sender, TextChangedEventArgs e)
        {
            LoadIdeas();
        }
        private void chkExpanded_Checked(object sender, RoutedEventArgs e)
        {
            LoadIdeas();
        }
        private void chkProtected_Checked(object sender, RoutedEventArgs e)
        {
            LoadIdeas();
        }
        private void cboInnoPrinciple_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadIdeas();
        }
        private void cboFunctionCarrier_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadIdeas();
        }
        private void cboPackage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            LoadIdeas();
        }
        private void LoadIdeas()
        {
            try
            {
                // Fetched only when the cache is empty, at construction or after RefreshGrid.
                if (_allVIdeas == null)
                    _allVIdeas = _ctrlIdea.GetSimpleList(true, false);

                // lst starts as the cache itself; each filter below replaces it with a new list
                // from ToList, so AddRange never touches _allVIdeas.
                List<TorvoVex.vIdea> lst = _allVIdeas;
                // Filter
                if (txtIdea.Text != string.Empty)
                {
                    // Case-insensitive substring match on Description, e.g. "pump" matches "Water
                    // Pump housing".
                    lst = _allVIdeas.Where(i => i.Description.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)).ToList();
                    // Filter expanded
                    if (chkExpanded.IsChecked == true)
                    {
                        // Expanded search appends ideas matching the pre or post condition after
                        // the description matches, so one idea can appear several times here.
                        lst.AddRange(_allVIdeas.Where(i => i.PreCondition.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)).ToList());
                        lst.AddRange(_allVIdeas.Where(i => i.PostCondition.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)).ToList());
                        foreach (TorvoVex.vIdea idea in _allVIdeas)
                        {
                            // An idea is added once if any of its items contains the text in one
                            // of its four description or comment fields.
                            List<TorvoVex.vIdeaItem> itemsFound = idea.Items.Where(i => i.PreDescription.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase) ||
                                                                                                i.PreComment.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase) ||
                                                                                                i.PostDescription.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase) ||
                                                                                                i.PostComment.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)).ToList();
                            if (itemsFound != null && itemsFound.Count > 0)
                                lst.Add(idea);

                        }
                        // Keeps the first entry per ID: an idea matching Description and
                        // PostCondition appears twice before this line and once after it, at its
                        // Description position.
                        lst = lst.GroupBy(i => i.ID).Select(grp => grp.First()).ToList<TorvoVex.vIdea>();
                    }
                }
                // The remaining filters combine with AND, each narrowing the current list.
                if (cboState.SelectedItem != null)
                    lst = lst.Where(i => i.Status == (TalriVel.Models.IdeaStatus)cboState.SelectedItem).ToList();
                // Customer is matched as the string form of the selected item.
                if (cboCustomer.SelectedItem != null)
                    lst = lst.Where(i => i.Customer == cboCustomer.SelectedItem.ToString()).ToList();
                // Project is matched by its name, not by its ID.
                if (cboProject.SelectedItem != null)
                    lst = lst.Where(i => i.Project == ((TalriVel.Models.Project)cboProject.SelectedItem).Name).ToList();
                // An unchecked box filters nothing; it does not select unprotected ideas.
                if (chkProtected.IsChecked == true)
                    lst = lst.Where(i => i.Protected == true).ToList();
                // An idea matches when any of its three principle slots holds the selected
                // principle's ID.
                if (cboInnoPrinciple.SelectedItem != null)
                    lst = lst.Where(i => i.InnoPrincipleID1 == ((TalriVel.Models.InnoPrinciple)cboInnoPrinciple.SelectedItem).ID
                                      || i.InnoPrincipleID2 == ((TalriVel.Models.InnoPrinciple)cboInnoPrinciple.SelectedItem).ID
                                      || i.InnoPrincipleID3 == ((TalriVel.Models.InnoPrinciple)cboInnoPrinciple.SelectedItem).ID).ToList();
                if (cboFunctionCarrier.SelectedItem != null)
                    lst = lst.Where(i => i.FunctionCarrier == cboFunctionCarrier.SelectedItem.ToString()).ToList();
                if (cboPackage.SelectedItem != null)
                {
                    TalriVel.Models.IdeaPackage pck = (TalriVel.Models.IdeaPackage)cboPackage.SelectedItem;
                    // Keeps ideas whose ID appears among the package's IdeaPackageIdea links.
                    lst = lst.Where(i => pck.IdeaPackageIdea.Any(ipi => ipi.IdeaID == i.ID)).ToList();
                }

                this.vIdeas = lst;
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true);
            }
        }
        private void cmdReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every control change whose handler runs triggers its own LoadIdeas pass over the
                // cache; after the last one no filter remains.
                txtIdea.Text = string.Empty;
                chkExpanded.IsChecked = false;
                cboState.SelectedItem = null;
                cboCustomer.SelectedItem = null;
                cboProject.SelectedItem = null;
                chkProtected.IsChecked = false;
                cboInnoPrinciple.SelectedItem = null;
                cboFunctionCarrier.SelectedItem = null;
                cboPackage.SelectedItem = null;
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true);
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Read))
                {
                    // Hidden first so the empty window is not seen while the no-permission message
                    // is shown, then closed.
                    this.Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true);
            }
        }
        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true);
            }
        }
        private void dgIdea_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Walks up the visual tree from the clicked element to its DataGridCell; clicks
                // outside any cell end at null and do nothing.
                DependencyObject dep = (DependencyObject)e.OriginalSource;
                while ((dep != null) && !(dep is DataGridCell))
                {
                    dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
                }
                if (dep is DataGridCell dep_cell)
                {
                    // The sketch column is found by its header text, so it must equal the
                    // localized sketch label exactly.
                    if (dep_cell.Column.Header.ToString() == TordeBexLocal.Texts.LBL_SKETCH)
                    {
                        TorvoVex.vIdea videa = (TorvoVex.vIdea)((DataGridCell)dep).DataContext;
                        // Get the idea
                        TalriVel.Models.Idea idea = _ctrlIdea.Get(videa.ID);
                        // Loads the Sketch_Post reference explicitly when it is not loaded yet, so
                        // the check below sees real data.
                        if (!_db.Entry(idea).Reference(p => p.Sketch_Post).IsLoaded) _db.Entry(idea).Reference(p => p.Sketch_Post).Load();
                        // Only an existing sketch with data opens the image window; otherwise the
                        // click does nothing.
                        if (idea.Sketch_Post != null && idea.Sketch_Post.Data != null)
                        {
                            winShowImage wdw = new winShowImage()
                            {
                                Owner = this,
                                Image = idea.Sketch_Post.Data
                            };
                            wdw.ShowDialog();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true);
            }
        }
        /// <summary>
        /// async void event handler, so its exceptions are caught here rather than left to escape
        /// to the dispatcher.
        /// </summary>
        private async void Grid_LoadedAsync(object sender, RoutedEventArgs e)
        {
            try
            {
                await QualeMex.Common
                    .RestoreGridLayoutAsync(sender as DataGrid, CancellationToken.None)
                    .ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true);
            }
        }
        private void cmuGridColumns_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            try
            {
                // Builds the column menu from the sender each time the submenu opens, so it
                // reflects the current column state.
                QualeMex.Common.BuildColumnsMenu(sender);
            }
            catch (Exception ex)
            {
                ex.ShowException(Dispatcher, true);
            }
        }
    }
}
