/*
 * Edits one idea record in a WPF window: setting Idea reloads it by ID through controllers that
 * share the window's single database context, loads its related rows and project lookups, then
 * fills totals, item colors and both charts. Edit mode is entered only after license, write
 * permission and a record lock succeed, and leaving it validates and saves through
 * Common.CheckAndSaveChanges before unlocking; closing the window runs the same save prompt. New
 * grid rows are added to the context in the LoadingRow handlers, and the save button turns red
 * whenever the change tracker reports pending changes. Totals, variant totals and charts are
 * recomputed from the idea's collections after edits, pastes, imports and deletions. The
 * constructor must run before Idea is set and Idea must be set before the window loads, since the
 * setter uses the controllers and Window_Loaded locks the loaded record.
 */
namespace TordeBex
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.DataVisualization.Charting;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;


    using TalriVel.DAL;
    using TalriVel.Models;

    using TorvoVex;
    using TorvoVex.AI02;
    using TorvoVex.Controller;
    using TorvoVex.ModelController;

    using TordeBexLocal;

    using QualeMex;
    using QualeMex.Shared;

    using static TorvoVex.LicenseTerms;

    using Action = TalriVel.Models.Action;

    public partial class winIdea : Window, INotifyPropertyChanged
    {
        #region Constants
        /// <summary>
        /// Authorization object checked for Write when entering edit mode, and for Write or Warning
        /// when the window loads; a user with neither cannot open the window at all.
        /// </summary>
        private const enAuthObject _AUTH_OBJECT = enAuthObject.EffectRule;
        #endregion

        #region Fields
        /// <summary>
        /// One context for the whole window: every controller below is constructed on it, the
        /// LoadingRow handlers and imports register new rows with it, and its ChangeTracker decides
        /// the save button color in UpdateTabData.
        /// </summary>
        private TordeBexContext _db;
        /// <summary>
        /// Loads the idea and its lookup lists, validates responsibles and performs the save that
        /// SwitchEditMode, SaveChanges and Window_Closing rely on.
        /// </summary>
        private IdeaController _ctrlIdea;
        /// <summary>
        /// Created in the Idea setter rather than the constructor, so adding or deleting actions in
        /// the actions grid works only after Idea has been set.
        /// </summary>
        private ActionController _ctrlAction;
        private ActionAssignController _ctrlActionAssign;
        private InnoPrincipleController _ctrlInnoPrinciple;
        private AIResponseController _ctrlAIResponse;

        /// <summary>
        /// Becomes true after a successful SaveChanges; Window_Closing returns it as DialogResult
        /// when the final save prompt yields no decision, so the caller still learns that something
        /// was saved earlier.
        /// </summary>
        private bool _saved;
        /// <summary>
        /// While true, the LoadingRow handlers and cboMeeting_SelectionChanged do nothing;
        /// LoadMeetings raises it around rebinding the meeting list so the rebinding is not
        /// mistaken for user input.
        /// </summary>
        private bool _refresh;
        /// <summary>
        /// Runs the creation of a generated meeting; it communicates with the UI only through
        /// _selAction, which must stay unchanged until RunWorkerCompleted has run.
        /// </summary>
        private BackgroundWorker bgWorkProgress;
        /// <summary>
        /// Action that was selected when the user picked the new-meeting placeholder; DoWork
        /// attaches the generated meeting to it and RunWorkerCompleted reads that meeting back.
        /// </summary>
        private Action _selAction;
        /// <summary>
        /// Last tab index seen by tabMain_SelectionChanged; charts are rebuilt only when the index
        /// really changes, not on every SelectionChanged event that reaches the tab control.
        /// </summary>
        private int _selectedTab;
        /// <summary>
        /// Loaded once in the constructor and shared by the three principle combo boxes;
        /// LoadInnoPrinciples resolves the idea's IDs to instances of this same list so the combo
        /// boxes show the matching entry.
        /// </summary>
        private List<InnoPrinciple> _innoPrinciples;
        private Idea? _idea;
        private bool _editMode;
        private List<Action> _actions;
        /// <summary>
        /// Parsed form of the latest stored AI response; set by LoadAIResponses when the idea loads
        /// and by cmdRunAI_Click after a new analysis.
        /// </summary>
        private IdeaAIPatent? _ideaAIPatent;

        /// <summary>
        /// Token source of the AI request in progress; a new run cancels the previous one before
        /// replacing it, and it carries the request timeout.
        /// </summary>
        private CancellationTokenSource? _cts;
        #endregion

        #region Properties
        /// <summary>
        /// Setting this reloads the given idea by ID, so value must not be null and the caller's
        /// instance itself is not kept; setting the same reference again does nothing.
        /// </summary>
        public Idea? Idea
        {
            get => _idea;
            set
            {
                if (_idea != value)
                {
                    // The record is fetched again through _ctrlIdea, which was built on _db, so
                    // all later edits, Entry loads and saves in this window work on that instance.
                    _idea = _ctrlIdea.Get(value.ID, TorvoVex.UserToken.UserName);
                    // Category, function carrier, function and variant lists depend on the idea's
                    // project, which is why they are filled here and not in the constructor;
                    // SaveChanges refreshes the first three after edits.
                    cboCategory.ItemsSource = _ctrlIdea.GetCategories(_idea.Project);
                    cboRejectReason.ItemsSource = _ctrlIdea.GetRejectReasons();
                    cboFunctionCarrier.ItemsSource = _ctrlIdea.GetFunctionCarriers(_idea.Project);
                    cboFunction.ItemsSource = _ctrlIdea.GetFunctions(_idea.Project);
                    cboVariation.ItemsSource = new ProductVariantController(_db).GetList(_idea.Project, true);
                    _ctrlAction = new ActionController(_db);
                    // Assigning through the property raises PropertyChanged for Actions so the
                    // actions grid rebinds to the idea's actions.
                    Actions = _ctrlAction.GetByIdea(_idea.ID);
                    cboResponsible.ItemsSource = new EmployeeController(_db).GetByProject(_idea.Project.ID, true);

                    // Must follow the currency lookup being possible, and runs before the totals
                    // below because it sets the currency symbol those totals format with.
                    SetItemHeaderUnits();

                    // Related rows are loaded explicitly here; the totals, colors, images and
                    // charts computed below read these collections and references, so they must
                    // come after these loads.
                    _db.Entry(_idea).Reference(p => p.Status).Load();
                    _db.Entry(_idea).Collection(p => p.IdeaItemsPre).Load();
                    _db.Entry(_idea).Collection(p => p.IdeaItemsPost).Load();
                    _db.Entry(_idea).Collection(p => p.IdeaRestrictions).Load();
                    _db.Entry(_idea).Collection(p => p.IdeaSeconds).Load();
                    _db.Entry(_idea).Collection(p => p.ActionAssignments).Load();
                    _db.Entry(_idea).Reference(p => p.Sketch_Pre).Load();
                    _db.Entry(_idea).Reference(p => p.Sketch_Post).Load();
                    _db.Entry(_idea).Reference(p => p.Sketch_Finished).Load();
                    // The project's meetings are loaded before LoadMeetings, which builds the
                    // meeting combo list from exactly this collection.
                    _db.Entry(_idea.Project).Collection(p => p.ProjectMeetings).Load();

                    // Meetings, principles and AI results are filled before the images and charts
                    // so the view is complete when PropertyChanged is raised further down.
                    LoadMeetings();
                    LoadInnoPrinciples();
                    LoadAIResponses();

                    // Build pictures
                    BuildThumbnail(false);
                    // With false, a reduced image is generated only when it is missing and the
                    // window is already in edit mode; SwitchEditMode repeats these calls after
                    // entering edit mode.
                    BuildPreSmallImage(false);
                    BuildPostSmallImage(false);
                    BuildFinishedSmallImage(false);

                    // Order items
                    _idea.IdeaItemsPre.OrderBy(i => i.InsertDate);
                    _idea.IdeaItemsPost.OrderBy(i => i.InsertDate);

                    // Set colors
                    SetItemColors();

                    // Calculate totals
                    UpdateTotalsPre();
                    // Both totals blocks use the currency symbol set by SetItemHeaderUnits earlier
                    // in this setter.
                    UpdateTotalsPost();
                    UpdateVariantTotals();

                    // Raised with the name Idea, so every binding on the idea refreshes once the
                    // reload is complete.
                    OnPropertyChanged();
                    // The charts are built last because they read the derived cost, weight and
                    // variant values of the fully loaded idea.
                    BuildChart();
                    BuildROIChart();
                }
            }
        }

        /// <summary>
        /// Toggled only through SwitchEditMode, which keeps ReadOnly as its inverse and sets the
        /// button brushes.
        /// </summary>
        public bool EditMode
        {
            get => _editMode;
            set
            {
                if (_editMode != value)
                {
                    _editMode = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts as true through its field initializer, so the form is read-only until edit mode
        /// is entered.
        /// </summary>
        public bool ReadOnly
        {
            get => _readOnly;
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Red while the window is in edit mode, black otherwise.
        /// </summary>
        public Brush EditButton
        {
            get => _editButton;
            set
            {
                if (_editButton != value)
                {
                    _editButton = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Red while unsaved changes exist; set by UpdateTabData from the change tracker and
        /// directly by pastes, imports and sketch removals.
        /// </summary>
        public Brush SaveButton
        {
            get => _saveButton;
            set
            {
                if (_saveButton != value)
                {
                    _saveButton = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Filled from ActionController.GetByIdea in the Idea setter; RefreshGrid reloads entries
        /// of this list from the database after the action dialog closes.
        /// </summary>
        public List<Action> Actions
        {
            get => _actions;
            set
            {
                if (_actions != value)
                {
                    _actions = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Bound view of the AI analysis; replaced, not modified, whenever a response is loaded or
        /// produced.
        /// </summary>
        public IdeaAIPatent? IdeaAIPatent
        {
            get => _ideaAIPatent;
            set
            {
                if (_ideaAIPatent != value)
                {
                    _ideaAIPatent = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Name of the placeholder entry in the meeting list; cboMeeting_SelectionChanged
        /// recognizes the placeholder by comparing a meeting's name with this value.
        /// </summary>
        private String NewMeetingName() => "<" + Texts.LBL_CREATE_NEW_MEETING + ">";
        #endregion

        #region Constructors
        /// <summary>
        /// While true, DataGrid_RowEditEnding opens a new line after a row commit; code that
        /// commits rows itself or handles Tab clears it for the duration so no extra empty row is
        /// started.
        /// </summary>
        private bool gridNewLineOnCommit = true;
        /// <summary>
        /// Symbol of the project currency, set in SetItemHeaderUnits and shown in the ROI axis
        /// title; it stays empty when the project currency is not found.
        /// </summary>
        private string _stCurrencySymbol = String.Empty;
        private bool _readOnly = true;
        private Brush _editButton = Brushes.Black, _saveButton = Brushes.Black;
        /// <summary>
        /// Builds the context, controllers and project-independent lookup lists; project-dependent
        /// lists are filled later by the Idea setter.
        /// </summary>
        public winIdea()
        {
            InitializeComponent();

            // Columns
            DataGridLayoutTracker.Attach(dgPreCondition, async g => await QualeMex.Common.SaveGridColumnsLayout(g));
            DataGridLayoutTracker.Attach(dgPostCondition, async g => await QualeMex.Common.SaveGridColumnsLayout(g));
            DataGridLayoutTracker.Attach(dgActions, async g => await QualeMex.Common.SaveGridColumnsLayout(g));

            // Create DB context
            _db = new TordeBexContext(UserToken.ConnectionString);

            _ctrlIdea = new IdeaController(_db);
            _ctrlActionAssign = new ActionAssignController(_db);
            _ctrlInnoPrinciple = new InnoPrincipleController(_db);
            _ctrlAIResponse = new AIResponseController(_db);

            // One risk list is fetched and bound to all six risk combo boxes, so they show
            // identical entries.
            List<IdeaRisk> risks = new IdeaRiskController(_db).GetList();
            cboRiskWeight.ItemsSource = cboRiskTime.ItemsSource = cboRiskCost.ItemsSource = risks;
            cboRiskFunction.ItemsSource = cboRiskCO2.ItemsSource = cboRiskRepair.ItemsSource = risks;

            // The false and true arguments passed to the GetList calls here are forwarded to the
            // controllers unchanged.
            cboStatus.ItemsSource = new IdeaStatusController(_db).GetList(false);
            cboActionStatus.ItemsSource = new ActionStatusController(_db).GetList();
            cboPriority.ItemsSource = new ActionPriorityController(_db).GetList(false);
            cboRelation.ItemsSource = new IdeaRelationController(_db).GetList();
            cboProjectStateCrea.ItemsSource = cboProjectStateCompl.ItemsSource = new ProjectStateController(_db).GetList(false);

            // The chained assignment also stores the list in _innoPrinciples, which
            // LoadInnoPrinciples later searches.
            cboInnoPrinciple1.ItemsSource = cboInnoPrinciple2.ItemsSource = cboInnoPrinciple3.ItemsSource = _innoPrinciples = _ctrlInnoPrinciple.GetList(true);

            // Bind commands
            CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.PageUp, ModifierKeys.Control, cmdPrevTab_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.PageDown, ModifierKeys.Control, cmdNextTab_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.I, ModifierKeys.Control, ID2Clipboard));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.H, ModifierKeys.Control, ShowHistory));

            // Background Worker
            bgWorkProgress = new BackgroundWorker();
            bgWorkProgress.DoWork += bgWorkProgress_DoWork;
            bgWorkProgress.RunWorkerCompleted += bgWorkProgress_RunWorkerCompleted;

            // Sorting
            dgRestrictions.Items.SortDescriptions.Add(new SortDescription("ProductVariant.VariantName", ListSortDirection.Ascending));
            dgSeconds.Items.SortDescriptions.Add(new SortDescription("Product", ListSortDirection.Ascending));
            dgPreCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
            dgPostCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Applies the project's units: the currency symbol is written into the current thread
        /// culture, so every C format in this window and the parsing in Result_TextBox_Changed use
        /// it, and the weight unit is appended to three column headers in both item grids and to
        /// four labels.
        /// </summary>
        private void SetItemHeaderUnits()
        {
            // Project currency
            Currency? currency = new CurrencyController(_db).GetSingle(_idea.Project.ProjectCurrency);
            if (currency != null)
            {
                // Both the thread culture and _stCurrencySymbol receive the symbol; if the
                // currency is not found, the culture keeps its previous symbol.
                System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencySymbol = _stCurrencySymbol = currency.Symbol;
            }

            // Weight unit in column headers
            string unit = _idea.Project.ProjectWeightUnit;
            // Columns are found by header text equal to the plain text constant, so this lookup
            // depends on the headers not yet carrying the unit.
            foreach (string header in new[] { Texts.LBL_PARTWEIGHT, Texts.LBL_ITEMCO2, Texts.LBL_PROCESSCO2 })
            {
                foreach (DataGrid grid in new[] { dgPreCondition, dgPostCondition })
                {
                    DataGridTextColumn column = grid.Columns.FirstOrDefault(c => c.Header.ToString() == header) as DataGridTextColumn;
                    column.Header = QualeMex.Common.AddUnit2Label(column.Header.ToString(), unit);
                }
            }

            // Weight unit in labels
            lblWeight.Text = QualeMex.Common.AddUnit2Label(lblWeight.Text, unit);
            lblCO2.Text = QualeMex.Common.AddUnit2Label(lblCO2.Text, unit);
            lblWeightBalance.Text = QualeMex.Common.AddUnit2Label(lblWeightBalance.Text, unit);
            lblCO2Balance.Text = QualeMex.Common.AddUnit2Label(lblCO2Balance.Text, unit);
        }

        #endregion

        #region Events
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setters above call it
        /// without an argument.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Control events

        /// <summary>
        /// Close raises Window_Closing, which validates, offers saving and releases the lock.
        /// </summary>
        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Bound to the edit button and to Ctrl+E.
        /// </summary>
        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SwitchEditMode();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Leaving edit mode validates, writes buffer fields and saves, then unlocks; entering it
        /// requires an unexpired license, write permission and a successful lock. Any failed step
        /// returns early and leaves EditMode as it was.
        /// </summary>
        private void SwitchEditMode()
        {
            if (EditMode)
            {
                if (!CheckData()) return;
                UpdateBufferFields();
                // CheckAndSaveChanges returns a nullable bool; only an explicit false stops here,
                // while true and null both continue to unlocking and leaving edit mode.
                if (Common.CheckAndSaveChanges(_db, _ctrlIdea.Save) == false) return;
                Locking.Instance.Unlock(Idea);
            }
            else
            {
                if (UserToken.LicenseTerms.IsExpired())
                {
                    CommonMsg.LicenseExpired();
                    return;
                }

                if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Write))
                {
                    CommonMsg.NoPermission();
                    return;
                }
                // When the record is locked elsewhere the method returns without switching; no
                // message is shown from here.
                if (!Locking.Instance.Lock(_idea)) return;

            }
            EditMode = !EditMode;
            // ReadOnly is always set to the inverse of the new EditMode value.
            ReadOnly = !EditMode;
            if (EditMode)
            {
                EditButton = Brushes.Red;
            }
            else
            {
                EditButton = Brushes.Black;
                SaveButton = Brushes.Black;
            }

            // Now that EditMode may be true, missing reduced images and the thumbnail are
            // generated, which the calls in the Idea setter skip outside edit mode.
            BuildThumbnail(false);
            BuildPreSmallImage(false);
            BuildPostSmallImage(false);
            BuildFinishedSmallImage(false);
        }

        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only after a successful save is the save button reset and the Idea bindings
                // refreshed.
                if (SaveChanges())
                {
                    SaveButton = Brushes.Black;
                    OnPropertyChanged(nameof(Idea));
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Commits open grid rows, refreshes editable lookup lists, writes buffer fields, validates
        /// and saves the idea, then saves the ROI curves; any exception is shown and reported as
        /// false.
        /// </summary>
        private bool SaveChanges()
        {
            try
            {
                // Merged-Einträge in den Grids committen
                gridNewLineOnCommit = false;
                dgPreCondition.CommitEdit(DataGridEditingUnit.Row, true);
                dgPostCondition.CommitEdit(DataGridEditingUnit.Row, true);
                dgSeconds.CommitEdit(DataGridEditingUnit.Row, true);
                dgRestrictions.CommitEdit(DataGridEditingUnit.Row, true);
                dgActions.CommitEdit(DataGridEditingUnit.Row, true);
                gridNewLineOnCommit = true;

                // Liste aktualisieren wegen möglicherweise geänderter Kategorien und Bezeichnungen (DataGridComboBoxEdit nicht editierbar)!!!
                cboCategory.ItemsSource = _ctrlIdea.GetCategories(Idea.Project);
                cboFunctionCarrier.ItemsSource = _ctrlIdea.GetFunctionCarriers(_idea.Project);
                cboFunction.ItemsSource = _ctrlIdea.GetFunctions(_idea.Project);

                UpdateBufferFields();
                dgActions.Items.Refresh();
                // Validation runs after the buffer fields are updated so it sees current values; a
                // rejected idea without a reason stops the save here.
                if (!CheckData()) return false;

                // Save data
                bool bRet = _ctrlIdea.Save();

                // save ROI curves
                Task.Run(() => new TorvoVex.Controller.IdeaROIController().SaveAsync(Idea.IdeaROIs.ToList())).GetAwaiter().GetResult();

                if (bRet) _saved = true;
                return bRet;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
                return false;
            }
        }

        /// <summary>
        /// Works only in edit mode; it lets the idea recompute its buffered values and refreshes
        /// the post grid so those values become visible.
        /// </summary>
        public void UpdateBufferFields()
        {
            if (EditMode)
            {
                _idea.UpdateBufferFields();
                dgPostCondition.Items.Refresh();
            }
        }

        private void tab_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateTabData();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// With bChangesOnly false, two development-cost text boxes are reread from their sources
        /// first; in both cases the save button turns red exactly when the context has tracked
        /// changes.
        /// </summary>
        private void UpdateTabData(Boolean bChangesOnly = false)
        {
            if (!bChangesOnly)
            {
                txtDevCostsEst.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                txtDevCostsEstPart.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }

            if (_db.ChangeTracker.HasChanges())
            {
                SaveButton = Brushes.Red;
            }
            else
            {
                SaveButton = Brushes.Black;
            }
        }

        /// <summary>
        /// If CheckData fails, no save is offered and closing is not cancelled. Otherwise the save
        /// prompt decides: true closes with DialogResult true, false cancels the close, and no
        /// decision closes with DialogResult equal to _saved.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (CheckData())
                {
                    UpdateBufferFields();
                    bool? bRet = Common.CheckAndSaveChanges(_db, _ctrlIdea.Save);
                    if (bRet.HasValue)
                    {
                        if (bRet == true)
                        {
                            DialogResult = true;
                        }
                        else
                        {
                            e.Cancel = true;
                        }
                    }
                    else
                    {
                        // The expression yields the value of _saved.
                        DialogResult = _saved ? _saved : false;
                    }
                }
                // The lock is released only when the window was in edit mode and the close goes
                // ahead.
                if (EditMode && !e.Cancel) Locking.Instance.Unlock(Idea);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// A missing task responsible only produces a message and does not block; a status with
        /// short code R and a blank reject reason blocks and returns false.
        /// </summary>
        private bool CheckData()
        {
            // Check task responsible
            string stEntityType = string.Empty;
            string stKey = string.Empty;

            // The controller reports the entity type and key of the first entry lacking a
            // responsible through the two ref arguments, which the message then shows.
            if (!_ctrlIdea.CheckTaskResponsible(Idea, ref stEntityType, ref stKey))
            {
                CommonMsg.MissingTaskResponsible(stEntityType, stKey);
            }

            // Check reject reason
            if (Idea.Status != null && Idea.Status.Short == "R"
                && string.IsNullOrWhiteSpace(Idea.RejectReason))
            {
                CommonMsg.IdeaStatusRejectReason();
                return false;
            }

            return true;
        }

        /// <summary>
        /// For each post item that has a source pre item, backgrounds are reset and each of eight
        /// value fields that differs from the source is marked Wheat; for example LaborCost 12
        /// against a source value of 10 marks only the labor cost cell. Items without a source keep
        /// their backgrounds.
        /// </summary>
        private void SetItemColors()
        {
            foreach (IdeaItemPost it in Idea.IdeaItemsPost)
            {
                if (it.SourceItem != null)
                {
                    it.Init_Backgrounds();
                    if (it.LaborCost != it.SourceItem.LaborCost)
                    {
                        it.LaborCost_Background = "Wheat";
                    }
                    if (it.PartCost != it.SourceItem.PartCost)
                    {
                        it.PartCost_Background = "Wheat";
                    }
                    if (it.NumberOfParts != it.SourceItem.NumberOfParts)
                    {
                        it.NumberOfParts_Background = "Wheat";
                    }
                    if (it.ManuInvest != it.SourceItem.ManuInvest)
                    {
                        it.ManuInvest_Background = "Wheat";
                    }
                    if (it.AssemblyInvest != it.SourceItem.AssemblyInvest)
                    {
                        it.AssemblyInvest_Background = "Wheat";
                    }
                    if (it.PartWeight != it.SourceItem.PartWeight)
                    {
                        it.PartWeight_Background = "Wheat";
                    }
                    if (it.CO2Item != it.SourceItem.CO2Item)
                    {
                        it.CO2Item_Background = "Wheat";
                    }
                    if (it.CO2Process != it.SourceItem.CO2Process)
                    {
                        it.CO2Process_Background = "Wheat";
                    }
                }
            }
        }

        /// <summary>
        /// Writes six pre-condition totals: labor cost, part cost as the sum of PartCost times
        /// NumberOfParts, both investments without decimals, and weight and CO2 with five decimals
        /// followed by the project weight unit. An empty list shows zero in every label.
        /// </summary>
        private void UpdateTotalsPre()
        {
            var total = Texts.LBL_TOTAL;
            var ci = System.Globalization.CultureInfo.CurrentCulture;

            // C plus the decimals setting builds a currency format such as C2; for parts 2.50
            // times 4 and 1.00 times 3 the part cost total is 13.00 in the project currency.
            lblLaborCostTotalPre.Text = total + " " + Texts.LBL_LABORCOST + ": " + Idea.IdeaItemsPre.Sum(i => i.LaborCost)
                .ToString("C" + TorvoVex.UserToken.Settings.IdeaItemDecimalPlaces, ci);
            lblPartCostTotalPre.Text = total + " " + Texts.LBL_PARTCOST + ": " + Idea.IdeaItemsPre.Sum(i => i.PartCost * i.NumberOfParts)
                .ToString("C" + TorvoVex.UserToken.Settings.IdeaItemDecimalPlaces, ci);
            lblManuInvestTotalPre.Text = total + " " + Texts.LBL_MANUINVEST + ": " + Idea.IdeaItemsPre.Sum(i => i.ManuInvest)
                .ToString("C0", ci);
            lblAssemblyInvestTotalPre.Text = total + " " + Texts.LBL_ASSEMBLYINVEST + ": " + Idea.IdeaItemsPre.Sum(i => i.AssemblyInvest)
                .ToString("C0", ci);
            lblWeightTotalPre.Text = total + " " + Texts.LBL_WEIGHT + ": " + Idea.IdeaItemsPre.Sum(i => i.WeightSum)
                .ToString("N5") + " " + _idea.Project.ProjectWeightUnit;
            // CO2 is the sum of item CO2 plus the sum of process CO2 and is labelled with the
            // weight unit.
            lblCO2TotalPre.Text = total + " " + Texts.LBL_CO2 + ": " + (Idea.IdeaItemsPre.Sum(i => i.CO2Item) + Idea.IdeaItemsPre.Sum(i => i.CO2Process))
                .ToString("N5") + " " + _idea.Project.ProjectWeightUnit;
        }

        /// <summary>
        /// Same six totals as UpdateTotalsPre, computed from the post-condition items and written
        /// to the post labels.
        /// </summary>
        private void UpdateTotalsPost()
        {
            var total = Texts.LBL_TOTAL;
            var ci = System.Globalization.CultureInfo.CurrentCulture;

            lblLaborCostTotalPost.Text = total + " " + Texts.LBL_LABORCOST + ": " + Idea.IdeaItemsPost.Sum(i => i.LaborCost)
                .ToString("C" + TorvoVex.UserToken.Settings.IdeaItemDecimalPlaces, ci);
            lblPartCostTotalPost.Text = total + " " + Texts.LBL_PARTCOST + ": " + Idea.IdeaItemsPost.Sum(i => i.PartCost * i.NumberOfParts)
                .ToString("C" + TorvoVex.UserToken.Settings.IdeaItemDecimalPlaces, ci);
            lblManuInvestTotalPost.Text = total + " " + Texts.LBL_MANUINVEST + ": " + Idea.IdeaItemsPost.Sum(i => i.ManuInvest)
                .ToString("C0", ci);
            lblAssemblyInvestTotalPost.Text = total + " " + Texts.LBL_ASSEMBLYINVEST + ": " + Idea.IdeaItemsPost.Sum(i => i.AssemblyInvest)
                .ToString("C0", ci);
            lblWeightTotalPost.Text = total + " " + Texts.LBL_WEIGHT + ": " + Idea.IdeaItemsPost.Sum(i => i.WeightSum)
                .ToString("N5") + " " + _idea.Project.ProjectWeightUnit;
            lblCO2TotalPost.Text = total + " " + Texts.LBL_CO2 + ": " + (Idea.IdeaItemsPost.Sum(i => i.CO2Item) + Idea.IdeaItemsPost.Sum(i => i.CO2Process))
                .ToString("N5") + " " + _idea.Project.ProjectWeightUnit;
        }

        /// <summary>
        /// Integrated reports open the report viewer with the idea ID and a report file name;
        /// otherwise the dedicated idea report window receives the idea itself.
        /// </summary>
        private void cmdPrintIdea_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserToken.Settings.UseIntegradedReports)
                {
                    Window f = new winReportViewer(Idea.ID.ToString(), "repIdeaDetails.repx")
                    {
                        Owner = this,
                        WindowState = UserToken.Settings.Fullscreen_Reports
                            ? WindowState.Maximized
                            : WindowState.Normal
                    };
                    f.ShowDialog();
                }
                else
                {
                    new winRepIdeaDetails
                    {
                        Owner = this,
                        WindowState = UserToken.Settings.Fullscreen_Reports
                            ? WindowState.Maximized
                            : WindowState.Normal,
                        Idea = Idea
                    }.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// A row whose item has no Idea yet is a new row; it gets the next sort order if it has
        /// none and is registered with the context. Loaded rows of existing items already carry
        /// their Idea and are skipped.
        /// </summary>
        private void dgPreCondition_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                IdeaItemPre? item = e.Row.Item as IdeaItemPre;
                if (!_refresh && item != null && item.Idea == null)
                {
                    if (item.SortOrder == 0)
                    {
                        // Next sort order is one above the highest in the list; with sort orders
                        // 1, 2 and 5 the new item gets 6.
                        item.SortOrder = Idea.IdeaItemsPre.Select(p => p.SortOrder).Max() + 1;
                    }
                    _db.Add(item);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Same as the pre-condition handler for post-condition rows: a new item gets the next sort
        /// order and is added to the context.
        /// </summary>
        private void dgPostCondition_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                IdeaItemPost? item = e.Row.Item as IdeaItemPost;
                if (!_refresh && item != null && item.Idea == null)
                {
                    if (item.SortOrder == 0)
                    {
                        item.SortOrder = Idea.IdeaItemsPost.Select(p => p.SortOrder).Max() + 1;
                    }
                    _db.Add(item);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// An action without a Client is treated as new: it receives default due date, status and
        /// priority, is linked to this idea through a new ActionAssign, and both are registered for
        /// saving.
        /// </summary>
        private void dgActions_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                var action = e.Row.Item as Action;
                if (!_refresh && action != null && action.Client == null)
                {
                    // Defaults setzen
                    action.DueDate = DateTime.Now.Date.AddDays(TorvoVex.UserToken.Settings.ActionDueDateDays);
                    action.Status = new ActionStatusController(_db).GetList().Find(s => s.ID == TorvoVex.UserToken.Defaults.Action_Status_ID);
                    // Status and priority are taken from the lists bound to the grid's combo
                    // boxes, so the assigned values are the same instances the combo boxes
                    // display.
                    action.Status = ((List<ActionStatus>)cboActionStatus.ItemsSource).Find(s => s.ID == TorvoVex.UserToken.Defaults.Action_Status_ID);
                    action.Priority = ((List<ActionPriority>)cboPriority.ItemsSource).Find(p => p.ID == TorvoVex.UserToken.Defaults.Action_Priority_ID);

                    ActionAssign assign = new ActionAssign
                    {
                        Action = action,
                        Idea = Idea
                    };

                    _ctrlAction.Add(action);
                    _db.Add(assign);

                    // Assign next meeting automatically
                    if (UserToken.Settings.ActionSetNextMeeting)
                    {
                        ProjectMeeting? meeting = Idea.Project.ProjectMeetings
                            .Where(m => m.Date > DateTime.Today)
                            .OrderBy(m => m.Date)
                            .FirstOrDefault();
                        if (meeting != null)
                        {
                            action.Meeting = meeting;
                            action.DueDate = meeting.Date;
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
        /// A new restriction row, recognized by its missing Idea, is added to the context.
        /// </summary>
        private void dgRestrictions_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                IdeaVariantRestriction? item = e.Row.Item as IdeaVariantRestriction;
                if (!_refresh && item != null && item.Idea == null)
                {
                    _db.Add(item);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// A new row starts with the idea's current variant direct costs as its direct cost before
        /// being added to the context.
        /// </summary>
        private void dgSeconds_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                IdeaSecond? item = e.Row.Item as IdeaSecond;
                if (!_refresh && item != null && item.Idea == null)
                {
                    item.DirectCost = Idea.DirectCosts_Variants;
                    _db.Add(item);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Clipboard rows are appended to the pre-condition items; see PasteFromTemplate for the
        /// column layout.
        /// </summary>
        private void cmdPastePre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Precondition
                PasteFromTemplate(Idea.IdeaItemsPre);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Yes replaces all post items by fresh copies of every pre item; No copies only pre items
        /// that no post item has as its source; any other answer copies nothing but still refreshes
        /// totals and bindings. For pre items A and B with a copy of A already present, No adds
        /// only a copy of B.
        /// </summary>
        private void cmdPastePost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult msgRet = CommonMsg.PasteIdeaPostQuery();
                if (msgRet == MessageBoxResult.Yes)
                {
                    // The sort is removed while the list changes and added back after the refresh
                    // so the copies appear in sort order.
                    dgPostCondition.Items.SortDescriptions.Clear();
                    Idea.IdeaItemsPost.Clear();
                }

                // Postcondition
                foreach (IdeaItemPre pre in Idea.IdeaItemsPre.OrderBy(i => i.SortOrder))
                {
                    if (msgRet == MessageBoxResult.Yes ||
                        msgRet == MessageBoxResult.No && Idea.IdeaItemsPost.FirstOrDefault(i => i.SourceItem == pre) == null)
                    {
                        IdeaItemPost post = pre.CloneAsPostItem();
                        Idea.IdeaItemsPost.Add(post);
                        _db.Add(post);
                    }
                }
                dgPostCondition.Items.Refresh();
                dgPostCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));

                UpdateBufferFields();
                UpdateTotalsPost();
                UpdateTabData();
                OnPropertyChanged(nameof(Idea));
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Parses tab-separated clipboard text into new items of type T: column 1 description
        /// (trimmed), 2 part number, 3 labor cost, 4 part cost, 5 number of parts, 6 assembly
        /// investment, 7 manufacturing investment, 8 part weight; further columns are ignored and
        /// empty cells become 0.
        /// </summary>
        private void PasteFromTemplate<T>(List<T> ideaItems)
            where T : IdeaItem
        {
            dgPreCondition.Items.SortDescriptions.Clear();
            int iLineNo = 0;
            // Lines are split on the platform newline and counted from 1, including empty lines,
            // so the reported line number matches the pasted text.
            foreach (string row in Clipboard.GetText().Split(Environment.NewLine))
            {
                iLineNo++;
                if (row != String.Empty)
                {
                    IdeaItem ideaItem = (T)Activator.CreateInstance(typeof(T));
                    int iCnt = 0;
                    try
                    {
                        // Numbers are converted with the current culture's format; a row with
                        // fewer than eight columns leaves the remaining fields at their defaults.
                        foreach (string col in row.Split("\t"))
                        {
                            iCnt++;
                            switch (iCnt)
                            {
                                case 1:
                                    ideaItem.Description = col.Trim();
                                    break;
                                case 2:
                                    ideaItem.Partnumber = col;
                                    break;
                                case 3:
                                    ideaItem.LaborCost = col == String.Empty ? 0 : Convert.ToDecimal(col);
                                    break;
                                case 4:
                                    ideaItem.PartCost = col == String.Empty ? 0 : Convert.ToDecimal(col);
                                    break;
                                case 5:
                                    ideaItem.NumberOfParts = col == String.Empty ? 0 : Convert.ToInt32(col);
                                    break;
                                case 6:
                                    ideaItem.AssemblyInvest = col == String.Empty ? 0 : Convert.ToDecimal(col);
                                    break;
                                case 7:
                                    ideaItem.ManuInvest = col == String.Empty ? 0 : Convert.ToDecimal(col);
                                    break;
                                case 8:
                                    ideaItem.PartWeight = col == String.Empty ? 0 : (float)Convert.ToDouble(col);
                                    break;
                            }
                        }

                        // First item gets sort order 1, later ones one above the current maximum,
                        // so pasted rows follow existing ones in clipboard order.
                        if (ideaItems.Count() == 0)
                        {
                            ideaItem.SortOrder = 1;
                        }
                        else
                        {
                            ideaItem.SortOrder = ideaItems.Select(p => p.SortOrder).Max() + 1;
                        }
                        ideaItems.Add((T)ideaItem);
                        _db.Add(ideaItem);
                    }
                    catch (FormatException)
                    {
                        Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            CommonMsg.FormatError(iLineNo);
                        }));
                    }
                }
            }

            // Sorting, refresh and totals always act on the pre-condition grid, which matches the
            // only caller.
            SaveButton = Brushes.Red;
            dgPreCondition.Items.Refresh();
            UpdateTotalsPre();
            dgPreCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
        }

        /// <summary>
        /// Choosing a variant in the restriction grid copies that variant's share into the selected
        /// restriction row.
        /// </summary>
        private void cboVariation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    IdeaVariantRestriction item = (IdeaVariantRestriction)dgRestrictions.SelectedItem;
                    ProductVariant variant = (ProductVariant)e.AddedItems[0];
                    item.VariantShare = variant.VariantShare;
                    OnPropertyChanged(nameof(ProductVariant));
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Picking the placeholder entry for the selected action first looks for an existing
        /// meeting on the action's due date and selects it; if none exists, a meeting is generated
        /// in the background. Nothing happens while _refresh is set.
        /// </summary>
        private void cboMeeting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (!_refresh)
                {
                    ComboBox cboBox = (ComboBox)sender;
                    if ((cboBox.SelectedItem as ProjectMeeting).Name == NewMeetingName())
                    {
                        _selAction = dgActions.SelectedItem as Action;
                        if (_selAction != null)
                        {
                            // Check for next day
                            ProjectMeeting? meeting = Idea.Project.ProjectMeetings
                                .Where(m => m.Date == _selAction.DueDate.Value.Date)
                                .FirstOrDefault();
                            if (meeting != null)
                            {
                                cboBox.SelectedItem = meeting;
                                _selAction.Meeting = meeting;
                                OnPropertyChanged(nameof(TalriVel.Models.Action));
                                Dispatcher.BeginInvoke(new System.Action(() => { CommonMsg.MeetingSelected((DateTime)_selAction.DueDate); }));
                            }
                            else
                            {
                                // A second request while a meeting is still being generated is
                                // ignored.
                                if (!bgWorkProgress.IsBusy)
                                {
                                    // Generate meeting
                                    Common.CursorWait();
                                    bgWorkProgress.RunWorkerAsync();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Common.CursorDefault();
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Creates and saves a meeting for the date of the selected action's due date in a separate
        /// context, then loads that meeting through _db by its new ID and attaches it to the action
        /// and the project's meeting collection.
        /// </summary>
        private void bgWorkProgress_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Generate new Meeting (Postponed)
                Guid guid = Guid.NewGuid();
                if (_selAction != null)
                {
                    // The separate context is disposed after the save; only the ID crosses over to
                    // _db.
                    using (TordeBexContext db = new TordeBexContext(UserToken.ConnectionString))
                    {
                        ProjectMeeting meeting = new ProjectMeeting
                        {
                            ClientID = UserToken.Client.ID,
                            Date = _selAction.DueDate.Value.Date,
                            Name = Texts.OBJ_GENERATED_MEETING,
                            ProjectID = Idea.ProjectID
                        };
                        MeetingController ctrlMeeting = new MeetingController(db);
                        ctrlMeeting.Add(meeting);
                        ctrlMeeting.Save();
                        guid = meeting.ID;
                    }
                    MeetingController ctrl = new MeetingController(_db);
                    _selAction.Meeting = ctrl.Get(guid);

                    // Add new Meeting to ObservableCollection
                    Idea.Project.ProjectMeetings.Add(_selAction.Meeting);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Adds the generated meeting to the combo list, re-sorts by date descending so the
        /// placeholder dated at the maximum stays on top, assigns the meeting to the selected
        /// action, cancels the grid edit and reports the new meeting's date.
        /// </summary>
        private void bgWorkProgress_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                List<ProjectMeeting> meets = new List<ProjectMeeting>();
                meets = cboMeeting.ItemsSource as List<ProjectMeeting>;
                meets.Add(_selAction.Meeting);
                cboMeeting.ItemsSource = meets.OrderByDescending(m => m.Date).ToList();
                (dgActions.SelectedItem as Action).Meeting = _selAction.Meeting;
                OnPropertyChanged(nameof(TalriVel.Models.Action));
                dgActions.CancelEdit();

                Common.CursorDefault();
                CommonMsg.MeetingGenerated(_selAction.Meeting.Date);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Builds the stacked cost chart: one series for the project customer and one per idea
        /// second, each with life-cycle direct costs, amortized direct costs and investment costs,
        /// colored by series index.
        /// </summary>
        public void BuildChart()
        {
            Project project = Idea.Project;
            StackedColumnSeries costSeries = new StackedColumnSeries();
            StackedColumnSeries totalSeries = new StackedColumnSeries();

            List<ChartCostsData> itemsPre = new List<ChartCostsData>();
            // Life-cycle direct costs are variant direct costs times the life-cycle quantity; 1.5
            // per unit times 200000 units gives 300000.
            itemsPre.Add(new ChartCostsData() { CostLabel = Texts.LBL_DIRECTCOSTS_LC, Customer = project.Customer, Costs = Idea.DirectCosts_Variants * (decimal)project.LifeCycleManuQuant });
            itemsPre.Add(new ChartCostsData() { CostLabel = Texts.LBL_DIRECTCOSTS_AMORT, Customer = project.Customer, Costs = Idea.DirectCosts_Variants * (decimal)project.AmortManuQuant });
            itemsPre.Add(new ChartCostsData() { CostLabel = Texts.LBL_INVESTCOSTS, Customer = project.Customer, Costs = Idea.InvestmentCosts_Total });

            List<ChartCostsData> weightPre = new List<ChartCostsData>();
            weightPre.Add(new ChartCostsData() { CostLabel = Texts.LBL_WEIGHT, Customer = project.Customer, Costs = (decimal)Idea.Weight_Def });

            SeriesDefinition seriesDefinitionPre = new SeriesDefinition()
            {
                Title = Idea.Project.Customer,
                IndependentValuePath = "CostLabel",
                DependentValuePath = "Costs",
            };
            SeriesDefinition seriesDefinitionWeightPre = new SeriesDefinition()
            {
                Title = Idea.Project.Customer,
                IndependentValuePath = "CostLabel",
                DependentValuePath = "Costs",
            };

            Style seriesStylePre = new Style(typeof(ColumnDataPoint));
            // The color index is taken before the series is added, so the customer series gets
            // index 0 and each second the next index.
            seriesStylePre.Setters.Add(new Setter(Control.BackgroundProperty, Common.GetChartColor(costSeries.SeriesDefinitions.Count)));
            seriesDefinitionPre.DataPointStyle = seriesStylePre;
            Style seriesStyleWeightPre = new Style(typeof(ColumnDataPoint));
            seriesStyleWeightPre.Setters.Add(new Setter(Control.BackgroundProperty, Common.GetChartColor(totalSeries.SeriesDefinitions.Count)));
            seriesDefinitionWeightPre.DataPointStyle = seriesStyleWeightPre;
            seriesDefinitionPre.ItemsSource = itemsPre;
            costSeries.SeriesDefinitions.Add(seriesDefinitionPre);
            seriesDefinitionWeightPre.ItemsSource = weightPre;
            totalSeries.SeriesDefinitions.Add(seriesDefinitionWeightPre);

            foreach (IdeaSecond second in Idea.IdeaSeconds)
            {
                List<ChartCostsData> itemsPost = new List<ChartCostsData>();
                itemsPost.Add(new ChartCostsData() { CostLabel = Texts.LBL_DIRECTCOSTS_LC, Customer = second.Product, Costs = second.DirectCost * (decimal)second.QuantityLC });
                // Amortized direct costs of a second scale its life-cycle costs by the ratio of
                // the project's amortization quantity to its life-cycle quantity.
                itemsPost.Add(new ChartCostsData() { CostLabel = Texts.LBL_DIRECTCOSTS_AMORT, Customer = second.Product, Costs = second.DirectCost * (decimal)second.QuantityLC * (decimal)(project.AmortManuQuant / project.LifeCycleManuQuant) });
                itemsPost.Add(new ChartCostsData() { CostLabel = Texts.LBL_INVESTCOSTS, Customer = second.Product, Costs = second.AddToolingDirectCost + second.EngineerAddCost });

                SeriesDefinition seriesDefinitionPost = new SeriesDefinition()
                {
                    Title = second.Product,
                    IndependentValuePath = "CostLabel",
                    DependentValuePath = "Costs"
                };

                Style seriesStylePost = new Style(typeof(ColumnDataPoint));
                seriesStylePost.Setters.Add(new Setter(Control.BackgroundProperty, Common.GetChartColor(costSeries.SeriesDefinitions.Count)));
                seriesDefinitionPost.DataPointStyle = seriesStylePost;
                seriesDefinitionPost.ItemsSource = itemsPost;
                costSeries.SeriesDefinitions.Add(seriesDefinitionPost);
            }

            // Remove old axes before !!!
            chartCosts.Axes.Clear();
            // Costs axis
            LinearAxis costAxis = new LinearAxis()
            {
                Orientation = AxisOrientation.Y,
                Location = AxisLocation.Left,
            };
            Style axisLabelStyle = new Style(typeof(AxisLabel));
            // The comma before K divides by 1000, so 300000 is labelled 300K and 1250000 is
            // labelled 1,250K.
            axisLabelStyle.Setters.Add(new Setter(AxisLabel.StringFormatProperty, "{0:#,##0,K}"));
            costAxis.AxisLabelStyle = axisLabelStyle;
            chartCosts.Axes.Add(costAxis);
            costSeries.DependentAxis = costAxis;
            // Number axis
            LinearAxis numberAxis = new LinearAxis()
            {
                Orientation = AxisOrientation.Y,
                Location = AxisLocation.Right,
            };
            chartCosts.Axes.Add(numberAxis);
            totalSeries.DependentAxis = numberAxis;

            // Legend entries of the weight series are collapsed to zero size.
            foreach (LegendItem item in totalSeries.LegendItems)
            {
                FrameworkElement element = (FrameworkElement)item;
                element.Width = 0.0;
                element.Height = 0.0;
            }

            chartCosts.Series.Clear();
            chartCosts.Series.Add(costSeries);

            // Refresh related data
            txtDirectCosts.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTotalCostsAmort_Variants.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTotalCostsLifeCycle_Variants.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTotalCostsAmortByTime_Variants.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTotalCostsLifeCycleByTime_Variants.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        /// <summary>
        /// Builds the ROI line chart from the project timeline and stores the plotted points in
        /// Idea.IdeaROIs, which SaveChanges persists, then sets the chart title and Idea.ROIMonths
        /// from the break-even point. Without a timeline, the chart, IdeaROIs and ROIMonths are
        /// left as they are.
        /// </summary>
        private void BuildROIChart()
        {
            var timelines = new TorvoVex.Controller.ProjectController(_db).GetTimeline(Idea.Project);
            if (timelines.Count == 0)
            {
                return; // wenn es keine Timeline gibt
            }

            // Konstanten für Axen und Reihenfolge 
            var xAxis = new LinearAxis
            {
                Orientation = AxisOrientation.X,
                Title = TordeBexLocal.Texts.LBL_YEARS,
                Interval = 1,
                ShowGridLines = true
            };
            // Both series share these axes, so pre and post curves are drawn on one scale; the y
            // title carries the project currency symbol.
            var yAxis = new LinearAxis
            {
                Orientation = AxisOrientation.Y,
                Title = $"{TordeBexLocal.Texts.LBL_TOTALCOSTS} ({_stCurrencySymbol})",
                ShowGridLines = true
            };
            Style axisLabelStyle = new Style(typeof(AxisLabel));
            axisLabelStyle.Setters.Add(new Setter(AxisLabel.StringFormatProperty, "{0:#,##0,K}"));
            yAxis.AxisLabelStyle = axisLabelStyle;

            double? zeroRoiYear;

            // Wenn keine Pre/Post Items existieren, dann eine einzige Kurve anzeigen
            if (Idea.IdeaItemsPre.Count == 0 || Idea.IdeaItemsPost.Count == 0)
            {
                // With only one side of items, a single combined cost curve is drawn and
                // break-even is where that curve crosses zero.
                CostsMode mode = CostsMode.Combined;
                var roiData = _ctrlIdea.GetCostsByYear(timelines, Idea, mode);

                Idea.IdeaROIs.Clear();
                Idea.IdeaROIs.AddRange(roiData);

                LineSeries series = new LineSeries
                {
                    Title = Texts.LBL_TOTALS,
                    IndependentValuePath = nameof(IdeaROI.Year),
                    DependentValuePath = nameof(IdeaROI.TotalCosts),
                    ItemsSource = roiData,
                    IndependentAxis = xAxis,
                    DependentRangeAxis = yAxis
                };
                Style seriesStyle = new Style(typeof(LineDataPoint));
                seriesStyle.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Blue));
                series.DataPointStyle = seriesStyle;

                zeroRoiYear = Idea.FindZeroCrossingYear(roiData);

                chartROI.Series.Clear();
                chartROI.Series.Add(series);
            }
            else // Pre/Post Items existieren -> Zwei Kurven (PRE/POST) anzeigen
            {
                // With both sides present, pre and post curves are drawn and break-even is the
                // year where they intersect; IdeaROIs holds both curves one after the other.
                var dataPre = _ctrlIdea.GetCostsByYear(timelines, Idea, CostsMode.Pre);
                var dataPost = _ctrlIdea.GetCostsByYear(timelines, Idea, CostsMode.Post);

                Idea.IdeaROIs.Clear();
                Idea.IdeaROIs.AddRange(dataPre);
                Idea.IdeaROIs.AddRange(dataPost);

                LineSeries seriesPre = new LineSeries
                {
                    Title = Texts.LBL_PRE,
                    IndependentValuePath = nameof(IdeaROI.Year),
                    DependentValuePath = nameof(IdeaROI.TotalCosts),
                    ItemsSource = dataPre,
                    IndependentAxis = xAxis,
                    DependentRangeAxis = yAxis
                };

                LineSeries seriesPost = new LineSeries
                {
                    Title = Texts.LBL_POST,
                    IndependentValuePath = nameof(IdeaROI.Year),
                    DependentValuePath = nameof(IdeaROI.TotalCosts),
                    ItemsSource = dataPost,
                    IndependentAxis = xAxis,
                    DependentRangeAxis = yAxis
                };

                Style seriesPreStyle = new Style(typeof(LineDataPoint));
                seriesPreStyle.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Blue));
                seriesPre.DataPointStyle = seriesPreStyle;

                Style seriesPostStyle = new Style(typeof(LineDataPoint));
                seriesPostStyle.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Orange));
                seriesPost.DataPointStyle = seriesPostStyle;

                zeroRoiYear = Idea.FindIntersectionYear(dataPre, dataPost);

                chartROI.Series.Clear();
                chartROI.Series.Add(seriesPre);
                chartROI.Series.Add(seriesPost);
            }

            // Break-Even Titel erzeugen
            int? monthsToBreakEven = Idea.YearToMonthsFromStart(zeroRoiYear, timelines.First().Year);
            if (!monthsToBreakEven.HasValue)
            {
                chartROI.Title = $"{Texts.LBL_ROI_TITLE} ({Texts.LBL_ROI_NOT_REACHED})";
            }
            else
            {
                chartROI.Title = $"{Texts.LBL_ROI_TITLE} ({monthsToBreakEven} {Texts.LBL_MONTHS})";
            }
            Idea.ROIMonths = monthsToBreakEven;
        }

        /// <summary>
        /// Moving to another cell recomputes the pre totals, so a value just edited is reflected
        /// once the user leaves the cell.
        /// </summary>
        private void dgPreCondition_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateTotalsPre();
                OnPropertyChanged(nameof(Idea));
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Same as the pre handler, for the post totals.
        /// </summary>
        private void dgPostCondition_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateTotalsPost();
                OnPropertyChanged(nameof(Idea));
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Recolors changed post values on every selection change; any exception here is ignored.
        /// </summary>
        private void dgPostCondition_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                SetItemColors();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For a check box editor in the post grid, checking clears labor cost, part cost, part
        /// count, both investments and part weight; unchecking a box that was checked restores
        /// those six values from the source pre item. CO2 values are left untouched in both cases.
        /// </summary>
        private void dgPostCondition_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if (e.EditingElement != null && e.EditingElement.GetType() == typeof(CheckBox))
                {
                    CheckBox chk = (CheckBox)e.EditingElement;
                    if (chk.IsChecked == true && !e.Cancel)
                    {
                        // Eliminate values
                        IdeaItemPost post = (IdeaItemPost)e.Row.Item;
                        post.LaborCost = 0m;
                        post.PartCost = 0m;
                        post.NumberOfParts = 0;
                        post.ManuInvest = 0m;
                        post.AssemblyInvest = 0m;
                        post.PartWeight = 0f;
                    }
                    else
                    {
                        IdeaItemPost post = (IdeaItemPost)e.Row.Item;
                        if (post.SourceItem != null)
                        {
                            // The editor's state has not yet been written to NotApplicable when
                            // this event fires, so a difference means the box was just unchecked.
                            if (chk.IsChecked != post.NotApplicable)
                            {
                                post.LaborCost = post.SourceItem.LaborCost;
                                post.PartCost = post.SourceItem.PartCost;
                                post.NumberOfParts = post.SourceItem.NumberOfParts;
                                post.ManuInvest = post.SourceItem.ManuInvest;
                                post.AssemblyInvest = post.SourceItem.AssemblyInvest;
                                post.PartWeight = post.SourceItem.PartWeight;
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
        /// Colors a result box by the sign of the amount it shows: positive LightCoral, negative
        /// LightGreen, zero White. Parentheses are read as an accounting-style negative.
        /// </summary>
        private void Result_TextBox_Changed(object sender, TextChangedEventArgs e)
        {
            bool bNegative = false;
            try
            {
                // Check result
                TextBox txt = (TextBox)sender;

                // Extract numeric chars
                string stNum = new string(txt.Text.Where(x => Char.IsNumber(x) || x == '.' || x == ',' || x == '-' || x == '(' || x == ')').ToArray());
                if (stNum.Contains('(') && stNum.Contains(')'))
                {
                    stNum = new string(txt.Text.Where(x => Char.IsNumber(x) || x == '.' || x == ',' || x == '-').ToArray());
                    bNegative = true;
                }
                // Parsing uses the currency number style and the current culture's number format,
                // whose currency symbol was set in SetItemHeaderUnits.
                decimal vTemp = decimal.Parse(stNum, System.Globalization.NumberStyles.Currency,
                    System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat);
                if (bNegative)
                {
                    vTemp *= (decimal)-1;
                }

                if (vTemp > 0)
                {
                    txt.Background = Brushes.LightCoral;
                }
                else if (vTemp < 0)
                {
                    txt.Background = Brushes.LightGreen;
                }
                else
                {
                    txt.Background = Brushes.White;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// In edit mode, Delete on a committed row asks for confirmation; Yes removes the action's
        /// assignments from the idea, deletes the action and lets the key through so the grid
        /// removes the row, No swallows the key. Tab navigation is handled afterwards with new-line
        /// creation suppressed.
        /// </summary>
        private void dgActions_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid? sndr = sender as DataGrid;
                if (EditMode && sndr != null && sndr.SelectedIndex >= 0)
                {
                    // Get DataGridRow for current cell to access "IsEditing" property
                    DataGridRow row = (DataGridRow)sndr.ItemContainerGenerator.ContainerFromIndex(sndr.SelectedIndex);
                    if (e.Key == Key.Delete && !row.IsEditing
                        && !Common.IsNewItemPlaceholder(row))
                    {
                        if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                        {
                            // Delete row, otherwise old date will be set for EditItem.CommitNew
                            // Clean up not automatically saved ActionAssign
                            Action act = row.Item as Action;
                            // The loop reads the action's assignment list while removing from the
                            // idea's list, which is a different collection.
                            foreach (ActionAssign assign in act.ActionAssignments)
                            {
                                Idea.ActionAssignments.Remove(assign);
                            }
                            _ctrlAction.Delete(act);
                            e.Handled = false;
                        }
                        else
                        {
                            e.Handled = true;
                        }
                    }

                    // Handle Tab key
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(sndr, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                // On an exception the key is marked handled so a half-processed Delete does not
                // reach the grid.
                e.Handled = true;
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Only asks for confirmation; on Yes the key stays unhandled and the grid itself removes
        /// the row, on No or Cancel the key is swallowed.
        /// </summary>
        private void dgSeconds_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid? sndr = sender as DataGrid;
                if (EditMode && sndr != null && sndr.SelectedIndex >= 0)
                {
                    // Get DataGridRow for current cell to access "IsEditing" property
                    DataGridRow row = (DataGridRow)sndr.ItemContainerGenerator.ContainerFromIndex(sndr.SelectedIndex);
                    if (e.Key == Key.Delete && !row.IsEditing
                        && !Common.IsNewItemPlaceholder(row))
                    {
                        MessageBoxResult msgRet = CommonMsg.DeleteQuery();
                        e.Handled = msgRet == MessageBoxResult.No || msgRet == MessageBoxResult.Cancel;
                    }

                    // Handle Tab key
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(sndr, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Like the seconds grid, with the variant total recomputed through the dispatcher so it
        /// runs after the grid has processed the key.
        /// </summary>
        private void dgRestrictions_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid? sndr = sender as DataGrid;
                if (EditMode && sndr != null && sndr.SelectedIndex >= 0)
                {
                    // Get DataGridRow for current cell to access "IsEditing" property
                    DataGridRow row = (DataGridRow)sndr.ItemContainerGenerator.ContainerFromIndex(sndr.SelectedIndex);
                    if (e.Key == Key.Delete && !row.IsEditing
                        && !Common.IsNewItemPlaceholder(row))
                    {
                        MessageBoxResult msgRet = CommonMsg.DeleteQuery();
                        e.Handled = msgRet == MessageBoxResult.No || msgRet == MessageBoxResult.Cancel;
                        Dispatcher.BeginInvoke(new System.Action(() => { UpdateVariantTotals(); }));
                    }

                    // Handle Tab key
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(sndr, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdPrevTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Switches to the previous tab through Common.SetNextTab with direction -1, then
                // refreshes the save indicator.
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), -1);
                UpdateTabData();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdNextTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), 1);
                UpdateTabData();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Each of these three handlers funnels into RefreshVariants, so variant edits immediately
        /// update dependent values and charts.
        /// </summary>
        private void dgRestrictions_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            RefreshVariants();
        }

        private void dgRestrictions_CurrentCellChanged(object sender, EventArgs e)
        {
            RefreshVariants();
        }

        private void optCalc_Click(object sender, RoutedEventArgs e)
        {
            RefreshVariants();
        }

        /// <summary>
        /// Raises PropertyChanged with the bare names of the idea's variant properties, then
        /// rebuilds both charts and the variant total; any exception is shown instead of
        /// propagating to the grid event.
        /// </summary>
        private void RefreshVariants()
        {
            try
            {
                OnPropertyChanged(nameof(Idea.DirectCosts_Variants));
                OnPropertyChanged(nameof(Idea.TotalCostsAmortPerProduct_Variants));
                OnPropertyChanged(nameof(Idea.TotalCostsLifeCyclePerProduct_Variants));
                OnPropertyChanged(nameof(Idea.TotalCostsAmortByTime_Variants));
                OnPropertyChanged(nameof(Idea.TotalCostsLifeCycleByTime_Variants));
                OnPropertyChanged(nameof(Idea.TotalWeightAmortPerProduct_Variants));
                OnPropertyChanged(nameof(Idea.TotalWeightLifeCyclePerProduct_Variants));
                OnPropertyChanged(nameof(Idea.TotalWeightAmortByTime_Variants));
                OnPropertyChanged(nameof(Idea.TotalWeightLifeCycleByTime_Variants));
                OnPropertyChanged(nameof(Idea.TotalCO2AmortPerProduct_Variants));
                OnPropertyChanged(nameof(Idea.TotalCO2LifeCyclePerProduct_Variants));
                OnPropertyChanged(nameof(Idea.TotalCO2AmortByTime_Variants));
                OnPropertyChanged(nameof(Idea.TotalCO2LifeCycleByTime_Variants));
                BuildChart();
                BuildROIChart();
                UpdateVariantTotals();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Shows the idea's total variant share as a whole percentage; a share of 0.85 is shown as
        /// 85% in an English culture.
        /// </summary>
        private void UpdateVariantTotals()
        {
            lblVariantTotal.Text = " " + Texts.LBL_TOTAL + ": " + ((decimal)Idea.TotalShare).ToString("P0");
        }

        /// <summary>
        /// The ROI chart is rebuilt when the description tab is entered and the cost chart when the
        /// effect tab is entered, so both reflect edits made on other tabs.
        /// </summary>
        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_selectedTab != tabMain.SelectedIndex)
                {
                    if (tabDescription.IsSelected)
                    {
                        BuildROIChart();
                    }

                    if (tabEffect.IsSelected)
                    {
                        BuildChart();
                    }
                    _selectedTab = tabMain.SelectedIndex;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        #endregion

        #region Picture
        /// <summary>
        /// Opens the stored pre-condition sketch in an image window only when both the sketch and
        /// its data exist.
        /// </summary>
        private void cmdFullSizePre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Idea.Sketch_Pre != null && Idea.Sketch_Pre.Data != null)
                {
                    new winShowImage
                    {
                        Owner = this,
                        Image = Idea.Sketch_Pre.Data
                    }.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdFullSizePost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Idea.Sketch_Post != null && Idea.Sketch_Post.Data != null)
                {
                    new winShowImage
                    {
                        Owner = this,
                        Image = Idea.Sketch_Post.Data
                    }.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdFullSizeFin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Idea.Sketch_Finished != null && Idea.Sketch_Finished.Data != null)
                {
                    new winShowImage
                    {
                        Owner = this,
                        Image = Idea.Sketch_Finished.Data
                    }.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// In edit mode, the chosen image file is read into binary data tracked by _db, set as the
        /// pre-condition sketch, and its reduced image is generated.
        /// </summary>
        private void cmuSelectPre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    Microsoft.Win32.OpenFileDialog dlgFile = Common.SelectFile(
                        "GIF Format|*.gif" +
                        "|JPEG Compressed|*.jpg" +
                        "|PNG Portable Network Graphics Format|*.png" +
                        "|TIFF Tagged Image File Format|*.tif" +
                        "|All files (*.*)|*.*", 2);
                    // ShowDialog returns a nullable bool; Value is true only when the user
                    // confirmed a file.
                    if (dlgFile.ShowDialog().Value)
                    {
                        Idea.Sketch_Pre = Common.GetBinaryData(_db, Common.ReadFile(dlgFile.OpenFile() as FileStream));
                        BuildPreSmallImage(false);
                        OnPropertyChanged(nameof(Idea));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmuSelectPost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    Microsoft.Win32.OpenFileDialog dlgFile = Common.SelectFile(
                        "GIF Format|*.gif" +
                        "|JPEG Compressed|*.jpg" +
                        "|PNG Portable Network Graphics Format|*.png" +
                        "|TIFF Tagged Image File Format|*.tif" +
                        "|All files (*.*)|*.*", 2);
                    if (dlgFile.ShowDialog().Value)
                    {
                        Idea.Sketch_Post = Common.GetBinaryData(_db, Common.ReadFile(dlgFile.OpenFile() as FileStream));
                        // A new post sketch forces both the thumbnail and the reduced image to be
                        // rebuilt even if older ones exist.
                        BuildThumbnail(true);
                        BuildPostSmallImage(true);
                        OnPropertyChanged(nameof(Idea));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmuSelectFin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    Microsoft.Win32.OpenFileDialog dlgFile = Common.SelectFile(
                        "GIF Format|*.gif" +
                        "|JPEG Compressed|*.jpg" +
                        "|PNG Portable Network Graphics Format|*.png" +
                        "|TIFF Tagged Image File Format|*.tif" +
                        "|All files (*.*)|*.*", 2);
                    if (dlgFile.ShowDialog().Value)
                    {
                        Idea.Sketch_Finished = Common.GetBinaryData(_db, Common.ReadFile(dlgFile.OpenFile() as FileStream));
                        BuildFinishedSmallImage(true);
                        OnPropertyChanged(nameof(Idea));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// A clipboard image is re-encoded as JPEG at quality 100 and stored as the pre-condition
        /// sketch; without an image on the clipboard nothing changes.
        /// </summary>
        private void cmuPastePre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                    jpgEncoder.QualityLevel = 100;
                    BitmapSource image = Clipboard.GetImage();
                    if (image != null)
                    {
                        jpgEncoder.Frames.Add(BitmapFrame.Create(image));
                        jpgEncoder.Save(ms);
                        // The bytes are copied out of the stream before it is closed, so the
                        // stored data does not depend on the stream.
                        byte[] data = ms.ToArray();
                        ms.Close();
                        Idea.Sketch_Pre = Common.GetBinaryData(_db, data);
                        BuildPreSmallImage(false);
                        OnPropertyChanged(nameof(Idea));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmuPastePost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                    jpgEncoder.QualityLevel = 100;
                    BitmapSource image = Clipboard.GetImage();
                    if (image != null)
                    {
                        jpgEncoder.Frames.Add(BitmapFrame.Create(image));
                        jpgEncoder.Save(ms);
                        byte[] data = ms.ToArray();
                        ms.Close();
                        Idea.Sketch_Post = Common.GetBinaryData(_db, data);
                        BuildThumbnail(true);
                        BuildPostSmallImage(true);
                        OnPropertyChanged(nameof(Idea));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmuPasteFin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    JpegBitmapEncoder jpgEncoder = new JpegBitmapEncoder();
                    jpgEncoder.QualityLevel = 100;
                    BitmapSource image = Clipboard.GetImage();
                    if (image != null)
                    {
                        jpgEncoder.Frames.Add(BitmapFrame.Create(image));
                        jpgEncoder.Save(ms);
                        byte[] data = ms.ToArray();
                        ms.Close();
                        Idea.Sketch_Finished = Common.GetBinaryData(_db, data);
                        BuildFinishedSmallImage(true);
                        OnPropertyChanged(nameof(Idea));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Only the first dropped file is used; its bytes are stored as the pre-condition sketch
        /// and the reduced image is regenerated.
        /// </summary>
        private void imgSketchPre_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    var files = e.Data.GetData(DataFormats.FileDrop) as string[];
                    if (files?.Length > 0)
                    {
                        // Datei(en) an dein bestehendes Upload-Handling übergeben:
                        byte[] image = File.ReadAllBytes(files[0]);
                        Idea.Sketch_Pre = Common.GetBinaryData(_db, image);
                        BuildPreSmallImage(false);
                        OnPropertyChanged(nameof(Idea));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void imgSketchPost_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    var files = e.Data.GetData(DataFormats.FileDrop) as string[];
                    if (files?.Length > 0)
                    {
                        // Datei(en) an dein bestehendes Upload-Handling übergeben:
                        byte[] image = File.ReadAllBytes(files[0]);
                        Idea.Sketch_Post = Common.GetBinaryData(_db, image);
                        BuildThumbnail(true);
                        BuildPostSmallImage(true);
                        OnPropertyChanged(nameof(Idea));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void imgSketchFin_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    var files = e.Data.GetData(DataFormats.FileDrop) as string[];
                    if (files?.Length > 0)
                    {
                        // Datei(en) an dein bestehendes Upload-Handling übergeben:
                        byte[] image = File.ReadAllBytes(files[0]);
                        Idea.Sketch_Finished = Common.GetBinaryData(_db, image);
                        BuildFinishedSmallImage(true);
                        OnPropertyChanged(nameof(Idea));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Clearing the sketch does not go through UpdateTabData, so the save button is turned red
        /// here directly.
        /// </summary>
        private void cmuRemovePre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Idea.Sketch_Pre = null;
                SaveButton = Brushes.Red;
                OnPropertyChanged(nameof(Idea));
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmuRemovePost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The thumbnail is cleared with the post sketch because BuildThumbnail derives it
                // only from that sketch.
                Idea.Sketch_Post = null;
                Idea.Sketch_Post_Thumbnail = null;
                SaveButton = Brushes.Red;
                OnPropertyChanged(nameof(Idea));
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmuRemoveFin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Idea.Sketch_Finished = null;
                SaveButton = Brushes.Red;
                OnPropertyChanged(nameof(Idea));
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        #endregion

        #region Utility
        /// <summary>
        /// Builds the meeting combo list from the project's meetings plus a placeholder dated
        /// DateTime.MaxValue; sorting by date descending puts the placeholder first and the newest
        /// meetings after it.
        /// </summary>
        private void LoadMeetings()
        {
            List<ProjectMeeting> meets = new List<ProjectMeeting>();
            ProjectMeeting meeting;
            foreach (ProjectMeeting item in Idea.Project.ProjectMeetings)
            {
                _ctrlIdea.Detach(item);
                meets.Add(item);
            }
            // Dummy-Meeting for selection
            meeting = new ProjectMeeting()
            {
                Date = DateTime.MaxValue,
                Name = NewMeetingName()
            };
            // The placeholder is detached like the real meetings, so it is not treated as a new
            // row of the context.
            _ctrlIdea.Detach(meeting);
            meets.Insert(0, meeting);

            // The flag suppresses cboMeeting_SelectionChanged while the list is replaced.
            _refresh = true;
            cboMeeting.ItemsSource = meets.OrderByDescending(m => m.Date).ToList();
            _refresh = false;
        }

        /// <summary>
        /// Each principle ID is resolved to the instance from the shared list; an ID without a
        /// match gives null and leaves that combo box empty.
        /// </summary>
        private void LoadInnoPrinciples()
        {
            _idea.InnoPrinciple1 = _innoPrinciples.FirstOrDefault(i => i.ID == _idea.InnoPrincipleID1);
            _idea.InnoPrinciple2 = _innoPrinciples.FirstOrDefault(i => i.ID == _idea.InnoPrincipleID2);
            _idea.InnoPrinciple3 = _innoPrinciples.FirstOrDefault(i => i.ID == _idea.InnoPrincipleID3);
        }
        /// <summary>
        /// If the idea has stored AI responses, the first one returned by the controller is shown
        /// and parsed; otherwise the result box and IdeaAIPatent keep their values.
        /// </summary>
        private void LoadAIResponses()
        {
            var list = _ctrlAIResponse.GetList(Idea, Idea.ID);
            if (list.Count > 0)
            {
                var r = list.First();
                txtAIResult.Text = r.Content;
                IdeaAIPatent = new IdeaAIPatent(r);
            }
        }



        /// <summary>
        /// When a meeting is chosen in the meeting column, recognized by its sort path
        /// Meeting.Date, the action's due date is set to that meeting's date; meetings dated
        /// MinValue or MaxValue, such as the placeholder, are excluded.
        /// </summary>
        private void dgActions_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if (e.EditingElement != null && e.EditingElement.GetType() == typeof(ComboBox))
                {
                    ComboBox cboBox = (ComboBox)e.EditingElement;
                    // Get cell binding
                    DataGridCell cell = (DataGridCell)cboBox.Parent;
                    if ((cell.Column as DataGridComboBoxColumn).SortMemberPath == "Meeting.Date")
                    {
                        if (cboBox.SelectedItem != null && cboBox.SelectedItem is ProjectMeeting)
                        {
                            var meet = cboBox.SelectedItem as ProjectMeeting;
                            if (meet.Date != DateTime.MinValue && meet.Date != DateTime.MaxValue)
                            {
                                var action = (Action)dgActions.SelectedItem;
                                if (action.DueDate != meet.Date) action.DueDate = meet.Date;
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
        /// Checks authorization first: a window opened in edit mode needs Write, and with only
        /// Warning it drops back to read-only; a read-only window needs Warning. Without either the
        /// window is hidden, a message shown and closed. Unlicensed modules hide their controls,
        /// and a failed lock ends edit mode.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                bool auth = false;
                if (EditMode)
                {
                    auth = UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Write);
                    if (!auth)
                    {
                        auth = UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Warning);
                        if (auth)
                        {
                            // SwitchEditMode called while EditMode is true takes the leaving path,
                            // which saves, unlocks and switches to read-only.
                            SwitchEditMode();
                        }
                    }
                }
                else
                {
                    auth = UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Warning);
                }

                if (!auth)
                {
                    Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    Close();
                    return;
                }

                // Component Browser
                if (!UserToken.LicenseTerms.IsModuleActive(enModules.CmpBrowser)
                    && !UserToken.LicenseTerms.IsModuleActive(enModules.EngCompBrowser))
                {
                    cmdSelectComponents.Visibility = Visibility.Collapsed;
                    dgcElementLink.Visibility = Visibility.Collapsed;
                }

                // Inno principles
                if (!UserToken.LicenseTerms.IsModuleActive(enModules.TRIZ))
                {
                    lblInnoPrinciple1.Visibility = lblInnoPrinciple2.Visibility = lblInnoPrinciple3.Visibility =
                    cboInnoPrinciple1.Visibility = cboInnoPrinciple2.Visibility = cboInnoPrinciple3.Visibility = Visibility.Hidden;
                }

                // Engineering Rules
                if (!UserToken.LicenseTerms.IsModuleActive(enModules.TRIZ))
                {
                    tabAssessment.Visibility = Visibility.Collapsed;
                }
                // Without this module both the external key column and the assessment tab are
                // hidden.
                if (!UserToken.LicenseTerms.IsModuleActive(enModules.EngIdea))
                {
                    colExtKey.Visibility = Visibility.Collapsed;
                    tabAssessment.Visibility = Visibility.Collapsed;
                }

                // The record is locked only after all authorization and license checks passed.
                if (EditMode && !Locking.Instance.Lock(_idea))
                {
                    SwitchEditMode();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Removes every pre/post pair in which the post item still equals its source pre item in
        /// all thirteen compared fields, leaving only items that actually changed. Example: a post
        /// copy left untouched after pasting is removed together with its pre item.
        /// </summary>
        private void cmdSync_Click(object sender, RoutedEventArgs e)
        {
            List<IdeaItemPre> preList = new List<IdeaItemPre>();
            List<IdeaItemPost> postList = new List<IdeaItemPost>();
            try
            {
                MessageBoxResult msgRet = CommonMsg.SyncIdeaItems();
                if (msgRet == MessageBoxResult.Yes)
                {
                    foreach (IdeaItemPost post in Idea.IdeaItemsPost)
                    {
                        if (post.SourceItem != null && post.Description == post.SourceItem.Description
                            && post.Comment == post.SourceItem.Comment
                            && post.Partnumber == post.SourceItem.Partnumber
                            && post.LaborCost == post.SourceItem.LaborCost
                            && post.PartCost == post.SourceItem.PartCost
                            && post.ManuInvest == post.SourceItem.ManuInvest
                            && post.AssemblyInvest == post.SourceItem.AssemblyInvest
                            && post.NumberOfParts == post.SourceItem.NumberOfParts
                            && post.PartWeight == post.SourceItem.PartWeight
                            && post.CO2Item == post.SourceItem.CO2Item
                            && post.CO2ItemUnit == post.SourceItem.CO2ItemUnit
                            && post.CO2Process == post.SourceItem.CO2Process
                            && post.CO2ProcessUnit == post.SourceItem.CO2ProcessUnit)
                        {
                            // Matching items are collected first and removed afterwards because
                            // removing from IdeaItemsPost while enumerating it would break the
                            // loop.
                            postList.Add(post);
                            preList.Add(post.SourceItem);
                        }
                    }

                    foreach (IdeaItemPost post in postList)
                    {
                        Idea.IdeaItemsPost.Remove(post);
                    }
                    foreach (IdeaItemPre pre in preList)
                    {
                        Idea.IdeaItemsPre.Remove(pre);
                    }

                    // Refresh data
                    if (postList.Count > 0)
                    {
                        dgPreCondition.Items.Refresh();
                        dgPostCondition.Items.Refresh();
                        dgPreCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
                        dgPostCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
                    }
                    UpdateTotalsPost();
                    UpdateTabData();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Before the action details dialog opens, the row is committed and, in edit mode, pending
        /// changes are saved; a failed save stops here. After the dialog confirms, the edited
        /// action is reloaded into the grid.
        /// </summary>
        private void dgActions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dgActions.SelectedItem != null)
                {
                    // Show Action details after pending changes are saved
                    Common.CursorWait();
                    this.gridNewLineOnCommit = false;
                    dgActions.CommitEdit(DataGridEditingUnit.Row, true);
                    this.gridNewLineOnCommit = true;
                    if (EditMode && _db.ChangeTracker.HasChanges())
                    {
                        if (!_ctrlIdea.Save())
                        {
                            Common.CursorDefault();
                            return;
                        }
                        else
                        {
                            // Due date of a new action must be saved first to show up in its details dialog.
                            if (!_db.Action.Any(m => m.ID == ((Action)dgActions.SelectedItem).ID))
                            {
                                this.SaveChanges();
                            }
                        }
                    }
                    winActionList win = new winActionList
                    {
                        Owner = this,
                        EditMode = EditMode,
                        EditButton = EditButton,
                        ReadOnly = ReadOnly,
                        HideTree = true,
                        WindowState = UserToken.Settings.Fullscreen_Task
                            ? WindowState.Maximized
                            : WindowState.Normal,
                        Action = (Action)dgActions.SelectedItem
                    };
                    Common.CursorDefault();
                    if (win.ShowDialog() == true)
                    {
                        RefreshGrid(win.Action);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Reloads from the database the action with the same ID as the given one, or every action
        /// when none is given or no match is found, then rebinds the grid.
        /// </summary>
        private void RefreshGrid(Action action = null)
        {
            if (action == null)
            {
                foreach (Action item in Actions)
                {
                    _db.Entry(item).Reload();
                }
            }
            else
            {
                // The dialog's action may be a different instance, so the matching entry of
                // Actions is looked up by ID.
                action = Actions.FirstOrDefault(a => a.ID == action.ID);
                if (action == null)
                {
                    foreach (Action item in Actions)
                    {
                        _db.Entry(item).Reload();
                    }
                }
                else
                {
                    _db.Entry(action).Reload();
                }
            }
            OnPropertyChanged(nameof(Actions));
            dgActions.Items.Refresh();
        }

        private void ID2Clipboard(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Idea != null)
                {
                    Clipboard.SetText(Idea.ID.ToString());
                    CommonMsg.ID2Clipboard(Idea.ID.ToString());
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
                // The window's ToString value is passed as the key that selects the manual page.
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// After a row edit ends, a new line is opened unless the flag is cleared, and the row's
        /// lock taken in DataGrid_BeginningEdit is released.
        /// </summary>
        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                if (gridNewLineOnCommit)
                {
                    Common.DataGrid_EditNewLine((DataGrid)sender);
                }
                Locking.Instance.Unlock(e.Row.Item as ModelBase);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Each row is locked when its edit begins; if the lock fails the edit is cancelled so the
        /// row cannot be changed.
        /// </summary>
        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            try
            {
                if (!Locking.Instance.Lock(e.Row.Item as ModelBase))
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Tab navigation runs first with new-line creation suppressed; a Delete on a committed row
        /// queues a totals update that runs after the grid has removed the row.
        /// </summary>
        private void dgPreCondition_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid? sndr = sender as DataGrid;
                if (EditMode && sndr != null && sndr.SelectedIndex >= 0)
                {
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(sndr, e);
                    gridNewLineOnCommit = true;

                    // Get DataGridRow for current cell to access "IsEditing" property
                    DataGridRow row = (DataGridRow)sndr.ItemContainerGenerator.ContainerFromIndex(sndr.SelectedIndex);
                    if (e.Key == Key.Delete && !row.IsEditing
                        && !Common.IsNewItemPlaceholder(row))
                    {
                        Dispatcher.BeginInvoke(new System.Action(() => { UpdateTotalsPre(); }));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Same as the pre-condition key handler, updating the post totals after a deletion.
        /// </summary>
        private void dgPostCondition_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid? sndr = sender as DataGrid;
                if (EditMode && sndr != null && sndr.SelectedIndex >= 0)
                {
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(sndr, e);
                    gridNewLineOnCommit = true;

                    // Get DataGridRow for current cell to access "IsEditing" property
                    DataGridRow row = (DataGridRow)sndr.ItemContainerGenerator.ContainerFromIndex(sndr.SelectedIndex);
                    if (e.Key == Key.Delete && !row.IsEditing
                        && !Common.IsNewItemPlaceholder(row))
                    {
                        Dispatcher.BeginInvoke(new System.Action(() => { UpdateTotalsPost(); }));
                    }
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// The 100 by 100 thumbnail is built from the post sketch only in edit mode and only when
        /// missing or forced; creating it changes the idea, so the save indicator is updated.
        /// </summary>
        private void BuildThumbnail(bool bForce)
        {
            if (_idea.Sketch_Post != null && EditMode && (_idea.Sketch_Post_Thumbnail == null || bForce))
            {
                _idea.Sketch_Post_Thumbnail = (byte[]?)Common.GetThumbnailImage(_idea.Sketch_Post.Data, 100, 100);
                UpdateTabData();
            }
        }

        /// <summary>
        /// The reduced image is built with limit 32000 from the full sketch, under the same
        /// conditions as the thumbnail.
        /// </summary>
        private void BuildPreSmallImage(bool bForce)
        {
            if (_idea.Sketch_Pre != null && EditMode && (_idea.Sketch_Pre.ImageMax32K == null || bForce))
            {
                _idea.Sketch_Pre.ImageMax32K = Common.ResizeImage(_idea.Sketch_Pre.Data, 32000);
                UpdateTabData();
            }
        }

        private void BuildPostSmallImage(bool bForce)
        {
            if (_idea.Sketch_Post != null && EditMode && (_idea.Sketch_Post.ImageMax32K == null || bForce))
            {
                _idea.Sketch_Post.ImageMax32K = Common.ResizeImage(_idea.Sketch_Post.Data, 32000);
                UpdateTabData();
            }
        }

        private void BuildFinishedSmallImage(bool bForce)
        {
            if (_idea.Sketch_Finished != null && EditMode && (_idea.Sketch_Finished.ImageMax32K == null || bForce))
            {
                _idea.Sketch_Finished.ImageMax32K = Common.ResizeImage(_idea.Sketch_Finished.Data, 32000);
                UpdateTabData();
            }
        }

        /// <summary>
        /// Pushes each keystroke to the bound source immediately, then queues a save-indicator
        /// update that runs after the binding change so the change tracker already sees the new
        /// value.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Immediately update source dataset (MTO)
                (sender as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateSource();

                // Dirty flag workaround
                Dispatcher.BeginInvoke(new System.Action(() => { UpdateTabData(true); }));
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Inserts the products picked in the product tree as pre-condition items, either after the
        /// selected row or at the end, and registers them with the context.
        /// </summary>
        private void cmdSelectComponents_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.CursorWait();
                winProductTree win = new winProductTree
                {
                    Owner = this,
                    Project = _idea.Project,
                    WindowState = UserToken.Settings.Fullscreen_ProductTree
                            ? WindowState.Maximized
                            : WindowState.Normal
                };
                Common.CursorDefault();
                if (win.ShowDialog() == true && win.ProductSelection.Count > 0)
                {
                    // Determine last sorting
                    int iSortOrder = 0;
                    if (Idea.IdeaItemsPre.Count > 0)
                    {
                        if (dgPreCondition.SelectedItem == null)
                        {
                            iSortOrder = Idea.IdeaItemsPre.Max(i => i.SortOrder);
                        }
                        else
                        {
                            // Items after the selected one are shifted down by the number of new
                            // products; with sort orders 1 to 5, row 2 selected and 3 products,
                            // items 3, 4 and 5 become 6, 7 and 8 and the new items take 3, 4 and
                            // 5.
                            iSortOrder = (dgPreCondition.SelectedItem as IdeaItemPre).SortOrder;
                            // Move down next entries
                            foreach (IdeaItemPre item in Idea.IdeaItemsPre.Where(x => x.SortOrder > iSortOrder))
                            {
                                item.SortOrder = item.SortOrder + win.ProductSelection.Count();
                            }
                        }
                    }

                    foreach (Product product in win.ProductSelection)
                    {
                        iSortOrder++;
                        IdeaItemPre items = new IdeaItemPre
                        {
                            Description = product.Indentation + product.Name,
                            Partnumber = product.PartNumber,
                            LaborCost = Math.Round(product.ProcessCostProd, TorvoVex.UserToken.Settings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero),
                            PartCost = product.PartCosts,
                            NumberOfParts = product.PartsProduct,
                            ManuInvest = product.ToolInvestCosts,
                            AssemblyInvest = product.AssemblyToolCosts,
                            PartWeight = product.WeightPart,
                            CO2Item = product.CO2Item,
                            CO2ItemUnit = product.CO2ItemUnit,
                            CO2Process = product.CO2Process,
                            CO2ProcessUnit = product.CO2ProcessUnit,
                            SortOrder = iSortOrder,
                            ProductID = product.ID
                        };
                        Idea.IdeaItemsPre.Add(items);
                        _db.Add(items);
                    }
                    SaveButton = Brushes.Red;
                    dgPreCondition.Items.Refresh();
                    UpdateTotalsPre();
                    dgPreCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Appends picked products as post-condition items after the current highest sort order;
        /// unlike the pre-condition import, no product ID is stored.
        /// </summary>
        private void cmdSelectBenchmark_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.CursorWait();
                winProductTree win = new winProductTree
                {
                    Owner = this,
                    WindowState = UserToken.Settings.Fullscreen_ProductTree
                            ? WindowState.Maximized
                            : WindowState.Normal
                };
                Common.CursorDefault();
                if (win.ShowDialog() == true && win.ProductSelection.Count > 0)
                {
                    // Determine last sorting
                    int iSortOrder = 0;
                    if (Idea.IdeaItemsPost.Count > 0)
                    {
                        iSortOrder = Idea.IdeaItemsPost.Max(i => i.SortOrder);
                    }

                    foreach (Product product in win.ProductSelection)
                    {
                        iSortOrder++;
                        IdeaItemPost items = new IdeaItemPost
                        {
                            Description = product.Indentation + product.Name,
                            Partnumber = product.PartNumber,
                            LaborCost = Math.Round(product.ProcessCostProd, TorvoVex.UserToken.Settings.IdeaItemDecimalPlaces, MidpointRounding.AwayFromZero),
                            PartCost = product.PartCosts,
                            NumberOfParts = product.PartsProduct,
                            ManuInvest = product.ToolInvestCosts,
                            AssemblyInvest = product.AssemblyToolCosts,
                            PartWeight = product.WeightPart,
                            CO2Item = product.CO2Item,
                            CO2ItemUnit = product.CO2ItemUnit,
                            CO2Process = product.CO2Process,
                            CO2ProcessUnit = product.CO2ProcessUnit,
                            SortOrder = iSortOrder
                        };
                        Idea.IdeaItemsPost.Add(items);
                        _db.Add(items);
                    }

                    // An empty category is preset to the benchmark label through the combo box
                    // text; a null category does not match this comparison.
                    if (Idea.Category == string.Empty)
                    {
                        cboCategory.Text = Texts.LBL_BENCHMARK;
                    }
                    SaveButton = Brushes.Red;
                    dgPostCondition.Items.Refresh();
                    UpdateTotalsPost();
                    dgPostCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Shows the idea's change history together with deleted records of the current client in
        /// one history window.
        /// </summary>
        private void ShowHistory(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Idea != null)
                {
                    // Active Changes
                    var histList = new ObservableCollection<ModelHistory>(_ctrlIdea.GetHistory(Idea.ID).Cast<ModelHistory>());

                    // Deleted Records
                    var deletedList = new ObservableCollection<TalriVel.Models.ModelHistory>(
                        _ctrlIdea.GetDeleted(x => x.ClientID == TorvoVex.UserToken.Client.ID).Cast<ModelHistory>());

                    Window f = new winShowHistory(_db, histList, deletedList)
                    {
                        Owner = this
                    };
                    f.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private async void Grid_LoadedAsync(object? sender, RoutedEventArgs e)
        {
            try
            {
                // Restores the saved column layout once a grid has loaded; the trackers attached
                // in the constructor store it.
                await QualeMex.Common.RestoreGridLayoutAsync(sender as DataGrid);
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
                // Builds the column visibility submenu for the grid the menu belongs to each time
                // it opens.
                QualeMex.Common.BuildColumnsMenu(sender);

            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdPrint_Click(object sender, RoutedEventArgs e)
        {
            // Shows the report menu for idea reports; choosing an entry calls
            // PrintFormMenuItem_Click.
            Reports.ShowPrintMenu(cmdPrint, Reports.ReportParam.IdeaID, PrintFormMenuItem_Click);
        }

        private void PrintFormMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The chosen report receives this idea's ID as parameter before the viewer opens.
            if (sender is MenuItem item && item.Tag is ReportFileInfo report)
            {
                // Parameter setzen
                Reports.SetParameterValue(report, Reports.ReportParam.IdeaID, Idea.ID.ToString());
                // Bericht drucken
                Window f = new winReportViewer(report)
                {
                    Owner = this,
                    WindowState = UserToken.Settings.Fullscreen_Reports
                        ? WindowState.Maximized
                        : WindowState.Normal,
                };
                f.ShowDialog();
            }
        }

        /// <summary>
        /// Sends the idea as JSON to the configured language model together with rules and a
        /// response schema read from two files, stores the answer as an AIResponse, shows it and
        /// parses it. The button stays disabled until the request ends in any way.
        /// </summary>
        private async void cmdRunAI_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                cmdRunAI.IsEnabled = false;
                txtAIResult.Text = "Analysiere ...";

                // Endpoint, model and key come from the user settings; output is limited to 8000
                // tokens and the response must follow the JSON schema strictly.
                var s = new LlmSettings
                {
                    Endpoint = UserToken.Settings.AI_URL,
                    Model = UserToken.Settings.AI_Model,
                    ApiKey = UserToken.Settings.AI_API_Key,
                    ReasoningEffort = ReasoningEffort.Medium,
                    Verbosity = Verbosity.Low,
                    MaxOutputTokens = 8000,
                    ApiFlavor = ApiFlavor.ResponsesStyle,
                    SchemaMode = SchemaMode.JsonSchemaStrict,
                    ProxyMode = ProxyMode.None
                };

                var http = new LlmHttpClientFactory().Create(s);
                var client = LlmClientFactory.Create(http, s);
                var llm = new StructuredLlmService(client, s);

                var json = Idea.ToAgentJson();
                string rules = QualeMex.Common.ReadIfExists("PatentAnalyse.txt", "");
                string schema = QualeMex.Common.ReadIfExists("AnalyseSchema.json", "");
                // Missing or blank rule or schema files abort before any request is sent; the
                // general handler below shows the message.
                if (string.IsNullOrWhiteSpace(rules)) throw new InvalidOperationException("PatentAnalyse.txt fehlt/leer");
                if (string.IsNullOrWhiteSpace(schema)) throw new InvalidOperationException("AnalyseSchema.json fehlt/leer");

                // Timeout + Abbruch
                _cts?.Cancel();
                // The token cancels after 120 seconds; cancellation, whether by timeout or by a
                // later run, ends in the OperationCanceledException branch when the request
                // observes the token.
                _cts = new CancellationTokenSource(TimeSpan.FromSeconds(120)); // geänder, da das Json auf gpt-5.2 andauernd auf Timeout bekommen hat

                // Aufruf
                var response = await llm.CompleteJsonAsync(rules, "IDEE:"+json, schema, "AnalyseResponse", null, _cts.Token);

                var ai = new TalriVel.Models.AIResponse
                {
                    EntityType = "Idea",
                    EntityId = Idea.ID,
                    Model = UserToken.Settings.AI_Model,
                    CreatedAt = DateTime.UtcNow,
                    Content = response.PrettyJson
                };

                // The response is saved before it is shown, so LoadAIResponses can show it again
                // when the idea is opened later.
                _ctrlAIResponse.Add(ai);

                txtAIResult.Text = response.PrettyJson;

                IdeaAIPatent = new IdeaAIPatent(ai);
            }
            catch (OperationCanceledException)
            {
                txtAIResult.Text = "Abgebrochen.";
            }
            catch (LlmException ex)
            {
                txtAIResult.Text = ex.Message;
                MessageBox.Show(ex.Message + "\n\nDetails:\n" + ex.ResponseBody,
                    "KI-Fehler", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "Unerwarteter Fehler", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                cmdRunAI.IsEnabled = true;
            }
        }

        /// <summary>
        /// Reads principle numbers from a result row and applies the first three as the idea's
        /// principle IDs; with fewer than three numbers nothing changes.
        /// </summary>
        private void ApplyTrizPrinciple_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if ((sender as Button)?.DataContext is JsonRow row)
                {
                    // Erkenne 3 Prinzipien-Nummern (1..40+) im Format "• 6. ..."
                    // Wir benötigen NUR die Nummern; DB liefert ID=Orderby, der wir hier entnehmen:
                    var nos = System.Text.RegularExpressions.Regex.Matches(row.Value, @"^\s*•\s*(\d+)\.", System.Text.RegularExpressions.RegexOptions.Multiline)
                                .Select(m => { int v; return int.TryParse(m.Groups[1].Value, out v) ? (int?)v : null; })
                                .Where(n => n.HasValue).Select(n => n.Value)
                                .ToList();

                    if (nos.Count >= 3)
                    {
                        // Zuweisung in Idea + Anzeige
                        Idea.InnoPrincipleID1 = nos[0];
                        Idea.InnoPrincipleID2 = nos[1];
                        Idea.InnoPrincipleID3 = nos[2];
                        LoadInnoPrinciples(); // lädt 3 Dropdowns anhand InnoPrincipleID*

                        // einmaliger Komfort: Button deaktiviert und Zeile markiert
                        row.IsApplied = true;
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        #endregion

    }
}
