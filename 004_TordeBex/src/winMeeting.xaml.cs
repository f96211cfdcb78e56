/*
 * Shows one project meeting for viewing and editing, with its participants and expectations, all
 * tracked in a TordeBexContext that the window creates for itself. The caller sets Project and
 * ProjectMeeting after construction and may set EditMode before showing the window. Window_Loaded
 * then drops edit mode unless the user has the edit permission and the meeting lock. Edits reach
 * the context through the controllers and grids, and the save button turns red while changes wait.
 * Saves from Ctrl+S, from leaving edit mode or from closing all go through the project controller,
 * and the lock is released when edit mode ends or the window closes.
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
    /// One meeting of a project: its head data and agenda, participants, expectations and
    /// feedback. The meeting is read again into this window's own context and saved through the
    /// project controller, as winProject saves it; the result is true once something was saved.
    /// </summary>
    public partial class winMeeting : Window, INotifyPropertyChanged
    {
        private const enAuthObject _AUTH_OBJECT = enAuthObject.Meeting;

        /// <summary>
        /// The window's own context, shared by every controller below, so one save stores all
        /// changes and the same record is the same tracked instance whichever controller returned
        /// it.
        /// </summary>
        private TordeBexContext _db;
        private MeetingController _ctrlMeeting;
        private ProjectController _ctrlProject;
        private MeetingParticipantController _ctrlParticipant;
        private MeetingExpectationController _ctrlExpectation;
        private EmployeeController _ctrlEmployee;
        /// <summary>
        /// Set once any save succeeds while the window is open; Window_Closing combines it into
        /// DialogResult, so an earlier save still counts when the closing prompt saves nothing.
        /// </summary>
        private bool _saved;

        /// <summary>
        /// Turned off while Tab moves between rows, so that commit opens no new line.
        /// </summary>
        private bool gridNewLineOnCommit = true;

        /// <summary>
        /// The meeting's project; its team is offered as participants.
        /// </summary>
        public Project Project { get; set; }

        private ProjectMeeting _projectMeeting;
        /// <summary>
        /// The setter uses _ctrlMeeting from the constructor, so it can be set only after
        /// construction, and a null value throws.
        /// </summary>
        public ProjectMeeting ProjectMeeting
        {
            get { return _projectMeeting; }
            set
            {
                // The meeting is fetched again by ID through this window's controller, so the
                // bound instance is tracked by _db and is not the caller's object.
                _projectMeeting = _ctrlMeeting.Get(value.ID);
                // Related data is loaded up front so the bindings on participants, expectations
                // and template find it in place.
                _ctrlMeeting.LoadAllReferences(_projectMeeting);
                OnPropertyChanged();
            }
        }

        private bool _editMode;
        public bool EditMode
        {
            get { return _editMode; }
            // The inequality check keeps a repeated set from raising PropertyChanged; the other
            // flags follow the same pattern.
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

        public winMeeting()
        {
            InitializeComponent();

            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlMeeting = new MeetingController(_db);
            _ctrlProject = new ProjectController(_db);
            _ctrlParticipant = new MeetingParticipantController(_db);
            _ctrlExpectation = new MeetingExpectationController(_db);
            _ctrlEmployee = new EmployeeController(_db);

            // Lists of combo columns and combo boxes share the context, so the selected items are
            // the tracked ones.
            cboAgendaTemplate.ItemsSource = new AgendaTemplateController(_db).GetList();
            cboEmployee.ItemsSource = _ctrlEmployee.GetSortedList();
            cboFulfillment.ItemsSource = new FulfillmentController(_db).GetList();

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

        /// <summary>
        /// Sets the four bound flags together: ReadOnly is always the opposite of EditMode, the
        /// edit button is red only while editing, and the save button is reset to black.
        /// </summary>
        private void SetEditMode(bool bEditMode)
        {
            EditMode = bEditMode;
            ReadOnly = !bEditMode;
            EditButton = bEditMode ? Brushes.Red : Brushes.Black;
            SaveButton = Brushes.Black;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Edit permission is checked first, so edit mode requested by the caller is
                // dropped before anything else; without display permission the window hides,
                // reports it and closes.
                if (EditMode && !UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Edit))
                {
                    SetEditMode(false);
                }
                if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Display))
                {
                    Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    Close();
                    return;
                }
                // The lock is requested only after both permission checks pass; if it is not
                // granted, the meeting opens read-only.
                if (EditMode && !Locking.Instance.Lock(ProjectMeeting))
                {
                    SetEditMode(false);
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
                // A false result means the user cancelled the prompt, which keeps the window open
                // and the lock held; true means the prompt saved.
                bool? result = Common.CheckAndSaveChanges(_db, _ctrlProject.Save);
                if (result == false)
                {
                    e.Cancel = true;
                    return;
                }
                if (EditMode)
                {
                    // Only edit mode holds the lock, so only then is it released.
                    Locking.Instance.Unlock(ProjectMeeting);
                }
                // Example: a successful Ctrl+S earlier makes the result true even if the closing
                // prompt saves nothing.
                DialogResult = _saved || result == true;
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
                    // keeps edit mode and the lock.
                    bool? result = Common.CheckAndSaveChanges(_db, _ctrlProject.Save);
                    if (result == false)
                    {
                        return;
                    }
                    _saved |= result == true;
                    Locking.Instance.Unlock(ProjectMeeting);
                }
                else
                {
                    // To enter edit mode the licence, the edit permission and the meeting lock are
                    // checked in that order, and any failure leaves the window read-only.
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
                    if (!Locking.Instance.Lock(ProjectMeeting))
                    {
                        return;
                    }
                }
                // This line is reached only when the checks for the chosen direction passed, so
                // the toggled mode matches whether the lock is held.
                SetEditMode(!EditMode);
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
                // Outside edit mode Ctrl+S saves nothing; on success the save button goes black
                // and the dialog result will be true.
                if (EditMode && Common.SaveChanges(_ctrlProject.Save))
                {
                    SaveButton = Brushes.Black;
                    _saved = true;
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

        /// <summary>
        /// The agenda is taken from the chosen template; an agenda already written is replaced
        /// only on confirmation.
        /// </summary>
        private void cmdGenerate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a chosen template there is nothing to copy.
                if (ProjectMeeting.AgendaTemplate == null)
                {
                    return;
                }
                if (!string.IsNullOrEmpty(ProjectMeeting.Agenda) && CommonMsg.ReplaceAgenda() != MessageBoxResult.Yes)
                {
                    return;
                }
                // The template text replaces the agenda as a whole; nothing is appended.
                ProjectMeeting.Agenda = ProjectMeeting.AgendaTemplate.TemplateText;
                // The entity raises no change itself, so the meeting's bindings are read again.
                OnPropertyChanged(nameof(ProjectMeeting));
                SaveButton = Brushes.Red;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Adds the project's team members who are not yet participants.
        /// </summary>
        private void cmdInsertParticipants_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The team's employees and those already on participants come from the same
                // tracked context, so the reference comparison finds an employee who is already
                // present. Example: a team of five, two of whom already take part, adds three
                // participants.
                foreach (Employee emp in _ctrlEmployee.GetByProject(Project.ID))
                {
                    if (!ProjectMeeting.MeetingParticipants.Any(p => p.Employee == emp))
                    {
                        MeetingParticipant participant = new MeetingParticipant() { Employee = emp };
                        ProjectMeeting.MeetingParticipants.Add(participant);
                        // Each new participant goes into the meeting's collection and into the
                        // context, so the next save inserts it.
                        _ctrlParticipant.Add(participant);
                    }
                }
                // The grid is refreshed so the rows added to the collection appear.
                dgParticipants.Items.Refresh();
                SaveButton = Brushes.Red;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Serves both grids; rows already linked to the meeting fail the null check, so a row that
        /// loads again is not added a second time.
        /// </summary>
        private void Grid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                // A row from the grid's new line is in the meeting's list but not yet linked to
                // it; adding it to the context links it.
                if (e.Row.Item is MeetingParticipant participant && participant.ProjectMeeting == null)
                {
                    _ctrlParticipant.Add(participant);
                }
                else if (e.Row.Item is MeetingExpectation expectation && expectation.ProjectMeeting == null)
                {
                    _ctrlExpectation.Add(expectation);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Common.DataGrid_EditNewLine is skipped only while gridNewLineOnCommit is off, which
        /// happens during Grid_PreviewKeyDown's call to DataGrid_NextRowOnTab.
        /// </summary>
        private void Grid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                if (gridNewLineOnCommit)
                {
                    Common.DataGrid_EditNewLine((DataGrid)sender);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void Grid_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any pending change in the context turns the button red, not only changes in this
                // grid; an unsaved generated agenda, for example, keeps it red.
                SaveButton = _db.ChangeTracker.HasChanges() ? Brushes.Red : Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                // Keys are handled only in edit mode with a row selected.
                if (EditMode && dataGrid != null && dataGrid.SelectedIndex >= 0)
                {
                    DataGridRow dgr = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);
                    // Delete acts only on a row that is not being edited and is not the new line.
                    if (e.Key == Key.Delete && dgr.IsEditing == false && Common.IsNewItemPlaceholder(dgr) == false)
                    {
                        if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                        {
                            // Unhandled, the key lets the grid drop the row as well.
                            e.Handled = false;
                            if (dgr.Item is MeetingParticipant participant)
                            {
                                // The entity is removed through its controller while the grid
                                // drops the row; the database change waits for the next save.
                                _ctrlParticipant.Delete(participant);
                            }
                            else if (dgr.Item is MeetingExpectation expectation)
                            {
                                _ctrlExpectation.Delete(expectation);
                            }
                        }
                        else
                        {
                            // Declining consumes the key, so the grid keeps the row.
                            e.Handled = true;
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
