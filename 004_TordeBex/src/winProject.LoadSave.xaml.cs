/*
 * Part of the project window that loads, shows, edits and saves one project's data through a
 * shared Entity Framework Core context, `_db`. Tab focus drives lazy loading of each tab's data.
 * Afterwards `CheckChanges` turns `SaveButton` red whenever the context tracks unsaved changes.
 * `SwitchEditMode` toggles edit mode: it locks the project through `Locking.Instance` on entry and
 * saves and unlocks it on exit, while `EditButton` and `SaveButton` show the state in color. The
 * DataGrid `LoadingRow` handlers add new row entities to the context unless `_refresh` is set.
 * Double-click handlers save pending changes, open a detail dialog and reload affected entities
 * afterwards, and `Window_Closing` gives a last chance to save before releasing the lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Input;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.DataVisualization.Charting;
using Microsoft.EntityFrameworkCore;

namespace TordeBex
{
    public partial class winProject : Window, INotifyPropertyChanged
    {
        
        /// <summary>
        /// Puts the project's currency symbol into the current thread's number format and appends
        /// units to headers and labels, passing each label's current text to `AddUnit2Label`.
        /// </summary>
        private void SetUnits()
        {
            Currency cur = new CurrencyController(_db).GetSingle(_project.ProjectCurrency);

            if (cur != null)
            {
                // Only when the project's currency is found; otherwise the culture's symbol and
                // `_stCurrencySymbol` are left as they were.
                Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencySymbol = _stCurrencySymbol = cur.Symbol;
            }

            DataGridTextColumn column = dgIdeas.Columns.Where(c => c.Header.ToString() == Texts.LBL_WEIGHT).FirstOrDefault() as DataGridTextColumn;
            column.Header = QualeMex.Common.AddUnit2Label(column.Header.ToString(), _project.ProjectWeightUnit); 

            lblFrameEfficiency.Text = QualeMex.Common.AddUnit2Label(lblFrameEfficiency.Text, "%");
            lblManualWorkTime.Text = QualeMex.Common.AddUnit2Label(lblManualWorkTime.Text, Texts.LBL_SECONDS);
            lblProcessTimePart.Text = QualeMex.Common.AddUnit2Label(lblProcessTimePart.Text, Texts.LBL_SECONDS);
            lblProcessTimeProduct.Text = QualeMex.Common.AddUnit2Label(lblProcessTimeProduct.Text, Texts.LBL_SECONDS);
            lblEfficiency.Text = QualeMex.Common.AddUnit2Label(lblEfficiency.Text, "%");
            lblWeightPart.Text = QualeMex.Common.AddUnit2Label(lblWeightPart.Text, _project.ProjectWeightUnit);
            lblItemCO2.Text = QualeMex.Common.AddUnit2Label(lblItemCO2.Text, _project.ProjectWeightUnit);
            lblProcessCO2.Text = QualeMex.Common.AddUnit2Label(lblProcessCO2.Text, _project.ProjectWeightUnit);
        }

        /// <summary>
        /// Opens the idea detail dialog modally, passing on this window's edit state so the child
        /// window starts in the same mode.
        /// </summary>
        private void HandleShowIdea(Idea idea)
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
            win.Idea = idea;
        
            // The cursor is reset before `ShowDialog`, because the call blocks until the dialog
            // closes.
            Common.CursorDefault();
            win.ShowDialog();

            idea = win.Idea;
        }

        /// <summary>
        /// Loads the project's idea categories once and uses the same list both as the category
        /// combo source and as a checklist in which every category starts checked, then recomputes
        /// the idea totals.
        /// </summary>
        private void LoadIdeaCategories()
        {
            var cats = new IdeaController(_db).GetCategories(_project);
            cboCategory.ItemsSource = cats;

            var lst = new List<CategoryItem>();

            foreach(var c in cats)
            {
                lst.Add(new CategoryItem { Category = c, IsChecked = true });
            }

            lvCategory.ItemsSource = lst;

            UpdateIdeaTotals();
        }

        /// <summary>
        /// Rebuilds the function group list only when `_functionGroupChanged` is set;
        /// `cboFunctionGroup_LostFocus` sets it, so new text typed in the combo appears in the list
        /// at the next load.
        /// </summary>
        private void LoadFunctionGroups()
        {
            if (_functionGroupChanged)
            {
                var carriers = _ctrlIdea.GetFunctionCarriers(_project);
                // Collects the non-blank function groups from every node of the product tree and
                // merges them with the function carriers; `Union` drops duplicates. For example,
                // tree groups "B", "A", "B", "" and carriers "C", "A" become A, B, C after the
                // sort.
                var functionGroups = this.GetAllNodes(Project.Products).Select(n => n.FunctionGroup).Where(c => !string.IsNullOrWhiteSpace(c)).Distinct().Union(carriers).ToList();
                functionGroups.Sort();
                cboFunctionGroup.ItemsSource = functionGroups;
                _functionGroupChanged = false;
            }
        }

        /// <summary>
        /// Walks the product tree lazily, depth first, yielding each parent before its children.
        /// For a root R with children C1 (which has child G) and C2, the order is R, C1, G, C2.
        /// </summary>
        private IEnumerable<Product> GetAllNodes(IEnumerable<Product> nodes)
        {
            foreach (Product node in nodes)
            {
                yield return node;
                foreach (Product child in this.GetAllNodes(node.Products))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Marks the function group list as stale so that the next `LoadFunctionGroups` call
        /// rebuilds it.
        /// </summary>
        private void cboFunctionGroup_LostFocus(object sender, RoutedEventArgs e)
        {
            _functionGroupChanged = true;
        }

        /// <summary>
        /// Replaces `Ideas` with a new collection of the project's ideas for the current user, then
        /// marks conflicts on that new collection; the order matters because
        /// `GetIdeaProductConflicts` reads `Ideas`.
        /// </summary>
        private void GetIdeasForProject()
        {
            Ideas = new ObservableCollection<Idea>(_ctrlIdea.GetByProject(_project.ID, UserToken.UserName, false));
            GetIdeaProductConflicts();
        }

        private void GetIdeaProductConflicts()
        {
            // Conflict detection runs only when the IdeaVariant or the ROINotMonetary license
            // module is active.
            if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.IdeaVariant) || UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.ROINotMonetary))
            {
                _ctrlProduct.GetConflictIdeas(_project.ID, Ideas);
            }
        }

        /// <summary>
        /// Builds the idea status filter with every status checked, showing `FullName` and keeping
        /// the status `ID` for matching.
        /// </summary>
        private void LoadIdeaStateFilter()
        {
            var states = new IdeaStatusController(_db).GetList(false);
            var lst = new List<IdeaStateItem>();

            foreach (var item in states)
            {
                lst.Add(new IdeaStateItem { IdeaState = item.FullName, IsChecked = true, ID = item.ID });
            }

            lvStateFilter.ItemsSource = lst;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// `CallerMemberName` fills in the calling property's name when this is called from a
        /// setter without an argument.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // `Close` raises `Window_Closing`, which handles the save prompt and the unlock.
                Close();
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
                SwitchEditMode();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Leaving edit mode needs valid data and a save prompt, then releases the lock. Entering
        /// edit mode needs an unexpired license, write permission on projects and a successful
        /// lock. Any failed check returns before the mode changes.
        /// </summary>
        private void SwitchEditMode()
        {
            if (EditMode)
            {
                // Check if data has been Changed
                if (!CheckData())
                {
                    return;
                }

                // Only an explicit `false` from the prompt keeps the window in edit mode; `true`
                // or `null` goes on to unlock.
                if (Common.CheckAndSaveChanges(_db, _ctrlProject.Save) == false)
                {
                    return;
                }
                Locking.Instance.Unlock(Project);
            }
            else
            {
                if (UserToken.LicenseTerms.IsExpired())
                {
                    CommonMsg.LicenseExpired();
                    return;
                }

                if (!UserToken.CheckAuth(enAuthObject.Projects, enAuthActivity.Write))
                {
                    CommonMsg.NoPermission();
                    return;                
                }

                // A failed lock returns without a message of its own here.
                if (!Locking.Instance.Lock(Project))
                {
                    return;
                }
            }

            EditMode = !EditMode;
            // `ReadOnly` is always kept as the inverse of `EditMode`, and both are passed on to
            // child windows.
            ReadOnly = !EditMode;

            if (EditMode)
            {
                // Turn the edit button red
                EditButton = Brushes.Red;
                _updateTimeline = false;
            }
            else
            {
                // Turn the edit and save buttons black
                EditButton = Brushes.Black;
                // After leaving edit mode, changes have either been saved or handled by the
                // prompt, so the save button is reset too.
                SaveButton = Brushes.Black;
            }
        }

        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The save button turns black and the totals are recomputed only after a
                // successful save.
                if (SaveChanges() == true)
                {
                    // Turn the save button black
                    SaveButton = Brushes.Black;
                    UpdateIdeaTotals();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Validates with `CheckData` before saving. A successful save sets `_saved`, which
        /// `Window_Closing` uses for `DialogResult` when the close prompt returns `null`.
        /// Exceptions are shown and reported as `false`.
        /// </summary>
        private bool SaveChanges()
        {
            try
            {
                if (!CheckData())
                {
                    return false;
                }

                bool result = _ctrlProject.Save();

                if (result)
                {
                    _saved = true;
                }
                return result;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
                return false;
            }
        }

        /// <summary>
        /// Reloads the product root list only when the tab differs from the last focused one, when
        /// no list is loaded yet, or when `bForce` is set. This keeps focus moves inside the same
        /// tab from reloading the list. The controller is created once and reused.
        /// </summary>
        private void LoadProductTree(bool bForce = false)
        {
            if (_lastTabIndex != tabMain.SelectedIndex || ProductList == null || bForce)
            {
                if (_ctrlProd == null)
                {
                    _ctrlProd = new ProductController(_db);
                }

                this.ProductList = _ctrlProd.GetRootList(Project, true);
            }
        }

        private void tab_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadTabData();
                // Updated after `LoadTabData`, so `LoadProductTree` compares against the
                // previously focused tab.
                _lastTabIndex = tabMain.SelectedIndex;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Each selected tab loads only its own data; the checks are independent. The method always
        /// ends by refreshing the save button color.
        /// </summary>
        private void LoadTabData()
        {
            if (tabState.IsSelected)
            {
                BuildChart();
                BuildBurnDown();
            }

            if (tabProductOld.IsSelected)
            {
                LoadProductTree(false);
            }

            if (tabIndustryData.IsSelected)
            {
                UpdateProjectTimeline(false);
            }

            if(tabIdeaPackage.IsSelected)
            {
                vmIdeaPackage.SelectedParent = Project;
            }

            if (tabProduct.IsSelected)
            {
                vmProductTree.SelectedParent = Project;
            }

            CheckChanges();
        }

        private void CheckChanges(string stContext = "")
        {
            // Red means the context tracks at least one added, changed or deleted entity that is
            // not yet saved.
            if (_db.ChangeTracker.HasChanges())
            {
                SaveButton = Brushes.Red;
            }
            else
            {
                SaveButton = Brushes.Black;
            }
        }

        private void cmdOrga_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winOrganisation win = new winOrganisation
                {
                    Owner = this,
                    EditMode = this.EditMode,
                    EditButton = this.EditButton,
                    ReadOnly = this.ReadOnly,
                    WindowState = UserToken.Settings.Fullscreen_Organization ? WindowState.Maximized : WindowState.Normal
                };
                // Only after the organisation dialog reports success are the employees refreshed.
                if (win.ShowDialog() == true)
                {
                    // Each employee in the combo is reloaded from the database; the cast requires
                    // that `ItemsSource` still holds a `List<Employee>`.
                    foreach (Employee emp in (List<Employee>)cboEmployee.ItemsSource)
                    {
                        _db.Entry(emp).Reload();
                    }
                    // Reload the employees to have the calculated fields updated
                    cboEmployee.ItemsSource = new EmployeeController(_db).GetSortedList();
                    dgEmployees.Items.Refresh();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdGraph_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winProjectChart win = new winProjectChart
                {
                    Owner = this,
                    WindowState = UserToken.Settings.Fullscreen_ProjectDetails ? WindowState.Maximized : WindowState.Normal
                };
                win.Project = Project;
                win.ShowDialog();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdWSReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A real meeting must be selected; the grid's empty new-row placeholder does not
                // count.
                if (dgMeetings.SelectedItem != null && !Common.IsNewItemPlaceholder(dgMeetings.SelectedItem))
                {
                    if (UserToken.Settings.UseIntegradedReports)
                    {
                        // The integrated viewer receives the meeting ID as text together with the
                        // report file name, while the other branch passes the meeting entity
                        // itself.
                        Window _win = new winReportViewer(((ProjectMeeting)dgMeetings.SelectedItem).ID.ToString(), "repProjectReport.repx");
                        _win.Owner = this;
                        _win.WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal;
                        _win.ShowDialog();
                    }
                    else
                    {
                        winRepProjectReport win = new winRepProjectReport
                        {
                            Owner = this,
                            WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal
                        };
                        win.ProjectMeeting = (ProjectMeeting)dgMeetings.SelectedItem;
                        win.ShowDialog();
                    }
                }
                else
                {
                    CommonMsg.SelectMeetingForReport();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// `LoadingRow` fires for existing and new rows alike. Only an entity with no `Project` yet
        /// is treated as new and added to the context, and `_refresh` suppresses this while the
        /// grid is being reloaded.
        /// </summary>
        private void dgProductVariant_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                ProductVariant variant = e.Row.Item as ProductVariant;
                if (!_refresh && variant != null && variant.Project == null)
                {
                    _db.Add(variant);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void dgEmployees_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                ProjectEmployee pe = e.Row.Item as ProjectEmployee;
                if (!_refresh && pe != null && pe.Project == null)
                {
                    _db.Add(pe);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void dgMeetings_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                ProjectMeeting pm = e.Row.Item as ProjectMeeting;
                if (!_refresh && pm!= null && pm.Project == null)
                {
                    // New meetings get the current client's ID before being tracked.
                    pm.ClientID = UserToken.Client.ID;
                    _db.Add(pm);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// A newly created idea row is filled with defaults: client, user, project, default status,
        /// the SOP year and project states. It is then added to the context unless the demo limit
        /// applies.
        /// </summary>
        private void dgIdeas_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                Idea i = e.Row.Item as Idea;
                if (!_refresh && i != null && i.Project == null)
                {
                    i.ClientID = UserToken.Client.ID;
                    i.UserID = UserToken.UserName;
                    i.Project = this.Project;
                    // The default status is looked up in the status combo's list; it stays `null`
                    // if that source is not a `List<IdeaStatus>` or holds no status with the
                    // default ID.
                    i.Status = (cboIdeaStatus.ItemsSource as List<IdeaStatus>)?.Find(s => s.ID == UserToken.Defaults.Idea_Status_ID);
                    i.ImplementYear = Project.SOP.Year; // default is SOP Year
                    if(Project.ProjectState != null)
                    {
                        i.ProjectStateAtCreation = Project.ProjectState; // default is the current Project State
                        List<ProjectState> states = cboState.ItemsSource as List<ProjectState>;
                        if (states != null)
                        {
                            // The "complete until" state is the one whose ID is the current
                            // state's ID plus one, so IDs must be consecutive. For example,
                            // current state 3 gives state 4; if no state 4 exists, the field is
                            // left unset.
                            ProjectState nextState = states.FirstOrDefault(s => s.ID == Project.ProjectState.ID + 1);
                            if(nextState != null)
                            {
                                i.ProjectStateCompleteUntil = nextState;
                            }
                        }
                    }
                    i.VariantCalculationCombined = UserToken.Settings.IdeaVariantCalculationCombined;
                    // A demo client whose project already has three or more ideas gets the message
                    // instead of the add. The message is posted with `BeginInvoke`, so it appears
                    // after row loading finishes rather than inside the event.
                    if(UserToken.Client.Demo && Project.Ideas.Count >= 3)
                    {
                        Dispatcher.BeginInvoke(new System.Action(() => CommonMsg.DemoClientIdeaLimit()));
                    }
                    else
                    {
                        _db.Add(i);
                    }
                    
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Commits the current row, saves pending changes so the meeting exists in the database,
        /// then opens the meeting dialog.
        /// </summary>
        private void dgMeetings_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Check item
                if (dgMeetings.SelectedItem != null)
                {
                    Common.CursorWait();

                    // The flag is cleared only for this programmatic commit and restored right
                    // after.
                    gridNewLineOnCommit = false;
                    this.dgMeetings.CommitEdit(DataGridEditingUnit.Row, true);
                    gridNewLineOnCommit = true;

                    // Save Changes if in Edit mode
                    if (EditMode && _db.ChangeTracker.HasChanges())
                    {
                        // Check if data has been Changed
                        if (!CheckData())
                        {
                            return;
                        }

                        // save the changes
                        if (!(Common.CheckAndSaveChanges(_db, _ctrlProject.Save) ?? false))
                        {
                            Common.CursorDefault();
                            return;
                        }

                        // If the selected meeting is still not in the database after the prompt,
                        // it is saved once more.
                        if (!_db.ProjectMeeting.Any(m => m.ID == ((ProjectMeeting)dgMeetings.SelectedItem).ID))
                        {
                            SaveChanges();
                        }
                    }

                    winMeeting win = new winMeeting
                    {
                        Owner = this,
                        EditMode = this.EditMode,
                        EditButton = this.EditButton,
                        ReadOnly = this.ReadOnly,
                        WindowState = UserToken.Settings.Fullscreen_Meeting ? WindowState.Maximized : WindowState.Normal
                    };
                    win.Project = this.Project;
                    win.ProjectMeeting = (ProjectMeeting)dgMeetings.SelectedItem;

                    Common.CursorDefault();
                    bool? bRes = win.ShowDialog();

                    // Marking `BurnDowns` as not loaded makes a later load fetch them from the
                    // database again, since the meeting dialog may have changed them.
                    if(bRes == true)
                    {
                        // Force reload burndown
                        _db.Entry(Project).Collection(p => p.BurnDowns).IsLoaded = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Works like the meeting double-click, but saves pending changes directly through
        /// `_ctrlProject.Save` without asking.
        /// </summary>
        private void dgIdeas_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dgIdeas.SelectedItem != null)
                {
                    Common.CursorWait();

                    gridNewLineOnCommit = false;
                    this.dgIdeas.CommitEdit(DataGridEditingUnit.Row, true);
                    gridNewLineOnCommit = true;

                    if (EditMode && _db.ChangeTracker.HasChanges())
                    {
                        // Check if data has been Changed
                        if (!CheckData())
                        {
                            return;
                        }

                        // save the changes
                        if (_ctrlProject.Save() == false)
                        {
                            Common.CursorDefault();
                            return;
                        }

                        if (!_db.Idea.Any(m => m.ID == ((Idea)dgIdeas.SelectedItem).ID))
                        {
                            SaveChanges();
                        }
                    }

                    // Only ideas with an assigned (non-empty) ID are opened in the detail dialog.
                    if (dgIdeas.SelectedItem is Idea && ((Idea)dgIdeas.SelectedItem).ID != Guid.Empty)
                    {
                        winIdea win = new winIdea
                        {
                            Owner = this,
                            EditMode = this.EditMode,
                            EditButton = this.EditButton,
                            ReadOnly = this.ReadOnly,
                            WindowState = UserToken.Settings.Fullscreen_IdeaDetails ? WindowState.Maximized : WindowState.Normal
                        };
                        win.Idea = (Idea)dgIdeas.SelectedItem;
                        Common.CursorDefault();
                        bool? bRes = win.ShowDialog();
                        // Categories are reloaded and the function group combo is set to the
                        // carriers alone, whatever the dialog returned.
                        LoadIdeaCategories();
                        cboFunctionGroup.ItemsSource = _ctrlIdea.GetFunctionCarriers(this.Project);
                        if (bRes == true)
                        {
                            // Force reload meeting and burndown
                            _db.Entry(Project).Collection(p => p.ProjectMeetings).IsLoaded = false;
                            _db.Entry(Project).Collection(p => p.ProjectMeetings).Load();
                            ProjectMeetings = Project.ProjectMeetings;

                            RefreshGrid(win.Idea);
                        }

                        UpdateIdeaTotals();
                    }

                    Common.CursorDefault();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// With no idea, or with one not found by ID in `Ideas`, every idea is reloaded. Otherwise
        /// only that idea and its pre and post items are reloaded. `Reload` overwrites tracked
        /// values with the database values.
        /// </summary>
        private void RefreshGrid(Idea idea = null)
        {
            if (idea == null)
            {
                foreach (Idea i in Ideas)
                {
                    _db.Entry(i).Reload();
                }
            }
            else
            {
                idea = Ideas.FirstOrDefault(i => i.ID == idea.ID);
                if (idea == null)
                {
                    foreach (Idea i in Ideas)
                    {
                        _db.Entry(i).Reload();
                    }
                }
                else
                {
                    _db.Entry(idea).Reload();
                    foreach (IdeaItemPre p in idea.IdeaItemsPre)
                    {
                        _db.Entry(p).Reload();
                    }
                    foreach (IdeaItemPost p in idea.IdeaItemsPost)
                    {
                        _db.Entry(p).Reload();
                    }
                }
            }

            // Receives the idea found in `Ideas`, or `null` when none was given or found.
            CalcROI(idea);
            FilterIdeas();

            dgMeetings.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            // Sorts the meetings by `Date`, a column that is not shown in the grid.
            dgMeetings.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Date", ListSortDirection.Ascending)); //sorting on non-visible column Date
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The save prompt appears only when `CheckData` passes. `false` from the prompt
                // cancels the close, `true` sets `DialogResult` to `true`, and `null` uses
                // `_saved`, so an earlier successful save still reports `true`.
                if (CheckData())
                {
                    bool? save = Common.CheckAndSaveChanges(_db, _ctrlProject.Save);
                    if (save.HasValue)
                    {
                        if(save == false)
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            DialogResult = true;
                        }
                    }
                    else
                    {
                        DialogResult = _saved ? true : false;
                    }
                }

                // A project locked for editing is released when the close goes ahead, whichever save
                // branch ran above.
                if (EditMode && !e.Cancel)
                {
                    Locking.Instance.Unlock(Project);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdIdeaList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The integrated viewer takes the project ID as text; the other branch passes the
                // project entity.
                if (UserToken.Settings.UseIntegradedReports)
                {
                    Window _win = new winReportViewer(Project.ID.ToString(), "repIdeaList.repx");
                    _win.Owner = this;
                    _win.WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal;
                    _win.ShowDialog();
                }
                else
                {
                    winRepIdeaList win = new winRepIdeaList
                    {
                        Owner = this,
                        WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal,
                        Project = Project
                    };
                    win.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdIdeaDetails_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dgIdeas.SelectedItem != null)
                {
                    if (UserToken.Settings.UseIntegradedReports)
                    {
                        // In the integrated branch the selection must be an `Idea`, so the new-row
                        // placeholder is skipped.
                        if (dgIdeas.SelectedItem is Idea)
                        {
                            Window _win = new winReportViewer(((Idea)dgIdeas.SelectedItem).ID.ToString(), "repIdeaDetails.repx");
                            _win.Owner = this;
                            _win.WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal;
                            _win.ShowDialog();
                        }   
                    }
                    else
                    {
                        winRepIdeaDetails win = new winRepIdeaDetails
                        {
                            Owner = this,
                            WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal,
                        };
                        win.Idea = (Idea)dgIdeas.SelectedItem;
                        win.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Exports idea details to a PDF file in the background. The chosen ideas and the file path
        /// are stored in fields, because the worker is started without an argument.
        /// </summary>
        private void cmdIdeaDetailsAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog1 = Common.SaveFile("Adobe PDF | *.pdf | All files(*.*) | *.*", 1 , "");

                if (saveFileDialog1.ShowDialog().Value)
                {
                    _lstIdeas = new List<Idea>();
                    // With no selection, every idea currently in the grid's items is exported;
                    // otherwise only the selected ones.
                    if (dgIdeas.SelectedItems.Count == 0)
                    {
                        // In edit mode the grid's new-row placeholder is among its items.
                        foreach (object i in dgIdeas.Items)
                        {
                            if (!Common.IsNewItemPlaceholder(i)) _lstIdeas.Add((Idea)i);
                        }
                            
                    }
                    else
                    {
                        foreach (Idea i in dgIdeas.SelectedItems)
                        {
                            _lstIdeas.Add(i);
                        }
                    }

                    _exportPath = saveFileDialog1.FileName;

                    pbIdeas.Visibility = Visibility.Visible;
                    // The worker starts only when it is idle, and the wait cursor is set only in
                    // that case.
                    if (bgWorkProgress.IsBusy != true)
                    {
                        Common.CursorWait();
                        bgWorkProgress.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

    }
}
