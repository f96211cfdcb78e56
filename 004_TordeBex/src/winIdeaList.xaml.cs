/*
 * Shows ideas in a grid and narrows them by search text and by state, customer and project combos.
 * The full list is read once through the idea controller and cached; every filter change runs
 * LoadIdeas again over that cache and assigns the result to vIdeas, which raises PropertyChanged
 * for bound controls. Double-clicking a row opens the full idea in a modal editor, and a save
 * there drops the cache so the next load reads fresh data. Read permission is checked once the
 * window has loaded, and the window closes if it is missing.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TorvoVex.ViewModels;
using TordeBex.ResTex;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace TordeBex
{
    public partial class winIdeaList : Window, System.ComponentModel.INotifyPropertyChanged
    {
        // PropertyChanged for vIdeas
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers here pass the property name explicitly, so the CallerMemberName default is not
        /// relied on.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Window_Loaded checks this authorization object for the Read activity.
        /// </summary>
        private const enAuthObject _AUTH_OBJECT = enAuthObject.Ideas;

        // Local attributes
        private TordeBexContext _db;
        private IdeaController _ctrlIdea;
        /// <summary>
        /// Cache of the unfiltered list; null means the next LoadIdeas reads it again through the
        /// controller, which RefreshGrid uses to force a reload.
        /// </summary>
        private List<vIdea> _allVIdeas;
        private List<vIdea> _vIdeas;
        /// <summary>
        /// The setter raises PropertyChanged only when a different list instance is assigned, so
        /// assigning the cached list again while it is already shown notifies nothing.
        /// </summary>
        public List<vIdea> vIdeas
        {
            get { return _vIdeas; }
            set
            {
                if (_vIdeas != value)
                {
                    _vIdeas = value;
                    OnPropertyChanged("vIdeas");
                }
            }
        }

        /// <summary>
        /// LoadIdeas reads the text box, check box and combos, so it runs only after
        /// InitializeComponent and after the combos have their item sources.
        /// </summary>
        public winIdeaList()
        {
            // Initialize Window variables
            InitializeComponent();

            // Initialize Db related variables
            _db = new TordeBexContext(UserToken.ConnectionString);

            // Initialize Controller
            _ctrlIdea = new IdeaController(_db);

            // Init combos
            cboState.ItemsSource = new IdeaStatusController(_db).GetList(false);
            // One project controller supplies both the customer list and the project list.
            ProjectController ctrlProject = new ProjectController(_db);
            cboCustomer.ItemsSource = ctrlProject.GetCustomers();
            cboProject.ItemsSource = ctrlProject.GetList();

            // Load things
            LoadIdeas();

            // Add command bindings
            this.CommandBindings.Add(Common.NewCommandBinding(
                Key.P,
                ModifierKeys.Control,
                Common.PrintGrid));

            // F1 opens the manual through the same handler as the manual button.
            this.CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }



        /// <summary>
        /// The grid row holds only the list view of an idea, so the full idea is fetched by ID
        /// before the editor opens.
        /// </summary>
        private void dgIdea_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (dgIdea.SelectedItem != null)
                {
                    Common.CursorWait();

                    winIdea winIdea = new winIdea { Owner = this };
                    vIdea vIdea = (vIdea)dgIdea.SelectedItem;
                    winIdea.Idea = _ctrlIdea.Get(vIdea.ID);

                    // The wait cursor is reset before the modal editor opens so it does not stay
                    // on while the user edits.
                    Common.CursorDefault();

                    bool bSaved = (bool)winIdea.ShowDialog();

                    // Only a dialog result of true counts as saved and triggers a fresh read; a
                    // cancelled edit keeps the cached list.
                    if (bSaved)
                    {
                        RefreshGrid();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void RefreshGrid()
        {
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
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Each filter handler reloads from the cached list and does not query the database unless
        /// the cache was cleared.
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

        /// <summary>
        /// Checking this box widens the text search to conditions and idea items.
        /// </summary>
        private void chkExpanded_Checked(object sender, RoutedEventArgs e)
        {
            LoadIdeas();
        }

        /// <summary>
        /// Applies the text search first, then narrows the result by state, customer and project in
        /// that order; a filter whose control is empty or unselected is skipped.
        /// </summary>
        private void LoadIdeas()
        {
            try
            {
                if (_allVIdeas == null)
                {
                    _allVIdeas = _ctrlIdea.GetSimpleList();
                }
                List<vIdea> list = _allVIdeas;
                // With empty search text the whole cached list goes on to the combo filters.
                if (txtIdea.Text != string.Empty)
                {
                    list = _allVIdeas.Where(i =>
                      i.Description.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)
                     ).ToList();
                    // The expanded search appends matches from preconditions, postconditions and
                    // idea items to the description matches, so one idea can appear several times
                    // before the grouping below.
                    if (chkExpanded.IsChecked == true)
                    {
                        list.AddRange(_allVIdeas.Where(i =>
                          i.PreCondition.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)
                         ).ToList());
                        list.AddRange(_allVIdeas.Where(i =>
                          i.PostCondition.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)
                         ).ToList());
                        // An idea is appended once when any of its items contains the text in the
                        // pre or post description or comment, however many items match.
                        foreach (var di in _allVIdeas)
                        {
                            List<vIdeaItem> vIdeaItems = di.Items.Where(i =>
                              i.PreDescription.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)
                              ||
                              i.PreComment.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)
                              ||
                              i.PostDescription.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)
                              ||
                              i.PostComment.Contains(txtIdea.Text, StringComparison.OrdinalIgnoreCase)
                             ).ToList();
                            if (vIdeaItems != null && vIdeaItems.Count > 0)
                            {
                                list.Add(di);
                            }
                        }
                        // Removes the duplicates while keeping the first occurrence of each ID;
                        // for example, an idea whose description and precondition both contain the
                        // text is listed twice before this step and once after it.
                        list = list
                            .GroupBy(i => i.ID)
                            .Select(grp => grp.First())
                            .ToList();
                    }
                }
                if (cboState.SelectedItem != null)
                {
                    // The selected combo item is cast to IdeaStatus and compared with each idea's
                    // status.
                    list = list.Where(i =>
                      i.Status == (IdeaStatus)cboState.SelectedItem
                     ).ToList();
                }
                if (cboCustomer.SelectedItem != null)
                {
                    // The customer filter compares against the string form of the selected combo
                    // item.
                    list = list.Where(i =>
                      i.Customer == cboCustomer.SelectedItem.ToString()
                     ).ToList();
                }
                if (cboProject.SelectedItem != null)
                {
                    // Projects are matched by name, not by ID, because the list view carries only
                    // the project name.
                    list = list.Where(i =>
                      i.Project == ((Project)cboProject.SelectedItem).Name
                     ).ToList();
                }
                // Assigning through the property raises PropertyChanged so the bound grid shows
                // the new list.
                vIdeas = list;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Each control whose value actually changes raises its own change handler, so the list can
        /// be reloaded several times while the filters are cleared.
        /// </summary>
        private void cmdReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtIdea.Text = string.Empty;
                chkExpanded.IsChecked = false;
                cboState.SelectedItem = null;
                cboCustomer.SelectedItem = null;
                cboProject.SelectedItem = null;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// The window is hidden before the message so an empty list window does not show behind it,
        /// and it is then closed.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Read))
            {
                this.Visibility = Visibility.Hidden;
                CommonMsg.NoPermission();
                this.Close();
            }
        }

        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The window's string form is passed as the key for the manual.
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
    }
}
