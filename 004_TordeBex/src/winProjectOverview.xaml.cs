/*
 * Lists the current client's projects in one editable grid backed by a single context and
 * ProjectController. Unlike the meeting and organisation windows, edit mode here locks nothing as
 * a whole. Instead each project is locked when its row starts editing and released when the edit
 * ends, and Delete holds the lock while it asks. Rows from the grid's new line are filled with
 * defaults and the client's units in dgProject_LoadingRow before they join the context. Saves
 * happen on Ctrl+S, on leaving edit mode and on closing, and the window sets no DialogResult.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// All projects of the client, released or not: new ones are added in the grid's new line,
    /// removed with Delete, and their head data edited in place.
    /// </summary>
    public partial class winProjectOverview : Window, INotifyPropertyChanged
    {
        private const enAuthObject _AUTH_OBJECT = enAuthObject.Project;

        private TordeBexContext _db;
        private ProjectController _ctrlProject;

        /// <summary>
        /// Turned off while Tab moves between rows, so that commit opens no new line.
        /// </summary>
        private bool gridNewLineOnCommit = true;

        private List<Project> _projects;
        /// <summary>
        /// The grid edits this list directly, so rows from its new line are added to it, and
        /// dgProject_LoadingRow counts them against the demo limit.
        /// </summary>
        public List<Project> Projects
        {
            get { return _projects; }
            set
            {
                if (_projects != value)
                {
                    _projects = value;
                    OnPropertyChanged();
                }
            }
        }

        private bool _editMode;
        public bool EditMode
        {
            get { return _editMode; }
            set { if (_editMode != value) { _editMode = value; OnPropertyChanged(); } }
        }
        private bool _readOnly = true;
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { if (_readOnly != value) { _readOnly = value; OnPropertyChanged(); } }
        }
        private Brush _editButton = Brushes.Black;
        public Brush EditButton
        {
            get { return _editButton; }
            set { if (_editButton != value) { _editButton = value; OnPropertyChanged(); } }
        }
        private Brush _saveButton = Brushes.Black;
        public Brush SaveButton
        {
            get { return _saveButton; }
            set { if (_saveButton != value) { _saveButton = value; OnPropertyChanged(); } }
        }

        public winProjectOverview()
        {
            InitializeComponent();

            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlProject = new ProjectController(_db);

            // The combo column is outside the visual tree, so its list is set here.
            cboProjectState.ItemsSource = new ProjectStateController(_db).GetList();
            Projects = _ctrlProject.GetList();

            CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // No edit mode can be handed in here, so only the display permission is checked.
                if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Display))
                {
                    Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    Close();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // false: the user cancelled the save prompt.
                if (Common.CheckAndSaveChanges(_db, _ctrlProject.Save) == false)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    // Before edit mode is left, pending changes are offered for saving; a cancel
                    // keeps edit mode.
                    if (Common.CheckAndSaveChanges(_db, _ctrlProject.Save) == false)
                    {
                        return;
                    }
                }
                else
                {
                    // Entering edit mode needs only a valid licence and the edit permission.
                    if (UserToken.LicenseTerms.IsExpired())
                    {
                        CommonMsg.LicenseExpired();
                        return;
                    }
                    if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Edit))
                    {
                        CommonMsg.NoPermission();
                        return;
                    }
                }
                // Rows are locked one at a time while they are edited (BeginningEdit).
                EditMode = !EditMode;
                ReadOnly = !EditMode;
                EditButton = EditMode ? Brushes.Red : Brushes.Black;
                SaveButton = Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Outside edit mode Ctrl+S saves nothing; no saved flag is kept, only the button
                // is reset.
                if (EditMode && Common.SaveChanges(_ctrlProject.Save))
                {
                    SaveButton = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void dgProject_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                // Only the grid's new line arrives without a client.
                if (e.Row.Item is not Project project || project.Client != null)
                {
                    return;
                }
                // A demo client keeps the row unsaved beyond its project limit.
                if (UserToken.Client.Demo && Projects.Count(p => p.Client != null) >= Common.DEMO_CLIENT_PROJECT_LIMIT)
                {
                    Dispatcher.BeginInvoke(new System.Action(() => CommonMsg.DemoClientProjectLimit()));
                    return;
                }
                // The required texts start empty, the units come from the client.
                project.Description = project.Comment = project.Customer = project.Keywords = project.SpecificGoals = string.Empty;
                project.ShiftModelName = project.ConceptPath = project.DFAFile = project.BD_MeetingTitle = string.Empty;
                // Both dates start as today.
                project.CreationDate = project.SOP = DateTime.Today;
                // Required (NOT NULL); no setting or client field holds a default rate.
                project.YearlyInterestRate = 0;
                project.ProjectCurrency = project.HourlyRateCur = project.HourlyRateDevCur = UserToken.Client.DefaultCurrencyID;
                project.ProjectWeightUnit = UserToken.Client.DefaultWeightUnit;
                project.ProjectLengthUnit = UserToken.Client.DefaultLengthUnit;
                // The state with the lowest ID becomes the default; if the list is empty or of
                // another type, ProjectState stays null.
                project.ProjectState = (cboProjectState.ItemsSource as List<ProjectState>)?.OrderBy(s => s.ID).FirstOrDefault();
                // Add also ties the project to the current client.
                _ctrlProject.Add(project);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void dgProject_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            try
            {
                // A project open in another window or by another user is not edited here.
                if (e.Row.Item is Project project && !Locking.Instance.Lock(project))
                {
                    // Cancelling the begin-edit leaves the row unchanged.
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void dgProject_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                if (gridNewLineOnCommit)
                {
                    Common.DataGrid_EditNewLine((DataGrid)sender);
                }
                // The lock from dgProject_BeginningEdit is released whether the edit commits or is
                // cancelled.
                Locking.Instance.Unlock(e.Row.Item as ModelBase);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void dgProject_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any pending change in the context turns the save button red.
                SaveButton = _db.ChangeTracker.HasChanges() ? Brushes.Red : Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void dgProject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                if (EditMode && dataGrid != null && dataGrid.SelectedIndex >= 0)
                {
                    DataGridRow dgr = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);
                    if (e.Key == Key.Delete && dgr.IsEditing == false && Common.IsNewItemPlaceholder(dgr) == false)
                    {
                        Project project = dgr.Item as Project;
                        // Unhandled, the key lets the grid drop the row while the controller marks
                        // the project and its dependents deleted.
                        e.Handled = true;
                        // The project is locked while the question is open, so a project held
                        // elsewhere is not deleted; if the lock fails, the key stays handled and
                        // the row stays.
                        if (Locking.Instance.Lock(project))
                        {
                            if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                            {
                                e.Handled = false;
                                // The controller deletes only after a Yes, and the lock is
                                // released for either answer.
                                _ctrlProject.Delete(project);
                            }
                            Locking.Instance.Unlock(project);
                        }
                    }
                    // The flag is off only for this synchronous call, which runs for every key, so
                    // a commit it triggers opens no new line.
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dataGrid, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }
    }
}
