/*
 * Shows one idea record in a WPF window and lets the user edit it through a single database
 * context that every controller in the window shares. The tabs cover pre- and post-condition item
 * lists, variant restrictions, second products, linked actions with meetings, three sketches and a
 * cost chart. Edit mode can only be entered after a license check and a change-permission check.
 * Grid LoadingRow handlers register rows the user creates with the context. Before each save,
 * UpdateBufferFields copies computed totals into stored fields. The save button brush mirrors
 * whether the change tracker holds pending changes, and closing the window asks whether to save
 * and sets DialogResult from the answer.
 */
using CsvHelper;
using CsvHelper.Configuration;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TorvoVex.DataTemplate;
using TorvoVex.Report;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Action = TalriVel.Models.Action;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winIdea.xaml
    /// </summary>
    public partial class winIdea : Window, INotifyPropertyChanged
    {
        #region INPC

        //bei einer Eigenschaftsänderung wird das Ereignis aufgerufen:
        public event PropertyChangedEventHandler PropertyChanged;

        //Helfermethodezum Auslösen des Ereignisses:
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raises PropertyChanged on the window itself, so every name passed here is seen by
            // bindings whose source is this window.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Read-only view of the backing _idea field. The rest of the window reaches the record
        /// through this property and through _idea interchangeably.
        /// </summary>
        public Idea Idea { get { return _idea; } }

        /// <summary>
        /// Notifies only when the value really changes, so bindings get one event per toggle.
        /// cmdEditMode_Click keeps ReadOnly as the inverse of this flag.
        /// </summary>
        public Boolean EditMode {
            get { return _editMode; }
            set {
                if (_editMode != value)
                {
                    _editMode = value;
                    OnPropertyChanged("EditMode");
                }
            }
        }
        /// <summary>
        /// Starts as true through its field, so the window opens read-only until cmdEditMode_Click
        /// flips both flags together.
        /// </summary>
        public Boolean ReadOnly {
            get { return _readOnly; }
            set {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    OnPropertyChanged("ReadOnly");
                }
            }
        }
        /// <summary>
        /// Red while edit mode is on and black otherwise. cmdEditMode_Click sets it, and the same
        /// brush is handed on to the action list window.
        /// </summary>
        public Brush EditButton {
            get { return _editButton; }
            set {
                if (_editButton != value)
                {
                    _editButton = value;
                    OnPropertyChanged("EditButton");
                }
            }
        }
        /// <summary>
        /// Red marks pending changes, black marks none. It turns red after paste, remove and
        /// change-tracker checks, and turns black after a successful save or when edit mode is
        /// left.
        /// </summary>
        public Brush SaveButton {
            get { return _saveButton; }
            set {
                if (_saveButton != value)
                {
                    _saveButton = value;
                    OnPropertyChanged("SaveButton");
                }
            }
        }
        /// <summary>
        /// Backs the actions grid. RefreshGrid reloads these entities from the database and raises
        /// this notification again so the grid rebinds.
        /// </summary>
        public List<Action> Actions {
            get { return _actions; }
            set {
                if (_actions != value)
                {
                    _actions = value;
                    OnPropertyChanged("Actions");
                }
            }
        }
        #endregion

        #region privat
        /// <summary>
        /// Label of the placeholder entry at the top of the meeting list.
        /// cmdMeeting_SelectionChanged recognises the placeholder only by comparing a meeting name
        /// with this string.
        /// </summary>
        private static String NewMeetingName() { return "<" + TordeBex.Properties.Resources.LBL_CREATE_NEW_MEETING + ">"; }

        private const enAuthObject _AUTH_OBJECT = enAuthObject.Idea;
        /// <summary>
        /// One context is shared by all controllers built in the constructor, so every add, delete,
        /// reload and HasChanges check in this window works on the same unit of work.
        /// </summary>
        private TalriVel.DAL.TordeBexContext _db;
        private IdeaController _ctrlIdea;
        private ActionController _ctrlAction;
        private ActionAssignController _ctrlActionAssign;
        /// <summary>
        /// Set after any successful SaveChanges. Window_Closing uses it to report DialogResult true
        /// even when nothing is pending at the moment of closing.
        /// </summary>
        private Boolean _saved = false;
        /// <summary>
        /// While true, the grid LoadingRow handlers do not register rows as new entities, and the
        /// meeting selection handler returns at once. LoadMeetings sets it around rebinding the
        /// meeting list.
        /// </summary>
        private Boolean _refresh = false;
        /// <summary>
        /// Creates a generated meeting in DoWork; the completion handler then saves it and puts it
        /// into the meeting list.
        /// </summary>
        private BackgroundWorker bgWorkProgress;
        /// <summary>
        /// The action row whose meeting is being chosen. The meeting selection handler sets it, and
        /// the worker's DoWork and completion handlers then read it.
        /// </summary>
        private Action _selAction = null;
        private Boolean _readOnly = true;
        private Brush _editButton = Brushes.Black;
        private Brush _saveButton = Brushes.Black;
        /// <summary>
        /// Index of the last selected tab. tabMain_SelectionChanged acts only when the index really
        /// differs from it, which filters out selection events that do not move between tabs.
        /// </summary>
        private Int32 _selectedTab = 0;
        private Idea _idea = null;
        private Boolean _editMode = false;
        /// <summary>
        /// When true, DataGrid_RowEditEnding opens a new line after a row is committed. The key and
        /// double-click handlers clear it around their own commits so those commits do not open a
        /// new row.
        /// </summary>
        private Boolean gridNewLineOnCommit = true;
        private List<Action> _actions;
        #endregion

        /// <summary>
        /// InitializeComponent must run first because the named combo boxes and grids filled below
        /// are created by it. After that the constructor builds the context and controllers, fills
        /// the lookup lists, registers shortcuts, wires the worker and sets the default sort orders
        /// of the grids.
        /// </summary>
        public winIdea() { 
            InitializeComponent();

            _db = new TalriVel.DAL.TordeBexContext(TorvoVex.UserToken.ConnectionString);
            _ctrlIdea = new IdeaController(_db);
            _ctrlActionAssign= new ActionAssignController(_db);

            // One risk list instance serves all four risk combo boxes, so a single query fills
            // them all.
            var risks = new IdeaRiskController(_db).GetList();
            cboRiskWeight.ItemsSource = risks;
            cboRiskTime.ItemsSource = risks;
            cboRiskCost.ItemsSource = risks;
            cboRiskFunction.ItemsSource = risks;

            // The status and priority lists bound here are also the source from which
            // dgActions_LoadingRow picks defaults for new actions.
            cboStatus.ItemsSource = new IdeaStatusController(_db).GetList(false);
            cboActionStatus.ItemsSource = new ActionStatusController(_db).GetList();
            cboPriority.ItemsSource = new ActionPriorityController(_db).GetList(false);

            cboRelation.ItemsSource = new IdeaRelationController(_db).GetList();

            // The chained assignment gives both project state combo boxes the same list instance.
            cboProjectStateCompl.ItemsSource =
                cboProjectStateCrea.ItemsSource = new ProjectStateController(_db).GetList(false);

            CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click)); // Edit toggle
            CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.PageUp, ModifierKeys.Control, cmdPrevTab_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.PageDown, ModifierKeys.Control, cmdNextTab_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.I, ModifierKeys.Control, ID2Clipboard));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));

            // Both worker handlers are attached once here, so repeated meeting creations reuse the
            // same worker. The meeting selection handler checks IsBusy before starting it.
            bgWorkProgress = new BackgroundWorker();
            bgWorkProgress.DoWork += new DoWorkEventHandler(bgWorkProgress_DoWork);
            bgWorkProgress.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkProgress_RunWorkerCompleted);

            // These sorts live on the grid item views. The paste routines clear the SortOrder sort
            // and add it back around bulk inserts, so rows are not re-sorted while they are being
            // added.
            dgRestrictions.Items.SortDescriptions.Add(
                new SortDescription("ProductVariant.VariantName", ListSortDirection.Ascending));

            dgSeconds.Items.SortDescriptions.Add(
                new SortDescription("Product", ListSortDirection.Ascending));

            dgPreCondition.Items.SortDescriptions.Add(
                new SortDescription("SortOrder", ListSortDirection.Ascending));

            dgPostCondition.Items.SortDescriptions.Add(
                new SortDescription("SortOrder", ListSortDirection.Ascending));
        }

        #region Window Events
        /// <summary>
        /// Close raises Window_Closing, which may ask to save and may cancel the close.
        /// </summary>
        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Leaving edit mode copies the buffer fields and asks to save, and an explicit false
        /// answer keeps the window in edit mode. Entering edit mode needs a valid license and the
        /// Change permission on ideas. The flags and brushes are then flipped and the image
        /// builders run. Example: entering edit mode with a post sketch that has no thumbnail
        /// creates the thumbnail now.
        /// </summary>
        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    UpdateBufferFields();
                    // Only an explicit false stops the toggle; true or null let it go on.
                    if (Common.CheckAndSaveChanges(_db, _ctrlIdea.Save) == false) { return; }
                }
                else
                {
                    if (UserToken.LicenseTerms.IsExpired())
                    {
                        CommonMsg.LicenseExpired();
                        return;
                    }
                    if (!UserToken.CheckAuth(enAuthObject.Idea, enAuthActivity.Change))
                    {
                        CommonMsg.NoPermission();
                        return;
                    }
                }
                EditMode = !EditMode;
                // ReadOnly is derived from the new EditMode, so the two flags cannot disagree
                // after this point.
                ReadOnly = !EditMode;

                if (EditMode) { EditButton = Brushes.Red; }
                else
                {
                    EditButton = Brushes.Black;
                    SaveButton = Brushes.Black;
                }
                // The builders run after the flip and need EditMode. On entering they fill in any
                // missing thumbnail or 32K copy, because bForce is false. On leaving they do
                // nothing.
                BuildThumbnail(false);
                BuildPreSmallImage(false);
                BuildPostSmallImage(false);
                BuildFinishedSmallImage(false);
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The brush is reset and the Idea notification raised only when the save
                // succeeded, so bindings on computed idea values re-read the saved state.
                if (SaveChanges())
                {
                    SaveButton = Brushes.Black;
                    OnPropertyChanged("Idea");
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Reloads the category list for the idea's project, copies the buffer fields and saves
        /// through the idea controller. Any exception is shown and turned into false, so callers
        /// only need to check the returned flag.
        /// </summary>
        private Boolean SaveChanges()
        {
            try
            {
                // The category list is refreshed before saving so that it is filtered by the
                // idea's current project.
                cboCategory.ItemsSource = _ctrlIdea.GetCategories(Idea.Project);
                UpdateBufferFields();
                var ret = _ctrlIdea.Save();
                if (ret) { _saved = true; }
                return ret;
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); return false; }
        }

        /// <summary>
        /// Copies computed values into the stored fields. It runs only in edit mode, with an idea
        /// loaded and both item lists present. With no items in either list, the typed weight and
        /// costs stay as entered. Otherwise they are overwritten from item-derived values. Example:
        /// one pre item and no post items gives HasItems true, and Weight takes Weight_Items.
        /// </summary>
        private void UpdateBufferFields()
        {
            if (EditMode && (_idea != null) && (_idea.IdeaItemsPre != null) && (_idea.IdeaItemsPost != null))
            {
                if (_idea.IdeaItemsPre.Count == 0 && _idea.IdeaItemsPost.Count == 0)
                {
                    _idea.HasItems = false;
                }
                else
                {
                    _idea.HasItems = true;
                    _idea.Weight = _idea.Weight_Items;
                    _idea.DirectCosts = _idea.DirectCosts_Variants;
                    _idea.InvestmentCosts = _idea.InvestmentCosts_Items;
                }
                // The four buffer copies are taken whether or not there are items, so the stored
                // totals match the computed variant totals at the time of saving.
                _idea.TotalCostsAmortByTime_Variants_Buff = _idea.TotalCostsAmortByTime_Variants;
                _idea.TotalCostsAmortPerProduct_Variants_Buff = _idea.TotalCostsAmortPerProduct_Variants;
                _idea.TotalCostsLifeCycleByTime_Variants_Buff = _idea.TotalCostsLifeCycleByTime_Variants;
                _idea.TotalCostsLifeCyclePerProduct_Variants_Buff = _idea.TotalCostsLifeCyclePerProduct_Variants;

                // Refreshing the post grid makes its rows show the values that were just derived.
                dgPostCondition.Items.Refresh();
            }
        }

        /// <summary>
        /// Each time a tab gets focus, the save brush is re-checked against the change tracker.
        /// </summary>
        private void tab_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateTabData();
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// With bChangesOnly false, the two development cost boxes re-read their bound values
        /// first. The description typing path passes true to skip that. In both cases the save
        /// brush then follows HasChanges.
        /// </summary>
        private void UpdateTabData(bool bChangesOnly = false)
        {
            if (!bChangesOnly)
            {
                txtDevCostsEst.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                txtDevCostsEstPart.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            }
            if (_db.ChangeTracker.HasChanges()) { SaveButton = Brushes.Red; }
            else { SaveButton = Brushes.Black; }
        }
        /// <summary>
        /// Buffer fields are copied before the save question so that computed totals are part of
        /// what gets saved. A true answer closes with DialogResult true, a false answer cancels the
        /// close, and null closes with DialogResult equal to _saved.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                UpdateBufferFields();
                var db = Common.CheckAndSaveChanges(_db, _ctrlIdea.Save);
                if (db != null) { if (db.Value) { base.DialogResult = true; } else { e.Cancel = true; } }
                else { base.DialogResult = _saved ? _saved : false; }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Without read permission the window is hidden first, so it does not show behind the
        /// message, and is then closed.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (!UserToken.CheckAuth(enAuthObject.Idea, enAuthActivity.Read))
            {
                Visibility = Visibility.Hidden;
                CommonMsg.NoPermission();
                Close();
            }
        }
        #endregion

        #region Eigenschaftsliste
        /// <summary>
        /// Marks every post item that came from a pre item. Highlighting is reset first, then each
        /// of the six numeric fields that differs from the source item gets a Wheat background.
        /// Post items without a source item are not touched. Example: LaborCost 10 against a source
        /// value of 12 marks LaborCost only.
        /// </summary>
        private void SetItemColors()
        {
            foreach (var IdeaPost in Idea.IdeaItemsPost)
            {
                if (IdeaPost.SourceItem != null)
                {
                    IdeaPost.Init_Backgrounds();

                    if (IdeaPost.LaborCost != IdeaPost.SourceItem.LaborCost) { IdeaPost.LaborCost_Background = "Wheat"; }
                    if (IdeaPost.PartCost != IdeaPost.SourceItem.PartCost) { IdeaPost.PartCost_Background = "Wheat"; }
                    if (IdeaPost.NumberOfParts != IdeaPost.SourceItem.NumberOfParts) { IdeaPost.NumberOfParts_Background = "Wheat"; }
                    if (IdeaPost.ManuInvest != IdeaPost.SourceItem.ManuInvest) { IdeaPost.ManuInvest_Background = "Wheat"; }
                    if (IdeaPost.AssemblyInvest != IdeaPost.SourceItem.AssemblyInvest) { IdeaPost.AssemblyInvest_Background = "Wheat"; }
                    if (IdeaPost.PartWeight != IdeaPost.SourceItem.PartWeight) { IdeaPost.PartWeight_Background = "Wheat"; }
                }
            }
        }

        /// <summary>
        /// Fills the total labels of the pre list using the current culture. An empty list shows
        /// zero for every total.
        /// </summary>
        private void UpdateTotalsPre()
        {
            var lbl = TordeBex.Properties.Resources.LBL_TOTAL;

            var culture = CultureInfo.CurrentCulture;

            lblLaborCostTotalPre.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_LABORCOST + ": " + Idea.IdeaItemsPre.Sum(i => i.LaborCost)
                .ToString("C", culture);

            // Part cost is multiplied by the number of parts for each item. Example: 2.50 × 4 plus
            // 1.00 × 10 gives 20.00.
            lblPartCostTotalPre.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_PARTCOST + ": " + Idea.IdeaItemsPre.Sum(i => i.PartCost * i.NumberOfParts)
                .ToString("C", culture);

            // Investment totals use the C0 format, so they are shown without decimals.
            lblManuInvestTotalPre.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_MANUINVEST + ": " + Idea.IdeaItemsPre.Sum(i => i.ManuInvest)
                .ToString("C0", culture);

            lblAssemblyInvestTotalPre.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_ASSEMBLYINVEST + ": " + Idea.IdeaItemsPre.Sum(i => i.AssemblyInvest)
                .ToString("C0", culture);

            // The weight total has five decimals and the project's weight unit appended.
            lblWeightTotalPre.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_WEIGHT + ": " + Idea.IdeaItemsPre.Sum(i => i.WeightSum).ToString("N5") + " " + _idea.Project.ProjectWeightUnit;
        }
        /// <summary>
        /// Same as UpdateTotalsPre, but over the post list and into the post labels.
        /// </summary>
        private void UpdateTotalsPost()
        {
            var lbl = TordeBex.Properties.Resources.LBL_TOTAL;

            var culture = CultureInfo.CurrentCulture;

            lblLaborCostTotalPost.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_LABORCOST + ": " + Idea.IdeaItemsPost.Sum(i => i.LaborCost)
                .ToString("C", culture);

            lblPartCostTotalPost.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_PARTCOST + ": " + Idea.IdeaItemsPost.Sum(i => i.PartCost * i.NumberOfParts)
                .ToString("C", culture);

            lblManuInvestTotalPost.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_MANUINVEST + ": " + Idea.IdeaItemsPost.Sum(i => i.ManuInvest)
                .ToString("C0", culture);

            lblAssemblyInvestTotalPost.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_ASSEMBLYINVEST + ": " + Idea.IdeaItemsPost.Sum(i => i.AssemblyInvest)
                .ToString("C0", culture);

            lblWeightTotalPost.Text = lbl + " " +
                TordeBex.Properties.Resources.LBL_WEIGHT + ": " + Idea.IdeaItemsPost.Sum(i => i.WeightSum).ToString("N5") + " " + _idea.Project.ProjectWeightUnit;
        }
        /// <summary>
        /// Opens the report window modally, owned by this window, for the current idea.
        /// </summary>
        private void cmdPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winRepIdeaDetails win = new winRepIdeaDetails();
                win.Owner = this;
                win.Idea = Idea;
                win.ShowDialog();
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }

        #region Daten- und Kennzifferneingabe
        /// <summary>
        /// A row whose item has no Idea yet is taken to be a new row created by the grid. A
        /// SortOrder of 0 is replaced by one more than the highest in the list, and the item is
        /// added to the context. Example: orders 1, 2 and 5 give the new row 6.
        /// </summary>
        private void dgPreCondition_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                IdeaItemPre ip = e.Row.Item as IdeaItemPre;
                if (!_refresh && (ip != null) && (ip.Idea == null))
                {
                    if (ip.SortOrder == 0) { ip.SortOrder = Idea.IdeaItemsPre.Select(p => p.SortOrder).Max() + 1; }
                    _db.Add(ip);
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Same as the pre grid handler, but for post items.
        /// </summary>
        private void dgPostCondition_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                IdeaItemPost ip = e.Row.Item as IdeaItemPost;
                if (!_refresh && (ip != null) && (ip.Idea == null))
                {
                    if (ip.SortOrder == 0) { ip.SortOrder = Idea.IdeaItemsPost.Select(p => p.SortOrder).Max() + 1; }
                    _db.Add(ip);
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }

        /// <summary>
        /// An action without a Client is taken to be a new grid row. It gets a due date that many
        /// default days after today, at midnight, plus default status and priority looked up by
        /// their default IDs. An ActionAssign links it to this idea. The action is added through
        /// the action controller and the link through the context.
        /// </summary>
        private void dgActions_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                Action item = e.Row.Item as Action;
                if (!_refresh && (item != null) && (item.Client == null))
                {
                    item.DueDate = DateTime.Now.Date.AddDays(UserToken.Defaults.Action_DueDate_Days);
                    item.Status = new ActionStatusController(_db).GetList().Find(s => s.ID == UserToken.Defaults.Action_Status_ID);
                    // The status object is taken from the list bound to the status combo box, and
                    // that object is what the action keeps.
                    item.Status = (cboActionStatus.ItemsSource as List<ActionStatus>).Find(s => s.ID == UserToken.Defaults.Action_Status_ID);
                    item.Priority = (cboPriority.ItemsSource as List<ActionPriority>).Find(p => p.ID == UserToken.Defaults.Action_Priority_ID);

                    ActionAssign assign = new ActionAssign() { Action = item, Idea = Idea };

                    _ctrlAction.Add(item);
                    _db.Add(assign);
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }

        /// <summary>
        /// New restriction rows are added to the context as they appear. No defaults are set here;
        /// cboVariation_SelectionChanged fills the share later.
        /// </summary>
        private void dgRestrictions_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                IdeaVariantRestriction vr = e.Row.Item as IdeaVariantRestriction;
                if (!_refresh && (vr != null) && (vr.Idea == null)) { _db.Add(vr); }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// A new second product starts with a direct cost equal to the idea's current variant
        /// direct cost, so the user only adjusts the difference.
        /// </summary>
        private void dgSeconds_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                IdeaSecond vr = e.Row.Item as IdeaSecond;
                if (!_refresh && (vr != null) && (vr.Idea == null))
                {
                    vr.DirectCost = Idea.DirectCosts_Variants;
                    _db.Add(vr);
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }

        /// <summary>
        /// Adds rows parsed from tab-separated clipboard text to the pre list.
        /// </summary>
        private void cmdPastePre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PasteFromTemplate(Idea.IdeaItemsPre);
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Copies pre items into the post list. With Yes, the post list is emptied first and every
        /// pre item is cloned. With No, only pre items that no post item names as SourceItem are
        /// cloned. Any other answer clones nothing. Pre items are taken in SortOrder order.
        /// Example: pre items A and B with a post clone of A, answered No, adds a clone of B only.
        /// </summary>
        private void cmdPastePost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult confirmResult = CommonMsg.PasteIdeaPostQuery();
                if (confirmResult == MessageBoxResult.Yes)
                {
                    // The SortOrder sort is removed before the bulk change and added back at the
                    // end, so rows are not re-sorted during the inserts.
                    dgPostCondition.Items.SortDescriptions.Clear();
                    Idea.IdeaItemsPost.Clear(); // löscht bestehende Post-Maßnahmen
                }

                foreach (IdeaItemPre preItem in Idea.IdeaItemsPre.OrderBy(i => i.SortOrder))
                {

                    if ((confirmResult == MessageBoxResult.Yes)
                        || ((confirmResult == MessageBoxResult.No)
                        && (Idea.IdeaItemsPost.FirstOrDefault(i => i.SourceItem == preItem) == null)))
                    {
                        var ip = preItem.CloneAsPostItem();
                        Idea.IdeaItemsPost.Add(ip);
                        _db.Add(ip);
                    }
                }

                dgPostCondition.Items.Refresh();

                dgPostCondition.Items.SortDescriptions.Add(
                    new SortDescription("SortOrder", ListSortDirection.Ascending));

                UpdateTabData();
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Parses clipboard text split on Environment.NewLine and skips empty lines. Each line is
        /// split on tabs into up to eight columns: description (trimmed), part number, labor cost,
        /// part cost, number of parts, assembly investment, manufacturing investment and part
        /// weight. Extra columns are ignored and empty cells become 0. Convert uses the current
        /// culture, so decimal separators must match it. Example: "Clip\tX1\t1.5\t\t3" under a
        /// dot-decimal culture gives labor cost 1.5, part cost 0 and 3 parts.
        /// </summary>
        private void PasteFromTemplate<T>(List<T> ideaItems) where T : IdeaItem
        {
            dgPreCondition.Items.SortDescriptions.Clear();

            int iLineNo = 0;

            string[] allLines = Clipboard.GetText().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            foreach (var line in allLines)
            {
                // The counter is 1-based and counts empty lines too, so the line number in an
                // error message matches the line in the clipboard text.
                iLineNo += 1;

                if (line == String.Empty) { continue; }

                var item = (IdeaItem)Activator.CreateInstance(typeof(T));

                int iWorde = 0;
                try
                {
                    string[] Worde = line.Split("\t");
                    foreach (string wort in Worde)
                    {
                        iWorde += 1;

                        switch (iWorde)
                        {
                            case 1: item.Description = wort.Trim(); break;
                            case 2: item.Partnumber = wort; break;
                            case 3: item.LaborCost = wort == String.Empty ? 0 : Convert.ToDecimal(wort); break;
                            case 4: item.PartCost = wort == String.Empty ? 0 : Convert.ToDecimal(wort); break;
                            case 5: item.NumberOfParts = wort == String.Empty ? 0 : Convert.ToInt32(wort); break;
                            case 6: item.AssemblyInvest = wort == String.Empty ? 0 : Convert.ToDecimal(wort); break;
                            case 7: item.ManuInvest = wort == String.Empty ? 0 : Convert.ToDecimal(wort); break;
                            case 8: item.PartWeight = (float)(wort == String.Empty ? 0 : Convert.ToDouble(wort)); break;
                            default:
                                break;
                        }
                    }

                    // An empty list starts numbering at 1; otherwise the new item goes one past
                    // the highest SortOrder.
                    if (ideaItems.Count() == 0) { item.SortOrder = 1; }
                    else { item.SortOrder = ideaItems.Select(p => p.SortOrder).Max() + 1; }

                    ideaItems.Add((T)item);
                    _db.Add(item);

                }
                catch (FormatException)
                {
                    // A line that fails to parse is skipped and the following lines are still
                    // processed. The message is queued so the loop finishes first. Other
                    // exceptions, such as an overflow, leave the loop and reach the caller's
                    // handler, and rows added before that point stay added.
                    Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        CommonMsg.FormatError(iLineNo);
                    }));

                }
            }

            // The brush is set red even when no line was accepted.
            SaveButton = Brushes.Red;

            dgPreCondition.Items.Refresh();
            dgPreCondition.Items.SortDescriptions.Add(
                new SortDescription("SortOrder", ListSortDirection.Ascending));
        }
        #endregion

        /// <summary>
        /// When a variant is picked for the selected restriction row and its share is still 0, the
        /// variant's default share is copied in. A share that is already set is kept. Example: a
        /// share of 0 and a variant share of 0.3 give 0.3.
        /// </summary>
        private void cboVariation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems.Count > 0)
                {
                    IdeaVariantRestriction vr = (IdeaVariantRestriction)dgRestrictions.SelectedItem;
                    if (vr.VariantShare == 0)
                    {
                        ProductVariant variant = (ProductVariant)e.AddedItems[0];
                        vr.VariantShare = variant.VariantShare;
                        OnPropertyChanged("ProductVariant");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }

        /// <summary>
        /// Reacts only to the placeholder entry. If the project already has a meeting on the
        /// selected action's due date, that meeting is selected and assigned. Otherwise the worker
        /// creates one, and it is not restarted while it is busy. Selections made while _refresh is
        /// true, or with nothing selected, are ignored.
        /// </summary>
        private void cboMeeting_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (_refresh || (sender as ComboBox).SelectedItem == null) { return; }
                if ((sender as ComboBox).SelectedItem  is ProjectMeeting prjMeeting)
                {
                    if (prjMeeting.Name == NewMeetingName())
                    {
                        _selAction = dgActions.SelectedItem as Action;
                        if (_selAction != null)
                        {
                            // The comparison uses the date part of the due date, so an action due
                            // at any time of a day matches a meeting on that day.
                            ProjectMeeting meeting = Idea.Project.ProjectMeetings.Where(m => m.Date == _selAction.DueDate.Value.Date).FirstOrDefault();
                            if (meeting != null)
                            {
                                (sender as ComboBox).SelectedItem = meeting;
                                _selAction.Meeting = meeting;
                                OnPropertyChanged("Action");

                                // The message is queued so it appears after the selection change
                                // has finished updating the combo box.
                                Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    CommonMsg.MeetingSelected(_selAction.DueDate.Value);
                                }));
                            }
                            else
                            {
                                if (!bgWorkProgress.IsBusy)
                                {
                                    Common.CursorWait();
                                    bgWorkProgress.RunWorkerAsync();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { Common.CursorDefault(); Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Builds a meeting for the current client on the action's due date, with the
        /// generated-meeting name. It is added to the project's meetings and to the context, then
        /// set as the action's meeting. Nothing happens when no action is selected.
        /// </summary>
        private void bgWorkProgress_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_selAction != null)
            {
                ProjectMeeting meeting = new ProjectMeeting()
                {
                    ClientID = UserToken.Client.ID,
                    Date = _selAction.DueDate.Value.Date,
                    Name = TordeBex.Properties.Resources.OBJ_GENERATED_MEETING
                };
                Idea.Project.ProjectMeetings.Add(meeting);
                _db.Add(meeting);
                _selAction.Meeting = meeting;
            }
        }
        /// <summary>
        /// Runs after DoWork: saves, detaches the new meeting the way LoadMeetings detaches the
        /// others, adds it to the combo box list sorted newest first, ends the grid edit and
        /// reports the date.
        /// </summary>
        private void bgWorkProgress_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                SaveChanges();

                ProjectMeeting meeting = _selAction.Meeting;
                _ctrlIdea.Detach(meeting);

                var l = new List<ProjectMeeting>();
                l = cboMeeting.ItemsSource as List<ProjectMeeting>;

                l.Add(meeting);
                // A new sorted list is assigned so the combo box rebinds and the new meeting
                // appears in date order.
                cboMeeting.ItemsSource = l.OrderByDescending(m => m.Date).ToList();

                OnPropertyChanged("Action");

                dgActions.CancelEdit();
                Common.CursorDefault();
                CommonMsg.MeetingGenerated(meeting.Date);
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }

        /// <summary>
        /// Rebuilds the cost chart. Stacked column series1 holds three cost categories for the idea
        /// plus one definition for each second product. The colour index is the number of
        /// definitions already present, so the idea gets 0, the first second product 1, and so on.
        /// A weight series and a right-hand axis are built as well. Example: direct cost 2.00 with
        /// 10,000 lifecycle pieces and 4,000 amortization pieces gives 20,000 and 8,000.
        /// </summary>
        public void BuildChart()
        {
            var project = Idea.Project;

            StackedColumnSeries series1 = new StackedColumnSeries();
            StackedColumnSeries series2 = new StackedColumnSeries();
            List<ChartCostsData> data = new List<ChartCostsData>();

            // series1
            data = new List<ChartCostsData>();
            data.Add(new ChartCostsData()
            {
                CostLabel = Properties.Resources.LBL_DIRECTCOSTS_LC,
                Customer = project.Customer,
                Costs = Idea.DirectCosts_Variants * (decimal)project.LifeCycleManuQuant
            });
            data.Add(new ChartCostsData()
            {
                CostLabel = Properties.Resources.LBL_DIRECTCOSTS_AMORT,
                Customer = project.Customer,
                Costs = Idea.DirectCosts_Variants * (decimal)project.AmortManuQuant
            });
            data.Add(new ChartCostsData()
            {
                CostLabel = Properties.Resources.LBL_INVESTCOSTS,
                Customer = project.Customer,
                Costs = Idea.InvestmentCosts_Total
            });

            // series2
            List<ChartCostsData> data2 = new List<ChartCostsData>();
            data2.Add(new ChartCostsData()
            {
                CostLabel = Properties.Resources.LBL_WEIGHT,
                Customer = project.Customer,
                Costs = (decimal)Idea.Weight_Def
            });

            SeriesDefinition SD1 = new SeriesDefinition()
            {
                Title = Idea.Project.Customer,
                IndependentValuePath = "CostLabel",
                DependentValuePath = "Costs"
            };
            SeriesDefinition SD2 = new SeriesDefinition()
            {
                Title = Idea.Project.Customer,
                IndependentValuePath = "CostLabel",
                DependentValuePath = "Costs"
            };

            Style style1 = new Style(typeof(ColumnDataPoint));
            style1.Setters.Add(new Setter(Control.BackgroundProperty, Common.GetChartColor(series1.SeriesDefinitions.Count)));
            SD1.DataPointStyle = style1;

            Style style2 = new Style(typeof(ColumnDataPoint));
            style2.Setters.Add(new Setter(Control.BackgroundProperty, Common.GetChartColor(series2.SeriesDefinitions.Count)));
            SD2.DataPointStyle = style2;

            SD1.ItemsSource = data;
            series1.SeriesDefinitions.Add(SD1);

            // series2
            SD2.ItemsSource = data2;
            series2.SeriesDefinitions.Add(SD2);

            foreach (var sec in Idea.IdeaSeconds)
            {
                data = new List<ChartCostsData>();
                data.Add(new ChartCostsData()
                {
                    CostLabel = Properties.Resources.LBL_DIRECTCOSTS_LC,
                    Customer = sec.Product,
                    Costs = sec.DirectCost * (decimal)sec.QuantityLC
                });
                // The amortization share of a second product is its lifecycle direct cost scaled
                // by the project's ratio of amortization quantity to lifecycle quantity.
                data.Add(new ChartCostsData()
                {
                    CostLabel = Properties.Resources.LBL_DIRECTCOSTS_AMORT,
                    Customer = sec.Product,
                    Costs = sec.DirectCost * (decimal)sec.QuantityLC * (decimal)(project.AmortManuQuant / project.LifeCycleManuQuant)
                });
                // The investment column of a second product adds its extra tooling cost and its
                // extra engineering cost.
                data.Add(new ChartCostsData()
                {
                    CostLabel = Properties.Resources.LBL_INVESTCOSTS,
                    Customer = sec.Product,
                    Costs = sec.AddToolingDirectCost + sec.EngineerAddCost
                });

                SD1 = new SeriesDefinition()
                {
                    Title = sec.Product,
                    IndependentValuePath = "CostLabel",
                    DependentValuePath = "Costs"
                };
                style1 = new Style(typeof(ColumnDataPoint));
                style1.Setters.Add(new Setter(Control.BackgroundProperty, Common.GetChartColor(series1.SeriesDefinitions.Count)));
                SD1.DataPointStyle = style1;

                SD1.ItemsSource = data;
                series1.SeriesDefinitions.Add(SD1);
            }

            // Axes and series are cleared first so repeated calls do not stack duplicates.
            chartCosts.Axes.Clear();
            LinearAxis numericAxis1 = new LinearAxis();
            numericAxis1.Orientation = AxisOrientation.Y;
            numericAxis1.Location = AxisLocation.Left;
            Style style = new Style(typeof(AxisLabel));
            // The comma before K divides by 1,000, so 1,500,000 is shown as "1,500K".
            style.Setters.Add(new Setter(AxisLabel.StringFormatProperty, "{0:#,##0,K}"));
            numericAxis1.AxisLabelStyle = style;
            chartCosts.Axes.Add(numericAxis1);
            series1.DependentAxis = numericAxis1;

            LinearAxis numericAxis2 = new LinearAxis();
            numericAxis2.Orientation = AxisOrientation.Y;
            numericAxis2.Location = AxisLocation.Right;
            chartCosts.Axes.Add(numericAxis2);
            series2.DependentAxis = numericAxis2;

            // The legend entries of the weight series are shrunk to zero size so they take no
            // space.
            foreach (LegendItem item in series2.LegendItems)
            {
                item.Width = 0;
                item.Height = 0;
            }

            chartCosts.Series.Clear();

            chartCosts.Series.Add(series1);

            // These cost text boxes re-read their bound values so they match the numbers just
            // charted.
            txtDirectCosts.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTotalCostsAmort_Variants.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTotalCostsLifeCycle_Variants.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTotalCostsAmortByTime_Variants.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            txtTotalCostsLifeCycleByTime_Variants.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        /// <summary>
        /// Moving to another cell recalculates the pre totals and notifies Idea, so values derived
        /// from the items refresh.
        /// </summary>
        private void dgPreCondition_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateTotalsPre();
                OnPropertyChanged("Idea");
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        private void dgPostCondition_CurrentCellChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateTotalsPost();
                OnPropertyChanged("Idea");
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Recolours changed post fields on every selection change. Errors are ignored here, so no
        /// message interrupts cell selection.
        /// </summary>
        private void dgPostCondition_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            try
            {
                SetItemColors();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Handles the NotApplicable check box of a post item. Checking it zeroes the six values.
        /// Unchecking restores them from the source item, but only for items that have one. The
        /// checked value is compared with NotApplicable so that the restore happens only when the
        /// box was toggled in this edit.
        /// </summary>
        private void dgPostCondition_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if ((e.EditingElement != null) && e.EditingElement.GetType() == typeof(CheckBox))
                {
                    CheckBox chkBox = (CheckBox)e.EditingElement;

                    if (chkBox.IsChecked == true && !e.Cancel)
                    {
                        IdeaItemPost ip = (IdeaItemPost)e.Row.Item;
                        ip.LaborCost = 0;
                        ip.PartCost = 0;
                        ip.NumberOfParts = 0;
                        ip.ManuInvest = 0;
                        ip.AssemblyInvest = 0;
                        ip.PartWeight = 0;
                    }
                    else
                    {
                        IdeaItemPost ip = (IdeaItemPost)e.Row.Item;
                        if ((ip != null) && (ip.SourceItem != null))
                        {
                            if (chkBox.IsChecked != ip.NotApplicable)
                            {
                                ip.LaborCost = ip.SourceItem.LaborCost;
                                ip.PartCost = ip.SourceItem.PartCost;
                                ip.NumberOfParts = ip.SourceItem.NumberOfParts;
                                ip.ManuInvest = ip.SourceItem.ManuInvest;
                                ip.AssemblyInvest = ip.SourceItem.AssemblyInvest;
                                ip.PartWeight = ip.SourceItem.PartWeight;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }

        }
        /// <summary>
        /// Colours a result box by the sign of its value: positive is LightCoral, negative
        /// LightGreen, zero White. Only digits, separators, minus and parentheses are kept, and a
        /// value in parentheses counts as negative. Example: "$(1,200.00)" becomes "1,200.00",
        /// which parses to 1200 and is negated to -1200, so the box turns green. Text that does not
        /// parse shows an exception message.
        /// </summary>
        private void Result_TextBox_Changed(object sender, TextChangedEventArgs e)
        {
            Boolean negativeValue = false;

            try
            {
                TextBox t = (TextBox)sender;

                string stringValue = new string((t.Text).Where(x => (char.IsNumber(x) || x == '.' || x == ',' || x == '-' || x == '(' || x == (')'))).ToArray());

                if (stringValue.Contains('(') && stringValue.Contains(')'))
                {
                    stringValue = new string((t.Text).Where(x => (char.IsNumber(x) || x == '.' || x == ',' || x == '-')).ToArray());
                    negativeValue = true;
                }

                decimal decVal = decimal.Parse(stringValue, System.Globalization.NumberStyles.Currency, System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat);

                if (negativeValue) { decVal = decVal * (-1); }

                if (decVal > 0) { t.Background = Brushes.LightCoral; }
                else if (decVal < 0) { t.Background = Brushes.LightGreen; }
                else { t.Background = Brushes.White; }

            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        #endregion

        #region Handling of Requirements
        /// <summary>
        /// Delete works only in edit mode, on a selected row that is neither being edited nor the
        /// new-item placeholder. On Yes, the action is deleted through the controller and the key
        /// passes to the grid. Any other answer marks the key handled, so the row stays.
        /// </summary>
        private void dgActions_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid dgActions && EditMode && (dgActions.SelectedIndex >= 0))
                {
                    DataGridRow dgRow = (DataGridRow)dgActions.ItemContainerGenerator.ContainerFromIndex(dgActions.SelectedIndex);

                    if ((e.Key == Key.Delete) && (!dgRow.IsEditing) && (!(Common.IsNewItemPlaceholder(dgRow))))
                    {
                        MessageBoxResult confirmResult = CommonMsg.DeleteQuery();
                        e.Handled = (confirmResult == MessageBoxResult.Yes) ? false : true;

                        if (confirmResult == MessageBoxResult.Yes)
                        {
                            _ctrlAction.Delete(dgRow.Item as Action);
                        }
                    }

                    // The new-line flag is cleared while the tab helper may commit a row, so
                    // moving with Tab does not open an extra row.
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dgActions, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Same guard as the actions grid. No or Cancel blocks the delete key; any other answer
        /// leaves removal to the grid.
        /// </summary>
        private void dgSeconds_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid dgSeconds && EditMode && (dgSeconds.SelectedIndex >= 0))
                {
                    DataGridRow dgRow = (DataGridRow)dgSeconds.ItemContainerGenerator.ContainerFromIndex(dgSeconds.SelectedIndex);

                    if ((e.Key == Key.Delete) && (!dgRow.IsEditing) && (!(Common.IsNewItemPlaceholder(dgRow))))
                    {
                        MessageBoxResult confirmResult = CommonMsg.DeleteQuery();
                        e.Handled = confirmResult switch
                        {
                            MessageBoxResult.No => true,
                            MessageBoxResult.Cancel => true,
                            _ => false
                        };
                    }

                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dgSeconds, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Same delete and Tab handling as the seconds grid, for the restriction grid.
        /// </summary>
        private void dgRestrictions_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid dgRestrictions && EditMode && (dgRestrictions.SelectedIndex >= 0))
                {
                    DataGridRow dgRow = (DataGridRow)dgRestrictions.ItemContainerGenerator.ContainerFromIndex(dgRestrictions.SelectedIndex);

                    if ((e.Key == Key.Delete) && (!dgRow.IsEditing) && (!(Common.IsNewItemPlaceholder(dgRow))))
                    {
                        MessageBoxResult confirmResult = CommonMsg.DeleteQuery();
                        e.Handled = confirmResult switch
                        {
                            MessageBoxResult.No => true,
                            MessageBoxResult.Cancel => true,
                            _ => false
                        };
                    }

                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dgRestrictions, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Moves one tab back and re-checks the save brush.
        /// </summary>
        private void cmdPrevTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), -1);
                UpdateTabData();
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Moves one tab forward and re-checks the save brush.
        /// </summary>
        private void cmdNextTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), +1);
                UpdateTabData();
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// A restriction edit changes the variant-weighted costs, so those notifications are raised
        /// and the chart is rebuilt at once.
        /// </summary>
        private void dgRestrictions_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            OnPropertyChanged("DirectCosts_Variants");
            OnPropertyChanged("TotalCostsAmortPerProduct_Variants");
            OnPropertyChanged("TotalCostsLifeCyclePerProduct_Variants");
            OnPropertyChanged("TotalCostsAmortByTime_Variants");
            OnPropertyChanged("TotalCostsLifeCycleByTime_Variants");
            BuildChart();
        }
        /// <summary>
        /// Arriving on the effect tab rebuilds the chart. Arriving on the actions tab saves first,
        /// so new actions can be linked to a stored idea.
        /// </summary>
        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_selectedTab != tabMain.SelectedIndex)
            {
                if (tabEffect.IsSelected) { BuildChart(); }
                if (tabActions.IsSelected) { SaveChanges(); }
                _selectedTab = tabMain.SelectedIndex;
            }
        }
        #endregion

        #region Sketches
        /// <summary>
        /// The full-size viewers show the raw sketch data, not the resized 32K copy.
        /// </summary>
        private void cmdFullSizePre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winShowImage win = new winShowImage();
                win.Owner = this;
                win.Image = Idea.Sketch_Pre.Data;
                win.ShowDialog();
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        private void cmdFullSizePost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winShowImage win = new winShowImage();
                win.Owner = this;
                win.Image = Idea.Sketch_Post.Data;
                win.ShowDialog();
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        private void cmdFullSizeFin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                winShowImage win = new winShowImage();
                win.Owner = this;
                win.Image = Idea.Sketch_Finished.Data;
                win.ShowDialog();
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }

        /// <summary>
        /// Replaces the pre sketch with a file, only in edit mode. Because bForce is false, a 32K
        /// copy is built only if the new sketch object has none.
        /// </summary>
        private void cmuSelectPre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    OpenFileDialog dialog = Common.SelectFile("GIF Format|*.gif|JPEG Compressed|*.jpg|PNG Portable Network Graphics Format|*.png|TIFF Tagged Image File Format|*.tif|All files (*.*)|*.*", 2);
                    if (dialog.ShowDialog().Value)
                    {
                        Idea.Sketch_Pre = Common.GetBinaryData(_db, Common.ReadFile(dialog.OpenFile() as FileStream));
                        BuildPreSmallImage(false);
                        OnPropertyChanged("Idea");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// The post sketch path forces both a fresh thumbnail and a fresh 32K copy, since the
        /// thumbnail is derived from this sketch.
        /// </summary>
        private void cmuSelectPost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    OpenFileDialog dialog = Common.SelectFile("GIF Format|*.gif|JPEG Compressed|*.jpg|PNG Portable Network Graphics Format|*.png|TIFF Tagged Image File Format|*.tif|All files (*.*)|*.*", 2);
                    if (dialog.ShowDialog().Value)
                    {
                        Idea.Sketch_Post = Common.GetBinaryData(_db, Common.ReadFile(dialog.OpenFile() as FileStream));
                        BuildThumbnail(true);
                        BuildPostSmallImage(true);
                        OnPropertyChanged("Idea");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Forces a new 32K copy for the finished sketch.
        /// </summary>
        private void cmuSelectFin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    OpenFileDialog dialog = Common.SelectFile("GIF Format|*.gif|JPEG Compressed|*.jpg|PNG Portable Network Graphics Format|*.png|TIFF Tagged Image File Format|*.tif|All files (*.*)|*.*", 2);
                    if (dialog.ShowDialog().Value)
                    {
                        Idea.Sketch_Finished = Common.GetBinaryData(_db, Common.ReadFile(dialog.OpenFile() as FileStream));
                        BuildFinishedSmallImage(true);
                        OnPropertyChanged("Idea");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Re-encodes the clipboard image as JPEG at quality 100 and stores the bytes as the pre
        /// sketch. Nothing changes when the clipboard holds no image.
        /// </summary>
        private void cmuPastePre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    var encoder = new JpegBitmapEncoder();
                    encoder.QualityLevel = 100;

                    var bitmapSource = Clipboard.GetImage();
                    if (bitmapSource != null)
                    {
                        encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                        encoder.Save(ms);

                        byte[] ImageData = ms.ToArray();
                        ms.Close();

                        Idea.Sketch_Pre = Common.GetBinaryData(_db, ImageData);
                        BuildPreSmallImage(false);
                        OnPropertyChanged("Idea");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Same as pasting the pre sketch, but for the post sketch, and it also rebuilds the
        /// thumbnail.
        /// </summary>
        private void cmuPastePost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    var encoder = new JpegBitmapEncoder();
                    encoder.QualityLevel = 100;

                    var bitmapSource = Clipboard.GetImage();
                    if (bitmapSource != null)
                    {
                        encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                        encoder.Save(ms);

                        var ImageData = ms.ToArray();
                        ms.Close();

                        Idea.Sketch_Post = Common.GetBinaryData(_db, ImageData);
                        BuildThumbnail(true);
                        BuildPostSmallImage(true);
                        OnPropertyChanged("Idea");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Same JPEG re-encoding, stored as the finished sketch.
        /// </summary>
        private void cmuPasteFin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    var encoder = new JpegBitmapEncoder();
                    encoder.QualityLevel = 100;

                    var bitmapSource = Clipboard.GetImage();
                    if (bitmapSource != null)
                    {
                        encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                        encoder.Save(ms);

                        byte[] ImageData = ms.ToArray();
                        ms.Close();

                        Idea.Sketch_Finished = Common.GetBinaryData(_db, ImageData);
                        BuildFinishedSmallImage(true);
                        OnPropertyChanged("Idea");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Only the first dropped file is read, and its bytes are stored unchanged, without any
        /// format conversion.
        /// </summary>
        private void imgSketchPre_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    if (files.Length > 0)
                    {
                        byte[] data = File.ReadAllBytes(files[0]);

                        Idea.Sketch_Pre = Common.GetBinaryData(_db, data);
                        BuildPreSmallImage(false);
                        OnPropertyChanged("Idea");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Dropping onto the post sketch also rebuilds the thumbnail and the 32K copy.
        /// </summary>
        private void imgSketchPost_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    if (files.Length > 0)
                    {
                        byte[] data = File.ReadAllBytes(files[0]);

                        Idea.Sketch_Post = Common.GetBinaryData(_db, data);
                        BuildThumbnail(true);
                        BuildPostSmallImage(true);
                        OnPropertyChanged("Idea");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Same drop handling, for the finished sketch.
        /// </summary>
        private void imgSketchFin_Drop(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    if (files.Length > 0)
                    {
                        byte[] data = File.ReadAllBytes(files[0]);

                        Idea.Sketch_Finished = Common.GetBinaryData(_db, data);
                        BuildFinishedSmallImage(true);
                        OnPropertyChanged("Idea");
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Clearing the sketch marks the save button red at once, because no change-tracker check
        /// runs here.
        /// </summary>
        private void cmuRemovePre_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Idea.Sketch_Pre = null;
                SaveButton = Brushes.Red;
                OnPropertyChanged("Idea");
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        private void cmuRemovePost_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Idea.Sketch_Post = null;
                // The thumbnail is cleared together with the post sketch, since it is derived from
                // that sketch.
                Idea.Sketch_Post_Thumbnail = null;
                SaveButton = Brushes.Red;
                OnPropertyChanged("Idea");
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        private void cmuRemoveFin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Idea.Sketch_Finished = null;
                SaveButton = Brushes.Red;
                OnPropertyChanged("Idea");
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Builds the meeting list from the project's meetings, detaching each one from the
        /// context. A detached placeholder dated DateTime.MaxValue is added, which the newest-first
        /// sort puts at the top. _refresh is set around the rebinding so the selection handler
        /// ignores it.
        /// </summary>
        private void LoadMeetings()
        {
            var meetings = new List<ProjectMeeting>();
            foreach (ProjectMeeting meeting in Idea.Project.ProjectMeetings)
            {
                _ctrlIdea.Detach(meeting);
                meetings.Add(meeting);
            }

            ProjectMeeting newMeeting = new ProjectMeeting() { Date = DateTime.MaxValue, Name = NewMeetingName() };
            _ctrlIdea.Detach(newMeeting);
            meetings.Insert(0, newMeeting);

            _refresh = true;
            cboMeeting.ItemsSource = meetings.OrderByDescending(m => m.Date).ToList();
            _refresh = false;
        }

        /// <summary>
        /// When a real meeting is chosen in the Meeting column, the action's due date moves to that
        /// meeting's date. The placeholder and default dates are excluded by the MinValue and
        /// MaxValue checks.
        /// </summary>
        private void dgActions_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditingElement != null && e.EditingElement.GetType() == typeof(ComboBox))
            {
                ComboBox combo = (ComboBox)e.EditingElement;
                if (((DataGridComboBoxColumn)((DataGridCell)combo.Parent).Column).SortMemberPath == "Meeting")
                {
                    if (combo.SelectedItem != null && combo.SelectedItem is ProjectMeeting)
                    {
                        ProjectMeeting selectedMeeting = combo.SelectedItem as ProjectMeeting;
                        if (selectedMeeting.Date != DateTime.MinValue && selectedMeeting.Date != DateTime.MaxValue)
                        {
                            Action action = (Action)dgActions.SelectedItem;
                            if (action.DueDate != selectedMeeting.Date)
                            {
                                action.DueDate = selectedMeeting.Date;
                                OnPropertyChanged("DueDate");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After a Yes answer, removes every post item that matches its source item in all ten
        /// compared fields, and removes that source pre item too. Matches are collected first and
        /// removed afterwards, so no list changes while it is being looped over. Example: an
        /// unchanged clone of A removes both A and the clone, while a clone with a changed labor
        /// cost keeps both.
        /// </summary>
        private void cmdSync_Click(object sender, RoutedEventArgs e)
        {
            var lstPre = new List<IdeaItemPre>();
            var lstPost = new List<IdeaItemPost>();
            try
            {
                var result = CommonMsg.SyncIdeaItems();

                if (result == MessageBoxResult.Yes)
                {
                    foreach (IdeaItemPost IdeaPost in Idea.IdeaItemsPost)
                    {
                        if (IdeaPost.SourceItem != null &&
                            IdeaPost.Description == IdeaPost.SourceItem.Description &&
                            IdeaPost.Comment == IdeaPost.SourceItem.Comment &&
                            IdeaPost.Partnumber == IdeaPost.SourceItem.Partnumber &&
                            IdeaPost.LaborCost == IdeaPost.SourceItem.LaborCost &&
                            IdeaPost.PartCost == IdeaPost.SourceItem.PartCost &&
                            IdeaPost.ManuInvest == IdeaPost.SourceItem.ManuInvest &&
                            IdeaPost.AssemblyInvest == IdeaPost.SourceItem.AssemblyInvest &&
                            IdeaPost.NumberOfParts == IdeaPost.SourceItem.NumberOfParts &&
                            IdeaPost.PartWeight == IdeaPost.SourceItem.PartWeight)
                        {
                            lstPost.Add(IdeaPost);
                            lstPre.Add(IdeaPost.SourceItem);
                        }
                    }

                    foreach (IdeaItemPost IdeaPost in lstPost)
                    {
                        Idea.IdeaItemsPost.Remove(IdeaPost);
                    }
                    foreach (IdeaItemPre IdeaPre in lstPre)
                    {
                        Idea.IdeaItemsPre.Remove(IdeaPre);
                    }

                    // The grids are refreshed and their sort added back only when something was
                    // removed.
                    if (lstPost.Count > 0)
                    {
                        dgPreCondition.Items.Refresh();
                        dgPostCondition.Items.Refresh();

                        dgPreCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
                        dgPostCondition.Items.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
                        UpdateTabData();
                    }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }

        /// <summary>
        /// Commits the current row without opening a new line and, in edit mode, saves pending
        /// changes first. Then it opens the selected action in the action list window with the same
        /// edit state. A true dialog result reloads that action from the database.
        /// </summary>
        private void dgActions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (dgActions.SelectedItem != null)
                {
                    Common.CursorWait();
                    gridNewLineOnCommit = false;
                    dgActions.CommitEdit(DataGridEditingUnit.Row, true);
                    gridNewLineOnCommit = true;

                    if (EditMode) // needed to save new actions properly
                    {
                        if (_db.ChangeTracker.HasChanges())
                        {
                            if (!_ctrlIdea.Save()) // save action first to update the lists properly
                            {
                                Common.CursorDefault();
                                return;
                            }
                            else if (!_db.Action.Any(m => m.ID == ((Action)dgActions.SelectedItem).ID)) { SaveChanges(); }   // save idea to map action with idea
                        }
                    }

                    winActionList win = new winActionList();
                    win.Owner = this;
                    win.EditMode = EditMode;
                    win.EditButton = EditButton;
                    win.ReadOnly = ReadOnly;
                    win.HideTree = true;

                    win.Action = ((Action)dgActions.SelectedItem);
                    Common.CursorDefault();
                    if ((bool)win.ShowDialog()) { RefreshGrid(win.Action); }
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// With no action, or one whose ID is not in Actions, every action is reloaded; otherwise
        /// only the matching one is. Reload replaces the entity's values with the database values,
        /// so unsaved edits to a reloaded action are dropped.
        /// </summary>
        private void RefreshGrid(Action action = null)
        {
            if (action == null) { foreach (var act in Actions) { _db.Entry(act).Reload(); } }
            else
            {
                action = Actions.FirstOrDefault(a => a.ID == action.ID);
                if (action == null) { foreach (var act in Actions) { _db.Entry(act).Reload(); } }
                else { _db.Entry(action).Reload(); }
            }
            OnPropertyChanged("Actions");
            dgActions.Items.Refresh();
        }
        #endregion

        #region Misc
        /// <summary>
        /// Copies the idea's ID as text and confirms with a message showing the same ID.
        /// </summary>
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
                // The window's ToString value selects which manual page opens.
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }

        /// <summary>
        /// Opens a new line after a row edit unless a key or double-click handler has cleared the
        /// flag.
        /// </summary>
        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (gridNewLineOnCommit) { Common.DataGrid_EditNewLine(sender as DataGrid); }
        }

        /// <summary>
        /// Tab moves to the next row in edit mode, with the new-line flag cleared during the move.
        /// </summary>
        private void dgPreCondition_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid dgPreCondition && EditMode && (dgPreCondition.SelectedIndex >= 0))
                {
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dgPreCondition, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Same Tab handling, for the post grid.
        /// </summary>
        private void dgPostCondition_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is DataGrid dgPostCondition && EditMode && (dgPostCondition.SelectedIndex >= 0))
                {
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dgPostCondition, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        /// <summary>
        /// Builds a 100×100 thumbnail of the post sketch, only in edit mode, when none exists yet
        /// or when forced. The save brush is then re-checked, because the entity just changed.
        /// </summary>
        private void BuildThumbnail(bool bForce)
        {
            if ((_idea.Sketch_Post != null) && EditMode && ((_idea.Sketch_Post_Thumbnail == null) || bForce))
            {
                _idea.Sketch_Post_Thumbnail = Common.GetThumbnailImage(_idea.Sketch_Post.Data, 100, 100);
                UpdateTabData();
            }
        }
        /// <summary>
        /// Same pattern, building a copy of the pre sketch resized to a 32000 limit.
        /// </summary>
        private void BuildPreSmallImage(bool bForce)
        {
            if ((_idea.Sketch_Pre != null) && EditMode && ((_idea.Sketch_Pre.ImageMax32K == null) || bForce))
            {
                _idea.Sketch_Pre.ImageMax32K = Common.ResizeImage(_idea.Sketch_Pre.Data, 32000);
                UpdateTabData();
            }
        }
        /// <summary>
        /// Same pattern, for the post sketch.
        /// </summary>
        private void BuildPostSmallImage(bool bForce)
        {
            if ((_idea.Sketch_Post != null) && EditMode && ((_idea.Sketch_Post.ImageMax32K == null) || bForce))
            {
                _idea.Sketch_Post.ImageMax32K = Common.ResizeImage(_idea.Sketch_Post.Data, 32000);
                UpdateTabData();
            }
        }
        /// <summary>
        /// Same pattern, for the finished sketch.
        /// </summary>
        private void BuildFinishedSmallImage(bool bForce)
        {
            if ((_idea.Sketch_Finished != null) && EditMode && ((_idea.Sketch_Finished.ImageMax32K == null) || bForce))
            {
                _idea.Sketch_Finished.ImageMax32K = Common.ResizeImage(_idea.Sketch_Finished.Data, 32000);
                UpdateTabData();
            }
        }

        /// <summary>
        /// Pushes the typed text into the idea at once so the change tracker sees it. The save
        /// brush check is queued to run after the text change completes. It passes bChangesOnly
        /// true, so the cost boxes are not re-read on every keystroke.
        /// </summary>
        private void txtDescription_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                txtDescription.GetBindingExpression(TextBox.TextProperty).UpdateSource();

                Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    UpdateTabData(true);
                }));
            }
            catch (Exception ex) { Common.ShowException(ex, Dispatcher); }
        }
        #endregion
    }
}
