/*
 * Presents one project's products as a flat list ordered by SortKey, where ParentID links the rows
 * into a tree of Head, Assembly, Part, Process and Check entries. LoadList fills the list from
 * ProductController for the selected Project, and every insert, delete, retype and drag-move keeps
 * SortKey contiguous by shifting the keys that follow. Selecting a product passes it to the
 * idea-list and manufacturing child view models, loads its image on demand and copies its
 * procurement type into SelectedProcurementType while a flag holds back the warning and rollback
 * logic. A DFA import unzips a chosen archive, reads its XML analyses, lets the user pick one,
 * reconciles units, currency, rate and efficiency with the project, and then hands the main
 * assembly to ProductController.AddProduct before reloading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex.Shared;
using Path = System.IO.Path;
using Product = TalriVel.Models.Product;

namespace QualeMex.ViewModel
{
    /// <summary>
    /// Binds Product rows to a Project parent through ViewModelBase, which supplies SelectedItem,
    /// SelectedParent, ItemList, EditState and the _db context used throughout.
    /// </summary>
    public class vmProductTree : ViewModelBase<Product, Project>
    {
        /// <summary>
        /// These controllers are assigned only in the two-argument constructor, and all of them
        /// share the view model's context.
        /// </summary>
        private ProductController? _cntrProduct;
        private ProcurementTypeController? _ctrlProcType;
        private IdeaController? _ctrlIdea;

        #region Child-Level Objects

        /// <summary>
        /// Re-raises IdeaActivated from VmIdeaList with this view model as the sender, so listeners
        /// only need to subscribe here.
        /// </summary>
        public event EventHandler<Idea> IdeaActivated;
        /// <summary>
        /// Both child view models are created in the two-argument constructor and get the selected
        /// product as their SelectedParent in OnSelectedItemChanged.
        /// </summary>
        public vmIdeaList? VmIdeaList { get; }
        public vmProductManu? VmProductManu { get; }

        #endregion

        #region Properties

        public Project Project => SelectedParent;
        public Product? SelectedProduct => SelectedItem;
        /// <summary>
        /// Needs edit mode and the full Product license module; OnEditStateChanged raises it again
        /// whenever IsEditMode changes.
        /// </summary>
        public bool CanEditProduct => (EditState.IsEditMode && (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.Product)));
        /// <summary>
        /// True only when the selected entry is a Part or an Assembly; OnSelectedItemChanged raises
        /// it after every selection change.
        /// </summary>
        public bool SelectedItemIsPart => SelectedProduct?.ProductEntryTypeID is ((int)enProductEntryType.Part) or ((int)enProductEntryType.Assembly);

        private ObservableCollection<ProcurementType>? _procurementTypes;
        public ObservableCollection<ProcurementType>? ProcurementTypes
        {
            get { return _procurementTypes; }
            // Assigns and notifies when the field is still null or when the new value is not
            // Equals the old one, so setting the same instance again raises nothing.
            set { if (_procurementTypes == null || !_procurementTypes.Equals(value)) { _procurementTypes = value; OnPropertyChanged(nameof(ProcurementTypes)); } }
        }

        private ObservableCollection<TimeType>? _timeTypes;
        public ObservableCollection<TimeType>? TimeTypes
        {
            get { return _timeTypes; }
            set { if (_timeTypes == null || !_timeTypes.Equals(value)) { _timeTypes = value; OnPropertyChanged(nameof(TimeTypes)); } }
        }

        private ObservableCollection<EstimationLevel>? _estimationLevels;
        public ObservableCollection<EstimationLevel>? EstimationLevels
        {
            get { return _estimationLevels; }
            set { if (_estimationLevels == null || !_estimationLevels.Equals(value)) { _estimationLevels = value; OnPropertyChanged(nameof(EstimationLevels)); } }
        }

        private ObservableCollection<string>? _functionCarriers;
        public ObservableCollection<string>? FunctionCarriers
        {
            get { return _functionCarriers; }
            set { if (_functionCarriers == null || !_functionCarriers.Equals(value)) { _functionCarriers = value; OnPropertyChanged(nameof(FunctionCarriers)); } }
        }

        /// <summary>
        /// Set to true only while OnSelectedItemChanged copies a product's own procurement type in,
        /// so that selecting a row never triggers the warning prompt or a rollback.
        /// </summary>
        private bool _suppressProcurementLogic;
        private TalriVel.Models.ProcurementType? _selectedProcurementType;

        /// <summary>
        /// The rate fields lock when the selected procurement type has ID 3; the setter raises this
        /// together with SelectedProcurementType.
        /// </summary>
        public bool RateFieldsReadOnly => SelectedProcurementType?.ID == 3;

        public TalriVel.Models.ProcurementType? SelectedProcurementType
        {
            get => _selectedProcurementType;
            set
            {
                // Returning early on an unchanged value also ends the re-entry that happens when a
                // rollback sets the old value back.
                if (_selectedProcurementType == value) return;
                
                // The previous value is kept so that a rejected change can be posted back.
                var old = _selectedProcurementType;
                _selectedProcurementType = value;
                OnPropertyChanged(nameof(SelectedProcurementType));
                OnPropertyChanged(nameof(RateFieldsReadOnly));

                // The new value is already stored and announced at this point, so a rejection
                // posts the old value back through this setter after the current binding update
                // finishes. On that second pass the old type becomes the new one, and because
                // oldType then has ID 3, TryApplyProcurementTypeChange returns true and the
                // product takes the old value back.
                if (!_suppressProcurementLogic && !TryApplyProcurementTypeChange(old, value))
                {
                    // Rollback
                    System.Threading.SynchronizationContext.Current?.Post(_ =>
                    {
                        SelectedProcurementType = old;
                    }, null);

                    return;
                }

                // The product's ProcurementType changes only for accepted or suppressed changes;
                // during the suppressed sync this writes back the value it already had.
                if (SelectedItem != null)
                {
                    SelectedItem.ProcurementType = value;
                }
            }
        }

        /// <summary>
        /// Only a switch from a non-3 type to ID 3 is checked. Example: old ID 1, new ID 3, product
        /// rate 60, parent rate 50: the user is asked; Yes copies the parent's HourlyRate and
        /// Efficiency into the product and accepts, and any other answer rejects. With no parent,
        /// or with equal values, the switch is accepted without asking.
        /// </summary>
        private bool TryApplyProcurementTypeChange(
            TalriVel.Models.ProcurementType? oldType,
            TalriVel.Models.ProcurementType? newType)
        {
            if (oldType?.ID == 3 || newType.ID != 3)
                return true;

            var parent = SelectedProduct.ParentProduct;

            if (parent != null &&
                (SelectedProduct.HourlyRate != parent.HourlyRate ||
                 SelectedProduct.Efficiency != parent.Efficiency))
            {
                // Warnung anzeigen
                var result = CommonMsg.ChangeProcurementType();

                if (result != MessageBoxResult.Yes)
                    return false;

                // Overwrites the product's own values, so after the switch the product matches its
                // parent.
                SelectedProduct.HourlyRate = parent.HourlyRate;
                SelectedProduct.Efficiency = parent.Efficiency;
            }

            return true;
        }
        
        /// <summary>
        /// Walks the Products navigation depth-first and overwrites HourlyRate and Efficiency on
        /// every descendant. Example: A at rate 40 with child B and grandchild C sets both B and C
        /// to 40.
        /// </summary>
        private void ProdTransferToChildren(Product p)
        {
            foreach (var child in p.Products)
            {
                child.HourlyRate = p.HourlyRate;
                child.Efficiency = p.Efficiency;
                ProdTransferToChildren(child);
            }
        }

        /// <summary>
        /// Labels with project units fall back to the plain text while Project is null; the time
        /// labels always use seconds and the efficiency labels always use percent, so those never
        /// depend on the project.
        /// </summary>
        public string LBL_PROCESSCO2 => Project == null ? Texts.LBL_PROCESSCO2 : Common.AddUnit2Label(Texts.LBL_PROCESSCO2, Project.ProjectWeightUnit);
        public string LBL_MANUALWORKTIME => Common.AddUnit2Label(Texts.LBL_MANUALWORKTIME, Texts.LBL_SECONDS);
        public string LBL_PROCESSINGTIME => Common.AddUnit2Label(Texts.LBL_PROCESSINGTIME, Texts.LBL_SECONDS);
        public string LBL_PROCESSTIMEPART => Common.AddUnit2Label(Texts.LBL_PROCESSTIMEPART, Texts.LBL_SECONDS);
        public string LBL_PROCESSTIMEPRODUCT => Common.AddUnit2Label(Texts.LBL_PROCESSTIMEPRODUCT, Texts.LBL_SECONDS);
        public string LBL_EFFICIENCY => Common.AddUnit2Label(Texts.LBL_EFFICIENCY, "%");
        public string LBL_MACHINEEFFICIENCY => Common.AddUnit2Label(Texts.LBL_MACHINEEFFICIENCY, "%");
        public string LBL_LENGTH => Project == null ? Texts.LBL_LENGTH : Common.AddUnit2Label(Texts.LBL_LENGTH, Project.ProjectLengthUnit);
        public string LBL_WIDTH => Project == null ? Texts.LBL_WIDTH : Common.AddUnit2Label(Texts.LBL_WIDTH, Project.ProjectLengthUnit);
        public string LBL_HEIGHT => Project == null ? Texts.LBL_HEIGHT : Common.AddUnit2Label(Texts.LBL_HEIGHT, Project.ProjectLengthUnit);
        public string LBL_DIAMETER => Project == null ? Texts.LBL_DIAMETER : Common.AddUnit2Label(Texts.LBL_DIAMETER, Project.ProjectLengthUnit);
        public string LBL_WEIGHTPART => Project == null ? Texts.LBL_WEIGHTPART : Common.AddUnit2Label(Texts.LBL_WEIGHTPART, Project.ProjectWeightUnit);
        public string LBL_ITEMCO2 => Project == null ? Texts.LBL_ITEMCO2 : Common.AddUnit2Label(Texts.LBL_ITEMCO2, Project.ProjectWeightUnit);

        #endregion

        #region Commands

        /// <summary>
        /// Every command wraps its action in TryExecute and passes the owning window; the
        /// CanExecute predicates ignore that parameter.
        /// </summary>
        public ICommand InsertPartCommand { get; }
        public ICommand InsertAssemblyCommand { get; }
        public ICommand InsertOperationCommand { get; }
        public ICommand InsertCheckCommand { get; }

        public ICommand ChangeToPartCommand { get; }
        public ICommand ChangeToAssemblyCommand { get; }
        public ICommand ChangeToOperationCommand { get; }
        public ICommand ChangeToCheckCommand { get; }

        public ICommand ImportCommand { get; }
        public ICommand ImportCommandMenu { get; }

        public ICommand DeleteItemCommand { get; }
        public ICommand OpenDFAFileCommand { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates only a fresh context, so the controllers, child view models and commands stay
        /// null with this constructor.
        /// </summary>
        public vmProductTree()
            : base(new TordeBexContext())
        { }
        
        /// <summary>
        /// Uses the shared context and edit state so that the product, idea and manufacturing views
        /// work on the same tracked entities.
        /// </summary>
        public vmProductTree(TordeBexContext db, EditState editState)
            : base(db, editState)
        {
            _cntrProduct = new ProductController(db);
            _ctrlProcType = new ProcurementTypeController(db);
            _ctrlIdea = new IdeaController(db);

            // Listen
            VmIdeaList = new vmIdeaList(_db, EditState);
            // Forwards data changes from the child view models so listeners of this view model
            // learn about edits made in them.
            VmIdeaList.DataChanged += (s, e) => RaiseDataChanged();
            VmIdeaList.IdeaActivated += (s, idea) => IdeaActivated?.Invoke(this, idea);
            
            VmProductManu = new vmProductManu(_db, EditState);
            VmProductManu.DataChanged += (s, e) => RaiseDataChanged();

            // Arbeitsgang-Typen
            ProcurementTypes = new ObservableCollection<ProcurementType>(new ProcurementTypeController(_db).GetList());

            // Zeit-Typen
            TimeTypes = new ObservableCollection<TimeType>(new TimeTypeController(_db).GetList(false));

            // Schätzgüten
            EstimationLevels = new ObservableCollection<EstimationLevel>()
            {
                new EstimationLevel { ID = 1, Name = Texts.LBL_ESTIMATIONLEVEL_ESTIMATED },
                new EstimationLevel { ID = 2, Name = Texts.LBL_ESTIMATIONLEVEL_ANALYZED },
                new EstimationLevel { ID = 3, Name = Texts.LBL_ESTIMATIONLEVEL_CALCULATED },
                new EstimationLevel { ID = 4, Name = Texts.LBL_ESTIMATIONLEVEL_OFFER }
            };

            // All four insert commands share the CanInsertItem rule and differ only in the entry
            // type they create next to the selection.
            InsertPartCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => InsertItem(owner, enProductEntryType.Part)),
                _ => CanInsertItem(enProductEntryType.Part));

            InsertAssemblyCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => InsertItem(owner, enProductEntryType.Assembly)),
                _ => CanInsertItem(enProductEntryType.Assembly));

            InsertOperationCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => InsertItem(owner, enProductEntryType.Process)),
                _ => CanInsertItem(enProductEntryType.Process));

            InsertCheckCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => InsertItem(owner, enProductEntryType.Check)),
                _ => CanInsertItem(enProductEntryType.Check));

            // The change-to commands only retype the selected entry; CanChangeTo blocks the Head,
            // the current type itself, and any Assembly that has children.
            ChangeToPartCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => ChangeTo(owner, enProductEntryType.Part)),
                _ => CanChangeTo(enProductEntryType.Part));

            ChangeToAssemblyCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => ChangeTo(owner, enProductEntryType.Assembly)),
                _ => CanChangeTo(enProductEntryType.Assembly));

            ChangeToOperationCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => ChangeTo(owner, enProductEntryType.Process)),
                _ => CanChangeTo(enProductEntryType.Process));

            ChangeToCheckCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => ChangeTo(owner, enProductEntryType.Check)),
                _ => CanChangeTo(enProductEntryType.Check));

            // The button import replaces the whole tree, while the menu import adds an analysis
            // below the selected Part or Assembly.
            ImportCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => Import(owner, ImportSource.Button)),
                _ => CanImportButton());

            ImportCommandMenu = new RelayCommand<Window?>(owner =>
                TryExecute(() => Import(owner, ImportSource.Menu)),
                _ => CanImportMenu());

            // Deletion removes the selected product together with all of its descendants after a
            // confirmation.
            DeleteItemCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => DeleteItem(owner)),
                _ => CanDeleteItem());

            // Opens the file path stored on the project by the last DFA import.
            OpenDFAFileCommand = new RelayCommand<Window?>(owner =>
                TryExecute(() => OpenDFAFile(owner)),
                _ => CanOpenDFAFile());
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the project's products through the controller, sorted by SortKey, and selects the
        /// first one. An empty tree in edit mode gets a Head, which cascades into a child Assembly
        /// and Part. Afterwards the project-dependent labels are refreshed.
        /// </summary>
        protected override void LoadList()
        {
            ItemList = new ObservableCollection<Product>(_cntrProduct.GetListWithDeltaIdeas(Project).OrderBy(x => x.SortKey));
            SelectedItem = ItemList.FirstOrDefault();

            // Wenn neues Product erzeugt wird. Dabei gleich auch Part anlegen
            if (!ItemList.Any() && EditState.IsEditMode)
            {
                // Trace on an empty list: Head gets SortKey 1 and no parent, then the Assembly
                // gets 2 as a child of the Head, then the Part gets 3 as a child of the Assembly.
                InsertItem(null, enProductEntryType.Head);
            }

            OnPropertyChanged("ItemList");
            OnPropertyChanged("Project");
            OnPropertyChanged("LBL_PROCESSCO2");
            OnPropertyChanged("LBL_MANUALWORKTIME");
            OnPropertyChanged("LBL_PROCESSTIMEPART");
            OnPropertyChanged("LBL_PROCESSTIMEPRODUCT");
            OnPropertyChanged("LBL_EFFICIENCY");
            OnPropertyChanged("LBL_LENGTH");
            OnPropertyChanged("LBL_WIDTH");
            OnPropertyChanged("LBL_HEIGHT");
            OnPropertyChanged("LBL_DIAMETER");
            OnPropertyChanged("LBL_WEIGHTPART");
            OnPropertyChanged("LBL_ITEMCO2");
        }
        
        /// <summary>
        /// The four insertable types share one rule: edit mode, not a ProductSimple-only license,
        /// and a selected product that is not the Head. Head itself always yields false and is
        /// created only by direct InsertItem calls.
        /// </summary>
        private bool CanInsertItem(enProductEntryType prodType)
        {
            if (!EditState.IsEditMode)
                return false;

            // A license with ProductSimple but without Product blocks structural edits; the same
            // check appears in CanChangeTo and CanDeleteItem.
            if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.ProductSimple) &&
                !UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.Product))
                return false;

            return prodType switch
            {
                enProductEntryType.Part =>
                    SelectedProduct != null &&
                    SelectedProduct.ProductEntryTypeID != (int)enProductEntryType.Head,

                enProductEntryType.Assembly =>
                    SelectedProduct != null &&
                    SelectedProduct.ProductEntryTypeID != (int)enProductEntryType.Head,

                enProductEntryType.Process =>
                    SelectedProduct != null &&
                    SelectedProduct.ProductEntryTypeID != (int)enProductEntryType.Head,

                enProductEntryType.Check =>
                    SelectedProduct != null &&
                    SelectedProduct.ProductEntryTypeID != (int)enProductEntryType.Head,

                _ => false
            };
        }
        
        /// <summary>
        /// Places the new product right after the selection, or after the highest key when nothing
        /// is selected, and shifts every later key up by one. Example: keys 1 to 5 with 3 selected
        /// turns 4 and 5 into 5 and 6, and the new product gets 4. It becomes a sibling of the
        /// selection unless insertAsChild is set, and a Head never has a parent.
        /// </summary>
        private void InsertItem(Window? owner, enProductEntryType prodType, bool insertAsChild = false)
        {
            // On an empty list the value stays 0, so the first product gets SortKey 1.
            int insertAfterSortKey = 0;
            if (Project == null) return;

            // With no selection the new product is appended after the current maximum key.
            if (ItemList.Any())
                //Select the next highest sort key for insert
                insertAfterSortKey = SelectedProduct?.SortKey ?? ItemList.Max(p => p.SortKey);

            //Shift subsequent sort keys
            foreach (var item in ItemList.Where(p => p.SortKey > insertAfterSortKey).OrderByDescending(p => p.SortKey).ToList())
                item.SortKey++;

            // Each entry type gets its own placeholder name; any other type gets an empty name.
            string dummyName;
            switch (prodType)
            {
                case enProductEntryType.Head:
                    dummyName = Texts.OBJ_NEW_HEAD;
                    break;
                case enProductEntryType.Part:
                    dummyName = Texts.OBJ_NEW_PART;
                    break;
                case enProductEntryType.Process:
                    dummyName = Texts.OBJ_NEW_PROCESS;
                    break;
                case enProductEntryType.Assembly:
                    dummyName = Texts.OBJ_NEW_ASSEMBLY;
                    break;
                case enProductEntryType.Check:
                    dummyName = Texts.OBJ_NEW_CHECK;
                    break;
                default:
                    dummyName = String.Empty;
                    break;
            }

            // The time type and procurement type are looked up from the user's defaults by ID when
            // the product is created.
            var product = new Product
            {
                Client = this.Project.Client,
                ParentID = prodType == enProductEntryType.Head ? null : insertAsChild ? SelectedProduct?.ID : SelectedProduct?.ParentID,
                ProductEntryTypeID = (int)prodType,
                SortKey = insertAfterSortKey + 1,
                Name = dummyName,
                ProjectID = Project.ID,
                TimeType = new TimeTypeController(_db).GetList(false).Find(t => t.ID == UserToken.Defaults.Time_Type_ID),
                ProcurementType = _ctrlProcType.GetList().Find(t => t.ID == UserToken.Defaults.Procurement_Type_ID)
            };

            // When nothing is selected, IndexOf returns -1 and the product goes to position 0,
            // which matches the empty-list case from LoadList.
            _cntrProduct.Add(product);
            ItemList.Insert(ItemList.IndexOf(SelectedProduct) + 1, product);

            // Selecting the new product first makes the cascaded inserts below attach as its
            // children.
            SelectedItem = product;

            // gleich noch die beiden Unterknoten einfügen
            // Wenn eine Baugruppe angelegt wird auch noch ein Teil anlegen
            if (prodType == enProductEntryType.Head)
            {
                InsertItem(owner, enProductEntryType.Assembly, insertAsChild: true);
            }

            // Wird am tiefsten Punkt eine Baugruppe angelegt dann auch gleich ein Teil anlegen
            if (prodType == enProductEntryType.Assembly)
            {
                // This rule fires for direct Assembly inserts, for the Head cascade, and for
                // ChangeTo Assembly, so every new Assembly starts with one Part.
                InsertItem(owner, enProductEntryType.Part, insertAsChild: true);
            }
        }
        
        /// <summary>
        /// The rules are checked in order: edit mode, license, a selection, not the Head, a real
        /// change of type, and no children under an Assembly. The last check blocks every target
        /// type, not only Part.
        /// </summary>
        private bool CanChangeTo(enProductEntryType prodType)
        {
            if (!EditState.IsEditMode)
                return false;

            if (UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.ProductSimple) &&
                !UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.Product))
                return false;

            if (SelectedProduct == null)
                return false;

            // Der erste Knoten muss Kopf bleiben
            if (SelectedProduct.ProductEntryTypeID == (int)enProductEntryType.Head)
                return false;

            // Nicht zu sich selber wechseln
            if (SelectedProduct.ProductEntryTypeID == (int)prodType)
                return false;

            // Baugruppe hat Kinder -> kann kein Teil werden
            if (SelectedProduct.ProductEntryTypeID == (int)enProductEntryType.Assembly && ItemList.Any(item => item.ParentID == SelectedProduct.ID))
                return false;
            
            return true;
        }

        /// <summary>
        /// Relies on CanChangeTo for validation; only the type ID is rewritten, and the entry's
        /// children and keys stay as they are.
        /// </summary>
        private void ChangeTo(Window? owner, enProductEntryType prodType)
        {
            SelectedProduct.ProductEntryTypeID = (int)prodType;

            // Wird am tiefsten Punkt eine Baugruppe angelegt dann auch gleich ein Teil anlegen
            if (prodType == enProductEntryType.Assembly)
            {
                InsertItem(null, enProductEntryType.Part, insertAsChild: true);
            }
        }
        
        /// <summary>
        /// Unlike inserting and retyping, this allows deleting any entry type, the Head included.
        /// </summary>
        private bool CanDeleteItem()
        {
            return EditState.IsEditMode && SelectedProduct != null &&
                   (!UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.ProductSimple) ||
                   UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.Product));
        }

        /// <summary>
        /// Asks the stronger structure question when the selected product has children. On Yes, the
        /// selection moves to the row with the next lower SortKey before the recursive delete.
        /// </summary>
        private void DeleteItem(object? param)
        {
            var result = MessageBoxResult.Cancel;

            // Wenn das Zu löschende Element Kinder hat, kommt eine Vorwarnung.
            if (ItemList.Any(p => p.ParentID == SelectedProduct!.ID))
                result = CommonMsg.DeleteStructureQuery();
            else
                result = CommonMsg.DeleteQuery();

            if (result == MessageBoxResult.Yes)
            {
                // wo setzt der Cursor nach löschen
                var itemToDelete = SelectedItem;

                // Example: deleting key 3 out of 1 to 5 selects key 2; deleting key 1 selects
                // nothing.
                SelectedItem = ItemList.OrderByDescending(p => p.SortKey)
                    .FirstOrDefault(p => p.SortKey < itemToDelete.SortKey);

                // Rekursives Löschen mit Sort Key Anpassung
                DeleteRecursive(itemToDelete);
            }
        }

        /// <summary>
        /// Deletes children before their parent, found through ParentID in ItemList, so descendants
        /// at any depth go first.
        /// </summary>
        private void DeleteRecursive(Product item)
        {
            var children = ItemList.Where(p => p.ParentID == item.ID).ToList();
            foreach (var child in children)
                DeleteRecursive(child);

            RemoveItem(item);
        }

        /// <summary>
        /// Each removal closes its own gap. Example: removing key 4 out of 1 to 6 turns 5 and 6
        /// into 4 and 5, so the keys stay contiguous across the recursive deletes.
        /// </summary>
        private void RemoveItem(Product item)
        {
            int deletedSortKey = item.SortKey;

            _cntrProduct.Delete(item);
            ItemList.Remove(item);

            // Sort Keys der nachfolgenden Items anpassen
            foreach (var p in ItemList.Where(p => p.SortKey > deletedSortKey).OrderBy(p => p.SortKey))
            {
                p.SortKey--;
            }
        }

        /// <summary>
        /// Seeds an empty tree with the Head, Assembly and Part cascade, as LoadList does; bCancel
        /// is left unchanged.
        /// </summary>
        protected override void SwitchEditMode(ref bool bCancel)
        {
            // Wenn neues Product erzeugt wird. Dabei gleich auch Part anlegen
            if (!ItemList.Any() && EditState.IsEditMode)
            {
                InsertItem(null, enProductEntryType.Head);
            }
        }

        #endregion

        /// <summary>
        /// Enabled only when the project holds a non-empty DFA file path.
        /// </summary>
        private bool CanOpenDFAFile() => !string.IsNullOrEmpty(Project?.DFAFile);

        /// <summary>
        /// Hands the stored path to explorer.exe, which opens it with the shell.
        /// </summary>
        private void OpenDFAFile(object? param)
        {
            if (!string.IsNullOrEmpty(Project.DFAFile))
            {
                System.Diagnostics.Process.Start("explorer.exe", Project.DFAFile);
            }
        }

        private int _selectedTabIndex;
        /// <summary>
        /// A plain notifying property; nothing in this view model reads it.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set
            {
                if (_selectedTabIndex == value)
                    return;
                else
                {
                    this._selectedTabIndex = value;
                    this.OnPropertyChanged(nameof(SelectedTabIndex));
                }
            }
        }

        /// <summary>
        /// Ties each selection to the rest of the view: it loads the head image on demand, passes
        /// the product to the child view models, syncs the procurement type and refreshes the
        /// SelectedItemIsPart binding. A null item leaves the child view models on their previous
        /// parent.
        /// </summary>
        protected override void OnSelectedItemChanged(Product? item)
        {
            if (item != null)
            {
                // Load Handling für Produkt Bilder. Wenn noch nicht geladen dann laden
                if (!_db.Entry(item).Reference(i => i.DFMHeadImage).IsLoaded)
                {
                    // Loads the Entity Framework reference only once per tracked product, then
                    // raises SelectedItem again so bindings pick up the loaded image.
                    _db.Entry(item).Reference(i => i.DFMHeadImage).Load();
                    OnPropertyChanged(nameof(SelectedItem));
                }

                VmIdeaList.SelectedParent = item;
                VmProductManu.SelectedParent = item;

                // The flag brackets the assignment so that the product's stored type is shown
                // without the ID 3 check or a rollback.
                _suppressProcurementLogic = true;
                SelectedProcurementType = item.ProcurementType;
                _suppressProcurementLogic = false;
            }

            // Without bReload this builds the carrier list only once, on the first selection.
            LoadFunctionGroups();

            OnPropertyChanged(nameof(SelectedItemIsPart));
        }

        /// <summary>
        /// Edits to the selected product's HourlyRate or Efficiency are pushed to all of its
        /// descendants, and edits to FunctionGroup rebuild the carrier list so the new value
        /// becomes selectable.
        /// </summary>
        protected override void OnSelectedItemPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "HourlyRate" || e.PropertyName == "Efficiency")
                ProdTransferToChildren(SelectedItem!);
            // Activities Reload nach Änderung FunctionGroup
            else if (e.PropertyName == "FunctionGroup") LoadFunctionGroups(true);
        }

        protected override void OnEditStateChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The base handling runs first, and only IsEditMode changes refresh CanEditProduct.
            base.OnEditStateChanged(sender, e);
            if (e.PropertyName == "IsEditMode")
                OnPropertyChanged(nameof(CanEditProduct));
        }

        /// <summary>
        /// Runs when no carrier list exists yet or when a reload is forced. The first fill comes
        /// from the idea controller. Then every non-blank FunctionGroup in the whole project tree
        /// is merged in, duplicates are dropped and the list is sorted. Example: existing {B} and
        /// tree values A, B and blank give {A, B}. Entries already present are never removed.
        /// </summary>
        private void LoadFunctionGroups(bool bReload = false)
        {
            if (FunctionCarriers == null | bReload == true)
            {
                if (FunctionCarriers == null)
                    FunctionCarriers = new ObservableCollection<string>(this._ctrlIdea!.GetFunctionCarriers(Project!));

                var carriers = GetAllNodes(Project!.Products)
                    .Select(n => n.FunctionGroup)
                    .Where(c => !string.IsNullOrWhiteSpace(c))
                    .Distinct()
                    .Union(FunctionCarriers!)
                    .Select(c => c)
                    .OrderBy(c => c)
                    .ToList();

                FunctionCarriers = new ObservableCollection<string>(carriers);
            }
        }

        /// <summary>
        /// Yields nodes lazily in pre-order, each node before its descendants, by recursing into
        /// its Products navigation.
        /// </summary>
        private IEnumerable<Product?> GetAllNodes(IEnumerable<Product?> nodes)
        {
            foreach (var node in nodes)
            {
                yield return node;
                foreach (var child in GetAllNodes(node.Products))
                {
                    yield return child;
                }
            }
        }

        /// <summary>
        /// Makes the dragged product a sibling of the target, placed right after it, and then
        /// renumbers every key from 1. Example: A1 B2 C3 D4 with B dropped on D gives B the key 5,
        /// so the order is A C D B, renumbered 1 to 4.
        /// </summary>
        public void MoveProduct(Product draggedProduct, Product targetProduct)
        {
            if (draggedProduct == null || targetProduct == null || draggedProduct == targetProduct) return;

            draggedProduct.ParentID = targetProduct.ParentID;
            draggedProduct.ParentProduct = targetProduct.ParentProduct;
            // Shift subsequent items only for affected ranges
            int insertAfterSortKey = targetProduct.SortKey;
            foreach (var item in ItemList.Where(p => p.SortKey > insertAfterSortKey).OrderByDescending(p => p.SortKey).ToList())
                item.SortKey++;

            // After the shift, the key right after the target is free for the dragged product.
            draggedProduct.SortKey = targetProduct.SortKey + 1;

            // A new sorted collection replaces ItemList. Renumbering then closes the hole the
            // dragged product left at its old key.
            ItemList = new(ItemList.OrderBy(p => p.SortKey));
            // Resequence all items to ensure consistency
            int counter = 1;
            foreach (var product in ItemList.OrderBy(p => p.SortKey))
            {
                product.SortKey = counter++;
            }

            OnPropertyChanged(nameof(ItemList));
        }

        #region Import

        /// <summary>
        /// Menu import needs edit mode and a selected Part or Assembly, because the analysis is
        /// added below that entry.
        /// </summary>
        private bool CanImportMenu()
        {
            return EditState.IsEditMode && SelectedProduct != null && 
                (SelectedProduct?.ProductEntryTypeID == ((int)enProductEntryType.Part) ||
                SelectedProduct?.ProductEntryTypeID == ((int)enProductEntryType.Assembly));
        }

        /// <summary>
        /// Button import needs only edit mode, since it works on the whole tree.
        /// </summary>
        private bool CanImportButton()
        {
            return EditState.IsEditMode;
        }

        /// <summary>
        /// Tells Import whether to replace the whole tree or to extend the selected entry.
        /// </summary>
        private enum ImportSource
        {
            Button,
            Menu
        }

        /// <summary>
        /// The button path imports at once on an empty list, or after the re-import question is
        /// answered Yes otherwise. The menu path first promotes a selected Part to Assembly and
        /// then imports below it.
        /// </summary>
        private void Import(object? param, ImportSource source)
        {
            if (source == ImportSource.Button)
            {
                // Wenn noch keine DFA Analyse vorhanden ist, ohne Nachfrage weiter
                if (ItemList.Count() == 0)
                {
                    ImportDFAFile();
                }
                else
                {
                    // Will man eine DFA Analyse importieren, wenn schon Daten vorhanden sind?
                    var result = CommonMsg.ReImportDFAQuery();
                    if (result == MessageBoxResult.Yes)
                    {
                        ImportDFAFile();
                    }
                    else { return; }                    
                }
            }
            else
            {
                if (SelectedItem != null)
                {
                    Product parent = SelectedItem;
                    if (parent.ProductEntryTypeID == ((int)enProductEntryType.Part))
                        parent.ProductEntryTypeID = ((int)enProductEntryType.Assembly);

                    ImportDFAFile(parent);
                }
            }
        }

        /// <summary>
        /// A null parent means a whole-tree import that first deletes the project's existing
        /// products; a given parent adds the analysis below it. The chosen archive is unzipped into
        /// its own temp folder, the first XML file's Analysis nodes are offered for selection, and
        /// the selected one is reconciled with the project before AddProduct builds the entries,
        /// Save persists them and LoadList rebuilds the view.
        /// </summary>
        private void ImportDFAFile(Product parent = null)
        {
            // Passed by ref so that AddProduct can update this counter across the entries it adds.
            var operationindex = 0;
            string strCurrencyCode = string.Empty;
            string strProgramUnits = string.Empty;
            string strDimensionUnit = string.Empty;
            string strWeightUnit = string.Empty;
            string strTimeUnit = string.Empty;


            var oDlg = Common.SelectFile($"{Texts.INF_DFAFILE}|*.dfax|{Texts.LBL_ALLFILES} (*.*)|*.*");
            // A cancelled file dialog returns false and nothing happens.
            if (oDlg.ShowDialog().Value)
            {
                var tmpPath = Path.GetTempPath();
                var tmpDirInfo = new System.IO.DirectoryInfo(tmpPath);
                // A GUID-named subfolder keeps each extraction separate; it is deleted recursively
                // at the end.
                var tmpUnzipPath = tmpDirInfo.CreateSubdirectory(Guid.NewGuid().ToString());

                System.IO.Compression.ZipFile.ExtractToDirectory(oDlg.FileName, tmpUnzipPath.FullName);
                // The path is stored as soon as extraction succeeds, even if no analysis is chosen
                // later.
                Project.DFAFile = oDlg.FileName;

                // Only the first XML file in the archive is read; an archive without one only
                // shows the file-not-found message.
                var tmpFile = tmpUnzipPath.GetFiles("*.xml").FirstOrDefault();
                if (tmpFile != null)
                {
                    XmlDocument xDoc = new XmlDocument();
                    try
                    {
                        xDoc.Load(tmpFile.FullName);
                        var rootNode = xDoc.SelectSingleNode("DfaFile");

                        var oAnalysis = new ObservableCollection<DFAAnalysis>();
                        // Each analysis keeps its XmlNode so the selected one can be read in full
                        // later. Name must exist, while the other fields default to empty text.
                        foreach (XmlNode Analysis in rootNode.SelectNodes("Analysis"))
                        {
                            var DFM = new DFAAnalysis();
                            {
                                DFM.xmlAnalysis = Analysis;

                                DFM.Name = Analysis.SelectSingleNode("Name").InnerText;
                                DFM.Manufacturer = XMLController.GetNodeTextOrDefault(Analysis, "ManufacturerName", "");
                                DFM.ManLocation = XMLController.GetNodeTextOrDefault(Analysis, "ManufacturerLocation", "");
                                DFM.OperatingMode = XMLController.GetNodeTextOrDefault(Analysis, "OperatingMode", "");                               
                            }

                            oAnalysis.Add(DFM);
                        }

                        // DFA Fenster anzeigen und dort Analyse auswählen
                        var dfaImportWindow = new winDFAImport(_db, oAnalysis) { Owner = myOwner };
                        dfaImportWindow.ShowDialog();
                        // Closing the selection window without a choice imports nothing.
                        if (dfaImportWindow.SelectedItem != null)
                        {
                            Project.DFAAnalysis = dfaImportWindow.SelectedItem.Name;

                            // Only a whole-tree import clears the existing products; imports below
                            // a parent keep them.
                            if (Project.Products.Count() != 0 && parent == null)
                            {
                                foreach (var p in Project.Products)
                                {
                                    _cntrProduct.Delete(p);
                                }
                            }

                            #region Datei Default Einstellungen Lesen

                            XmlNode nDefaultOptions = rootNode.SelectSingleNode("DefaultOptions");

                            strProgramUnits = XMLController.GetNodeTextOrDefault(nDefaultOptions, "ProgramUnits", "");
                            strCurrencyCode = XMLController.GetNodeTextOrDefault(nDefaultOptions, "CostUnit", "");
                            strDimensionUnit = XMLController.GetNodeTextOrDefault(nDefaultOptions, "DimensionUnit", "");
                            strWeightUnit = XMLController.GetNodeTextOrDefault(nDefaultOptions, "WeightUnit", "");
                            strTimeUnit = XMLController.GetNodeTextOrDefault(nDefaultOptions, "TimeUnit", "");

                            // Units that belong to the other unit system are mapped to their
                            // counterparts: inches to millimeters, feet to centimeters, ounces to
                            // grams and pounds to kilograms for Metric, and the reverse for
                            // English. Other values pass through unchanged.
                            if (strProgramUnits == "Metric")
                            {
                                // custom Units die metric aber nicht Standard sind
                                if (strDimensionUnit == "Inches") { strDimensionUnit = "Millimeters"; }
                                if (strDimensionUnit == "Feet") { strDimensionUnit = "Centimeters"; }
                                // Gewichtseinheit
                                if (strWeightUnit == "Ounces") { strWeightUnit = "Grams"; }
                                if (strWeightUnit == "Pounds") { strWeightUnit = "Kilograms"; }
                            }
                            else if (strProgramUnits == "English")
                            {
                                // custom Units die english aber nicht Standard sind
                                if (strDimensionUnit == "Millimeters") { strDimensionUnit = "Inches"; }
                                if (strDimensionUnit == "Centimeters") { strDimensionUnit = "Feet"; }
                                // Gewichtseinheit
                                if (strWeightUnit == "Grams") { strWeightUnit = "Ounces"; }
                                if (strWeightUnit == "Kilograms") { strWeightUnit = "Pounds"; }
                            }

                            // A currency code that cannot be found is reported with the raw code,
                            // and a different currency with its ID; the import goes on in both
                            // cases.
                            var dfaCurrency = new CurrencyController(_db).Find(strCurrencyCode);
                            if (dfaCurrency == null)
                            {
                                CommonMsg.ImportDFMACurrencyDifferent(Project.ProjectCurrency, strCurrencyCode);
                            }
                            else if (dfaCurrency.ID != Project.ProjectCurrency)
                            {
                                CommonMsg.ImportDFMACurrencyDifferent(Project.ProjectCurrency, dfaCurrency.ID);
                            }

                            #endregion

                            #region Analyse Settings lesen

                            var analysis = dfaImportWindow.SelectedItem.xmlAnalysis;

                            // Rate and efficiency are parsed with InvariantCulture, so 12.5 reads
                            // the same under any UI locale; missing nodes count as 0.
                            var dAnalysisHourlyRate = (decimal)Convert.ToDouble(XMLController.GetNodeTextOrDefault(analysis, "LaborRate", "0"), System.Globalization.CultureInfo.InvariantCulture);
                            var dAnalysisEfficiency = (float)Convert.ToDouble(XMLController.GetNodeTextOrDefault(analysis, "OverallPlantEfficiency", "0"), System.Globalization.CultureInfo.InvariantCulture);
                            var iAnalysisLifeVolume = Convert.ToInt32(XMLController.GetNodeTextOrDefault(analysis, "LifeVolume", "0"));
                            // Abweichende Losgröße melden
                            if (Project.LifeCycleManuQuant != iAnalysisLifeVolume)
                                CommonMsg.ImportDFMALifeVolumeDifferent(Project.LifeCycleManuQuant, iAnalysisLifeVolume);
                            // Analyse-Modus.
                            if (XMLController.GetNodeTextOrDefault(analysis, "OperatingMode", "") == "DFA")
                                CommonMsg.ImportDFAOperatingMode();

                            // Yes adopts the file's rate into the project, No keeps the project
                            // rate and uses it for the import, and any other answer returns before
                            // products are added. The efficiency check below follows the same
                            // pattern.
                            if (Project.HourlyRate != dAnalysisHourlyRate)
                            {
                                MessageBoxResult result = CommonMsg.ImportDFMAHourlyRate(dAnalysisHourlyRate, Project.HourlyRate);
                                if (result == MessageBoxResult.Yes) Project.HourlyRate = dAnalysisHourlyRate;
                                else if (result == MessageBoxResult.No) dAnalysisHourlyRate = Project.HourlyRate;
                                else return;
                            }
                            if (Project.Efficiency != dAnalysisEfficiency)
                            {
                                MessageBoxResult result = CommonMsg.ImportDFMAEfficiency(dAnalysisEfficiency, Project.Efficiency);
                                if (result == MessageBoxResult.Yes) Project.Efficiency = dAnalysisEfficiency;
                                else if (result == MessageBoxResult.No) dAnalysisEfficiency = Project.Efficiency;
                                else return;
                            }

                            #endregion

                            // The wait cursor is reset after the reload or in the catch block.
                            Common.CursorWait();

                            var MainAssemblyEntry = analysis.SelectSingleNode("MainAssemblyEntry");
                            // Builds the entries from the main assembly node using the reconciled
                            // rate and efficiency and the normalized weight and time units,
                            // attaching them to parent or to the top level.
                            this._cntrProduct.AddProduct(MainAssemblyEntry, dAnalysisHourlyRate, dAnalysisEfficiency, ref operationindex, strWeightUnit, strTimeUnit, Project, parent);

                            // Persists the import; LoadList then rebuilds ItemList from the stored
                            // data and selects the first product.
                            this._cntrProduct!.Save();

                            LoadList();
                            Common.CursorDefault();
                            CommonMsg.ImportFinished();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from loading, parsing or building reset the cursor and are shown;
                        // the temp folder is still deleted afterwards.
                        Common.CursorDefault();
                        Common.ShowException(ex);
                    }
                }
                else
                {
                    CommonMsg.FileNotFound();                    
                }
                tmpUnzipPath.Delete(true); //recursive TEMP Dir löschen
            }
        }
        #endregion

        /// <summary>
        /// These base hooks have no behaviour in this view model.
        /// </summary>
        protected override void OK()
        {
        }

        protected override void Cancel()
        {
        }

        protected override void WindowClosing()
        {
        }

        /// <summary>
        /// Deletion here goes through DeleteItemCommand instead of this hook.
        /// </summary>
        protected override void DeleteItems(List<Product> selectedItems)
        {
        }

        protected override void ItemAdded()
        {
        }

        protected override void RowDoubleClick()
        {
        }

        protected override void SaveChanges()
        {
        }
    }
}
