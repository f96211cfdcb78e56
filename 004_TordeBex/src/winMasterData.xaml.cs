/*
 * Provides an editing window for many master-data lists, all tracked by one shared Entity
 * Framework context so pending edits from every tab are saved together. A tab's list and
 * controller are loaded the first time that tab is selected. New grid rows are attached to the
 * context as they load. Cell edits on Lang rows are copied onto their base entities, and deletes
 * are checked for use and confirmed first. Editing requires a valid license, admin rights and a
 * lock taken when edit mode starts. Saving calls every existing controller and merges their
 * results, and leaving edit mode or closing the window asks about unsaved changes. Client rows are
 * held to licensed limits on non-demo and demo clients.
 */
using QualeMex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using TorvoVex;
using TorvoVex.Controller;
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System.Runtime.CompilerServices;
using System.Windows.Input;


namespace TordeBex
{
    public partial class winMasterData : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Single context handed to every controller built in this window, so every tab's pending
        /// edits sit in one change tracker. HasChanges on this tracker decides both the save prompt
        /// in CheckAndSaveChanges and the colour of the save button in tab_GotFocus.
        /// </summary>
        private TordeBexContext _db;
        /// <summary>
        /// Set to true once a SaveChanges call ends with a combined result of true, and never
        /// reset. Window_Closing reads it so the dialog still reports success when the user
        /// declines to save later edits.
        /// </summary>
        private bool _saved;
        /// <summary>
        /// Gate read by DataGrid_RowEditEnding. Grid_PreviewKeyDown clears it only while
        /// Common.DataGrid_NextRowOnTab runs, so row commits caused by that keyboard navigation
        /// skip Common.DataGrid_EditNewLine.
        /// </summary>
        private bool gridNewLineOnCommit = true;
        /// <summary>
        /// The one object passed to both Locking.Instance.Lock and Locking.Instance.Unlock. The
        /// same instance must reach both calls so that the lock taken when entering edit mode is
        /// the one released later.
        /// </summary>
        private MasterData _masterData = new MasterData() { ID = new Guid() };
        /// <summary>
        /// The country, currency, language, auth object and auth activity controllers are built in
        /// the constructor because their lists also fill combo boxes. Every other controller stays
        /// null until LoadData first meets its tab, and SaveChanges skips the null ones.
        /// </summary>
        private CountryController _ctrlCountry;
        private CurrencyController _ctrlCurrency;
        /// <summary>
        /// Unlike most lazily built controllers, this one is created in LoadData under a check on
        /// CurrencyRates being null rather than on the controller itself being null.
        /// </summary>
        private CurrencyRateController _ctrlCurrencyRate;
        private LanguageController _ctrlLanguage;
        private ClientController _ctrlClient;
        private PersonTitleLangController _ctrlPersonTitleL;
        private ProjectRoleLangController _ctrlProjectRoleL;
        private ProjectStateLangController _ctrlProjectStateL;
        private ShiftModelLangController _ctrlShiftModelL;
        private AgendaTemplateLangController _ctrlAgendaTemplateL;
        private FulfillmentLangController _ctrlFulfillmentL;
        private IdeaRelationLangController _ctrlIdeaRelationL;
        private IdeaStatusLangController _ctrlIdeaStatusL;
        private IdeaRiskLangController _ctrlIdeaRiskL;
        private ActionStatusLangController _ctrlActionStatusL;
        private ActionPriorityLangController _ctrlActionPriorityL;
        private ProjectPriorityLangController _ctrlProjectPriorityL;
        private CostPriorityLangController _ctrlCostPriorityL;
        private AuthActivityController _ctrlAuthActivity;
        private AuthObjectController _ctrlAuthObject;
        private AuthRoleController _ctrlAuthRole;
        private ProcurementTypeLangController _ctrlProcurementTypeL;
        private ProductEntryTypeLangController _ctrlProductEntryTypeL;
        private TimeTypeLangController _ctrlTimeTypeL;

        #region Properties

