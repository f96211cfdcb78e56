/*
 * Provides a WPF window for editing many master-data tables, such as countries, currencies,
 * languages, clients, authorisation data and language-specific lookups, each in its own tab with a
 * data grid. Every controller receives the same database context, `_db`, so edits from all tabs
 * collect in one change tracker. Five controllers are created up front because combo boxes need
 * their lists. The rest are created by LoadData the first time their tab is selected. SaveChanges
 * calls Save on each controller that exists and merges the results with CombineSaveResult. Edit
 * mode, the save prompt on close and the grid event handlers are built around that shared context
 * and around the nullable three-valued save result.
 */
using TalriVel.Models;
using TorvoVex.Controller;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TalriVel.DAL;
using System.Runtime.CompilerServices;
using TorvoVex;

namespace TordeBex
{
    #nullable disable

    public partial class winMasterData : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The single context passed to every controller created in this window; because all tabs
        /// share it, HasChanges on its change tracker reports pending edits from any tab, and a
        /// save prompt covers them all together.
        /// </summary>
        private TordeBexContext _db;
        /// <summary>
        /// Becomes true only after SaveChanges returns true; Window_Closing reads it when the user
        /// declines to save, so the dialog still reports success if an earlier save in this session
        /// worked.
        /// </summary>
        private bool _saved = false;

        /// <summary>
        /// Country, Currency, Language, AuthObject and AuthActivity controllers are created in the
        /// constructor; every other controller stays null until LoadData creates it, which is why
        /// SaveChanges tests each of those for null before calling Save.
        /// </summary>
        private CountryController _ctrlCountry;
        private CurrencyController _ctrlCurrency;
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

        /// <summary>
        /// Backing lists for the grid properties; each stays null until LoadData fills it for its
        /// tab, and for tabs whose controller already exists the null list is what marks the tab as
        /// not yet loaded.
        /// </summary>
        private List<Country> _countries;
        private List<Currency> _currencies;
        private List<CurrencyRate> _currencyRates;
        private List<Language> _languages;
        private List<Client> _clients;
        private List<PersonTitleLang> _personTitlesLang;
        private List<ProjectRoleLang> _projectRoleLang;
        private List<ProjectStateLang> _projectStateLang;
        private List<ShiftModelLang> _shiftModelsLang;
        private List<AgendaTemplateLang> _agendaTemplatesLang;
        private List<FulfillmentLang> _fulfillmentsLang;
        private List<IdeaRelationLang> _ideaRelationsLang;
        private List<IdeaStatusLang> _ideaStatusLang;
        private List<IdeaRiskLang> _ideaRisksLang;
        private List<ActionStatusLang> _actionStatusLang;
        private List<ActionPriorityLang> _actionPrioritiesLang;
        private List<ProjectPriorityLang> _projectPrioritiesLang;
        private List<CostPriorityLang> _costPrioritiesLang;
        private List<AuthActivity> _authActivities;
        private List<AuthObject> _authObjects;
        private List<AuthRole> _authRoles;
        private List<ProcurementTypeLang> _procurementTypesLang;
        private List<ProductEntryTypeLang> _productEntryTypesLang;
        private List<TimeTypeLang> _timeTypesLang;

        // Property changed event
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Toggled only by cmdEditMode_Click, which also keeps ReadOnly equal to its inverse.
        /// </summary>
        private bool _editMode = false;

        /// <summary>
        /// Normally true so DataGrid_RowEditEnding appends a new line after a row commit;
        /// Grid_PreviewKeyDown clears it only while Common.DataGrid_NextRowOnTab runs, then sets it
        /// back.
        /// </summary>
        bool gridNewLineOnCommit = true;
        #region Properties

