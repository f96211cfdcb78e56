/*
 * A WPF window for editing one project. It opens its own TordeBexContext and hands that context,
 * plus one shared EditState, to three child view models. The context's StateChanged event and each
 * child's DataChanged event are all routed into CheckChanges. Assigning Project reloads the
 * project through ProjectController, loads its categories, function groups, timeline, ideas with
 * their risk references, employees and meetings, and only then raises one change notification. The
 * constructor has to create the context and view models first, call InitializeComponent before
 * touching any named control, and then fill combo boxes, keyboard shortcuts and background
 * workers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex;
using QualeMex.ViewModel;

namespace TordeBex
{
    /// <summary>
    /// Interaktionslogik für winProject.xaml
    /// </summary>
    public partial class winProject : Window, INotifyPropertyChanged
    {
        #region Private

        const TorvoVex.enAuthObject _AUTH_OBJECT = TorvoVex.enAuthObject.Project;

        int _lastTabIndex;
        bool _functionGroupChanged;
        private Point _lastMouseDown;
        private TreeViewItem _draggedItem, _target;

        /// <summary>
        /// The one context behind every controller and all three view models built in the
        /// constructor, so entities loaded anywhere in the window are tracked together and every
        /// state change reaches CheckChanges.
        /// </summary>
        private readonly TordeBexContext _db;
        private ProjectController _ctrlProject;
        private IdeaController _ctrlIdea;
        private ProductController _ctrlProd;
        private ProductEntryTypeController _ctrlEntryType;
        private ProcurementTypeController _ctrlProcType;

        private TorvoVex.Controller.ProductController _ctrlProduct;
        private bool _updateTimeline;
        private bool _saved;
        private bool _refresh;
        /// <summary>
        /// Set to true before the Project setter's loading steps and back to false after the last
        /// one; if any step throws, it stays true.
        /// </summary>
        private bool _setProject;

        #endregion

        #region General

        /// <summary>
        /// Get-only and assigned once in the constructor; each of the three view models receives
        /// _db and the same EditState instance.
        /// </summary>
        public QualeMex.ViewModel.vmProductManu vmProductManu { get; }
        public QualeMex.ViewModel.vmIdeaPackage vmIdeaPackage { get; }
        public QualeMex.ViewModel.vmProductTree vmProductTree { get; }

        private bool gridNewLineOnCommit = true;
        private string _stCurrencySymbol = string.Empty;
        private bool _handleProcurementTypeChange = true;
        private string _stCostUnit = string.Empty;

        public Project Project
        {
            get
            {
                return _project;
            }
            set
            {
                // The comparison is against the entity that Get returned, not the caller's object,
                // so assigning a caller-side instance that is a different reference reloads
                // everything again.
                if (_project != value)
                {
                    _setProject = true;
                    // value must be non-null because its ID is read; the stored project is the one
                    // fetched through _ctrlProject, which was built on _db.
                    _project = _ctrlProject.Get(value.ID);
                    cboCategory.ItemsSource = _ctrlIdea.GetCategories(_project);
                    cboFunctionGroup.ItemsSource = _ctrlIdea.GetFunctionCarriers(_project);
                    // Reads this.Project, which already returns the freshly fetched _project, so
                    // this call must stay after the assignment above.
                    ProjectTimeline = _ctrlProject.GetTimeline(this.Project);
                    GetIdeasForProject();
                    // Iterates Ideas right after GetIdeasForProject; if Ideas were null here the
                    // foreach would throw, and each idea gets its four risk references loaded
                    // explicitly before SetForeground runs on it.
                    foreach (var oIdea in Ideas)
                    {
                        _db.Entry(oIdea).Reference(p => p.RiskCost).Load();
                        _db.Entry(oIdea).Reference(p => p.RiskFunction).Load();
                        _db.Entry(oIdea).Reference(p => p.RiskTime).Load();
                        _db.Entry(oIdea).Reference(p => p.RiskWeight).Load();
                        IdeaRiskController.SetForeground(oIdea);
                    }
                    SetUnits();
                    // Both collections are loaded explicitly first, so the list assigned to
                    // ProjectMeetings already holds the meetings when bindings pick it up.
                    _db.Entry(_project).Collection(p => p.ProjectEmployees).Load();
                    _db.Entry(_project).Collection(p => p.ProjectMeetings).Load();
                    ProjectMeetings = _project.ProjectMeetings;
                    LoadIdeaStateFilter();
                    LoadIdeaCategories();
                    LoadTaktTime();
                    CalcROI(null);
                    // Raised once, after all dependent data is loaded, so bindings on Project see
                    // the complete state.
                    OnPropertyChanged("Project");
                    _setProject = false;
                }
            }
        }

        public ObservableCollection<Idea> Ideas
        {
            get
            {
                return _ideas;
            }
            set
            {
                if (_ideas != value)
                {
                    _ideas = value;
                    OnPropertyChanged("Ideas");
                }
            }
        }


        /// <summary>
        /// Turning edit mode on or off also sets the shared EditState, so all three view models
        /// switch together.
        /// </summary>
        public bool EditMode
        {
            get
            {
                return _editMode;
            }
            set
            {
                if (_editMode != value)
                {
                    _editMode = value;
                    EditState.IsEditMode = value;
                    // Example: with Ideas empty, EditMode true makes EditModeIdeaRel true as well;
                    // with Ideas holding 3 items (or null), true leaves EditModeIdeaRel unchanged
                    // while false still forces it to false.
                    if (Ideas != null && Ideas.Count == 0)
                    {
                        EditModeIdeaRel = value;
                    }
                    else
                    if (value == false)
                    {
                        EditModeIdeaRel = value;
                    }
                    OnPropertyChanged("EditMode");
                }
            }
        }

        /// <summary>
        /// ReadOnly is true until something assigns it otherwise, and it is not tied to EditMode by
        /// either setter.
        /// </summary>
        private bool _readOnly = true;

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    OnPropertyChanged("ReadOnly");
                }
            }
        }

        QualeMex.Shared.EditState EditState { get; }

        public bool EditModeIdeaRel
        {
            get
            {
                return _editModeIdeaRel;
            }
            set
            {
                if (_editModeIdeaRel != value)
                {
                    _editModeIdeaRel = value;
                    OnPropertyChanged("EditModeIdeaRel");
                    // ReadOnlyIdeaRel is computed from _editModeIdeaRel and has no setter, so its
                    // notification has to be raised here.
                    OnPropertyChanged("ReadOnlyIdeaRel");
                }
            }
        }

        public bool ReadOnlyIdeaRel
        {
            get
            {
                return !_editModeIdeaRel;
            }
        }

        /// <summary>
        /// Both button brushes start black and notify only when a different brush is assigned.
        /// </summary>
        private Brush _editButton = Brushes.Black;

        public Brush EditButton
        {
            get
            {
                return _editButton;
            }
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

        public Brush SaveButton
        {
            get
            {
                return _saveButton;
            }
            set
            {
                if (_saveButton != value)
                {
                    _saveButton = value;
                    OnPropertyChanged("SaveButton");
                }
            }
        }

        public List<IdeaRelation> IdeaRelation
        {
            get
            {
                return _ideaRelation;

            }
            set
            {
                if (_ideaRelation != value)
                {
                    _ideaRelation = value;
                    OnPropertyChanged("IdeaRelation");
                }
            }
        }

        public ObservableCollection<ProjectTimeline> ProjectTimeline
        {
            get
            {
                return _projectTimeline;
            }
            set
            {
                if (_projectTimeline != value)
                {
                    _projectTimeline = value;
                    OnPropertyChanged("ProjectTimeline");
                }
            }
        }

        public List<ProjectMeeting> ProjectMeetings
        {
            get
            {
                return _projectMeetings;
            }
            set
            {
                if (_projectMeetings != value)
                {
                    _projectMeetings = value;
                    OnPropertyChanged("ProjectMeetings");
                }
            }
        }

        public List<Product> ProductList
        {
            get
            {
                return _productList;
            }
            set
            {
                if (_productList != value)
                {
                    _productList = value;
                    OnPropertyChanged("ProductList");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters there is no equality check, so every assignment raises the
        /// notification.
        /// </summary>
        public Product Product
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
                // If value is null, _product is already set to null when the dereference throws,
                // and no notification fires; if ProcurementTypeID is null, Nullable.Value throws
                // InvalidOperationException with _product already replaced.
                _Product_ProcurementTypeID = _product.ProcurementTypeID.Value;
                OnPropertyChanged("Product");
            }
        }

        public IdeaTotals IdeaTotals
        {
            get
            {
                return _IdeaTotals;
            }
        }

        #endregion


        #region product tree
        /// <summary>
        /// The two workers are configured in the constructor; only bgWorkProgress gets a
        /// RunWorkerCompleted handler.
        /// </summary>
        private BackgroundWorker bgWorkProgress;
        private string _exportPath;
        private List<Idea> _lstIdeas;

        private BackgroundWorker bgWorkUpdateTree;
        private Product oNewTvProduct;
        private string _lastSearchText;
        private string _stProgramUnits = string.Empty;
        private string _stDimensionUnit = string.Empty;
        private string _stWeightUnit = string.Empty;
        private string _stTimeUnit = string.Empty;
        private List<Product> _productMatches = new List<Product>();
        private int _lastProductIndex;

        #endregion

        #region idea
        private Project _project;
        private ObservableCollection<Idea> _ideas;
        private bool _editMode;
        private bool _editModeIdeaRel;
        private List<IdeaRelation> _ideaRelation;
        private ObservableCollection<ProjectTimeline> _projectTimeline;
        private List<TalriVel.Models.ProjectMeeting> _projectMeetings;
        private List<Product> _productList;
        private Product _product;
        private int _Product_ProcurementTypeID;
        private IdeaTotals _IdeaTotals;
        #endregion


        #region CTOR
        public winProject()
        {
            // Created first because every view model and controller below takes this context.
            _db = new TordeBexContext(UserToken.ConnectionString);

            // Dirty–State aktualisieren
            _db.ChangeTracker.StateChanged += (_, __) => CheckChanges("StateChanged");

            // Edit–State aller ViewModels synchronisieren
            EditState = new QualeMex.Shared.EditState();

            // Each child's PropertyChanged goes to ChildOnPropertyChanged and its DataChanged goes
            // to CheckChanges with the same reason text.
            vmProductManu = new QualeMex.ViewModel.vmProductManu(_db, EditState);
            vmProductManu.PropertyChanged += ChildOnPropertyChanged;
            vmProductManu.DataChanged += (s, e) => CheckChanges("ViewModelChanged");

            vmIdeaPackage = new QualeMex.ViewModel.vmIdeaPackage(_db, EditState);
            vmIdeaPackage.PropertyChanged += ChildOnPropertyChanged;
            // Assigned rather than added, so this replaces any earlier OnShowIdea delegate on
            // vmIdeaPackage.
            vmIdeaPackage.OnShowIdea = HandleShowIdea;

            vmIdeaPackage.DataChanged += (s, e) => CheckChanges("ViewModelChanged");


            vmProductTree = new vmProductTree(_db, EditState);
            vmProductTree.PropertyChanged += ChildOnPropertyChanged;
            vmProductTree.DataChanged += (s, e) => CheckChanges("ViewModelChanged");
            // Routes tree activations to the same HandleShowIdea used by the idea package, so both
            // paths open an idea the same way.
            vmProductTree.IdeaActivated += (s, idea) =>
            {
                HandleShowIdea(idea);
            };

            // Named XAML controls are null until InitializeComponent runs, so every control access
            // in this constructor has to come after this line.
            InitializeComponent();

            // The controls work on this window's view models, context and edit state.
            ctrProductTree.DataContext = vmProductTree;
            // Each hosted control is bound to the view model created above, so it shares this
            // window's context and edit state.
            ctrIdeaPackage.DataContext = vmIdeaPackage;
            ctrProductManu.DataContext = vmProductManu;

            // Both idea grids get a layout tracker whose callback saves the grid's column layout
            // asynchronously.
            QualeMex.Shared.DataGridLayoutTracker.Attach(dgIdeas, async g => await QualeMex.Common.SaveGridColumnsLayout(g));
            QualeMex.Shared.DataGridLayoutTracker.Attach(dgProductIdeas, async g => await QualeMex.Common.SaveGridColumnsLayout(g));
            // Hidden keeps the frame's layout space, unlike Collapsed used for tabProductOld
            // below.
            fraQuality.Visibility = Visibility.Hidden;

            // All controllers share _db, so their queries and the view models' changes go through
            // one change tracker.
            _ctrlProject = new ProjectController(_db);
            _ctrlIdea = new IdeaController(_db);
            _ctrlEntryType = new ProductEntryTypeController(_db);
            _ctrlProcType = new ProcurementTypeController(_db);
            _ctrlProduct = new TorvoVex.Controller.ProductController(_db);
            cboState.ItemsSource = new TorvoVex.Controller.ProjectStateController(_db).GetList(false);

            cboShiftModel.ItemsSource = new TorvoVex.Controller.ShiftModelController(_db).GetList(false);
            cboEmployee.ItemsSource = new TorvoVex.Controller.EmployeeController(_db).GetSortedList();
            cboProjectRole.ItemsSource = new TorvoVex.Controller.ProjectRoleController(_db).GetSortedList();

            // The relation list is loaded once here and stays on the IdeaRelation property for
            // bindings.
            IdeaRelation = new TorvoVex.Controller.IdeaRelationController(_db).GetList();
            cboIdeaStatus.ItemsSource = new TorvoVex.Controller.IdeaStatusController(_db).GetList(false);

            cboStakeholder.ItemsSource = new TorvoVex.Controller.OrganizationController(_db).GetHierList();
            cboProcurementType.ItemsSource = _ctrlProcType.GetList();

            // The Jira and Planner lists are filled only when the Atpv module is licensed and the
            // matching API object exists; otherwise those combo boxes keep no ItemsSource.
            if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.Atpv) && UserToken.JiraApi != null)
            {
                cboJiraProject.ItemsSource = UserToken.JiraApi.GetProjectList(false);
            }
            if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.Atpv) && UserToken.PlannerApi != null)
            {
                cboPlannerTeams.ItemsSource = UserToken.PlannerApi.GetTeamList(false);
            }

            // The four estimation levels are built locally with IDs 1 to 4 and localized names,
            // not read from the database.
            cboEstimationLevel.ItemsSource = new List<EstimationLevel>()
            {
                new EstimationLevel() {ID=1, Name=Texts.LBL_ESTIMATIONLEVEL_ESTIMATED},
                new EstimationLevel() {ID=2, Name=Texts.LBL_ESTIMATIONLEVEL_ANALYZED},
                new EstimationLevel() {ID=3, Name=Texts.LBL_ESTIMATIONLEVEL_CALCULATED},
                new EstimationLevel() {ID=4, Name=Texts.LBL_ESTIMATIONLEVEL_OFFER}
            };

            // Ctrl+E, Ctrl+S, Ctrl+PageUp/PageDown, Ctrl+P, Ctrl+I, F1 and Ctrl+H are bound to
            // window handlers through Common.NewCommandBinding.
            CommandBindings.Add(
                Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click)
                );
            CommandBindings.Add(
                Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click)
                );
            CommandBindings.Add(
                Common.NewCommandBinding(Key.PageUp, ModifierKeys.Control, cmdPrevTab_Click)
                );
            CommandBindings.Add(
                Common.NewCommandBinding(Key.PageDown, ModifierKeys.Control, cmdNextTab_Click)
                );
            CommandBindings.Add(
                Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid)
                );
            CommandBindings.Add(
                Common.NewCommandBinding(Key.I, ModifierKeys.Control, ID2Clipboard)
                );
            CommandBindings.Add(
                Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click)
                );
            CommandBindings.Add(
                Common.NewCommandBinding(Key.H, ModifierKeys.Control, ShowHistory)
                );
            #region backgroundWorker
            // WorkerReportsProgress must be true, or calling ReportProgress on the worker throws
            // InvalidOperationException and ProgressChanged never fires.
            bgWorkProgress = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };
            bgWorkProgress.DoWork += new DoWorkEventHandler(bgWorkProgress_DoWork);
            bgWorkProgress.ProgressChanged += new ProgressChangedEventHandler(bgWorkProgress_ProgressChanged);
            bgWorkProgress.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkProgress_RunWorkerCompleted);
            bgWorkUpdateTree = new BackgroundWorker
            {
                WorkerReportsProgress = true
            };
            // bgWorkUpdateTree gets DoWork and ProgressChanged only; no completion handler is
            // attached here.
            bgWorkUpdateTree.DoWork += new DoWorkEventHandler(bgWorkUpdateTree_DoWork);
            bgWorkUpdateTree.ProgressChanged += new ProgressChangedEventHandler(bgWorkUpdateTree_ProgressChanged);
            #endregion

            // Sorting is set on each grid's view, so rows stay ordered by variant name, employee
            // first name and meeting date whatever the source order.
            dgProductVariant.Items.SortDescriptions.Add(new SortDescription("VariantName", ListSortDirection.Ascending));
            dgEmployees.Items.SortDescriptions.Add(new SortDescription("Employee.Firstname", ListSortDirection.Ascending));
            dgMeetings.Items.SortDescriptions.Add(new SortDescription("Date", ListSortDirection.Ascending));
            // The old product tab is collapsed when either the PnManu or the PvM module is
            // licensed.
            if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.PnManu) || UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.PvM))
            {
                tabProductOld.Visibility = Visibility.Collapsed;
            }
        }
        #endregion
    }
}
