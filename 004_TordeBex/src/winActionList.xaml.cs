/*
 * Presents actions grouped under projects and ideas in a tree, narrows that tree with text,
 * combo-box and checkbox filters, and shows the selected action's details for viewing or editing.
 * The controllers built in the constructor all share the one context in _db, so anything one of
 * them loads or changes is tracked and saved through the same change tracker. SwitchEditMode is
 * the entry and exit point for editing: it takes or releases a record lock and starts or stops a
 * 300 ms timer that recolors the save button from the tracker. LoadProjects rebuilds the tree
 * model (vProject, vActionGroup, vIdea, vAction) from project and action lists cached on its first
 * run. Actions can be synchronized with an external task system (Jira or Planner), either one at a
 * time on the UI thread or all visible ones in a BackgroundWorker. While the worker runs, the
 * window and timer are paused, and the completion handler saves the context.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Action = TalriVel.Models.Action;
using BinaryData = TalriVel.Models.BinaryData;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winActions.xaml
    /// </summary>
    public partial class winActionList : Window, INotifyPropertyChanged
    {
        private const enAuthObject _AUTH_OBJECT = enAuthObject.Action;
        /// <summary>
        /// Cleared by dgAttachments_PreviewKeyDown while Tab navigation runs, so that
        /// dgAttachments_RowEditEnding does not also open a new line for a commit that navigation
        /// causes.
        /// </summary>
        private bool gridNewLineOnCommit = true;

        /// <summary>
        /// Single context passed to every controller; its change tracker drives the save-button
        /// color, and it is what gets saved on close and after a bulk sync.
        /// </summary>
        private TordeBexContext _db;
        private ActionController _ctrlAction;
        private ProjectController _ctrlProject;
        private MeetingController _ctrlMeeting;
        private EmployeeController _ctrlEmployee;
        private IdeaPackageController _ctrlPackage;
        /// <summary>
        /// Set after any successful SaveChanges; Window_Closing falls back to it for DialogResult,
        /// so an earlier save is still reported to the caller when the closing prompt returns
        /// neither true nor false.
        /// </summary>
        private bool _saved = false;
        /// <summary>
        /// True only while LoadProjects assigns vProjects; dgAttachments_LoadingRow checks it to
        /// ignore rows produced by that rebinding.
        /// </summary>
        private bool _refresh = false;
        private winTextLog wTextLog;
        /// <summary>
        /// Work list for the background sync, filled by cmdSyncAll_Click with actions that already
        /// have an external key plus new ones whose precheck returned no error text.
        /// </summary>
        private List<Action> _lstActionsOK;
        private BackgroundWorker bgWorkProgress;
        /// <summary>
        /// Set by the worker when an exception stops it; the completion handler reads it, resets it
        /// and shows a check-log message instead of the collected messages.
        /// </summary>
        private bool _errors = false;
        /// <summary>
        /// Cached on the first LoadProjects call, so filter changes rebuild the tree from memory;
        /// cmdReload_Click sets both lists to null to force a new query.
        /// </summary>
        private List<Project> _allProjects;
        private List<Action> _allActions;
        private List<vProject> _vprojects;
        /// <summary>
        /// Polls the change tracker every 300 ms while editing, so the save button turns red soon
        /// after any bound field changes.
        /// </summary>
        private DispatcherTimer changesTimer = new DispatcherTimer();

        /// <summary>
        /// Tree source; the setter compares references, so a change is announced only when a
        /// different list instance is assigned, which is what LoadProjects does on every rebuild.
        /// </summary>
        public List<vProject> vProjects
        {
            get { return this._vprojects; }
            set
            {
                if (this._vprojects != value)
                {
                    this._vprojects = value;
                    this.OnPropertyChanged();
                }
            }
        }
        private Action _action;
        /// <summary>
        /// Setting a different action while editing releases the old record's lock, loads the
        /// record again by ID, fills the detail combos from its project, tries to select it in the
        /// tree and locks it; if the lock is refused the window drops back to read-only.
        /// </summary>
        public Action Action
        {
            get { return this._action; }
            set
            {
                if (this._action != value)
                {
                    // With null, _action keeps the previous record and only the notifications
                    // below run, so bindings reread their current values.
                    if (value != null)
                    {
                        //vorher die Sperre auf dem alten lösen
                        if (EditMode) Locking.Instance.Unlock(this._action);
                        
                        //neuen Datensatz laden
                        this._action = _ctrlAction.Get(value.ID);

                        // Comboboxen befüllen
                        Project p = _ctrlMeeting.GetProject(_action);
                        // When the action has no project, the detail combos keep whatever lists
                        // they had before.
                        if (p != null)
                        {
                            // The detail combos then offer only meetings and employees of this
                            // action's project.
                            cboMeetingD.ItemsSource = _ctrlMeeting.GetList(p);
                            cboEmployeeD.ItemsSource = _ctrlEmployee.GetByProject(p.ID, true);
                        }

                        // Tree und DB syncronisieren
                        var tvi = this.tvActions.ItemContainerGenerator.ContainerFromItem(this._action) as TreeViewItem;
                        // ContainerFromItem looks only among the tree's own generated containers
                        // for this freshly loaded object; when none is found, no node is selected
                        // and nothing else changes.
                        if (tvi != null) tvi.IsSelected = true;

                        //Sperren
                        if (EditMode && !Locking.Instance.Lock(this._action))
                        {
                            // Lock refused: SwitchEditMode takes its leaving-edit-mode path (save
                            // prompt, timer stop, unlock) and flips EditMode and ReadOnly back.
                            this.SwitchEditMode();
                        }
                    }
                    this.OnPropertyChanged();   //bei NULL müssen die Komponenten alle neu eingelesen werden (Properties unten)
                    // FeedbackEnabled is computed from Action and EditMode, so it has to be
                    // announced whenever either of them changes.
                    this.OnPropertyChanged("FeedbackEnabled");

                }
            }
        }

        private bool _editMode;
        /// <summary>
        /// Window_Loaded reads this flag, so callers can set it before showing the window; at run
        /// time SwitchEditMode changes it together with the lock, the timer and the button colors.
        /// </summary>
        public bool EditMode
        {
            get { return this._editMode; }
            set
            {
                if (this._editMode != value)
                {
                    this._editMode = value;
                    this.OnPropertyChanged();
                    this.OnPropertyChanged("FeedbackEnabled");
                }
            }
        }

        private bool _readOnly = true;
        /// <summary>
        /// Kept as the inverse of EditMode by SwitchEditMode; it starts as true, so a window opened
        /// without edit mode is read-only.
        /// </summary>
        public bool ReadOnly
        {
            get { return this._readOnly; }
            set
            {
                if (this._readOnly != value)
                {
                    this._readOnly = value;
                    this.OnPropertyChanged();
                }
            }
        }

        private bool _feedbackEnabled;
        /// <summary>
        /// The getter derives its value instead of returning the field: a current action with a
        /// non-empty ExtTaskKey gives false, otherwise the result equals EditMode. For example,
        /// editing an action that has no key gives true.
        /// </summary>
        public bool FeedbackEnabled
        {
            get 
            {
                if (Action != null)
                {
                    // wenn Task bereits nach JIRA transferiert ist, keine Ergebnismeldung mehr erlauben
                    if (!string.IsNullOrEmpty(Action.ExtTaskKey)) return false;
                }
                return EditMode;
            }
            set
            {
                if (this._feedbackEnabled != value)
                {
                    this._feedbackEnabled = value;
                    this.OnPropertyChanged();
                }
            }
        }

        private bool _hideTree;
        /// <summary>
        /// Only the change to true has visible effects: the tree column, splitter and filter
        /// buttons are hidden and the detail heading becomes the title. Setting it back to false
        /// only updates the flag. LoadProjects and Window_Loaded skip their tree work while this is
        /// set.
        /// </summary>
        public bool HideTree
        {
            get { return this._hideTree; }
            set
            {
                if (this._hideTree != value)
                {
                    this._hideTree = value;
                    if (_hideTree)
                    {
                        fraTree.Visibility = Visibility.Hidden;
                        splitMain.Visibility = Visibility.Hidden;
                        cmdReset.Visibility = Visibility.Hidden;
                        cmdReload.Visibility = Visibility.Hidden;
                        // Column 0 holds the tree; giving it zero width leaves the whole grid to
                        // the detail pane.
                        grContent.ColumnDefinitions[0].Width = new GridLength(0);
                        this.Title = this.lblTitle.Text = this.lblActionDetails.Text;
                        // Integer arithmetic shrinks the window to 70 percent, for example 1000
                        // becomes 700.
                        this.Width = this.Width * 7 / 10;
                    }
                    this.OnPropertyChanged();
                }
            }
        }

        private Brush _editButton = Brushes.Black;
        /// <summary>
        /// Brush for the edit button: red while in edit mode, black otherwise.
        /// </summary>
        public Brush EditButton
        {
            get { return this._editButton; }
            set
            {
                if (this._editButton != value)
                {
                    this._editButton = value;
                    this.OnPropertyChanged();
                }
            }
        }

        private Brush _saveButton = Brushes.Black;
        /// <summary>
        /// Brush for the save button: red while the tracker reports unsaved changes, black after a
        /// save or after leaving edit mode.
        /// </summary>
        public Brush SaveButton
        {
            get { return this._saveButton; }
            set
            {
                if (this._saveButton != value)
                {
                    this._saveButton = value;
                    this.OnPropertyChanged();
                }
            }
        }

        private string _taskManagementSystem;
        /// <summary>
        /// Display name of the configured external system; Window_Loaded sets it only when the
        /// module is licensed and Jira or Planner is selected.
        /// </summary>
        public string TaskManagementSystem
        {
            get { return this._taskManagementSystem; }
            set
            {
                if (this._taskManagementSystem != value)
                {
                    this._taskManagementSystem = value;
                    this.OnPropertyChanged();
                }
            }
        }

        public winActionList()
        {
            this.InitializeComponent();

            //DB-Zugriff
            _db = new TordeBexContext(UserToken.ConnectionString);
            // All controllers receive the same context, so an entity loaded by one controller is
            // tracked and saved through any of them.
            _ctrlAction = new ActionController(_db);
            _ctrlProject = new ProjectController(_db);
            _ctrlMeeting = new MeetingController(_db);
            _ctrlEmployee = new EmployeeController(_db);
            _ctrlPackage = new IdeaPackageController(_db);

            // Comboboxen initialisieren
            this.cboEmployee.ItemsSource = _ctrlEmployee.GetSortedList();
            // The status and priority lists come from short-lived controllers on that same
            // context.
            this.cboStatus.ItemsSource = new ActionStatusController(_db).GetList();
            this.cboPriority.ItemsSource = new ActionPriorityController(_db).GetList(false);

            // Tastenkombinationen
            this.CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, this.cmdEditMode_Click));
            this.CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, this.cmdSave_Click));
            this.CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            this.CommandBindings.Add(Common.NewCommandBinding(Key.I, ModifierKeys.Control, this.ID2Clipboard));
            this.CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, this.cmdManual_Click));
            this.CommandBindings.Add(Common.NewCommandBinding(Key.H, ModifierKeys.Control, this.ShowHistory));

            // The worker reports progress so the progress bar can follow the bulk sync; DoWork
            // runs off the UI thread, and the other two handlers run on it.
            bgWorkProgress = new BackgroundWorker();
            this.bgWorkProgress.DoWork += new DoWorkEventHandler(bgWorkProgress_DoWork);
            this.bgWorkProgress.ProgressChanged += new ProgressChangedEventHandler(bgWorkProgress_ProgressChanged);
            this.bgWorkProgress.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkProgress_RunWorkerCompleted);
            this.bgWorkProgress.WorkerReportsProgress = true;
        }

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the property name when a setter calls this method without an
        /// argument.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region EditMode与数据保存
        /// <summary>
        /// Also reached through Ctrl+E; any exception from switching is shown instead of
        /// propagating.
        /// </summary>
        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.SwitchEditMode();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Does nothing without a current action. Leaving edit mode goes through
        /// CheckAndSaveChanges, and a false result cancels the switch. Entering requires a valid
        /// license, the Modify right and a granted lock. Only after these checks pass do EditMode,
        /// ReadOnly and the brushes change.
        /// </summary>
        private void SwitchEditMode()
        {
            if (this.Action != null)
            {
                if (EditMode)
                {
                    //Sperre aufheben
                    // es werden eventuelle Änderungen an den Daten immer gesichert
                    if (Common.CheckAndSaveChanges(_db, _ctrlAction.Save) == false) return;

                    this.StopTimer();

                    // The lock is released whether or not there was anything to save.
                    if (this.Action != null) Locking.Instance.Unlock(this.Action);   //Lock immer aufheben
                }
                else
                {
                    //Zugriff für Aktion prüfen
                    if (UserToken.LicenseTerms.IsExpired())
                    {
                        CommonMsg.LicenseExpired();
                        return;
                    }
                    if (!UserToken.CheckAuth(enAuthObject.Action, enAuthActivity.Modify))
                    {
                        CommonMsg.NoPermission();
                        return;
                    }

                    //Sperre und Action neu laden
                    if (this.Action != null && !Locking.Instance.Lock(this.Action)) return;

                    // The timer runs only while the record is held in edit mode.
                    this.StartTimer();
                }


                //EditMode umschalten
                this.EditMode = !EditMode;
                // ReadOnly follows the new EditMode, so the two are always opposite after a
                // switch.
                this.ReadOnly = !EditMode;

                // Buttons einfärben
                if (EditMode)
                {
                    this.EditButton = Brushes.Red;
                }
                else
                {
                    // Leaving edit mode also resets the save button, because read-only mode offers
                    // nothing to save.
                    this.EditButton = Brushes.Black;
                    this.SaveButton = Brushes.Black;
                }

            }
        }



        /// <summary>
        /// Recolors the save button when focus enters the grid, in addition to the timer's polling.
        /// </summary>
        private void Grid_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateChanges();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// HasChanges makes EF scan every tracked entity for changes, so its cost grows with what
        /// the shared context holds; the timer calls it every 300 ms while editing.
        /// </summary>
        private void UpdateChanges()
        {
            if (this._db.ChangeTracker.HasChanges())
            {
                this.SaveButton = Brushes.Red;
            }
            else
            {
                this.SaveButton = Brushes.Black;
            }
        }

        /// <summary>
        /// Also reached through Ctrl+S; the save button stays red when SaveChanges reports failure.
        /// </summary>
        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.SaveChanges())
                {
                    this.SaveButton = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Exceptions are shown here and turned into false, so callers see only the boolean; a
        /// successful save also sets _saved for the DialogResult on close.
        /// </summary>
        private bool SaveChanges()
        {
            try
            {
                var save = _ctrlAction.Save();
                if (save) _saved = true;
                return save;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
                return false;
            }
        }

        /// <summary>
        /// CheckAndSaveChanges gives a nullable result: true means the changes were saved and
        /// DialogResult becomes true, false cancels the close, and any other result uses _saved.
        /// Example: a save earlier in the session followed by a null result closes with
        /// DialogResult true.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                //Sperre aufheben
                var save = Common.CheckAndSaveChanges(_db, _ctrlAction.Save);
                if (save == true) this.DialogResult = true;
                else if (save == false) e.Cancel = true;
                else this.DialogResult = _saved ? _saved : false;

                // The lock is released only when the window actually closes; a cancelled close
                // keeps editing with the lock held.
                if (EditMode && !e.Cancel) Locking.Instance.Unlock(this.Action);   //Lock immer aufheben
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
            finally
            {
                // The log window is closed even when saving throws.
                CloseTextLogWindow();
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
                Common.ShowException(ex, this.Dispatcher);
            }
        }
        #endregion
        #region View-Filtering
        /// <summary>
        /// ActionAssign and vAction nodes select their action; any other node (project, group,
        /// idea) passes null, which per the Action setter keeps the loaded record but refreshes the
        /// bindings.
        /// </summary>
        private void tvActions_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                if (this.tvActions.SelectedItem is ActionAssign)
                {
                    this.Action = ((ActionAssign)this.tvActions.SelectedItem).Action;
                }
                else if (this.tvActions.SelectedItem is vAction)
                {
                    this.Action = ((vAction)this.tvActions.SelectedItem).Action;
                }
                else
                {
                    this.Action = null;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }
        /// <summary>
        /// Restores the filter defaults: full meeting and package lists that are no longer narrowed
        /// to a project, no text, project or employee, and only the own-actions checkbox set;
        /// chkNotAssigned and chkResult keep their state.
        /// </summary>
        private void cmdReset_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Werte zurücksetzen
                this.txtAction.Text = string.Empty;
                this.cboProject.SelectedItem = null;
                this.cboEmployee.SelectedItem = null;
                this.cboMeeting.ItemsSource = this._ctrlMeeting.GetList();
                this.cboMeeting.SelectedItem = null;
                this.cboPackage.ItemsSource = this._ctrlPackage.GetListWithIdeas();
                this.cboPackage.SelectedItem = null;
                this.chkOpen.IsChecked = false;
                this.chkPrioA.IsChecked = false;
                this.chkMyOwn.IsChecked = true;
                this.chkMyLeads.IsChecked = false;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Each keystroke rebuilds the tree from the cached lists.
        /// </summary>
        private void txtAction_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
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
                Common.ShowException(ex, this.Dispatcher);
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
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Choosing a project narrows the meeting and package lists to it; clearing the project
        /// leaves them narrowed to the last project until a reset.
        /// </summary>
        private void cboProject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // nur die Besprechungen zum ausgewählten Projekt anzeigen
                if (this.cboProject.SelectedItem != null)
                {
                    this.cboMeeting.ItemsSource = this._ctrlMeeting.GetList((Project)this.cboProject.SelectedItem);
                    this.cboPackage.ItemsSource = this._ctrlPackage.GetListWithIdeas((Project)this.cboProject.SelectedItem);
                }

                LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        private void cboPackage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        private void Checkbox_Changed(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Skipped while the tree is hidden. On the first call it queries released and active
        /// projects, loads their ideas and loads actions with their assignments. Each project that
        /// passes the project and lead filters becomes a vProject with an idea group and a risk
        /// group. An idea is added when the package filter accepts it and at least one of its
        /// actions passes FilterAction.
        /// </summary>
        private void LoadProjects()
        {
            bool AuthorizedToSeeProject = false;

            try
            {
                if (!this._hideTree)
                {
                    if (this._allProjects == null)
                    {
                        // Ideas are loaded here for each project, so the loop below reads
                        // project.Ideas from memory.
                        this._allProjects = this._ctrlProject.GetReleasedAndActive();
                        //Ideas auch gleich miteinladen, damit nicht einzeln von der DB geholt werden muss
                        foreach (var item in this._allProjects)
                            this._db.Entry(item).Collection(p => p.Ideas).Load();

                        this._allActions = this._ctrlAction.GetListWithAssignment();
                    }


                    var lstProjects = new List<vProject>();
                    foreach (var project in this._allProjects)
                    {
                        // Projekt Filter
                        if (this.cboProject.SelectedItem == null || this.cboProject.SelectedItem != null && this.cboProject.SelectedItem == project)
                        {
                            //Problem und Aktionen zusammenstellen
                            AuthorizedToSeeProject = false; //initialize flag

                            // Lead filter: the project is shown only if one of its employees has a
                            // project-lead role and a WindowsUser equal to the current user name.
                            // These loads query the database for every project and every employee
                            // on each rebuild.
                            if (chkMyLeads.IsChecked == true)
                            {
                                _db.Entry(project).Collection(p => p.ProjectEmployees).Load();
                                foreach (var employee in project.ProjectEmployees)
                                {
                                    _db.Entry(employee).Reference(r => r.ProjectRole).Load();
                                    if (employee.ProjectRole != null && employee.ProjectRole.IsProjectLead)
                                    {
                                        _db.Entry(employee).Reference(e => e.Employee).Load();

                                        // Plain string equality, so a user name that differs only
                                        // in letter case does not match.
                                        if (employee.Employee.WindowsUser == UserToken.UserName)
                                        {
                                            AuthorizedToSeeProject = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                AuthorizedToSeeProject = true;
                            }

                            if (AuthorizedToSeeProject == true)
                            {
                                var vprojgroup = new vProject() { Project = project };
                                lstProjects.Add(vprojgroup);

                                //创建新Idea分组
                                var ideaGroup = new vActionGroup() { Name = Texts.OBJ_IDEAACTION };
                                vprojgroup.vActionGroup.Add(ideaGroup);

                                //create new project problem group
                                vActionGroup riskGroup = new vActionGroup() { Name = Texts.OBJ_PROJECTRISK };
                                // The risk group is added but receives no entries in this method.
                                vprojgroup.vActionGroup.Add(riskGroup);

                                // Ideas are ordered by description, so the tree keeps a stable
                                // order across rebuilds.
                                foreach (var idea in project.Ideas.OrderBy(i => i.Description))
                                {
                                    //Ideas filtern
                                    if (FilterIdea(idea))
                                    {
                                        //Idea hinzufügen
                                        var videa = new vIdea() { Idea = idea };

                                        // Every cached action is scanned for each idea, so the
                                        // cost is ideas times actions. One vAction is added per
                                        // matching assignment, so an action assigned twice to the
                                        // same idea appears twice.
                                        foreach (var a in this._allActions)
                                        {
                                            //Action-Assignments nur die passenden holen (speeds up performance)
                                            foreach (var aa in a.ActionAssignments.Where(a => a.IdeaID == idea.ID))
                                            {
                                                // Aktionsfilter
                                                if (FilterAction(a))
                                                {
                                                    //Aktion hinzufügen
                                                    var vaction = new vAction() { Action = a };
                                                    videa.vActions.Add(vaction);
                                                }
                                            }
                                        }

                                        //Wenn Aktionen vorhanden die Idea übernehmen
                                        if (videa.vActions.Count > 0)
                                        {
                                            ideaGroup.vIdeas.Add(videa);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    _refresh = true;
                    this.vProjects = lstProjects;
                    _refresh = false;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Every active filter must pass. The text test is a case-sensitive Contains, so "Plan"
        /// does not match "plan review". Employee and meeting are compared as object references
        /// against the action's navigation properties.
        /// </summary>
        private bool FilterAction(Action a)
        {
            if (this.txtAction.Text != string.Empty && !a.Description.Contains(this.txtAction.Text)) return false;
            if (this.cboEmployee.SelectedItem != null && this.cboEmployee.SelectedItem != a.Responsible) return false;
            if (this.cboMeeting.SelectedItem != null && this.cboMeeting.SelectedItem != a.Meeting) return false;
            if ((this.chkOpen.IsChecked ?? false) && !a.IsOpen) return false;
            if ((this.chkPrioA.IsChecked ?? false) && !a.IsPrioHigh) return false;
            // The own-actions filter compares ResponsibleUser with the login name by exact string
            // equality.
            if ((this.chkMyOwn.IsChecked ?? false) && a.ResponsibleUser != UserToken.UserName) return false;
            if ((this.chkNotAssigned.IsChecked ?? false) && (a.Responsible != null)) return false;
            if ((this.chkResult.IsChecked ?? false) && (string.IsNullOrEmpty(a.FeedbackText))) return false;

            return true;
        }

        /// <summary>
        /// With no package selected every idea passes; otherwise the idea has to be linked to that
        /// package through IdeaPackageIdea.
        /// </summary>
        private bool FilterIdea(Idea i)
        {
            if (this.cboPackage.SelectedItem != null && !((IdeaPackage)this.cboPackage.SelectedItem).IdeaPackageIdea.Any(ipi => ipi.IdeaID == i.ID)) return false;

            return true;
        }

        #region Anhänge
        /// <summary>
        /// A row whose ActionFile has no Action yet is the grid's new-entry row: it is linked to
        /// the current action and added to the context, so the next save inserts it. Rows produced
        /// while _refresh is set are skipped.
        /// </summary>
        private void dgAttachments_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                //kopiert die records beim neuen Eintrag komplett von der anderen Tabelle
                ActionFile af = e.Row.Item as ActionFile;
                if (!_refresh && af != null && af.Action == null)
                {
                    af.Action = this.Action;
                    _db.Add(af);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Works only in edit mode with an attachment row selected. The file content is stored
        /// once: an existing BinaryData with identical bytes is reused, otherwise a new one is
        /// added, so two attachments of the same file share one stored record.
        /// </summary>
        private void cmdSelectFile_Click(object sender, RoutedEventArgs e)
        {
            BinaryData bd = null;
            try
            {
                if (this.dgAttachments.SelectedItem is ActionFile)
                {
                    if (this.EditMode)
                    {
                        OpenFileDialog dlg = Common.SelectFile("All files (*.*)|*.*", 1);
                        if (dlg.ShowDialog() == true)
                        {
                            //Datei einlesen
                            byte[] data = Common.ReadFile(dlg.OpenFile() as FileStream);
                            ActionFile af = this.dgAttachments.SelectedItem as ActionFile;
                            // Only the file name without its directory is stored.
                            af.OriginalFilename = Path.GetFileName(dlg.FileName);


                            //Prüfen ob die selben Daten schon existieren
                            BinaryDataController ctrlBin = new BinaryDataController(_db);
                            // The lookup compares the full byte content.
                            bd = ctrlBin.GetByContent(data);
                            if (bd == null)
                            {
                                bd = new BinaryData() { Data = data };
                                ctrlBin.Add(bd);
                            }
                            af.Attached_File = bd;

                            // Turns the save button red at once instead of waiting for the timer.
                            this.SaveButton = Brushes.Red;

                            this.dgAttachments.CommitEdit(DataGridEditingUnit.Row, true);    //without commit object is not added to collection

                            // Refresh Grid
                            OnPropertyChanged("Action");    //refresh properties (later on)
                            this.dgAttachments.Items.Refresh();       //refresh grid
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Writes the attachment's bytes to a temp file whose name is prefixed with a GUID and
        /// opens it through explorer.exe. The finally block queues the path for later deletion even
        /// when nothing was written, in which case it passes the empty path.
        /// </summary>
        private void cmdShowFile_Click(object sender, RoutedEventArgs e)
        {
            string file = string.Empty;
            try
            {
                if (this.dgAttachments.SelectedItem is ActionFile)
                {
                    ActionFile af = this.dgAttachments.SelectedItem as ActionFile;
                    // The binary data is loaded only when an attachment is opened.
                    if (af.Attached_File == null) _db.Entry(af).Reference(p => p.Attached_File).Load();
                    if (af.Attached_File.Data != null)
                    {
                        //一定要加入GUID， 否则可能重名
                        file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + af.OriginalFilename);
                        System.IO.File.WriteAllBytes(file, af.Attached_File.Data);
                        // Passing a file path to explorer.exe opens the file with the program
                        // associated with its type.
                        System.Diagnostics.Process.Start("explorer.exe", file);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
            finally
            {
                Common.AddFile2Delete(file);
            }
        }

        /// <summary>
        /// Uses exact type comparison rather than "is", so only nodes of exactly vProject or vIdea
        /// enable their menu entry.
        /// </summary>
        private void tvActions_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if (this.tvActions.SelectedItem == null)
                {
                    this.cmuShowProject.IsEnabled = false;
                    this.cmuShowIdea.IsEnabled = false;
                }
                else if (this.tvActions.SelectedItem.GetType() == typeof(vProject))
                {
                    this.cmuShowProject.IsEnabled = true;
                    this.cmuShowIdea.IsEnabled = false;
                }
                else if (this.tvActions.SelectedItem.GetType() == typeof(vIdea))
                {
                    this.cmuShowProject.IsEnabled = false;
                    this.cmuShowIdea.IsEnabled = true;
                }
                else
                {
                    this.cmuShowProject.IsEnabled = false;
                    this.cmuShowIdea.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }
        #endregion
        #region Detail-Objekte

        /// <summary>
        /// The child window inherits this window's edit state and brushes. The cast relies on the
        /// context menu enabling this entry only for a vProject node. After an accepted dialog the
        /// project is reloaded from the database and selected again in the tree.
        /// </summary>
        private void cmuShowProject_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winProject w = new winProject() { Owner = this, EditMode = this.EditMode, EditButton = EditButton, ReadOnly = ReadOnly };
                w.WindowState = UserToken.Settings.Fullscreen_ProjectDetails ? WindowState.Maximized : WindowState.Normal;
                vProject vpg = (vProject)this.tvActions.SelectedItem;
                w.Project = vpg.Project;
                if (w.ShowDialog() == true)
                {
                    //Grid übernimmt die Änderungen
                    _db.Entry(vpg.Project).Reload();
                    this.tvActions.Items.Refresh();
                    Common.SelectTviFromObject(tvActions, vpg);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Unlike the project window, the dialog result is ignored and nothing is reloaded
        /// afterwards.
        /// </summary>
        private void cmuShowIdea_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winIdea w = new winIdea() { Owner = this, EditMode = this.EditMode, EditButton = EditButton, ReadOnly = ReadOnly };
                w.WindowState = UserToken.Settings.Fullscreen_IdeaDetails ? WindowState.Maximized : WindowState.Normal;
                vIdea vide = (vIdea)this.tvActions.SelectedItem;
                w.Idea = vide.Idea;
                w.ShowDialog();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Runs in this order: show or hide the external-task controls for the license and
        /// settings, check rights, lock when started in edit mode, default the filter to own
        /// actions, then fill the tree filter combos.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                bool UserAuth = false;

                // API hidden, if license invalid or TMS not configured
                if (!UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.JiraAPI))
                {
                    //Wenn Lizenz abgelaufen nicht freigeben 
                    this.lblExtTaskKey.Visibility = this.txtExtTaskKey.Visibility = this.cmdSyncAll.Visibility = 
                                    this.cmdSyncSingle.Visibility = this.lblSyncAll.Visibility = Visibility.Collapsed;
                }
                else if(UserToken.Settings.TaskSystem == enTaskSystem.Jira)
                {
                    TaskManagementSystem = Texts.LBL_JIRA;
                }
                else if(UserToken.Settings.TaskSystem == enTaskSystem.Planner)
                {
                    TaskManagementSystem = Texts.LBL_PLANNER;
                }
                else
                {
                    this.cmdSyncAll.Visibility = this.cmdSyncSingle.Visibility = this.lblSyncAll.Visibility = Visibility.Collapsed;
                }


                // Check user authorization
                if (EditMode)
                {
                    //In EditMode will die Berechtigung auf  EDIT überprüft, weil der User seine Aktionen nur als Readonly sichten soll

                    UserAuth = UserToken.CheckAuth(enAuthObject.Action, enAuthActivity.Modify);
                    // Started in edit mode without the Modify right: with the Read right,
                    // SwitchEditMode is called; without it, UserAuth stays false and the window
                    // closes below.
                    if (!UserAuth)
                    {
                        // Andernfalls bearbeiten freigeben
                        UserAuth = UserToken.CheckAuth(enAuthObject.Action, enAuthActivity.Read);

                        if (UserAuth == true)
                        {
                            //Edit mode switch only if read authorized
                            SwitchEditMode();
                        }
                    }
                }
                else
                {
                    UserAuth = UserToken.CheckAuth(enAuthObject.Action, enAuthActivity.Read);
                }

                // inform unauthorized user
                if (UserAuth == false)
                {
                    // The window is hidden, the user is told, and Close still passes through
                    // Window_Closing.
                    this.Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    this.Close();
                    return;
                }

                //Record-Lock wenn im Editmode gestartet
                if (EditMode && !Locking.Instance.Lock(this.Action))
                {
                    //Sperre nicht erhalten, Dialog im ReadOnly öffnen
                    SwitchEditMode();
                }

                // The default filter shows only the user's own actions.
                this.chkMyOwn.IsChecked = true;

                // Im Treemode werden die Comboboxen befüllt
                if (!HideTree)
                {
                    this.cboMeeting.ItemsSource = this._ctrlMeeting.GetList();
                    this.cboPackage.ItemsSource = this._ctrlPackage.GetListWithIdeas();
                    // The project filter offers released and active projects, the same selection
                    // that LoadProjects caches.
                    this.cboProject.ItemsSource = this._ctrlProject.GetReleasedAndActive();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        private void ID2Clipboard(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.Action != null)
                {
                    System.Windows.Clipboard.SetText(this.Action.ID.ToString());
                    CommonMsg.ID2Clipboard(this.Action.ID.ToString());
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// F1 opens the manual, identified by this window's ToString text.
        /// </summary>
        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// After a row commit the grid moves to a new line unless Tab navigation has cleared the
        /// flag.
        /// </summary>
        private void dgAttachments_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                if (this.gridNewLineOnCommit) Common.DataGrid_EditNewLine((DataGrid)sender);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Only in edit mode with a row selected; the flag is cleared around NextRowOnTab so any
        /// commit it causes does not add a new line, then restored.
        /// </summary>
        private void dgAttachments_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var dgr = sender as DataGrid;
                if (this.EditMode &&  dgr != null && dgr.SelectedIndex >= 0)
                {
                    this.gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dgr, e);
                    this.gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Empty feedback text shows a message; otherwise today's date (without time) and the
        /// current user are filled in, and the save button is recolored at once.
        /// </summary>
        private void cmdReportResult_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Überprüfen, ob etwas eingegeben ist, sonst Error Message
                if (this.txtFeedbackText.Text.Length == 0)
                {
                    CommonMsg.TaskReportResult();
                }
                else
                {
                    this.dpFeedbackDate.SelectedDate = DateTime.Now.Date;
                    this.txtFeedbackUser.Text = UserToken.UserName;
                }
                this.UpdateChanges();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// ReLoadFromDB refreshes tracked projects, ideas and actions; nulling the caches
        /// afterwards makes LoadProjects query again and pick up those refreshed instances.
        /// </summary>
        private void cmdReload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //Alle löschen, damit sie neu vollständig eingelesen werden
                this.vProjects.Clear();
                this.ReLoadFromDB();
                this._allProjects = null;
                this._allActions = null;
                this.LoadProjects();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Walks projects, their ideas and each idea's assignments, reloading every action it
        /// reaches. Reload replaces the tracked values, so unsaved edits to these entities are
        /// lost. Setting IsLoaded to false before Load makes EF query the collections again.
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

        #region Timer
        private void StartTimer()
        {
            this.changesTimer.Tick += new EventHandler(this.changesTimer_Tick);
            // The TimeSpan arguments give an interval of 300 milliseconds.
            this.changesTimer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            this.changesTimer.Start();
        }

        private void StopTimer()
        {
            // Stop keeps the Tick subscription; the next Start resumes polling.
            this.changesTimer.Stop();
        }

        private void changesTimer_Tick(Object sender, EventArgs e)
        {
            try
            {
                this.UpdateChanges();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }
        #endregion

        #region JIRA import
        /// <summary>
        /// True only when the selected system is Jira or Planner and its API object exists; a
        /// missing API shows a configuration message, and any other system returns false without a
        /// message.
        /// </summary>
        private bool CheckTMSystemConfig()
        {
            if (UserToken.Settings.TaskSystem == enTaskSystem.Jira)
            {
                if (UserToken.JiraApi == null)
                {
                    CommonMsg.JiraConfigurationIncomplete();
                    return false;
                }
                return true;
            }
            else if (UserToken.Settings.TaskSystem == enTaskSystem.Planner)
            {
                if (UserToken.PlannerApi == null)
                {
                    CommonMsg.PlannerConfigurationIncomplete();
                    return false;
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Makes the same choice as CheckTMSystemConfig and returns null for any other system, so
        /// callers run that check first.
        /// </summary>
        private TMSystem GetTMApi()
        {
            if (UserToken.Settings.TaskSystem == enTaskSystem.Jira)
            {
                return UserToken.JiraApi;
            }
            else if (UserToken.Settings.TaskSystem == enTaskSystem.Planner)
            {
                return UserToken.PlannerApi;
            }
            return null;
        }

        /// <summary>
        /// Runs on the UI thread. An action without a key gets a new task; an action with a key
        /// gets its status fetched and, when attachment import is enabled, the attachment grid is
        /// rebound and sorted by Description.
        /// </summary>
        private void cmdSyncSingle_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.Action != null)
                {
                    //開始する前に、必要なコンフィグが存在していることを確認してください 
                    if (!CheckTMSystemConfig()) return;

                    //Übertragung starten
                    Common.CursorWait();
                    if (string.IsNullOrEmpty(this.Action.ExtTaskKey)) CreateTMTask(this.Action);
                    else
                    {
                        GetTMTaskStatus(this.Action);
                        if (UserToken.Settings.TMImportAttachments)
                        {
                            // UpdateTarget makes the grid reread its source, so imported
                            // attachments show up.
                            var dgrt = this.dgAttachments.GetBindingExpression(DataGrid.ItemsSourceProperty);
                            dgrt.UpdateTarget();

                            this.dgAttachments.Items.SortDescriptions.Add(new SortDescription("Description", ListSortDirection.Ascending));
                        }
                    }
                    // Bindings on Action reread the key and status written by the sync.
                    OnPropertyChanged("Action");    //refresh properties
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
            finally
            {
                Common.CursorDefault();
            }
        }

        /// <summary>
        /// Collects actions from the tree as currently filtered, prechecks the ones without a key,
        /// shows the errors in a log window and, after confirmation, hands the accepted list to the
        /// worker.
        /// </summary>
        private void cmdSyncAll_Click(object sender, RoutedEventArgs e)
        {
            List<Action> lstActions = new List<Action>();
            StringBuilder sbErrors = new StringBuilder();

            try
            {
                if (UserToken.LicenseTerms.IsExpired())
                {
                    CommonMsg.LicenseExpired();
                    return;
                }
                if (!UserToken.CheckAuth(enAuthObject.Action, enAuthActivity.Modify))
                {
                    CommonMsg.NoPermission();
                    return;
                }

                //開始する前に、必要なコンフィグが存在していることを確認してください 
                if (!CheckTMSystemConfig()) return;

                //Aktionsliste zusammenstellen
                foreach (var pl in this.vProjects)
                {
                    // An action shown under several ideas is collected once per occurrence; in the
                    // worker, the first occurrence creates the task and later ones then take the
                    // status path because the key is set.
                    foreach (var espg in pl.vActionGroup)
                    {
                        foreach (var videa in espg.vIdeas)
                        {
                            foreach (var a in videa.vActions)
                            {
                                lstActions.Add(a.Action);
                            }
                        }
                    }
                }


                TMSystem api = GetTMApi();


                Common.CursorWait();


                this._lstActionsOK = new List<Action>();
                foreach (var a in lstActions)
                {
                    if (string.IsNullOrEmpty(a.ExtTaskKey))
                    {
                        //Aktionsdaten zusammenstellen
                        this._ctrlAction.SetTMFields(a);
                        // SetTMFields runs first so CheckAction sees the external fields; it
                        // returns error text, or an empty string when the action is complete.
                        string istr = api.CheckAction(a);

                        if (!string.IsNullOrEmpty(istr))
                        {
                            sbErrors.AppendLine(a.Description + ":");
                            sbErrors.AppendLine(istr);
                            sbErrors.AppendLine();
                        }
                        else
                        {
                            //Wenn keine Fehler TMD aufmachen und Daten übertragen
                            this._lstActionsOK.Add(a);
                        }
                    }
                    else
                    {
                        //Wenn Taskkey vorhanden -> Status updaten
                        this._lstActionsOK.Add(a);
                    }
                }
                Common.CursorDefault();

                // Log window
                this.CloseTextLogWindow();
                // The log lists the precheck errors and is empty when every action passed.
                this.wTextLog = new winTextLog()
                {
                    Owner = this,
                    ShowActivated = true,
                    WindowTitle = Texts.LBL_TM_SYNC,
                    LogText = sbErrors.ToString(),
                    WindowState = UserToken.Settings.Fullscreen_Log ? WindowState.Maximized : WindowState.Normal
                };
                this.wTextLog.Show();

                // anwender fragen ob starten
                if (CommonMsg.TMRunSync() == MessageBoxResult.Yes)
                {
                    this.CloseTextLogWindow();
                    this.pbTask.Visibility = Visibility.Visible;
                    this.lblSyncAll.Visibility = Visibility.Hidden;

                    // A worker that is already running is not started again; the progress bar is
                    // still shown.
                    if (!this.bgWorkProgress.IsBusy)
                    {
                        Common.CursorWait();
                        // The window and its change timer rest while the worker uses the context,
                        // which is not thread-safe; the completion handler resumes them.
                        this.IsEnabled = false;
                        this.StopTimer();
                        this.bgWorkProgress.RunWorkerAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Runs on a worker thread over the shared context. Progress is an integer percentage: with
        /// three actions the steps report 33, 66 and 100. An exception stops the remaining actions
        /// and sets _errors. With an empty list the loop body never runs, so there is no division
        /// by zero.
        /// </summary>
        private void bgWorkProgress_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                int istep = 0;
                this.bgWorkProgress.ReportProgress(0);

                // Starts the message collection that the completion handler reads back through
                // GetCollectedMessages.
                CommonMsg.InitMessageCollection();

                foreach(Action a in this._lstActionsOK)
                {
                    //Task in JIRA anlegen
                    if (string.IsNullOrEmpty(a.ExtTaskKey)) CreateTMTask(a, true);
                    else GetTMTaskStatus(a);

                    istep++;
                    this.bgWorkProgress.ReportProgress(istep * 100 / this._lstActionsOK.Count);
                }
            }
            catch (Exception ex)
            {
                this._errors = true;
                Common.ShowException(ex, this.Dispatcher, false);
            }
        }

        /// <summary>
        /// Raised on the UI thread by BackgroundWorker, so the progress bar can be set here.
        /// </summary>
        private void bgWorkProgress_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                this.pbTask.Value = e.ProgressPercentage;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher, false);
            }
        }

        /// <summary>
        /// Runs on the UI thread after the worker. It re-enables the window, restarts the timer in
        /// edit mode, refreshes bindings and attachments, and saves the context. On error only a
        /// check-log message is shown; otherwise a modal window shows the collected messages.
        /// </summary>
        private void bgWorkProgress_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.pbTask.Visibility = Visibility.Hidden;
                this.lblSyncAll.Visibility = Visibility.Visible;
                this.IsEnabled = true;
                if (EditMode) this.changesTimer.Start();
                OnPropertyChanged("Action");    //refresh properties (Fallserie)

                var dgr = this.dgAttachments.GetBindingExpression(DataGrid.ItemsSourceProperty);
                dgr.UpdateTarget();

                this.dgAttachments.Items.SortDescriptions.Add(new SortDescription("Description", ListSortDirection.Ascending));

                Common.CursorDefault();
                // Saves every pending change in the context, including edits made to the current
                // action before the sync started.
                this._db.SaveChanges(); //save database

                if (this._errors)
                {
                    this._errors = false;
                    CommonMsg.CheckLogForErrors();
                }
                else
                {
                    //display collected messages
                    this.wTextLog = new winTextLog()
                    {
                        Owner = this,
                        ShowActivated = true,
                        WindowTitle = Texts.MSG_SYNC_FINISHED,
                        LogText = CommonMsg.GetCollectedMessages(true),
                        WindowState = UserToken.Settings.Fullscreen_Log ? WindowState.Maximized : WindowState.Normal
                    };
                    this.wTextLog.ShowDialog();
                }

            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// The null check allows a call when no log window is open, and clearing the field makes a
        /// repeated call do nothing.
        /// </summary>
        private void CloseTextLogWindow()
        {
            if (this.wTextLog != null)
            {
                this.wTextLog.Close();
                this.wTextLog = null;
            }
        }

        /// <summary>
        /// bNoChecks skips CheckAction; the worker passes true because cmdSyncAll_Click has already
        /// prechecked those actions. Missing navigation data is loaded before the API sees the
        /// action. The message reports a.ExtTaskKey as it stands after CreateTask.
        /// </summary>
        private void CreateTMTask(Action a, bool bNoChecks = false)
        {
            string istr = string.Empty;
            TMSystem api = GetTMApi();

            //Action aufbereiten
            this._ctrlAction.SetTMFields(a);

            //load pending navigation elements
            if (!this._db.Entry(a).Collection(p => p.ActionAssignments).IsLoaded) this._ctrlAction.LoadAllReferences(a, true);

            //Aktion auf Vollständigkeit prüfen
            if (!bNoChecks) istr = api.CheckAction(a);

            //wenn keine Fehler, JIRA-Task anlegen
            if (string.IsNullOrEmpty(istr))
            {
                api.CreateTask(a, this._ctrlAction);

                CommonMsg.TMTaskCreated(a.ExtTaskKey);
            }
            else
            {
                CommonMsg.TMTaskIncomplete(istr);
            }
        }

        private void GetTMTaskStatus(Action a)
        {
            List<Employee> lstEmp;
            TMSystem api = GetTMApi();
            Project project = this._ctrlMeeting.GetProject(a);
            // UpdateAction returns a pair: a success flag and possibly an employee.
            var res = api.UpdateAction(a, this._ctrlAction, project);
            bool bSuccess = res.Item1;
            Employee em = res.Item2;

            if (bSuccess)
            {
                //prüfen, ob der Mitarbeiter in der Liste noch nicht enthalten ist (gelöscht ist)
                if (em != null) Application.Current.Dispatcher.Invoke(() =>
                {
                if (this.cboEmployeeD != null && this.cboEmployeeD.ItemsSource != null)
                {
                    lstEmp = (List<Employee>) this.cboEmployeeD.ItemsSource;
                    if (!lstEmp.Contains(em))
                    {
                        //anhängen
                        lstEmp.Add(em);

                        //neu binden
                        this.cboEmployeeD.ItemsSource = lstEmp;
                }
                    }
                });

                    // Reported for every successful update, whether or not an employee came back.
                    CommonMsg.TMTaskUpdated(a.Description);

            }
            else
            {
                //最后手段、尝试更新不了的只能把关联删除
                if (Application.Current.Dispatcher.CheckAccess())
                {
                // On the UI thread the user decides whether to drop the link; on the worker thread
                // the key is cleared without asking. An empty key makes the next sync create a new
                // task.
                if (CommonMsg.TMTaskNotFound() == MessageBoxResult.Yes) a.ExtTaskKey = string.Empty;
                }
                else
                {
                    a.ExtTaskKey = string.Empty;
                }
            }
        }

        /// <summary>
        /// A click on the key field opens the linked task in the external system; for Planner,
        /// SetTMFields runs first so PlannerPlanID is filled.
        /// </summary>
        private void txtExtTaskKey_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.Action.ExtTaskKey))
                {
                    if (UserToken.Settings.TaskSystem == enTaskSystem.Jira && UserToken.JiraApi != null)
                    {
                        UserToken.JiraApi.OpenTask(this.Action.ExtTaskKey);
                    }
                    else if (UserToken.Settings.TaskSystem == enTaskSystem.Planner && UserToken.PlannerApi != null)
                    {
                        _ctrlAction.SetTMFields(this.Action);
                        UserToken.PlannerApi.OpenTask(this.Action.PlannerPlanID, this.Action.ExtTaskKey);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        #endregion
        /// <summary>
        /// Ctrl+H shows this action's change history together with the deleted actions of the
        /// current client.
        /// </summary>
        private void ShowHistory(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.Action != null)
                {
                    //Infos in Form laden und anzeigen
                    ObservableCollection<ModelHistory> alChanges = new ObservableCollection<ModelHistory>(this._ctrlAction.GetHistory(this.Action.ID).Cast<ModelHistory>());
                    ObservableCollection<ModelHistory> alDeleted = new ObservableCollection<ModelHistory>(this._ctrlAction.GetDeleted(x => x.ClientID == UserToken.Client.ID).Cast<ModelHistory>());

                    Window h = new winShowHistory(this._db, alChanges, alDeleted) { Owner = this };
                    h.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        /// <summary>
        /// Builds a menu of reports that take a task ID; choosing one runs PrintFormMenuItem_Click.
        /// </summary>
        private void cmdPrint_Click(object sender, RoutedEventArgs e)
        {
            Reports.ShowPrintMenu(this.cmdPrint, Reports.ReportParam.TaskID, this.PrintFormMenuItem_Click);
        }

        /// <summary>
        /// The menu item's Tag carries the report, and the current action's ID becomes its TaskID
        /// parameter.
        /// </summary>
        private void PrintFormMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem mi = sender as MenuItem;
            if (mi != null)
            {
                ReportFileInfo rf = mi.Tag as ReportFileInfo;
                if (rf != null)
                {
                    //set parameters for report viewer
                    Reports.SetParameterValue(rf, Reports.ReportParam.TaskID, this.Action.ID.ToString());

                    //display report
                    Window w = new winReportViewer(rf) { Owner = this };
                    w.WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal;
                    w.ShowDialog();
                }
            }
        }
    }
}