        /// <summary>
        /// Like every property in this region, the setter raises PropertyChanged only when a
        /// different list reference is assigned, so assigning the same instance again does not
        /// notify bindings, while assigning a new list does.
        /// </summary>
        public List<Country>? Countries
        {
            get => _countries;
            set
            {
                if (_countries != value)
                {
                    _countries = value;
                    OnPropertyChanged();
                }
            }
        }
        public List<Currency>? Currencies
        {
            get => _currencies;
            set
            {
                if (_currencies != value)
                {
                    _currencies = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<CurrencyRate>? CurrencyRates
        {
            get => _currencyRates;
            set
            {
                if (_currencyRates != value)
                {
                    _currencyRates = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<Language> Languages
        {
            get => _languages;
            set
            {
                if (_languages != value)
                {
                    _languages = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<Client> Clients
        {
            get => _clients;
            set
            {
                if (_clients != value)
                {
                    _clients = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<PersonTitleLang> PersonTitlesLang
        {
            get => _personTitlesLang;
            set
            {
                if (_personTitlesLang != value)
                {
                    _personTitlesLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ProjectRoleLang> ProjectRolesLang
        {
            get => _projectRoleLang;
            set
            {
                if (_projectRoleLang != value)
                {
                    _projectRoleLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ProjectStateLang> ProjectStatesLang
        {
            get => _projectStateLang;
            set
            {
                if (_projectStateLang != value)
                {
                    _projectStateLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ShiftModelLang> ShiftModelsLang
        {
            get => _shiftModelsLang;
            set
            {
                if (_shiftModelsLang != value)
                {
                    _shiftModelsLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<AgendaTemplateLang> AgendaTemplatesLang
        {
            get => _agendaTemplatesLang;
            set
            {
                if (_agendaTemplatesLang != value)
                {
                    _agendaTemplatesLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<FulfillmentLang> FulfillmentsLang
        {
            get => _fulfillmentsLang;
            set
            {
                if (_fulfillmentsLang != value)
                {
                    _fulfillmentsLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<IdeaRelationLang> IdeaRelationsLang
        {
            get => _ideaRelationsLang;
            set
            {
                if (_ideaRelationsLang != value)
                {
                    _ideaRelationsLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<IdeaStatusLang>? IdeaStatusLang
        {
            get => _ideaStatusLang;
            set
            {
                if (_ideaStatusLang != value)
                {
                    _ideaStatusLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<IdeaRiskLang> IdeaRisksLang
        {
            get => _ideaRisksLang;
            set
            {
                if (_ideaRisksLang != value)
                {
                    _ideaRisksLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ActionStatusLang> ActionStatusLang
        {
            get => _actionStatusLang;
            set
            {
                if (_actionStatusLang != value)
                {
                    _actionStatusLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ActionPriorityLang> ActionPrioritiesLang
        {
            get => _actionPrioritiesLang;
            set
            {
                if (_actionPrioritiesLang != value)
                {
                    _actionPrioritiesLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ProjectPriorityLang>? ProjectPrioritiesLang
        {
            get => _projectPrioritiesLang;
            set
            {
                if (_projectPrioritiesLang != value)
                {
                    _projectPrioritiesLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<CostPriorityLang> CostPrioritiesLang
        {
            get => _costPrioritiesLang;
            set
            {
                if (_costPrioritiesLang != value)
                {
                    _costPrioritiesLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<AuthActivity>? AuthActivities
        {
            get => _authActivities;
            set
            {
                if (_authActivities != value)
                {
                    _authActivities = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<AuthObject>? AuthObjects
        {
            get => _authObjects;
            set
            {
                if (_authObjects != value)
                {
                    _authObjects = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<AuthRole> AuthRoles
        {
            get => _authRoles;
            set
            {
                if (_authRoles != value)
                {
                    _authRoles = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ProcurementTypeLang>? ProcurementTypesLang
        {
            get => _procurementTypesLang;
            set
            {
                if (_procurementTypesLang != value)
                {
                    _procurementTypesLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<ProductEntryTypeLang> ProductEntryTypesLang
        {
            get => _productEntryTypesLang;
            set
            {
                if (_productEntryTypesLang != value)
                {
                    _productEntryTypesLang = value;
                    OnPropertyChanged();
                }
            }
        }

        public List<TimeTypeLang> TimeTypesLang
        {
            get => _timeTypesLang;
            set
            {
                if (_timeTypesLang != value)
                {
                    _timeTypesLang = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Entered only after the licence and admin checks in cmdEditMode_Click pass, and left only
        /// after CheckAndSaveChanges does not return false.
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

        private bool _readOnly = true;
        /// <summary>
        /// Starts true, matching EditMode starting false; cmdEditMode_Click always sets it to the
        /// negation of EditMode right after toggling.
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
        /// Red while edit mode is on and black once it is left, giving a visual cue bound through
        /// this property.
        /// </summary>
        private Brush _editButton = Brushes.Black;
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

        private Brush _saveButton = Brushes.Black;
        /// <summary>
        /// Turned red by tab_GotFocus when the shared context has pending changes, and back to
        /// black after a successful save or when edit mode is left.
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
        #endregion

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so each setter can call this with
        /// no argument and still raise the event for its own property.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Builds the context, creates the controllers whose lists feed combo boxes, fills those
        /// combo boxes and registers keyboard shortcuts; all other tabs are left empty until they
        /// are selected.
        /// </summary>
        public winMasterData()
        {
            InitializeComponent();

            // The connection string comes from UserToken, so the window can only be built after
            // that static state has been set up.
            _db = new TordeBexContext(UserToken.ConnectionString);

            // *** Performance! The other controllers are created only when their tab is selected ***
            _ctrlCountry = new CountryController(_db);
            _ctrlCurrency = new CurrencyController(_db);
            _ctrlLanguage = new LanguageController(_db);
            _ctrlAuthObject = new AuthObjectController(_db);
            _ctrlAuthActivity = new AuthActivityController(_db);

            // These combo boxes need their lists as soon as the window opens, which is why these
            // controllers are created here rather than in LoadData.
            cboCountry.ItemsSource = _ctrlCountry.GetList();
            // The chained assignment gives all three currency combo boxes the same list instance
            // returned by one GetList call.
            cboCurrency.ItemsSource = cboCurrencyFrom.ItemsSource = cboCurrencyTo.ItemsSource = _ctrlCurrency.GetList();
            cboWeightUnit.ItemsSource = Common.GetWeightUnitList();
            // One language list instance is shared by all seventeen language combo boxes, so the
            // database is read once rather than seventeen times.
            cboLang1.ItemsSource = cboLang2.ItemsSource = cboLang3.ItemsSource = cboLang4.ItemsSource =
                cboLang5.ItemsSource = cboLang6.ItemsSource = cboLang7.ItemsSource = cboLang8.ItemsSource =
                cboLang9.ItemsSource = cboLang10.ItemsSource = cboLang11.ItemsSource = cboLang12.ItemsSource =
                cboLang13.ItemsSource = cboLang14.ItemsSource = cboLang15.ItemsSource = cboLang16.ItemsSource =
                cboLang17.ItemsSource = _ctrlLanguage.GetList();
            cboAuthObject.ItemsSource = _ctrlAuthObject.GetList();
            cboAuthActivity.ItemsSource = _ctrlAuthActivity.GetList();

            // Ctrl+E toggles edit mode, Ctrl+S saves, Ctrl+PageUp and Ctrl+PageDown move between
            // tabs, Ctrl+P prints through Common.PrintGrid, and F1 opens the manual; each binding
            // is built by Common.NewCommandBinding.
            CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.PageUp, ModifierKeys.Control, cmdPrevTab_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.PageDown, ModifierKeys.Control, cmdNextTab_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }

        /// <summary>
        /// Fills the grid list for the tab named tabName the first time that tab is selected,
        /// creating its controller on the shared context when needed. For example, the first
        /// selection of tabClient creates ClientController and assigns Clients; a later selection
        /// hits the guard and breaks, so the list and its tracked entities are kept. A name that
        /// matches no case does nothing.
        /// </summary>
        private void LoadData(string tabName)
        {
            switch (tabName)
            {
                case "tabActionPriority":
                    // For lazily created controllers the controller itself is the loaded flag:
                    // once it is set, the tab's list is never fetched again for the life of the
                    // window.
                    if (_ctrlActionPriorityL is not null) break;
                    _ctrlActionPriorityL = new ActionPriorityLangController(_db);
                    ActionPrioritiesLang = _ctrlActionPriorityL.GetList();
                    break;
                case "tabActionStatus":
                    if (_ctrlActionStatusL is not null) break;
                    _ctrlActionStatusL = new ActionStatusLangController(_db);
                    ActionStatusLang = _ctrlActionStatusL.GetList();
                    break;
                case "tabAgendaTemplate":
                    if (_ctrlAgendaTemplateL is not null) break;
                    _ctrlAgendaTemplateL = new AgendaTemplateLangController(_db);
                    AgendaTemplatesLang = _ctrlAgendaTemplateL.GetList();
                    break;
                case "tabClient":
                    if (_ctrlClient is not null) break;
                    _ctrlClient = new ClientController(_db);
                    Clients = _ctrlClient.GetList();
                    break;
                case "tabCostPriority":
                    if (_ctrlCostPriorityL is not null) break;
                    _ctrlCostPriorityL = new CostPriorityLangController(_db);
                    CostPrioritiesLang = _ctrlCostPriorityL.GetList();
                    break;
                case "tabCountry":
                    // The country controller already exists from the constructor, so the guard has
                    // to test the list instead of the controller.
                    if (Countries is not null) break;
                    Countries = _ctrlCountry.GetList();
                    break;
                case "tabCurrency":
                    if (Currencies is not null) break;
                    Currencies = _ctrlCurrency.GetList();
                    break;
                case "tabCurrencyRate":
                    // Here the list is the guard even though the controller is created in this
                    // branch, so the controller and the list are set together on the first visit.
                    if (CurrencyRates is not null) break;
                    _ctrlCurrencyRate = new CurrencyRateController(_db);
                    CurrencyRates = _ctrlCurrencyRate.GetList();
                    break;
                case "tabFulfillment":
                    if (_ctrlFulfillmentL is not null) break;
                    _ctrlFulfillmentL = new FulfillmentLangController(_db);
                    FulfillmentsLang = _ctrlFulfillmentL.GetList();
                    break;
                case "tabIdeaRelation":
                    if (_ctrlIdeaRelationL is not null) break;
                    _ctrlIdeaRelationL = new IdeaRelationLangController(_db);
                    IdeaRelationsLang = _ctrlIdeaRelationL.GetList();
                    break;
                case "tabIdeaRisk":
                    if (_ctrlIdeaRiskL is not null) break;
                    _ctrlIdeaRiskL = new IdeaRiskLangController(_db);
                    IdeaRisksLang = _ctrlIdeaRiskL.GetList();
                    break;
                case "tabIdeaStatus":
                    if (_ctrlIdeaStatusL is not null) break;
                    _ctrlIdeaStatusL = new IdeaStatusLangController(_db);
                    IdeaStatusLang = _ctrlIdeaStatusL.GetList();
                    break;
                case "tabLanguage":
                    if (Languages is not null) break;
                    Languages = _ctrlLanguage.GetList();
                    break;
                case "tabPersonTitle":
                    if (_ctrlPersonTitleL is not null) break;
                    _ctrlPersonTitleL = new PersonTitleLangController(_db);
                    PersonTitlesLang = _ctrlPersonTitleL.GetList();
                    break;
                case "tabProjectPriority":
                    if (_ctrlProjectPriorityL is not null) break;
                    _ctrlProjectPriorityL = new ProjectPriorityLangController(_db);
                    ProjectPrioritiesLang = _ctrlProjectPriorityL.GetList();
                    break;
                case "tabProjectRole":
                    if (_ctrlProjectRoleL is not null) break;
                    _ctrlProjectRoleL = new ProjectRoleLangController(_db);
                    ProjectRolesLang = _ctrlProjectRoleL.GetList();
                    break;
                case "tabProjectState":
                    if (_ctrlProjectStateL is not null) break;
                    _ctrlProjectStateL = new ProjectStateLangController(_db);
                    ProjectStatesLang = _ctrlProjectStateL.GetList();
                    break;
                case "tabShiftModel":
                    if (_ctrlShiftModelL is not null) break;
                    _ctrlShiftModelL = new ShiftModelLangController(_db);
                    ShiftModelsLang = _ctrlShiftModelL.GetList();
                    break;
                case "tabAuthActivity":
                    // Both auth activity and auth object controllers come from the constructor, so
                    // as with countries the list being null is what triggers the load.
                    if (AuthActivities is not null) break;
                    AuthActivities = _ctrlAuthActivity.GetList();
                    break;
                case "tabAuthObject":
                    if (AuthObjects is not null) break;
                    AuthObjects = _ctrlAuthObject.GetList();
                    break;
                case "tabAuthRole":
                    if (_ctrlAuthRole is not null) break;
                    _ctrlAuthRole = new AuthRoleController(_db);
                    AuthRoles = _ctrlAuthRole.GetList();
                    break;
                case "tabProcurementType":
                    if (_ctrlProcurementTypeL is not null) break;
                    _ctrlProcurementTypeL = new ProcurementTypeLangController(_db);
                    ProcurementTypesLang = _ctrlProcurementTypeL.GetList();
                    break;
                case "tabProductEntryType":
                    if (_ctrlProductEntryTypeL is not null) break;
                    _ctrlProductEntryTypeL = new ProductEntryTypeLangController(_db);
                    ProductEntryTypesLang = _ctrlProductEntryTypeL.GetList();
                    break;
                case "tabTimeType":
                    if (_ctrlTimeTypeL is not null) break;
                    _ctrlTimeTypeL = new TimeTypeLangController(_db);
                    TimeTypesLang = _ctrlTimeTypeL.GetList();
                    break;
            }
        }

        /// <summary>
        /// Toggles edit mode. When leaving it, CheckAndSaveChanges runs first: false (Cancel or a
        /// failed save) keeps the window in edit mode, while true or null (the user chose No) lets
        /// it leave. When entering, an expired licence or a non-admin user stops the toggle with a
        /// message.
        /// </summary>
        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    // Comparing with false means a null result from CheckAndSaveChanges, the No
                    // answer, does not block leaving edit mode; unsaved changes stay in the
                    // context.
                    if (CheckAndSaveChanges() == false) return;
                }
                else
                {
                    if (UserToken.LicenseTerms.IsExpired())
                    {
                        CommonMsg.LicenseExpired();
                        return;
                    }

                    if (UserToken.IsAdmin() == false)
                    {
                        CommonMsg.NoPermission();
                        return;
                    }
                }

                // EditMode is flipped first so ReadOnly can be derived from the new value; the two
                // always end up opposite.
                EditMode = !EditMode;
                ReadOnly = !EditMode;

                if (EditMode)
                {
                    EditButton = Brushes.Red;
                }
                else
                {
                    // Leaving edit mode resets both indicators, including the save brush, even if
                    // changes were left unsaved by answering No.
                    EditButton = Brushes.Black;
                    SaveButton = Brushes.Black;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Recomputes the save indicator each time a tab gains focus, using the context-wide change
        /// check, so edits made on one tab still turn the indicator red after switching to another.
        /// </summary>
        void tab_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_db.ChangeTracker.HasChanges())
                    SaveButton = Brushes.Red;
                else
                    SaveButton = Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// SaveChanges catches its own exceptions and returns false, so the save brush turns black
        /// only when the combined result is true.
        /// </summary>
        void cmdSave_Click(object sender, RoutedEventArgs e)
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
        /// Calls Save on every controller that exists and merges the results into one nullable
        /// value with CombineSaveResult. The three controllers built in the constructor are always
        /// saved; the others only if their tab was opened. For example, country null, currency
        /// true, language null and nothing else loaded gives null → true → true, so the method
        /// returns true and sets _saved.
        /// </summary>
        private bool SaveChanges()
        {
            try
            {
                 // Variable for the combined result of the save actions 
                 // null = not executed, true = everything o.k., false = something went wrong 
                 
                 bool? bResult = _ctrlCountry.Save();
                 // Results are merged left to right; once any controller returns false, the
                 // running value stays false, because CombineSaveResult lets false win over both
                 // true and null.
                 bResult = CombineSaveResult(bResult, _ctrlCurrency.Save());
                 bResult = CombineSaveResult(bResult, _ctrlLanguage.Save());

                // A null controller means its tab was never opened in this window, so it is
                // skipped rather than created just to save.
                if (_ctrlCurrencyRate is not null) 
                   bResult = CombineSaveResult(bResult, _ctrlCurrencyRate.Save());

                if (_ctrlClient is not null) 
                   bResult = CombineSaveResult(bResult, _ctrlClient.Save());

                if (_ctrlPersonTitleL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlPersonTitleL.Save());

                if (_ctrlProjectRoleL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlProjectRoleL.Save());

                if (_ctrlProjectStateL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlProjectStateL.Save());

                if (_ctrlShiftModelL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlShiftModelL.Save());

                if (_ctrlAgendaTemplateL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlAgendaTemplateL.Save());

                if (_ctrlFulfillmentL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlFulfillmentL.Save());

                if (_ctrlIdeaRelationL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlIdeaRelationL.Save());

                if (_ctrlIdeaStatusL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlIdeaStatusL.Save());

                if (_ctrlIdeaRiskL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlIdeaRiskL.Save());

                if (_ctrlActionStatusL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlActionStatusL.Save());

                if (_ctrlActionPriorityL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlActionPriorityL.Save());

                if (_ctrlProjectPriorityL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlProjectPriorityL.Save());

                if (_ctrlCostPriorityL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlCostPriorityL.Save());

                if (_ctrlAuthActivity is not null)
                   bResult = CombineSaveResult(bResult, _ctrlAuthActivity.Save());

                if (_ctrlAuthObject is not null)
                   bResult = CombineSaveResult(bResult, _ctrlAuthObject.Save());

                if (_ctrlAuthRole is not null)
                   bResult = CombineSaveResult(bResult, _ctrlAuthRole.Save());

                if (_ctrlProcurementTypeL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlProcurementTypeL.Save());

                if (_ctrlProductEntryTypeL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlProductEntryTypeL.Save());

                if (_ctrlTimeTypeL is not null)
                   bResult = CombineSaveResult(bResult, _ctrlTimeTypeL.Save());

                // _saved is updated only on a true result, so a later failed or empty save does
                // not clear an earlier success.
                if ((bool)bResult) _saved = true;                   // Saved the data -> remember the saved data

                return (bool)bResult;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
                return false;
            }
        }
        
        /// <summary>
        /// Asks whether to save only when the shared context reports changes. It returns true when
        /// there is nothing pending or the save succeeded, false on Cancel or a failed save, and
        /// null on No, leaving the changes in the context unsaved. A message box result other than
        /// these three leaves the switch and also returns true.
        /// </summary>
        private bool? CheckAndSaveChanges()
        {
            if (_db.ChangeTracker.HasChanges())                  // Changes not yet saved
            {
                switch (CommonMsg.SaveQuery())
                {
                    case MessageBoxResult.Cancel:
                        return false;

                    case MessageBoxResult.Yes:
                        return SaveChanges();
                        
                    case MessageBoxResult.No:
                        return null;
                }
            }

            return true;
        }

        /// <summary>
        /// Verifies the save results.
        /// <para> true = at least one save process performed well, all other: Do NOT count </para>
        /// <para> false = at least one save process performed NOT well </para>
        /// <para>null = ALL save process NOT executed (-> no changes made)</para>
        /// </summary>
        /// <param name="bResult1"></param>
        /// <param name="bResult2"></param>
        /// <returns>true..., false..., or null...</returns>
        private bool? CombineSaveResult(bool? bResult1, bool? bResult2) 
        {
            // Equal inputs return unchanged, so true+true gives true, false+false gives false, and
            // null+null gives null.
            if (bResult1 == bResult2)
                return bResult1;
            
            if (bResult1 == null && bResult2 == null)  // null is used for not executed
                return bResult1;
            
            // false wins over everything: (false, true) and (false, null) both give false, so one
            // failed save marks the whole run as failed.
            if (bResult1 == false || bResult2 == false) // If at least one is false => return false
                return false;
            
            // A true paired with a null (a controller with nothing to do) gives true.
            if (bResult1 == true || bResult2 == true)  // At least one true, other not executed
                return true;
            
            return null;                                // Should never happen
        }

        /// <summary>
        /// Decides how the window closes from CheckAndSaveChanges. true sets DialogResult to true,
        /// false cancels the close so the user stays in the window, and null (changes declined)
        /// sets DialogResult to whether any earlier save in this session succeeded.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                var bResult = CheckAndSaveChanges();

                if (bResult is not null)
                {
                    if ((bool)bResult)
                        DialogResult = true;
                    else
                        e.Cancel = true;
                }
                else
                    DialogResult = (_saved) ? true : false;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        // Loading the data (if necessary)
        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The cast requires the selected tab item to be a TabItem, and LoadData matches on
                // its Name, so a tab without a name or with an unlisted name loads nothing.
                // Because the handler reads tabMain.SelectedItem and ignores the event arguments,
                // a repeated event for the same tab only reaches LoadData's guards.
                TabItem activeTabItem = (TabItem)tabMain.SelectedItem;    // Tab must have a name!
                LoadData(activeTabItem.Name);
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
                // Passes the current index and a step of -1 to Common.SetNextTab; the next-tab
                // handler below passes +1 instead.
                Common.SetNextTab(tabMain,tabMain.Items.IndexOf(tabMain.SelectedItem), -1);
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
                Common.SetNextTab(tabMain,tabMain.Items.IndexOf(tabMain.SelectedItem), 1);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        #region Control Master data

        // For row editing mode: Automatically add new items to the table
        private void Grid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                // The switch compares the simple runtime type name, so an item of any other type,
                // or of a derived type with a different name, matches no case and is ignored.
                string itemType = e.Row.Item.GetType().Name;

                // Check if Item already exist in dbContext -> prevent double save 
                // If not => Add it to DbContext for Change Tracking
                // Rows are automatically added to DbContext when edited
                
                switch (itemType)
                {
                    case "Country":
                        // Any is evaluated against the Country set by ID, so an item counts as
                        // existing only if a row with that ID is found there.
                        if (!_db.Country.Any(o => o.ID == (e.Row.Item as Country).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "Currency":
                        if (!_db.Currency.Any(o => o.ID == (e.Row.Item as Currency).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "CurrencyRate":
                        if (!_db.CurrencyRate.Any(o => o.ID == (e.Row.Item as CurrencyRate).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "Language":
                        if (!_db.Language.Any(o => o.ID == (e.Row.Item as Language).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "Client":
                        if (!_db.Client.Any(o => o.ID == (e.Row.Item as Client).ID))
                        {
                            // For a new client, CheckClients(0) counts non-demo clients already in
                            // Clients against the licence limit. For example, with a limit of 3
                            // and four non-demo clients counted, 4 > 3 gives false, so this client
                            // is set to Demo before it is added, and a limit message is queued.
                            if (!CheckClients(0)) ((Client)e.Row.Item).Demo = true;  // If max Licensed Clients are reached => Next clients are set automatically to Demo 
                            _db.Add(e.Row.Item);
                        }

                        break;
                    case "PersonTitleLang":
                        // This Lang row is looked up by ID in the PersonTitle set rather than a
                        // Lang set; the cases below vary between base sets and Lang sets, so check
                        // which set a case uses when adding one.
                        if (!_db.PersonTitle.Any(o => o.ID == (e.Row.Item as PersonTitleLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "ProjectRoleLang":
                        if (!_db.ProjectRole.Any(o => o.ID == (e.Row.Item as ProjectRoleLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "ProjectStateLang":
                        if (!_db.ProjectState.Any(o => o.ID == (e.Row.Item as ProjectStateLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "ShiftModelLang":
                        if (!_db.ShiftModel.Any(o => o.ID == (e.Row.Item as ShiftModelLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "AgendaTemplateLang":
                        if (!_db.AgendaTemplate.Any(o => o.ID == (e.Row.Item as AgendaTemplateLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "FulfillmentLang":
                        if (!_db.Fulfillment.Any(o => o.ID == (e.Row.Item as FulfillmentLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "IdeaRelationLang":
                        // Unlike the neighbouring cases, this one looks up the ID in the
                        // IdeaRelationLang set itself.
                        if (!_db.IdeaRelationLang.Any(o => o.ID == (e.Row.Item as IdeaRelationLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "IdeaStatusLang":
                        if (!_db.IdeaStatus.Any(o => o.ID == (e.Row.Item as IdeaStatusLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "IdeaRiskLang":
                        if (!_db.IdeaRisk.Any(o => o.ID == (e.Row.Item as IdeaRiskLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "ActionStatusLang":
                        if (!_db.ActionStatus.Any(o => o.ID == (e.Row.Item as ActionStatusLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "ActionPriorityLang":
                        if (!_db.ActionPriority.Any(o => o.ID == (e.Row.Item as ActionPriorityLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "ProjectPriorityLang":
                        if (!_db.ProjectPriority.Any(o => o.ID == (e.Row.Item as ProjectPriorityLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "CostPriorityLang":
                        if (!_db.CostPriority.Any(o => o.ID == (e.Row.Item as CostPriorityLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "AuthActivity":
                        if (!_db.AuthActivity.Any(o => o.ID == (e.Row.Item as AuthActivity).ID))
                            _db.Add(e.Row.Item);

                        break;
                    case "AuthObject":
                        if (!_db.AuthObject.Any(o => o.ID == (e.Row.Item as AuthObject).ID))
                            _db.Add(e.Row.Item);

                        break;
                    case "AuthRole":
                        if (!_db.AuthRole.Any(o => o.ID == (e.Row.Item as AuthRole).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "ProcurementTypeLang":
                        if (!_db.ProcurementTypeLang.Any(o => o.ID == (e.Row.Item as ProcurementTypeLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "ProductEntryTypeLang":
                        if (!_db.ProductEntryTypeLang.Any(o => o.ID == (e.Row.Item as ProductEntryTypeLang).ID))
                            _db.Add(e.Row.Item);
                        break;
                    case "TimeTypeLang":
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
        /// Routes a grid item to the Delete method of the controller for its type, matched by
        /// simple type name like Grid_LoadingRow. The item comes from a grid that LoadData or the
        /// constructor has already filled, so its controller has been created by then.
        /// </summary>
        private void DeleteItem(object item)
        {
            try
            {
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

        // Using Preview to get the SelectedItem and to verify the pressed key
        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid? grid = sender as DataGrid;

                if (EditMode && grid is not null && grid.SelectedIndex >= 0)
                {
                    var selRow = (DataGridRow)grid.ItemContainerGenerator.ContainerFromIndex(grid.SelectedIndex);

                    // While a cell is being edited, Delete is left to the editor so it removes
                    // text rather than the row.
                    if (e.Key == Key.Delete && selRow.IsEditing == false &&
                        Common.IsNewItemPlaceholder(selRow) == false)
                    {
                        // Delete key pressed -> Ask if row should be deleted
                        if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                        {
                            // Leaving Handled false lets the grid remove the row from its view as
                            // well, after the controller has deleted the item.
                            e.Handled = false;
                            DeleteItem(selRow.Item);
                        }
                        else
                            e.Handled = true;
                    }

                    // Row commits triggered while moving to the next row with Tab must not append
                    // a blank line, so the flag is cleared around the helper call. This happens
                    // for every key pressed in edit mode, not only Tab.
                    gridNewLineOnCommit = false;                // Avoid new line generation

                    Common.DataGrid_NextRowOnTab(grid, e);

                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        
        /// <summary>
        /// A non-admin user never sees the window: it is hidden before the message box appears and
        /// then closed, which runs Window_Closing like any other close.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (UserToken.IsAdmin() == false)
            {
                Visibility = Visibility.Hidden;
                CommonMsg.NoPermission();
                Close();
            }
        }

        // Allow or not to change "Demo" 
        private void dgClient_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if (e.EditingElement is not null &&
                    e.EditingElement.GetType() == typeof(CheckBox) && !e.Cancel)
                {
                    CheckBox chkSender = (CheckBox)e.EditingElement;

                    if (chkSender.IsChecked == false)                // Demo changed from true to false
                    {
                        // Unchecking Demo adds one non-demo client. With a limit of 3 and three
                        // non-demo clients already, 3 + 1 = 4 > 3, so the box is checked again.
                        if (CheckClients(1) == false) chkSender.IsChecked = true;
                    }
                    else                                             // Demo changed from false to true
                    {
                        // Checking Demo adds one demo client, and CheckDemoClients allows at most
                        // one in total, so the change is refused if any client is already demo.
                        if (CheckDemoClients(1) == false)
                            chkSender.IsChecked = false;
                        else
                        {
                            Client selClient = (Client) dgClient.SelectedItem;
                         
                            // A client with more than one project cannot become demo; the project
                            // count is read through a new ProjectController on the shared context,
                            // filtered by the selected client's ID.
                            if (new ProjectController(_db).GetList(p=>p.Client.ID == selClient.ID).Count() > 1)
                            {
                                chkSender.IsChecked = false;    // No more than one project allowed for Demo. Unchecked demo item
                                // The message is posted through the dispatcher instead of shown
                                // inline, so it appears after cell-edit processing finishes.
                                Dispatcher.BeginInvoke((Action)(() => CommonMsg.ClientNoDemo()));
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
        /// Returns false, and queues a limit message, when the number of non-demo clients in
        /// Clients plus iDelta exceeds the licensed number of clients. Exactly reaching the limit
        /// passes: limit 3 with 2 + 1 = 3 is allowed. An exception is shown and also gives false,
        /// which callers treat as a refusal.
        /// </summary>
        private bool CheckClients(int iDelta = 0)
        {
            try
            {
                if (Clients.Count(c => c.Demo == false) + iDelta > UserToken.LicenseTerms.NumberOfClients)
                {
                    Dispatcher.BeginInvoke((Action)(() => CommonMsg.ClientLimit()));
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
        /// Same pattern as CheckClients, but the limit for demo clients is fixed at one: existing
        /// demo count plus iDelta must not exceed 1.
        /// </summary>
        private bool CheckDemoClients(int iDelta = 0)
        {
            try
            {
                if (Clients.Count(c => c.Demo) + iDelta > 1)
                {
                    Dispatcher.BeginInvoke((Action)(() => CommonMsg.DemoClientLimit()));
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
         /// For some language-specific rows, certain columns belong to the base entity, so a
         /// committed edit is copied onto the base object with the same ID from the controller's
         /// BaseController list. Columns are identified by SortMemberPath. Because this runs before
         /// the binding writes the new value, the DataContext still holds the old value, and the
         /// comparison with the editor's content detects a real change.
         /// </summary>
         private void Grid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                // Only commits are handled; a cancelled edit leaves the base entities untouched.
                if (e.EditingElement is not null && e.EditAction == DataGridEditAction.Commit)
                {
                    FrameworkElement editedElement = e.EditingElement;
                    // The editing element sits directly inside its DataGridCell, so its Parent
                    // gives the cell and, through it, the column being edited.
                    DataGridColumn col = ((DataGridCell)editedElement.Parent).Column;

                    if (editedElement.DataContext is not null)
                    {
                        string itemType = editedElement.DataContext.GetType().Name;

                        switch (itemType)
                        {
                            case "ActionPriorityLang":
                                if (col.SortMemberPath == "Short")
                                {
                                    var iAP = (ActionPriorityLang)editedElement.DataContext;
                                    TextBox tbAP = (TextBox)editedElement;

                                    if (iAP.Short != tbAP.Text)
                                    {
                                        // If no base object with that ID is in the list, the edit
                                        // is simply not copied.
                                        var item = _ctrlActionPriorityL.BaseController.GetList(false).FirstOrDefault(o => o.ID == iAP.ID);
                                        if (item is not null) item.Short = tbAP.Text;
                                    }
                                }
                                break;

                            case "IdeaStatusLang":
                                var iIS = (IdeaStatusLang)editedElement.DataContext;
                                var obj = _ctrlIdeaStatusL.BaseController.GetList(false).FirstOrDefault(o => o.ID == iIS.ID);

                                if (obj is not null)
                                {
                                    if (col.SortMemberPath == "Short")
                                    {
                                        TextBox tbShort = (TextBox)editedElement;
                                        if (iIS.Short != tbShort.Text) obj.Short = tbShort.Text;
                                    }

                                    if (col.SortMemberPath == "IsClosed")
                                    {
                                        CheckBox chkIsClosed = (CheckBox)editedElement;
                                        // IsChecked is a nullable bool, so the comparison treats
                                        // an indeterminate state as different, and the cast then
                                        // needs a definite value.
                                        if (iIS.IsClosed != chkIsClosed.IsChecked) obj.IsClosed = (bool)chkIsClosed.IsChecked;
                                    }
                                    
                                    if (col.SortMemberPath == "ShowInBurnDown")
                                    {
                                        CheckBox chkShowInBurnDown = (CheckBox)editedElement;
                                        if (iIS.ShowInBurnDown != chkShowInBurnDown.IsChecked) obj.ShowInBurnDown = (bool)chkShowInBurnDown.IsChecked;
                                    }
                                }

                                break;

                            case "ProjectRoleLang":
                                
                                var iPR = (ProjectRoleLang)editedElement.DataContext;
                                var objPR = _ctrlProjectRoleL.BaseController.GetList(false).FirstOrDefault(o => o.ID == iPR.ID);

                                if (objPR is not null)
                                {
                                    if (col.SortMemberPath == "IsProjectLead")
                                    {
                                        CheckBox chkIsProjectLead = (CheckBox)editedElement;
                                        if (iPR.IsProjectLead != chkIsProjectLead.IsChecked) objPR.IsProjectLead = (bool)chkIsProjectLead.IsChecked;
                                    }
                                }
                                break;

                            case "ProjectStateLang":
                                if (col.SortMemberPath == "Name")
                                {
                                    var iPS = (ProjectStateLang)editedElement.DataContext;
                                    TextBox tbPS = (TextBox)editedElement;

                                    if (iPS.Name != tbPS.Text)
                                    {
                                        // The object returned from the base list is cast to
                                        // ProjectState so its Name can be set.
                                        var item = (ProjectState) _ctrlProjectStateL.BaseController.GetList(false).FirstOrDefault(o => o.ID == iPS.ID);
                                        if (item is not null) item.Name = tbPS.Text;
                                    }
                                }
                                break;

                            case "ShiftModelLang":
                                var iSM = (ShiftModelLang)editedElement.DataContext;
                                var objSM = _ctrlShiftModelL.BaseController.GetList(false).FirstOrDefault(o => o.ID == iSM.ID);

                                if (objSM is not null)
                                {
                                    if (col.SortMemberPath == "NoOfShifts")
                                    {
                                        TextBox tbNoOfShifts = (TextBox)editedElement;
                                        // Values are compared as strings: a stored 3 and the text
                                        // "3" match, so nothing is written. Text that is not a
                                        // whole number makes Convert.ToInt32 throw, which the
                                        // catch below reports.
                                        if (iSM.NoOfShifts.ToString() != tbNoOfShifts.Text)
                                            objSM.NoOfShifts = Convert.ToInt32(tbNoOfShifts.Text);
                                    }

                                    if (col.SortMemberPath == "ShiftDurationMin")
                                    {
                                        TextBox tbShiftDuration = (TextBox)editedElement;
                                        if (iSM.ShiftDurationMin.ToString() != tbShiftDuration.Text)
                                            objSM.ShiftDurationMin = Convert.ToInt32(tbShiftDuration.Text);
                                    }

                                    if (col.SortMemberPath == "WorkdaysPerYear")
                                    {
                                        TextBox tbWorkdaysPerYear = (TextBox)editedElement;
                                        if (iSM.WorkdaysPerYear.ToString() != tbWorkdaysPerYear.Text)
                                            objSM.WorkdaysPerYear = Convert.ToInt32(tbWorkdaysPerYear.Text);
                                    }
                                }
                                break;

                            case "TimeTypeLang":
                                if (col.SortMemberPath == "ShortName")
                                {
                                    var iTT = (TimeTypeLang)editedElement.DataContext;
                                    TextBox tbTT = (TextBox)editedElement;

                                    if (iTT.ShortName != tbTT.Text)
                                    {
                                        // As with project states, the base list entry is cast to
                                        // TimeType to reach ShortName.
                                        var item = (TimeType) _ctrlTimeTypeL.BaseController.GetList(false)
                                            .FirstOrDefault(o => o.ID == iTT.ID);

                                        if (item is not null) item.ShortName = tbTT.Text;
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
        /// Opens the manual for this window by passing the window's ToString() text to
        /// Common.ShowManual; it is bound to F1 in the constructor.
        /// </summary>
        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(ToString()!);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
        #endregion

        /// <summary>
        /// After a row commit, adds a new editable line through Common.DataGrid_EditNewLine unless
        /// Grid_PreviewKeyDown has cleared the flag during Tab navigation.
        /// </summary>
        private void DataGrid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (gridNewLineOnCommit) Common.DataGrid_EditNewLine((DataGrid)sender);
        }
    }
}