        /// <summary>
        /// Every list property follows the same pattern. A null backing field means the tab has not
        /// been loaded yet. The setter raises PropertyChanged with a literal name, and only when a
        /// different list reference is assigned, so assigning the same list again does not refresh
        /// bindings.
        /// </summary>
        private List<Country> _countries = null;
        public List<Country> Countries
        {
            get { return _countries; }
            // The literal passed here must match the property name exactly, or WPF bindings to
            // Countries will not pick up the new list.
            set { if (_countries != value) { _countries = value; OnPropertyChanged("Countries"); } }
        }
        private List<Currency> _currencies = null;
        public List<Currency> Currencies
        {
            get { return _currencies; }
            set { if (_currencies != value) { _currencies = value; OnPropertyChanged("Currencies"); } }
        }
        private List<CurrencyRate> _currencyRates = null;
        public List<CurrencyRate> CurrencyRates
        {
            get { return _currencyRates; }
            set { if (_currencyRates != value) { _currencyRates = value; OnPropertyChanged("CurrencyRates"); } }
        }
        private List<Language> _languages = null;
        public List<Language> Languages
        {
            get { return _languages; }
            set { if (_languages != value) { _languages = value; OnPropertyChanged("Languages"); } }
        }
        private List<Client> _clients = null;
        public List<Client> Clients
        {
            get { return _clients; }
            set { if (_clients != value) { _clients = value; OnPropertyChanged("Clients"); } }
        }
        private List<PersonTitleLang> _personTitlesLang = null;
        public List<PersonTitleLang> PersonTitlesLang
        {
            get { return _personTitlesLang; }
            set { if (_personTitlesLang != value) { _personTitlesLang = value; OnPropertyChanged("PersonTitlesLang"); } }
        }
        private List<ProjectRoleLang> _projectRoleLang = null;
        public List<ProjectRoleLang> ProjectRolesLang
        {
            get { return _projectRoleLang; }
            set { if (_projectRoleLang != value) { _projectRoleLang = value; OnPropertyChanged("ProjectRolesLang"); } }
        }
        private List<ProjectStateLang> _projectStateLang = null;
        public List<ProjectStateLang> ProjectStatesLang
        {
            get { return _projectStateLang; }
            set { if (_projectStateLang != value) { _projectStateLang = value; OnPropertyChanged("ProjectStatesLang"); } }
        }
        private List<ShiftModelLang> _shiftModelsLang = null;
        public List<ShiftModelLang> ShiftModelsLang
        {
            get { return _shiftModelsLang; }
            set { if (_shiftModelsLang != value) { _shiftModelsLang = value; OnPropertyChanged("ShiftModelsLang"); } }
        }
        private List<AgendaTemplateLang> _agendaTemplatesLang = null;
        public List<AgendaTemplateLang> AgendaTemplatesLang
        {
            get { return _agendaTemplatesLang; }
            set { if (_agendaTemplatesLang != value) { _agendaTemplatesLang = value; OnPropertyChanged("AgendaTemplatesLang"); } }
        }
        private List<FulfillmentLang> _fulfillmentsLang = null;
        public List<FulfillmentLang> FulfillmentsLang
        {
            get { return _fulfillmentsLang; }
            set { if (_fulfillmentsLang != value) { _fulfillmentsLang = value; OnPropertyChanged("FulfillmentsLang"); } }
        }
        private List<IdeaRelationLang> _ideaRelationsLang = null;
        public List<IdeaRelationLang> IdeaRelationsLang
        {
            get { return _ideaRelationsLang; }
            set { if (_ideaRelationsLang != value) { _ideaRelationsLang = value; OnPropertyChanged("IdeaRelationsLang"); } }
        }
        private List<IdeaStatusLang> _ideaStatusLang = null;
        public List<IdeaStatusLang> IdeaStatusLang
        {
            get { return _ideaStatusLang; }
            set { if (_ideaStatusLang != value) { _ideaStatusLang = value; OnPropertyChanged("IdeaStatusLang"); } }
        }
        private List<IdeaRiskLang> _ideaRisksLang = null;
        public List<IdeaRiskLang> IdeaRisksLang
        {
            get { return _ideaRisksLang; }
            set { if (_ideaRisksLang != value) { _ideaRisksLang = value; OnPropertyChanged("IdeaRisksLang"); } }
        }
        private List<ActionStatusLang> _actionStatusLang = null;
        public List<ActionStatusLang> ActionStatusLang
        {
            get { return _actionStatusLang; }
            set { if (_actionStatusLang != value) { _actionStatusLang = value; OnPropertyChanged("ActionStatusLang"); } }
        }
        private List<ActionPriorityLang> _actionPrioritiesLang = null;
        public List<ActionPriorityLang> ActionPrioritiesLang
        {
            get { return _actionPrioritiesLang; }
            set { if (_actionPrioritiesLang != value) { _actionPrioritiesLang = value; OnPropertyChanged("ActionPrioritiesLang"); } }
        }
        private List<ProjectPriorityLang> _projectPrioritiesLang = null;
        public List<ProjectPriorityLang> ProjectPrioritiesLang
        {
            get { return _projectPrioritiesLang; }
            set { if (_projectPrioritiesLang != value) { _projectPrioritiesLang = value; OnPropertyChanged("ProjectPrioritiesLang"); } }
        }
        private List<CostPriorityLang> _costPrioritiesLang = null;
        public List<CostPriorityLang> CostPrioritiesLang
        {
            get { return _costPrioritiesLang; }
            set { if (_costPrioritiesLang != value) { _costPrioritiesLang = value; OnPropertyChanged("CostPrioritiesLang"); } }
        }
        private List<AuthActivity> _authActivities = null;
        public List<AuthActivity> AuthActivities
        {
            get { return _authActivities; }
            set { if (_authActivities != value) { _authActivities = value; OnPropertyChanged("AuthActivities"); } }
        }
        private List<AuthObject> _authObjects = null;
        public List<AuthObject> AuthObjects
        {
            get { return _authObjects; }
            set { if (_authObjects != value) { _authObjects = value; OnPropertyChanged("AuthObjects"); } }
        }
        private List<AuthRole> _authRoles = null;
        public List<AuthRole> AuthRoles
        {
            get { return _authRoles; }
            set { if (_authRoles != value) { _authRoles = value; OnPropertyChanged("AuthRoles"); } }
        }
        private List<ProcurementTypeLang> _procurementTypesLang = null;
        public List<ProcurementTypeLang> ProcurementTypesLang
        {
            get { return _procurementTypesLang; }
            set { if (_procurementTypesLang != value) { _procurementTypesLang = value; OnPropertyChanged("ProcurementTypesLang"); } }
        }
        private List<ProductEntryTypeLang> _productEntryTypesLang = null;
        public List<ProductEntryTypeLang> ProductEntryTypesLang
        {
            get { return _productEntryTypesLang; }
            set { if (_productEntryTypesLang != value) { _productEntryTypesLang = value; OnPropertyChanged("ProductEntryTypesLang"); } }
        }
        private List<TimeTypeLang> _timeTypesLang = null;
        public List<TimeTypeLang> TimeTypesLang
        {
            get { return _timeTypesLang; }
            set { if (_timeTypesLang != value) { _timeTypesLang = value; OnPropertyChanged("TimeTypesLang"); } }
        }

