/*
 * A WPF window that shows actions in a tree grouped by project and idea, filters them, and lets an
 * authorized user edit the selected action and its file attachments. Every controller shares the
 * single context _db, so edits made through bindings are tracked there and written by
 * _ctrlAction.Save, while the SaveButton brush mirrors _db.ChangeTracker.HasChanges. Filter
 * changes call LoadProjects, which builds vProject, vActionGroup, vIdea and vAction wrappers from
 * a cached project list and assigns vProjects. Selecting a tree node sets Action, which fills the
 * detail lists. Edit mode flips ReadOnly, polls for changes every 300 ms, and asks about saving
 * when edit mode ends or the window closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Runtime.CompilerServices;
using Action = TalriVel.Models.Action;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for ActionList.xaml
    /// </summary>
    public partial class winActionList : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Checked for Display permission in Window_Loaded and for Change permission before edit
        /// mode can be switched on.
        /// </summary>
        const enAuthObject _AUTH_OBJECT = enAuthObject.ActionListDB;
        /// <summary>
        /// Created in the constructor and handed to every controller, so all entities loaded here
        /// share one change tracker and one Save.
        /// </summary>
        TordeBexContext _db;
        ActionController _ctrlAction;
        ProjectController _ctrlProject;
        MeetingController _ctrlMeeting;
        EmployeeController _ctrlEmployee;
        /// <summary>
        /// Becomes true after any successful save in this window; Window_Closing uses it for
        /// DialogResult when CheckAndSaveChanges returns null.
        /// </summary>
        bool _saved = false;
        /// <summary>
        /// True only while LoadProjects assigns vProjects; dgAttachments_LoadingRow ignores rows
        /// loaded while it is set, so they are not added to the context as new attachments.
        /// </summary>
        bool _refresh = false;
        /// <summary>
        /// PreviewKeyDown clears this around tab handling, so RowEditEnding does not start a new
        /// grid line during that navigation.
        /// </summary>
        private bool gridNewLineOnCommit = true;
        /// <summary>
        /// Started on entering edit mode and stopped on leaving it; each tick refreshes the save
        /// brush.
        /// </summary>
        DispatcherTimer changesTimer = new DispatcherTimer();

        /// <summary>
        /// Null until the first LoadProjects call fills it with released projects and their Ideas;
        /// ReLoadFromDB replaces it with a fresh query.
        /// </summary>
        List<Project> _allProjects = null;
        private List<vProject> _vprojects;
        /// <summary>
        /// Tree source. Change notification fires only when a different list instance is assigned,
        /// which is why LoadProjects builds a new list on every run.
        /// </summary>
        public List<vProject> vProjects {
            get { return _vprojects; }
            set {
                if (_vprojects != value)
                {
                    _vprojects = value;
                    OnPropertyChanged("vProjects");
                }
            }
        }

        private Action _action;
        /// <summary>
        /// The incoming object is used only for its ID: the field holds what _ctrlAction.Get
        /// returns for that ID. The action's project then limits the meeting and employee detail
        /// lists, and the setter tries to select the matching tree node. Null clears the details
        /// without any lookup.
        /// </summary>
        public Action Action
        {
            get { return _action; }
            set
            {
                if (_action != value)
                {
                    if (value != null)
                    {
                        _action = _ctrlAction.Get(value.ID);
                        Project p = _ctrlMeeting.GetProject(_action);
                        cboMeetingD.ItemsSource = _ctrlMeeting.GetList(p);
                        cboEmployeeD.ItemsSource = _ctrlEmployee.GetByProject(p.ID);
                        // When no container is found for the action, the tree selection is left
                        // unchanged.
                        TreeViewItem tviAction = this.tvActions.ItemContainerGenerator.ContainerFromItem(_action) as TreeViewItem;
                        if (tviAction != null)
                        {
                            tviAction.IsSelected = true;
                        }
                    }
                    else
                    {
                        _action = null;
                    }
                    OnPropertyChanged("Action");
                }
            }
        }

        private bool _editMode;
        /// <summary>
        /// Toggled by cmdEditMode_Click and passed on to the project and idea windows opened from
        /// the context menu.
        /// </summary>
        public bool EditMode
        {
            get { return _editMode; }
            set
            {
                if (_editMode != value)
                {
                    _editMode = value;
                    OnPropertyChanged("EditMode");
                }
            }
        }

        private bool _readOnly = true;
        /// <summary>
        /// Starts true and is set to the inverse of EditMode after each toggle.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    OnPropertyChanged("ReadOnly");
                }
            }
        }

        private bool _hideTree;
        /// <summary>
        /// Only the change to true alters the layout: tree, splitter, reset and reload buttons are
        /// hidden, column 0 collapses, the detail heading becomes the title, and the window
        /// narrows, e.g. 1000 to 700 wide. Setting it back to false only notifies. LoadProjects and
        /// Window_Loaded skip loading while it is true.
        /// </summary>
        public bool HideTree
        {
            get { return _hideTree; }
            set
            {
                if (_hideTree != value)
                {
                    _hideTree = value;
                    if (_hideTree)
                    {
                        fraTree.Visibility = Visibility.Hidden;
                        splitMain.Visibility = Visibility.Hidden;
                        cmdReset.Visibility = Visibility.Hidden;
                        cmdReload.Visibility = Visibility.Hidden;
                        grContent.ColumnDefinitions[0].Width = new GridLength(0);
                        this.Title = this.lblTitle.Text = this.lblActionDetails.Text;
                        Width = Width * 0.7;  //30% schmäler
                    }
                    OnPropertyChanged("HideTree");
                }
            }
        }

        private Brush _editButton = Brushes.Black;
        /// <summary>
        /// Red while edit mode is on, black otherwise.
        /// </summary>
        public Brush EditButton
        {
            get { return _editButton; }
            set
            {
                if (_editButton != value)
                {
                    _editButton = value;
                    OnPropertyChanged("EditButton");
                }
            }
        }

        private Brush _saveButton = Brushes.Black;
        /// <summary>
        /// Red when the context holds unsaved changes or a file was just attached; black after a
        /// successful save, after leaving edit mode, or when UpdateChanges finds nothing pending.
        /// </summary>
        public Brush SaveButton
        {
            get { return _saveButton; }
            set
            {
                if (_saveButton != value)
                {
                    _saveButton = value;
                    OnPropertyChanged("SaveButton");
                }
            }
        }

        public winActionList()
        {
            InitializeComponent();
            // All controllers below and the filter lists share this one context.
            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlAction = new ActionController(_db);
            _ctrlProject = new ProjectController(_db);
            _ctrlMeeting = new MeetingController(_db);
            _ctrlEmployee = new EmployeeController(_db);

            cboEmployee.ItemsSource = _ctrlEmployee.GetSortedList();
            cboStatus.ItemsSource = new ActionStatusController(_db).GetList();
            cboPriority.ItemsSource = new ActionPriorityController(_db).GetList(false);

            // Shortcuts are routed to the same handlers as the buttons, so Ctrl+E and Ctrl+S
            // follow the same permission and save checks.
            CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.I, ModifierKeys.Control, ID2Clipboard));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName would supply the caller's name, but every call in this class passes the
        /// property name explicitly.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Leaving edit mode first offers to save; a false result from CheckAndSaveChanges aborts,
        /// so the window stays in edit mode, while null or true continue. Entering edit mode
        /// requires an unexpired license and Change permission; either failure returns before
        /// anything is toggled.
        /// </summary>
        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode) // Edit-Mode wird ausgeschaltet
                {
                    if ((bool?)Common.CheckAndSaveChanges(_db, _ctrlAction.Save) == false) return;
                    StopTimer();
                }
                else  // Edit-Mode wird eingeschaltet
                {
                    if (UserToken.LicenseTerms.IsExpired())
                    { CommonMsg.LicenseExpired(); return; }
                    if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Change))
                    { CommonMsg.NoPermission(); return; }

                    StartTimer();
                }
                // EditMode is flipped first because ReadOnly and the brushes are derived from its
                // new value.
                EditMode = !EditMode;
                ReadOnly = !EditMode;
                if (EditMode) EditButton = Brushes.Red;
                else
                {
                    EditButton = Brushes.Black;
                    SaveButton = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Refreshes the save brush each time focus enters the grid, in addition to the timer in
        /// edit mode.
        /// </summary>
        private void Grid_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateChanges();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// In EF Core, HasChanges runs change detection over the tracked entities, so binding edits
        /// appear here without an explicit save. Called by the timer, by grid focus and after
        /// reporting a result.
        /// </summary>
        private void UpdateChanges()
        {
            if (_db.ChangeTracker.HasChanges()) 
            {
                SaveButton = Brushes.Red;
            }
            else
            {
                SaveButton = Brushes.Black;
            }                              
        }
        
        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The brush is reset only on success; after a failed save it stays red.
                if (SaveChanges()) SaveButton = Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Returns true only when _ctrlAction.Save reports success. Exceptions are shown here and
        /// turned into false, so cmdSave_Click's own catch is normally not reached from this call.
        /// </summary>
        private bool SaveChanges()
        {
            try
            {
                if (_ctrlAction.Save()) 
                { 
                    _saved = true;
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
                return false;
            }
        }

        /// <summary>
        /// A null answer keeps any earlier save as the dialog result; true means the changes were
        /// just saved; false cancels the close so the window stays open.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                bool? SaveChanges = Common.CheckAndSaveChanges(_db, _ctrlAction.Save);
                if (SaveChanges == null)
                {
                    DialogResult = _saved ? true : false;
                }
                else if (SaveChanges == true)
                {
                    DialogResult = true;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Tree nodes are wrappers of several types; only ActionAssign and vAction nodes lead to an
        /// action, and any other node, or no selection, clears the details.
        /// </summary>
        private void tvActions_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                if (tvActions.SelectedItem is ActionAssign)
                {
                    Action = (tvActions.SelectedItem as ActionAssign).Action;
                }
                else if (tvActions.SelectedItem is vAction)
                {
                    Action = (tvActions.SelectedItem as vAction).Action;
                }
                else
                {
                    Action = null;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Restores the default filters, with "my own" checked as in Window_Loaded. Each assignment
        /// can raise a change handler that calls LoadProjects, so the tree may be rebuilt several
        /// times. The meeting list returns to the unfiltered list because the project filter is
        /// cleared.
        /// </summary>
        private void cmdReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                txtAction.Text = string.Empty;
                cboProject.SelectedItem = null;
                cboEmployee.SelectedItem = null;
                cboMeeting.ItemsSource = _ctrlMeeting.GetList();
                cboMeeting.SelectedItem = null;
                chkOpen.IsChecked = false;
                chkPrioA.IsChecked = false;
                chkMyOwn.IsChecked = true;
                chkMyLeads.IsChecked = false;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void txtAction_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
			{
                LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void cboEmployee_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void cboMeeting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void cboProject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selecting a project narrows the meeting filter to that project's meetings;
                // clearing the project leaves the previous meeting list in place.
                if (cboProject.SelectedItem != null) 
                    cboMeeting.ItemsSource = _ctrlMeeting.GetList(cboProject.SelectedItem as Project);
                LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Shared by the filter checkboxes; LoadProjects catches its own exceptions, so no try
        /// block is needed here.
        /// </summary>
        private void Checkbox_Changed(object sender, RoutedEventArgs e)
        {
            LoadProjects();
        }

        /// <summary>
        /// Rebuilds the whole tree from the cached projects. A project is kept if no project filter
        /// is set or it is the selected item, and, with "my leads" checked, only if one of its
        /// employees has a role with IsProjectLead and a WindowsUser equal to the current user.
        /// Each kept project gets an ideas group and a risks group. An idea goes into the ideas
        /// group only if at least one of its assigned actions passes FilterAction.
        /// </summary>
        private void LoadProjects()
		{
            bool ok = false;
            try
            {
                if (!_hideTree)
                {
                    // The first call queries released projects and loads their Ideas. Later calls
                    // reuse them, so filter changes need no new project query, while action
                    // assignments are still loaded per idea on each build.
                    if (_allProjects == null) 
                    { 
                        _allProjects = _ctrlProject.GetReleased();
                        foreach (Project p in _allProjects)
                        {
                            _db.Entry(p).Collection(p => p.Ideas).Load();
                        }
                    }
                    List<vProject> vp = new List<vProject>();
                    foreach (Project p in _allProjects)
                    {
                        if (cboProject.SelectedItem == null || (cboProject.SelectedItem != null && cboProject.SelectedItem == p))
                        {
                            // Reset for each project so one project's lead check cannot carry over
                            // to the next.
                            ok = false;
                            if (chkMyLeads.IsChecked == true)
                            {
                                _db.Entry(p).Collection(p => p.ProjectEmployees).Load();
                                foreach (ProjectEmployee d in p.ProjectEmployees)
                                {
                                    _db.Entry(d).Reference(r => r.ProjectRole).Load();
                                    // Roles are checked before loading the employee, so employees
                                    // are loaded only for lead roles.
                                    if (d.ProjectRole != null && d.ProjectRole.IsProjectLead)
                                    {
                                        _db.Entry(d).Reference(e => e.Employee).Load();
                                        if (d.Employee.WindowsUser == UserToken.UserName) ok = true;
                                    }
                                }
                            }
                            else
                            {
                                ok = true;
                            }
                            if (ok)
                            {
                                vProject vpr= new vProject() { Project = p };
                                vp.Add(vpr);

                                vActionGroup vagIdeas = new vActionGroup(){ Name = Properties.Resources.OBJ_IDEAACTION };
                                vpr.vActionGroup.Add(vagIdeas);
                                vActionGroup vagRisks = new vActionGroup(){ Name = Properties.Resources.OBJ_PROJECTRISK };
                                vpr.vActionGroup.Add(vagRisks);


                                // Ideas are ordered by description and their actions by action
                                // description, so the tree order stays the same across rebuilds.
                                foreach (Idea i in p.Ideas.OrderBy(i => i.Description))
                                {
                                    _db.Entry(i).Collection(i => i.ActionAssignments).Load();
                                    vIdea vi = new vIdea() { Idea = i };
                                    foreach (ActionAssign a in i.ActionAssignments.OrderBy(a => a.Action.Description))
                                    {
                                        if (FilterAction(a))
                                        {
                                            vAction va = new vAction() { Action = a.Action };
                                            vi.vActions.Add(va);
                                        }
                                    }
                                    // Ideas with no matching action are omitted, but a kept
                                    // project stays in the tree even if none of its ideas match.
                                    if (vi.vActions.Count > 0)
                                    {
                                        vagIdeas.vIdeas.Add(vi);
                                    }
                                }
                            }
                        }
                    }
                    // _refresh is held only for the assignment that rebinds the tree.
                    _refresh = true;
                    vProjects = vp;
                    _refresh = false;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Replaces the project cache, then reloads each project, idea and assigned action from the
        /// database. Reload overwrites tracked values, so unsaved edits on these entities are lost.
        /// Setting IsLoaded to false is needed because EF Core's Load skips a navigation already
        /// marked loaded, and without it the collections would not be queried again.
        /// </summary>
        private void ReLoadFromDB()
        {
            _allProjects = _ctrlProject.GetReleased();
            foreach (Project p in _allProjects)
            {
                _db.Entry(p).Reload();
                _db.Entry(p).Collection(p => p.Ideas).IsLoaded = false;
                _db.Entry(p).Collection(p => p.Ideas).Load();
                _db.Entry(p).Collection(p => p.ProjectEmployees).IsLoaded = false;
                _db.Entry(p).Collection(p => p.ProjectEmployees).Load();
                foreach (Idea i in p.Ideas)
                {
                    _db.Entry(i).Reload();
                    _db.Entry(i).Collection(i => i.ActionAssignments).IsLoaded = false;
                    _db.Entry(i).Collection(i => i.ActionAssignments).Load();
                    foreach (ActionAssign a in i.ActionAssignments)
                    {
                        _db.Entry(a.Action).Reload();
                    }
                }
            }
        }

        /// <summary>
        /// Every active filter must pass and empty filters are skipped. The text test uses
        /// string.Contains, which is case-sensitive: "Plan" matches "Planung" but not "plan".
        /// Employee and meeting are compared by reference with the action's Responsible and
        /// Meeting.
        /// </summary>
        private bool FilterAction(ActionAssign a)
        {
            if (this.txtAction.Text != string.Empty && !a.Action.Description.Contains(this.txtAction.Text)) return false;
            if (this.cboEmployee.SelectedItem != null && this.cboEmployee.SelectedItem != a.Action.Responsible) return false;
            if (this.cboMeeting.SelectedItem != null && this.cboMeeting.SelectedItem != a.Action.Meeting) return false;
            if (this.chkOpen.IsChecked == true && !a.Action.IsOpen) return false;
            if (this.chkPrioA.IsChecked == true && !a.Action.IsPrioHigh)  return false;
            if (this.chkMyOwn.IsChecked == true && a.Action.ResponsibleUser != UserToken.UserName) return false;
            return true;
        }
        #region Table Attachments
        /// <summary>
        /// A row whose ActionFile has no Action is taken as a new attachment: it is linked to the
        /// current action and added to the context, so the next Save inserts it.
        /// </summary>
        private void dgAttachments_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                ActionFile actionFile = e.Row.Item as ActionFile;
                if (!_refresh && actionFile != null && actionFile.Action == null)
                {
                    actionFile.Action = Action;
                    _db.Add(actionFile);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Works only in edit mode with an ActionFile row selected. File content that GetByContent
        /// finds already stored is reused, so identical files share one BinaryData, and only new
        /// content is added. The row is then committed, Action is re-notified and the grid
        /// refreshed so the new filename appears, and the save brush turns red.
        /// </summary>
        private void cmdSelectFile_Click(object sender, RoutedEventArgs e)
        {
            BinaryData bd = null;
            try
            {
                if (dgAttachments.SelectedItem is ActionFile && EditMode)
                {
                    OpenFileDialog dlg = Common.SelectFile("All files (*.*)|*.*", 1);
                    // ShowDialog returns a nullable bool; .Value reads it directly.
                    if (dlg.ShowDialog().Value)
                    {
                        byte[] buffer = Common.ReadFile(dlg.OpenFile() as FileStream);
                        ActionFile df = dgAttachments.SelectedItem as ActionFile;
                        df.OriginalFilename = System.IO.Path.GetFileName(dlg.FileName);

                        BinaryDataController _ctrlData = new BinaryDataController(_db);
                        bd = _ctrlData.GetByContent(buffer);
                        if (bd == null)
                        {
                            bd = new BinaryData() { Data = buffer };
                            _ctrlData.Add(bd);
                        }
                        df.Attached_File = bd;
                        SaveButton = Brushes.Red;
                        dgAttachments.CommitEdit(DataGridEditingUnit.Row, true);
                        OnPropertyChanged("Action");
                        dgAttachments.Items.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Loads the file reference when it is not loaded yet, writes the bytes to a temporary file
        /// and opens it with Explorer. The finally block registers the path for deletion in every
        /// case, including the empty path when nothing was written.
        /// </summary>
        private void cmdShowFile_Click(object sender, RoutedEventArgs e)
        {
            string tempFilePath = string.Empty; 
            try
            {
                if (dgAttachments.SelectedItem is ActionFile)
                {
                    ActionFile af = dgAttachments.SelectedItem as ActionFile;
                    if (af.Attached_File == null) _db.Entry(af).Reference(p=>p.Attached_File).Load();
                    if (af.Attached_File.Data != null)
                    {
                        // A GUID prefix keeps names unique while keeping the extension:
                        // "report.pdf" becomes the GUID followed by "report.pdf", so Explorer
                        // still picks the matching application.
                        tempFilePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), (Guid.NewGuid()).ToString() + af.OriginalFilename);
                        System.IO.File.WriteAllBytes(tempFilePath, af.Attached_File.Data);
                        System.Diagnostics.Process.Start("explorer.exe", tempFilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
            finally
            {
                Common.AddFile2Delete(tempFilePath);
            }
        }
        #endregion

        /// <summary>
        /// "Show project" is enabled only for vProject nodes and "Show idea" only for vIdea nodes.
        /// The test compares exact types, so derived types would match neither.
        /// </summary>
        private void tvActions_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if (tvActions.SelectedItem == null)
                {
                    cmuShowProject.IsEnabled = false;
                    cmuShowIdea.IsEnabled = false;
                }
                else if (tvActions.SelectedItem.GetType() == typeof(vProject))
                {
                    cmuShowProject.IsEnabled = true;
                    cmuShowIdea.IsEnabled = false;
                }
                else if (tvActions.SelectedItem.GetType() == typeof(vIdea))
                {
                    cmuShowProject.IsEnabled = false;
                    cmuShowIdea.IsEnabled = true;
                } else
                {
                    cmuShowProject.IsEnabled = false;
                    cmuShowIdea.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }

        }

        private void cmuShowProject_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The child window inherits the current edit state and brushes.
                winProject dlg = new winProject { Owner = this, EditMode = EditMode, EditButton = EditButton, ReadOnly = ReadOnly };
                vProject vp = (vProject)tvActions.SelectedItem;
                dlg.Project = vp.Project;
                bool? result = dlg.ShowDialog();
                // Only a true result reloads the project, refreshes the tree and reselects the
                // node; any other result leaves the tree untouched.
                if (true == result)
                {
                    _db.Entry(vp.Project).Reload();
                    tvActions.Items.Refresh();
                    Common.SelectTviFromObject(tvActions, vp);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void cmuShowIdea_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winIdea dlg = new winIdea() { Owner = this, EditMode = EditMode, EditButton = EditButton, ReadOnly = ReadOnly };
                vIdea vi = (vIdea)tvActions.SelectedItem;
                dlg.Idea = vi.Idea;
                // The result is not used, and the tree is not refreshed after the idea window
                // closes.
                bool? result = dlg.ShowDialog();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Without Display permission the window is hidden first, so it does not show while the
            // message is displayed, and then closed.
            if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Display))
            {
                this.Visibility = Visibility.Hidden;
                CommonMsg.NoPermission();
                this.Close();
                return;
            }
            chkMyOwn.IsChecked = true;
            // Filter lists are filled only when the tree is shown, since hidden-tree mode shows
            // one action's details.
            if (!_hideTree)
            {
                cboMeeting.ItemsSource = _ctrlMeeting.GetList();
                cboProject.ItemsSource = _ctrlProject.GetReleased();
            }
        }

        /// <summary>
        /// Bound to Ctrl+I; does nothing when no action is selected.
        /// </summary>
        private void ID2Clipboard(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Action != null)
                {
                    Clipboard.SetText(Action.ID.ToString());
                    CommonMsg.ID2Clipboard(Action.ID.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }
        }

        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The manual is looked up by the window's ToString value.
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }        

        #region suport functions for DataGrid

        private void dgAttachments_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {

            // Skipped while PreviewKeyDown handles a key, so tab navigation does not open a new
            // line.
            if (gridNewLineOnCommit)
            {
                Common.DataGrid_EditNewLine((DataGrid)sender);
            }
        }


        private void dgAttachments_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any RowEditEnding raised while the tab helper runs sees the flag cleared; it is
            // restored afterwards.
            gridNewLineOnCommit = false;
            Common.DataGrid_NextRowOnTab((DataGrid)sender, e);
            gridNewLineOnCommit = true;
        }
        #endregion

        private void cmdReportResult_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without feedback text only a message is shown; otherwise the feedback is stamped
                // with today's date, without time, and the current user.
                if (txtFeedbackText.Text.Length == 0)
                {
                    CommonMsg.TaskReportResult();
                }
                else
                {
                    dpFeedbackDate.SelectedDate = DateTime.Now.Date;
                    txtFeedbackUser.Text = UserToken.UserName;
                }
                // Updates the save brush at once instead of waiting for the next timer tick.
                UpdateChanges();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }

        }

        private void cmdReload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The displayed list is emptied first, then the cache and entities are reloaded
                // from the database, which discards unsaved edits on them, and the tree is rebuilt
                // with the current filters.
                vProjects.Clear();
                ReLoadFromDB();
                LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, true, true);
            }

        }

        /// <summary>
        /// The tick handler is attached on every call; the 300 ms interval makes the save brush
        /// follow edits almost at once.
        /// </summary>
        private void StartTimer()
        {
            changesTimer.Tick += new EventHandler(changesTimer_Tick);
            changesTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            changesTimer.Start();
        }

        /// <summary>
        /// Only stops the timer; the same instance is started again on the next switch into edit
        /// mode.
        /// </summary>
        private void StopTimer()
        {
            changesTimer.Stop();
        }

        /// <summary>
        /// Runs on the UI thread, since DispatcherTimer ticks through the window's dispatcher, so
        /// UpdateChanges can set bound properties directly.
        /// </summary>
        private void changesTimer_Tick(object sender, EventArgs e)
        {
            UpdateChanges();
        }
    }
}