        /// <summary>
        /// Flipped only by SwitchEditMode. Grid_PreviewKeyDown requires it before handling the
        /// Delete key, and Window_Closing reads it to decide whether to release the lock.
        /// </summary>
        private bool _editMode = false;
        public bool EditMode
        {
            get { return _editMode; }
            // OnPropertyChanged is called without an argument here, so CallerMemberName supplies
            // "EditMode".
            set { if (_editMode != value) { _editMode = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// Starts as true so the window opens read-only. SwitchEditMode always sets it to the
        /// inverse of EditMode.
        /// </summary>
        private bool _readOnly = true;
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { if (_readOnly != value) { _readOnly = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// Red while edit mode is on and black otherwise. Only SwitchEditMode sets it.
        /// </summary>
        private Brush _editButton = Brushes.Black;
        public Brush EditButton
        {
            get { return _editButton; }
            set { if (_editButton != value) { _editButton = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// Turned red by tab_GotFocus when the shared context has pending changes. It goes back to
        /// black after a successful save, on leaving edit mode, or when tab_GotFocus finds nothing
        /// pending.
        /// </summary>
        private Brush _saveButton = Brushes.Black;
        public Brush SaveButton
        {
            get { return _saveButton; }
            set { if (_saveButton != value) { _saveButton = value; OnPropertyChanged(); } }
        }
        #endregion

        /// <summary>
        /// Builds the shared context from UserToken's connection string. It then creates the five
        /// controllers whose lists feed the lookup combo boxes, fills those boxes, and registers
        /// the keyboard shortcuts. The admin check runs later, in Window_Loaded.
        /// </summary>
        public winMasterData()
        {
            InitializeComponent();

            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlCountry = new CountryController(_db);
            _ctrlCurrency = new CurrencyController(_db);
            _ctrlLanguage = new LanguageController(_db);
            _ctrlAuthObject = new AuthObjectController(_db);
            _ctrlAuthActivity = new AuthActivityController(_db);

            // The combo box gets its own GetList call here. LoadData calls GetList again for the
            // Country tab the first time that tab is shown.
            cboCountry.ItemsSource = _ctrlCountry.GetList();
            // Chained assignment gives the currency picker and both currency-rate pickers the same
            // list instance from a single GetList call.
            cboCurrency.ItemsSource = cboCurrencyFrom.ItemsSource = cboCurrencyTo.ItemsSource = _ctrlCurrency.GetList();
            cboWeightUnit.ItemsSource = Common.GetWeightUnitList();
            cboLengthUnit.ItemsSource = Common.GetLengthUnitList();
            // All seventeen language pickers share the one list instance returned by a single
            // GetList call.
            cboLang1.ItemsSource = cboLang2.ItemsSource = cboLang3.ItemsSource = cboLang4.ItemsSource = cboLang5.ItemsSource = cboLang6.ItemsSource = cboLang7.ItemsSource
                = cboLang8.ItemsSource = cboLang9.ItemsSource = cboLang10.ItemsSource = cboLang11.ItemsSource = cboLang12.ItemsSource = cboLang13.ItemsSource = cboLang14.ItemsSource
                = cboLang15.ItemsSource = cboLang16.ItemsSource = cboLang17.ItemsSource = _ctrlLanguage.GetList();
            // Auth object and auth activity pickers are filled from the controllers created above;
            // their tabs later load their own lists through LoadData.
            cboAuthObject.ItemsSource = _ctrlAuthObject.GetList();
            cboAuthActivity.ItemsSource = _ctrlAuthActivity.GetList();

            //RoutedCommands
            CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, new ExecutedRoutedEventHandler(cmdEditMode_Click)));
            // Together with Ctrl+E above: Ctrl+S saves, Ctrl+PageUp and Ctrl+PageDown step between
            // tabs, Ctrl+P prints through Common.PrintGrid, and F1 opens the manual. Each binding
            // is built by Common.NewCommandBinding.
            CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, new ExecutedRoutedEventHandler(cmdSave_Click)));
            CommandBindings.Add(Common.NewCommandBinding(Key.PageUp, ModifierKeys.Control, new ExecutedRoutedEventHandler(cmdPrevTab_Click)));
            CommandBindings.Add(Common.NewCommandBinding(Key.PageDown, ModifierKeys.Control, new ExecutedRoutedEventHandler(cmdNextTab_Click)));
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, new ExecutedRoutedEventHandler(Common.PrintGrid)));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, new ExecutedRoutedEventHandler(cmdManual_Click)));
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// When no argument is given, CallerMemberName fills in the calling property's name.
        /// EditMode, ReadOnly and the two brush properties raise their notifications this way; the
        /// list properties pass their names explicitly.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Loads the list behind a tab the first time it is selected, keyed by the TabItem name
        /// that tabMain_SelectionChanged passes in. For most tabs the guard is the tab's
        /// controller. For Country, Currency, Language, AuthActivity, AuthObject and CurrencyRate
        /// the guard is the list property. Later visits do nothing, so a grid keeps the same list
        /// object with its unsaved edits. A name with no matching case loads nothing.
        /// </summary>
        private void LoadData(string tabName)
        {
            switch (tabName)
            {
                case "tabActionPriority":
                    // Creating the controller and assigning the list happen together, so a
                    // non-null controller here means this tab's list has been requested once.
                    if (_ctrlActionPriorityL == null)
                    {
                        _ctrlActionPriorityL = new ActionPriorityLangController(_db);
                        ActionPrioritiesLang = _ctrlActionPriorityL.GetList();
                    }
                    break;
                case "tabActionStatus":
                    if (_ctrlActionStatusL == null)
                    {
                        _ctrlActionStatusL = new ActionStatusLangController(_db);
                        ActionStatusLang = _ctrlActionStatusL.GetList(false);
                    }
                    break;
                case "tabAgendaTemplate":
                    if (_ctrlAgendaTemplateL == null)
                    {
                        _ctrlAgendaTemplateL = new AgendaTemplateLangController(_db);
                        AgendaTemplatesLang = _ctrlAgendaTemplateL.GetList(false);
                    }
                    break;
                case "tabClient":
                    if (_ctrlClient == null)
                    {
                        _ctrlClient = new ClientController(_db);
                        Clients = _ctrlClient.GetList();
                    }
                    break;
                case "tabCostPriority":
                    if (_ctrlCostPriorityL == null)
                    {
                        _ctrlCostPriorityL = new CostPriorityLangController(_db);
                        CostPrioritiesLang = _ctrlCostPriorityL.GetList(false);
                    }
                    break;
                case "tabCountry":
                    // This controller already exists from the constructor, so only the list's null
                    // state decides whether to query.
                    if (Countries == null)
                        Countries = _ctrlCountry.GetList();
                    break;
                case "tabCurrency":
                    if (Currencies == null)
                        Currencies = _ctrlCurrency.GetList();
                    break;
                case "tabCurrencyRate":
                    if (CurrencyRates == null)
                    {
                        // The controller is created inside the list guard, so it exists only after
                        // the currency rate tab has been shown once. SaveChanges and DeleteItem
                        // depend on that.
                        _ctrlCurrencyRate = new CurrencyRateController(_db);
                        CurrencyRates = _ctrlCurrencyRate.GetList();
                    }
                    break;
                case "tabFulfillment":
                    if (_ctrlFulfillmentL == null)
                    {
                        _ctrlFulfillmentL = new FulfillmentLangController(_db);
                        FulfillmentsLang = _ctrlFulfillmentL.GetList(false);
                    }
                    break;
                case "tabIdeaRelation":
                    if (_ctrlIdeaRelationL == null)
                    {
                        _ctrlIdeaRelationL = new IdeaRelationLangController(_db);
                        IdeaRelationsLang = _ctrlIdeaRelationL.GetList(false);
                    }
                    break;
                case "tabIdeaRisk":
                    if (_ctrlIdeaRiskL == null)
                    {
                        _ctrlIdeaRiskL = new IdeaRiskLangController(_db);
                        IdeaRisksLang = _ctrlIdeaRiskL.GetList(false);
                    }
                    break;
                case "tabIdeaStatus":
                    if (_ctrlIdeaStatusL == null)
                    {
                        _ctrlIdeaStatusL = new IdeaStatusLangController(_db);
                        IdeaStatusLang = _ctrlIdeaStatusL.GetList();
                    }
                    break;
                case "tabLanguage":
                    if (Languages == null)
                        Languages = _ctrlLanguage.GetList();
                    break;
                case "tabPersonTitle":
                    if (_ctrlPersonTitleL == null)
                    {
                        _ctrlPersonTitleL = new PersonTitleLangController(_db);
                        PersonTitlesLang = _ctrlPersonTitleL.GetList(false);
                    }
                    break;
                case "tabProjectPriority":
                    if (_ctrlProjectPriorityL == null)
                    {
                        _ctrlProjectPriorityL = new ProjectPriorityLangController(_db);
                        ProjectPrioritiesLang = _ctrlProjectPriorityL.GetList(false);
                    }
                    break;
                case "tabProjectRole":
                    if (_ctrlProjectRoleL == null)
                    {
                        _ctrlProjectRoleL = new ProjectRoleLangController(_db);
                        ProjectRolesLang = _ctrlProjectRoleL.GetList();
                    }
                    break;
                case "tabProjectState":
                    if (_ctrlProjectStateL == null)
                    {
                        _ctrlProjectStateL = new ProjectStateLangController(_db);
                        ProjectStatesLang = _ctrlProjectStateL.GetList();
                    }
                    break;
                case "tabShiftModel":
                    if (_ctrlShiftModelL == null)
                    {
                        _ctrlShiftModelL = new ShiftModelLangController(_db);
                        ShiftModelsLang = _ctrlShiftModelL.GetList();
                    }
                    break;
                case "tabAuthActivity":
                    // The auth controllers for activities and objects come from the constructor,
                    // like country, currency and language, so only the list is loaded here.
                    if (AuthActivities == null)
                        AuthActivities = _ctrlAuthActivity.GetList();
                    break;
                case "tabAuthObject":
                    if (AuthObjects == null)
                        AuthObjects = _ctrlAuthObject.GetList();
                    break;
                case "tabAuthRole":
                    // The auth role controller is lazy like the Lang controllers, and CheckUsed
                    // and DeleteItem rely on its tab having been loaded.
                    if (_ctrlAuthRole == null)
                    {
                        _ctrlAuthRole = new AuthRoleController(_db);
                        AuthRoles = _ctrlAuthRole.GetList();
                    }
                    break;
                case "tabProcurementType":
                    if (_ctrlProcurementTypeL == null)
                    {
                        _ctrlProcurementTypeL = new ProcurementTypeLangController(_db);
                        ProcurementTypesLang = _ctrlProcurementTypeL.GetList(false);
                    }
                    break;
                case "tabProductEntryType":
                    if (_ctrlProductEntryTypeL == null)
                    {
                        _ctrlProductEntryTypeL = new ProductEntryTypeLangController(_db);
                        ProductEntryTypesLang = _ctrlProductEntryTypeL.GetList(false);
                    }
                    break;
                case "tabTimeType":
                    if (_ctrlTimeTypeL == null)
                    {
                        _ctrlTimeTypeL = new TimeTypeLangController(_db);
                        TimeTypesLang = _ctrlTimeTypeL.GetList();
                    }
                    break;

            }
        }

        /// <summary>
        /// Shared by the edit button and Ctrl+E. Any exception raised while switching is shown
        /// through Common.ShowException instead of propagating out of the event.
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
        /// Leaving edit mode first runs the save prompt. If the user cancels, or a Yes leads to a
        /// failed save, the result is false: the method returns and keeps both the lock and edit
        /// mode. A successful save (true) or a No answer (null) goes on to release the lock; after
        /// No the pending changes stay in the shared context. Entering edit mode checks the
        /// license, then admin rights, then the lock, in that order. Any failing check returns
        /// before any flag or brush changes.
        /// </summary>
        private void SwitchEditMode()
        {
            if (EditMode)
            {
                // The comparison is with false, not a plain negation, because a null "do not save"
                // answer must fall through and still leave edit mode.
                if (CheckAndSaveChanges() == false) return;
                Locking.Instance.Unlock(_masterData);
            }
            else
            {
                if (UserToken.LicenseTerms.IsExpired())
                {
                    CommonMsg.LicenseExpired();
                    return;
                }
                if (!UserToken.IsAdmin())
                {
                    CommonMsg.NoPermission();
                    return;
                }
                //locking
                if (!Locking.Instance.Lock(_masterData)) return;
            }
            //Edit menu items
            EditMode = !EditMode;
            // ReadOnly is derived from the EditMode value just set, so the two never disagree
            // after a switch.
            ReadOnly = !EditMode;
            // Leaving edit mode also resets the save brush, since the save prompt has just been
            // answered.
            if (EditMode) EditButton = Brushes.Red;
            else
            {
                EditButton = Brushes.Black;
                SaveButton = Brushes.Black;
            }
        }
        /// <summary>
        /// Refreshes the save brush from the shared change tracker whenever focus enters a tab.
        /// This is the only place the save brush turns red, so an edit shows up in the colour only
        /// at the next focus change.
        /// </summary>
        private void tab_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // HasChanges covers every entity tracked by the shared context, not just those on
                // the focused tab.
                if (_db.ChangeTracker.HasChanges()) SaveButton = Brushes.Red;
                else SaveButton = Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        /// <summary>
        /// Only a true result resets the brush; a false result leaves it as it was.
        /// </summary>
        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SaveChanges()) SaveButton = Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        /// <summary>
        /// Calls Save on every controller that exists and folds the results with CombineSaveResult.
        /// The country, currency and language controllers come from the constructor and are called
        /// first without a null check; all others are guarded, including auth activity and auth
        /// object. Every existing controller is saved even after an earlier one reports false. The
        /// wait cursor is restored in finally whether the saves finish or throw. An exception is
        /// shown and reported as false.
        /// </summary>
        private bool SaveChanges()
        {
            try
            {
                Common.CursorWait();
                // The first result seeds the running value that each later CombineSaveResult call
                // merges into.
                bool? bResult = _ctrlCountry.Save();
                bResult = CombineSaveResult(bResult, _ctrlCurrency.Save());
                bResult = CombineSaveResult(bResult, _ctrlLanguage.Save());
                if (_ctrlCurrencyRate != null) bResult = CombineSaveResult(bResult, _ctrlCurrencyRate.Save());
                if (_ctrlClient != null) bResult = CombineSaveResult(bResult, _ctrlClient.Save());
                if (_ctrlPersonTitleL != null) bResult = CombineSaveResult(bResult, _ctrlPersonTitleL.Save());
                if (_ctrlProjectRoleL != null) bResult = CombineSaveResult(bResult, _ctrlProjectRoleL.Save());
                if (_ctrlProjectStateL != null) bResult = CombineSaveResult(bResult, _ctrlProjectStateL.Save());
                if (_ctrlShiftModelL != null) bResult = CombineSaveResult(bResult, _ctrlShiftModelL.Save());
                if (_ctrlAgendaTemplateL != null) bResult = CombineSaveResult(bResult, _ctrlAgendaTemplateL.Save());
                if (_ctrlFulfillmentL != null) bResult = CombineSaveResult(bResult, _ctrlFulfillmentL.Save());
                if (_ctrlIdeaRelationL != null) bResult = CombineSaveResult(bResult, _ctrlIdeaRelationL.Save());
                if (_ctrlIdeaStatusL != null) bResult = CombineSaveResult(bResult, _ctrlIdeaStatusL.Save());
                if (_ctrlIdeaRiskL != null) bResult = CombineSaveResult(bResult, _ctrlIdeaRiskL.Save());
                if (_ctrlActionStatusL != null) bResult = CombineSaveResult(bResult, _ctrlActionStatusL.Save());
                if (_ctrlActionPriorityL != null) bResult = CombineSaveResult(bResult, _ctrlActionPriorityL.Save());
                if (_ctrlProjectPriorityL != null) bResult = CombineSaveResult(bResult, _ctrlProjectPriorityL.Save());
                if (_ctrlCostPriorityL != null) bResult = CombineSaveResult(bResult, _ctrlCostPriorityL.Save());
                if (_ctrlAuthActivity != null) bResult = CombineSaveResult(bResult, _ctrlAuthActivity.Save());
                if (_ctrlAuthObject != null) bResult = CombineSaveResult(bResult, _ctrlAuthObject.Save());
                if (_ctrlAuthRole != null) bResult = CombineSaveResult(bResult, _ctrlAuthRole.Save());
                if (_ctrlProcurementTypeL != null) bResult = CombineSaveResult(bResult, _ctrlProcurementTypeL.Save());
                if (_ctrlProductEntryTypeL != null) bResult = CombineSaveResult(bResult, _ctrlProductEntryTypeL.Save());
                if (_ctrlTimeTypeL != null) bResult = CombineSaveResult(bResult, _ctrlTimeTypeL.Save());

                // _saved only ever moves from false to true, so one successful save during the
                // window's lifetime is remembered for the close result.
                if (bResult == true) _saved = true;
                return bResult.Value;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
                return false;
            }
            finally
            {
                Common.CursorDefault();
            }
        }
        /// <summary>
        /// Three-state result used by SwitchEditMode and Window_Closing. True means nothing was
        /// pending or the save succeeded. False means the user cancelled or the save failed. Null
        /// means the user chose not to save. With no pending changes no prompt is shown and the
        /// result is true. A dialog answer other than Cancel, Yes or No leaves the switch and also
        /// gives true.
        /// </summary>
        private bool? CheckAndSaveChanges()
        {
            if (_db.ChangeTracker.HasChanges())
            {
                switch (CommonMsg.SaveQuery())
                {
                    case MessageBoxResult.Cancel:
                        return false;
                    case MessageBoxResult.Yes:
                        // Yes passes SaveChanges' own result through, so a failed save behaves
                        // like Cancel for the caller.
                        return SaveChanges();
                    case MessageBoxResult.No:
                        return null;
                }
            }
            return true;
        }
        /// <summary>
        /// Merges two save results so that any false wins, then any true, and the result is null
        /// only when both inputs are null. Traces: (true, null) gives true at the true test; (null,
        /// false) gives false at the false test; (true, false) gives false; (null, null) returns
        /// null at the first test, since equal inputs are returned unchanged.
        /// </summary>
        private bool? CombineSaveResult(bool? bResult1, bool? bResult2)
        {
            // Equal inputs, including two nulls or two falses, return unchanged.
            if (bResult1 == bResult2)
                return bResult1;
            if (bResult1 == null && bResult2 == null)
                return null;
            // Reached only with differing inputs, so one false means at least one controller's
            // save did not succeed.
            if (bResult1 == false || bResult2 == false)
                return false;
            if (bResult1 == true || bResult2 == true)
                return true;
            return null;
        }
        /// <summary>
        /// Closing runs the save prompt when changes are pending. True sets DialogResult to true.
        /// False cancels the close, so the user stays with the unsaved data. Null, meaning the user
        /// declined, sets DialogResult from whether any earlier save in this window succeeded. The
        /// lock is released only when edit mode is on and the close goes ahead.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                //Check and save changes
                bool? bSave = CheckAndSaveChanges();
                // The null case is split off first because a declined save must neither cancel the
                // close nor claim a fresh save.
                if (bSave != null)
                {
                    if ((bool)bSave) DialogResult = true;
                    else e.Cancel = true;
                }
                else
                {
                    DialogResult = _saved || false;
                }

                //unlock
                if (EditMode && !e.Cancel) Locking.Instance.Unlock(_masterData);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        /// <summary>
        /// SelectionChanged is a bubbling routed event, so selection changes in grids and combo
        /// boxes inside the tabs also reach this handler. Each one rereads tabMain.SelectedItem and
        /// calls LoadData again, which has no further effect once a tab's list is loaded.
        /// </summary>
        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Casts the selected item to TabItem, so the tab control's items must be TabItem
                // elements whose Names match the case labels in LoadData.
                TabItem tab = (TabItem)tabMain.SelectedItem;
                LoadData(tab.Name);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        /// <summary>
        /// Passes the current tab index and a step of -1 to Common.SetNextTab, which handles the
        /// move to the previous tab.
        /// </summary>
        private void cmdPrevTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), -1);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        /// <summary>
        /// Same as cmdPrevTab_Click with a step of +1 for the next tab.
        /// </summary>
        private void cmdNextTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), 1);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Attaches grid rows created by the user to the shared context so they are inserted on
        /// save. LoadingRow also fires for rows read from the database and for rows being realised
        /// again, so each case first queries by ID. The item is added only when no stored record
        /// has that ID. The switch uses the CLR type name of the row item, so a type with no case
        /// is ignored.
        /// </summary>
        private void Grid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                // The type name is read from the item itself, so one handler serves every grid in
                // the window.
                string sType = e.Row.Item.GetType().Name;
                switch (sType)
                {
                    case "Country":
                        // This Any query runs against the database for each row load, not against
                        // the tracked entities.
                        if (_db.Country.Any(o => o.ID == (e.Row.Item as Country).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "Currency":
                        if (_db.Currency.Any(o => o.ID == (e.Row.Item as Currency).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "CurrencyRate":
                        if (_db.CurrencyRate.Any(o => o.ID == (e.Row.Item as CurrencyRate).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "Language":
                        if (_db.Language.Any(o => o.ID == (e.Row.Item as Language).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "Client":
                        if (_db.Client.Any(o => o.ID == (e.Row.Item as Client).ID))
                            break;
                        // A new client counts against the licensed number of non-demo clients.
                        // With a limit of 3, a count of 4 non-demo clients in Clients gives 4 > 3,
                        // so the row is marked Demo before being added and CheckClients queues the
                        // limit message. A count of 3 passes and the row stays non-demo.
                        if (!CheckClients()) ((Client)e.Row.Item).Demo = true;
                        _db.Add(e.Row.Item);
                        break;
                    case "PersonTitleLang":
                        // Lang rows share their ID with their base entity, since
                        // Grid_CellEditEnding matches them the same way, so most Lang cases check
                        // the base entity's set. IdeaRelation, ProcurementType, ProductEntryType
                        // and TimeType check their Lang sets instead.
                        if (_db.PersonTitle.Any(o => o.ID == (e.Row.Item as PersonTitleLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "ProjectRoleLang":
                        if (_db.ProjectRole.Any(o => o.ID == (e.Row.Item as ProjectRoleLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "ProjectStateLang":
                        if (_db.ProjectState.Any(o => o.ID == (e.Row.Item as ProjectStateLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "ShiftModelLang":
                        if (_db.ShiftModel.Any(o => o.ID == (e.Row.Item as ShiftModelLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "AgendaTemplateLang":
                        if (_db.AgendaTemplate.Any(o => o.ID == (e.Row.Item as AgendaTemplateLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "FulfillmentLang":
                        if (_db.Fulfillment.Any(o => o.ID == (e.Row.Item as FulfillmentLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "IdeaRelationLang":
                        if (_db.IdeaRelationLang.Any(o => o.ID == (e.Row.Item as IdeaRelationLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "IdeaStatusLang":
                        if (_db.IdeaStatus.Any(o => o.ID == (e.Row.Item as IdeaStatusLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "IdeaRiskLang":
                        if (_db.IdeaRisk.Any(o => o.ID == (e.Row.Item as IdeaRiskLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "ActionStatusLang":
                        if (_db.ActionStatus.Any(o => o.ID == (e.Row.Item as ActionStatusLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "ActionPriorityLang":
                        if (_db.ActionPriority.Any(o => o.ID == (e.Row.Item as ActionPriorityLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "ProjectPriorityLang":
                        if (_db.ProjectPriority.Any(o => o.ID == (e.Row.Item as ProjectPriorityLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "CostPriorityLang":
                        if (_db.CostPriority.Any(o => o.ID == (e.Row.Item as CostPriorityLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "AuthActivity":
                        if (_db.AuthActivity.Any(o => o.ID == (e.Row.Item as AuthActivity).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "AuthObject":
                        if (_db.AuthObject.Any(o => o.ID == (e.Row.Item as AuthObject).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "AuthRole":
                        if (_db.AuthRole.Any(o => o.ID == (e.Row.Item as AuthRole).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "ProcurementTypeLang":
                        if (_db.ProcurementTypeLang.Any(o => o.ID == (e.Row.Item as ProcurementTypeLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "ProductEntryTypeLang":
                        if (_db.ProductEntryTypeLang.Any(o => o.ID == (e.Row.Item as ProductEntryTypeLang).ID))
                            break;
                        _db.Add(e.Row.Item);
                        break;
                    case "TimeTypeLang":
                        // The same existence test as the other cases, written as a negated
                        // condition around the Add.
                        if (!_db.TimeTypeLang.Any(o => o.ID == (e.Row.Item as TimeTypeLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        /// <summary>
        /// Asks the matching controller whether the row is referenced elsewhere;
        /// Grid_PreviewKeyDown calls it before offering a delete. Types without a case, such as
        /// CurrencyRate and Client, return false and are never blocked. Lang controllers are
        /// non-null only after their tab has loaded, which is the case whenever one of their rows
        /// is on screen.
        /// </summary>
        private bool CheckUsed(object item)
        {
            // Dispatches on the item's type name, matching the labels used in Grid_LoadingRow and
            // DeleteItem.
            switch (item.GetType().Name)
            {
                case "Country":
                    return _ctrlCountry.IsUsed(item as Country);
                case "Currency":
                    return _ctrlCurrency.IsUsed(item as Currency);
                case "Language":
                    return _ctrlLanguage.IsUsed(item as Language);
                case "PersonTitleLang":
                    return _ctrlPersonTitleL.IsUsed(item as PersonTitleLang);
                case "ProjectRoleLang":
                    return _ctrlProjectRoleL.IsUsed(item as ProjectRoleLang);
                case "ProjectStateLang":
                    return _ctrlProjectStateL.IsUsed(item as ProjectStateLang);
                case "ShiftModelLang":
                    return _ctrlShiftModelL.IsUsed(item as ShiftModelLang);
                case "AgendaTemplateLang":
                    return _ctrlAgendaTemplateL.IsUsed(item as AgendaTemplateLang);
                case "FulfillmentLang":
                    return _ctrlFulfillmentL.IsUsed(item as FulfillmentLang);
                case "IdeaRelationLang":
                    return _ctrlIdeaRelationL.IsUsed(item as IdeaRelationLang);
                case "IdeaStatusLang":
                    return _ctrlIdeaStatusL.IsUsed(item as IdeaStatusLang);
                case "IdeaRiskLang":
                    return _ctrlIdeaRiskL.IsUsed(item as IdeaRiskLang);
                case "ActionStatusLang":
                    return _ctrlActionStatusL.IsUsed(item as ActionStatusLang);
                case "ActionPriorityLang":
                    return _ctrlActionPriorityL.IsUsed(item as ActionPriorityLang);
                case "ProjectPriorityLang":
                    return _ctrlProjectPriorityL.IsUsed(item as ProjectPriorityLang);
                case "CostPriorityLang":
                    return _ctrlCostPriorityL.IsUsed(item as CostPriorityLang);
                case "AuthActivity":
                    return _ctrlAuthActivity.IsUsed(item as AuthActivity);
                case "AuthObject":
                    return _ctrlAuthObject.IsUsed(item as AuthObject);
                case "AuthRole":
                    return _ctrlAuthRole.IsUsed(item as AuthRole);
                case "ProcurementTypeLang":
                    return _ctrlProcurementTypeL.IsUsed(item as ProcurementTypeLang);
                case "ProductEntryTypeLang":
                    return _ctrlProductEntryTypeL.IsUsed(item as ProductEntryTypeLang);
                case "TimeTypeLang":
                    return _ctrlTimeTypeL.IsUsed(item as TimeTypeLang);
            }
            return false;
        }
        /// <summary>
        /// Hands the row item to its controller's Delete. Grid_PreviewKeyDown calls it only after
        /// the user has confirmed. Type names without a case do nothing. Exceptions are shown here
        /// and not rethrown, so the caller carries on as if the delete went through.
        /// </summary>
        private void DeleteItem(object item)
        {
            try
            {
                // Every controller reached here exists, because its grid shows rows only after
                // LoadData or the constructor has created it.
                switch (item.GetType().Name)
                {
                    case "Country":
                        _ctrlCountry.Delete(item as Country);
                        break;
                    case "Currency":
                        _ctrlCurrency.Delete(item as Currency);
                        break;
                    case "CurrencyRate":
                        _ctrlCurrencyRate.Delete(item as CurrencyRate);
                        break;
                    case "Language":
                        _ctrlLanguage.Delete(item as Language);
                        break;
                    case "Client":
                        _ctrlClient.Delete(item as Client);
                        break;
                    case "PersonTitleLang":
                        _ctrlPersonTitleL.Delete(item as PersonTitleLang);
                        break;
                    case "ProjectRoleLang":
                        _ctrlProjectRoleL.Delete(item as ProjectRoleLang);
                        break;
                    case "ProjectStateLang":
                        _ctrlProjectStateL.Delete(item as ProjectStateLang);
                        break;
                    case "ShiftModelLang":
                        _ctrlShiftModelL.Delete(item as ShiftModelLang);
                        break;
                    case "AgendaTemplateLang":
                        _ctrlAgendaTemplateL.Delete(item as AgendaTemplateLang);
                        break;
                    case "FulfillmentLang":
                        _ctrlFulfillmentL.Delete(item as FulfillmentLang);
                        break;
                    case "IdeaRelationLang":
                        _ctrlIdeaRelationL.Delete(item as IdeaRelationLang);
                        break;
                    case "IdeaStatusLang":
                        _ctrlIdeaStatusL.Delete(item as IdeaStatusLang);
                        break;
                    case "IdeaRiskLang":
                        _ctrlIdeaRiskL.Delete(item as IdeaRiskLang);
                        break;
                    case "ActionStatusLang":
                        _ctrlActionStatusL.Delete(item as ActionStatusLang);
                        break;
                    case "ActionPriorityLang":
                        _ctrlActionPriorityL.Delete(item as ActionPriorityLang);
                        break;
                    case "ProjectPriorityLang":
                        _ctrlProjectPriorityL.Delete(item as ProjectPriorityLang);
                        break;
                    case "CostPriorityLang":
                        _ctrlCostPriorityL.Delete(item as CostPriorityLang);
                        break;
                    case "AuthActivity":
                        _ctrlAuthActivity.Delete(item as AuthActivity);
                        break;
                    case "AuthObject":
                        _ctrlAuthObject.Delete(item as AuthObject);
                        break;
                    case "AuthRole":
                        _ctrlAuthRole.Delete(item as AuthRole);
                        break;
                    case "ProcurementTypeLang":
                        _ctrlProcurementTypeL.Delete(item as ProcurementTypeLang);
                        break;
                    case "ProductEntryTypeLang":
                        _ctrlProductEntryTypeL.Delete(item as ProductEntryTypeLang);
                        break;
                    case "TimeTypeLang":
                        _ctrlTimeTypeL.Delete(item as TimeTypeLang);
                        break;
                }

            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        /// <summary>
        /// In edit mode, with a row selected, this handles the Delete key on a row that is not
        /// being edited and is not the new-item placeholder. A row reported as in use is refused
        /// with a message. For any other row the user is asked, and only a Yes lets the key through
        /// and deletes the entity through its controller. Every key pressed in edit mode is then
        /// passed to Common.DataGrid_NextRowOnTab with gridNewLineOnCommit cleared.
        /// </summary>
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid? dg = sender as DataGrid;
                // Outside edit mode, with no selection, or for a sender that is not a DataGrid,
                // the key goes to the grid untouched.
                if (EditMode && dg != null && dg.SelectedIndex >= 0)
                {
                    DataGridRow row = (DataGridRow)dg.ItemContainerGenerator.ContainerFromIndex(dg.SelectedIndex);
                    // IsEditing excludes rows where Delete should act on cell text; the
                    // placeholder check excludes the grid's empty new row.
                    if (e.Key == Key.Delete &&
                        !row.IsEditing &&
                        !Common.IsNewItemPlaceholder(row))
                    {
                        // Checked before asking, so the user is never prompted for an item its
                        // controller reports as referenced.
                        if (CheckUsed(row.Item))
                        {
                            CommonMsg.MasterdataInUse();
                            e.Handled = true;
                        }
                        else
                        {
                            if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                            {
                                // Handled stays false so the DataGrid's own Delete-key handling
                                // can also remove the row from the grid.
                                e.Handled = false;
                                DeleteItem(row.Item);
                            }
                            else e.Handled = true;
                        }
                    }
                    // The flag is false only during this synchronous call, so RowEditEnding raised
                    // inside it skips the new-line step and later ones do not.
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dg, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Non-admins are turned away as soon as the window loads, before they can try edit mode.
        /// The window is hidden first so it does not stay visible behind the message, then closed.
        /// Closing still passes through Window_Closing, where EditMode is still false, so no unlock
        /// happens.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!UserToken.IsAdmin())
                {
                    Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    Close();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }


        /// <summary>
        /// Every committed checkbox cell in dgClient is handled as a change of the client's demo
        /// status. Unchecking asks CheckClients whether one more non-demo client fits, and
        /// re-checks the box if not. Checking asks CheckDemoClients whether one more demo client
        /// fits. If it does, the client is still refused when it has more than one project. Each
        /// refusal reverts the checkbox before the edit is committed.
        /// </summary>
        private void dgClient_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if (e.EditingElement != null)
                {
                    // The test compares the exact type with CheckBox, so controls derived from
                    // CheckBox are not handled. Cancelled edits are skipped.
                    if (e.EditingElement.GetType() == typeof(CheckBox) && !e.Cancel)
                    {
                        CheckBox chkBox = (CheckBox)e.EditingElement;
                        if (chkBox.IsChecked == false)
                        {
                            // With a licence limit of 5 and 5 non-demo clients, 5 + 1 > 5 fails,
                            // so the box is forced back to checked and the limit message is
                            // queued.
                            if (!CheckClients(1)) chkBox.IsChecked = true;
                        }
                        else if (!CheckDemoClients(1))
                        {
                            // At most one demo client is allowed. With one demo client already
                            // present, 1 + 1 > 1 fails and the box is cleared again.
                            chkBox.IsChecked = false;
                        }
                        else
                        {
                            Client selClient = (Client)dgClient.SelectedItem;
                            // A new ProjectController on the shared context fetches the selected
                            // client's projects; more than one blocks the change to demo.
                            List<Project> projects = new ProjectController(_db).GetList(p => p.Client.ID == selClient.ID);
                            if (projects.Count() > 1)
                            {
                                chkBox.IsChecked = false;
                                // The message is queued through the dispatcher rather than shown
                                // inline, so the cell edit handling finishes before the dialog
                                // appears.
                                base.Dispatcher.BeginInvoke(new System.Action(() =>
                                {
                                    CommonMsg.ClientNoDemo();
                                }), System.Array.Empty<object>());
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
        /// Compares the number of non-demo clients in the loaded Clients list against the licensed
        /// maximum. iDelta is added for a client about to become non-demo. Over the limit, it
        /// queues the limit message and returns false. Clients is set once the client tab has
        /// loaded; both callers react to rows of that grid. An exception is shown and treated as a
        /// failed check.
        /// </summary>
        private bool CheckClients(int iDelta = 0)
        {
            try
            {
                // The count comes from the in-memory list, so unsaved additions and demo changes
                // on this tab are included.
                if (Clients.Count(c => !c.Demo) + iDelta > UserToken.LicenseTerms.NumberOfClients)
                {
                    base.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        CommonMsg.ClientLimit();
                    }), System.Array.Empty<object>());
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
                return false;
            }
        }
        /// <summary>
        /// Same pattern with a fixed ceiling of one demo client: the demo count plus iDelta must
        /// not exceed 1. With no demo client and iDelta 1, 0 + 1 &gt; 1 is false, so the check
        /// passes.
        /// </summary>
        private bool CheckDemoClients(int iDelta = 0)
        {
            try
            {
                if (Clients.Count(c => c.Demo) + iDelta > 1)
                {
                    base.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        CommonMsg.DemoClientLimit();
                    }), System.Array.Empty<object>());
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
                return false;
            }
        }
        /// <summary>
        /// On a committed cell edit in a Lang row, this copies the new value from the editing
        /// control to the matching base entity. The base entity is found by ID in the Lang
        /// controller's BaseController list. The column is identified by its SortMemberPath.
        /// CellEditEnding runs before the cell's binding writes back, so the row item still holds
        /// the old value and the comparisons detect real changes. Types and columns without a case
        /// are left to the binding alone.
        /// </summary>
        private void Grid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                // Cancelled edits are ignored, so nothing reaches the base entity unless the user
                // commits.
                if (e.EditingElement != null && e.EditAction == DataGridEditAction.Commit)
                {
                    FrameworkElement val = e.EditingElement;
                    // The editing element's Parent is taken to be its DataGridCell, whose Column
                    // gives the SortMemberPath used below.
                    DataGridColumn column = ((DataGridCell)(object)val.Parent).Column;
                    object? dataContext = val.DataContext;
                    if (dataContext != null)
                    {
                        switch (dataContext.GetType().Name)
                        {
                            case "ActionPriorityLang":
                                if (column.SortMemberPath == "Short")
                                {
                                    ActionPriorityLang iAP = (ActionPriorityLang)dataContext;
                                    TextBox textBox = (TextBox)val!;
                                    if (iAP.Short != textBox.Text)
                                    {
                                        // Only the base entity is written here; the Lang row
                                        // receives the value through its own binding.
                                        ActionPriority? ap = _ctrlActionPriorityL.BaseController.GetList(false).FirstOrDefault((ActionPriority o) => o.ID == iAP.ID);
                                        if (ap != null) ap.Short = textBox.Text;
                                    }
                                }
                                break;
                            case "IdeaStatusLang":
                                IdeaStatusLang iIS = (IdeaStatusLang)dataContext;
                                // Unlike the ActionPriority case, the base entity is looked up for
                                // every committed cell in the row before the column is checked.
                                IdeaStatus? iS = _ctrlIdeaStatusL.BaseController.GetList(false).FirstOrDefault((IdeaStatus o) => o.ID == iIS.ID);
                                if (iS != null)
                                {
                                    if (column.SortMemberPath == "Short")
                                    {
                                        TextBox textBox3 = (TextBox)val!;
                                        if (iIS.Short != textBox3.Text)
                                        {
                                            iS.Short = textBox3.Text;
                                        }
                                    }
                                    if (column.SortMemberPath == "IsClosed")
                                    {
                                        CheckBox checkBox3 = (CheckBox)val;
                                        // IsChecked is a bool?, so this comparison is lifted and a
                                        // null IsChecked counts as different from either stored
                                        // state.
                                        if (iIS.IsClosed != checkBox3.IsChecked)
                                        {
                                            iS.IsClosed = checkBox3.IsChecked.Value;
                                        }
                                    }
                                    if (column.SortMemberPath == "ShowInBurnDown")
                                    {
                                        CheckBox checkBox4 = (CheckBox)val;
                                        if (iIS.ShowInBurnDown != checkBox4.IsChecked)
                                        {
                                            iS.ShowInBurnDown = checkBox4.IsChecked.Value;
                                        }
                                    }
                                }
                                break;
                            case "ProjectRoleLang":
                                ProjectRoleLang iPR = (ProjectRoleLang)dataContext;
                                ProjectRole? pR = _ctrlProjectRoleL.BaseController.GetList(false).FirstOrDefault((ProjectRole o) => o.ID == iPR.ID);
                                // Only the IsProjectLead column is copied to the base project
                                // role; other columns stay on the Lang row.
                                if (pR != null && column.SortMemberPath == "IsProjectLead")
                                {
                                    CheckBox checkBox = (CheckBox)val;
                                    if (iPR.IsProjectLead != checkBox.IsChecked)
                                    {
                                        pR.IsProjectLead = checkBox.IsChecked.Value;
                                    }
                                }
                                break;
                            case "ProjectStateLang":
                                // The project state name is copied to the base entity, so edits
                                // made through the Lang row also change the base Name.
                                if (column.SortMemberPath == "Name")
                                {
                                    ProjectStateLang iPS = (ProjectStateLang)dataContext;
                                    TextBox textBox4 = (TextBox)val!;
                                    if (iPS.Name != textBox4.Text)
                                    {
                                        ProjectState? ps = _ctrlProjectStateL.BaseController.GetList(false).FirstOrDefault((ProjectState o) => o.ID == iPS.ID);
                                        if (ps != null) ps.Name = textBox4.Text;
                                    }
                                }
                                break;
                            case "ShiftModelLang":
                                {
                                    ShiftModelLang iSM = (ShiftModelLang)dataContext;
                                    ShiftModel? sM = _ctrlShiftModelL.BaseController.GetList(false).FirstOrDefault((ShiftModel o) => o.ID == iSM.ID);
                                    if (sM != null)
                                    {
                                        TextBox textBox;
                                        if (column.SortMemberPath == "NoOfShifts")
                                        {
                                            textBox = (TextBox)val;
                                            // The comparison is on text, so an entry such as 08
                                            // against a stored 8 still counts as a change and is
                                            // parsed by Convert.ToInt32. Text that is not a number
                                            // makes Convert.ToInt32 throw FormatException, which
                                            // the catch below shows.
                                            if (iSM.NoOfShifts.ToString() != textBox.Text)
                                            {
                                                sM.NoOfShifts = Convert.ToInt32(textBox.Text);
                                            }
                                        }
                                        if (column.SortMemberPath == "ShiftDurationMin")
                                        {
                                            textBox = (TextBox)val;
                                            if (iSM.ShiftDurationMin.ToString() != textBox.Text)
                                            {
                                                sM.ShiftDurationMin = Convert.ToInt32(textBox.Text);
                                            }
                                        }
                                        if (column.SortMemberPath == "WorkdaysPerYear")
                                        {
                                            TextBox textBox2 = (TextBox)val;
                                            if (iSM.WorkdaysPerYear.ToString() != textBox2.Text)
                                            {
                                                sM.WorkdaysPerYear = Convert.ToInt32(textBox2.Text);
                                            }
                                        }
                                    }
                                    break;
                                }
                            case "TimeTypeLang":
                                // Only ShortName is copied to the base time type; other
                                // TimeTypeLang columns are handled by their binding alone.
                                if (column.SortMemberPath == "ShortName")
                                {
                                    TimeTypeLang iTT = (TimeTypeLang)dataContext;
                                    TextBox textBox5 = (TextBox)val!;
                                    if (iTT.ShortName != textBox5.Text)
                                    {
                                        TimeType? tt = _ctrlTimeTypeL.BaseController.GetList(false).FirstOrDefault((TimeType o) => o.ID == iTT.ID);
                                        if (tt != null) tt.ShortName = textBox5.Text;
                                    }
                                }
                                break;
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
        /// Bound to F1 in the constructor. It passes the window's ToString() text to
        /// Common.ShowManual to choose what to open.
        /// </summary>
        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// After each row edit ends, Common.DataGrid_EditNewLine is called on the grid unless
        /// gridNewLineOnCommit is false. It is false only while Grid_PreviewKeyDown is routing a
        /// key through Common.DataGrid_NextRowOnTab.
        /// </summary>
        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                if (gridNewLineOnCommit) Common.DataGrid_EditNewLine((DataGrid)sender);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
    }
}
