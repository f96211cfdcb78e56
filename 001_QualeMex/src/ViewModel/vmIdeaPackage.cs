/*
 * View model for a screen that filters a project's ideas and assigns them to idea packages. The
 * full constructor builds the controllers and commands, then resets the filters. LoadList reads
 * the category, variant, package and idea data into memory the first time it runs. After that,
 * each call filters and groups the in-memory ideas into ItemList. Selecting an idea marks the
 * packages that hold it, and selecting a package marks its ideas. The add and remove commands
 * create or delete link entities on the shared context. The _isLoading flag makes LoadList return
 * early while filter values are set in bulk.
 */
using DevExpress.Mvvm.Native;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using QualeMex.Shared;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace QualeMex.ViewModel
{
	public class vmIdeaPackage : ViewModelBase<Idea, Project>
	{
		#region Private fields

		/// <summary>
		/// The controllers are created only by the full constructor and share its context; the
		/// parameterless constructor leaves them null.
		/// </summary>
		private TorvoVex.Controller.IdeaController? _cntrIdea;
		private TorvoVex.Controller.IdeaPackageController? _cntrPackage;
		private TorvoVex.Controller.IdeaPackageIdeaController? _cntrIdeaPckIdea;
		/// <summary>
		/// While true, LoadList returns at once without touching the lists.
		/// </summary>
		private bool _isLoading = false;
		/// <summary>
		/// Holds every idea of the project, fetched once when empty. Filtering then runs over it in
		/// memory, and filter resets and package deletion clear the marker flags on it.
		/// </summary>
		private List<Idea> _IdeaListAll = new List<Idea>();
		private Idea? _selectedIdea;
		private IdeaPackage? _selectedPackage;
		private bool _isPackageSelected;
		private ObservableCollection<IdeaPackage> _packageList = new ObservableCollection<IdeaPackage>();
		private bool _groupFunction;
		private IdeaRisk _riskFunction;
		private IdeaRisk _riskCost;
		private IdeaRisk _riskTime;
		private IdeaRisk _riskWeight;
		private IdeaRisk _riskCO2;
		private IdeaRisk _riskRepair;
		private decimal _investmentCosts = 0;
		private decimal _capacityHours = 0;
		/// <summary>
		/// The selection lists hold plain objects. LoadList casts them to IdeaStatus, string and
		/// ProductVariant, so their items must have those types.
		/// </summary>
		private IList<object> _ideaStatusSel = new List<object>();
		private IList<object> _variantSel = new List<object>();
		private IList<object> _categorySel = new List<object>();
		/// <summary>
		/// Starts as true, and in LoadList it takes precedence over GroupFunction.
		/// </summary>
		private bool _groupNumber = true;
		private System.Windows.Visibility _tileLayoutVisibility = System.Windows.Visibility.Visible;

		#endregion

		#region Properties

		public Project Project => SelectedParent;

		#endregion

		#region Property

		public ObservableCollection<IdeaPackage> PackageList
		{
			get { return _packageList; }
			set
			{
				_packageList = value;
				OnPropertyChanged(nameof(PackageList));
			}
		}

		public Idea? SelectedIdea
		{
			get { return _selectedIdea; }
			set { if (_selectedIdea != value) { _selectedIdea = value; OnPropertyChanged(nameof(SelectedIdea)); } }
		}

		public IdeaPackage? SelectedPackage
		{
			get { return _selectedPackage; }
			// IsPackageSelected is set, and its change raised, on every assignment, even when the
			// package itself did not change.
			set
			{
				if (_selectedPackage != value) { _selectedPackage = value; OnPropertyChanged(nameof(SelectedPackage)); }
				if (_selectedPackage is null) { IsPackageSelected = false; return; }
				IsPackageSelected = true;
			}
		}

		public bool IsPackageSelected
		{
			get { return _isPackageSelected; }
			set { _isPackageSelected = value; OnPropertyChanged(nameof(IsPackageSelected)); }
		}

		public List<IdeaStatus> IdeaStatusList { get; set; }
		public IList<object> IdeaStatusSel
		{
			get { return _ideaStatusSel; }
			set
			{
				_ideaStatusSel = value;
				OnPropertyChanged(nameof(IdeaStatusSel));
			}
		}

		public List<ProductVariant> VariantList { get; set; }
		public IList<object> VariantSel
		{
			get { return _variantSel; }
			set
			{
				_variantSel = value;
				OnPropertyChanged(nameof(VariantSel));
			}
		}

		public List<string> CategoryList { get; set; }
		public IList<object> CategorySel
		{
			get { return _categorySel; }
			set
			{
				_categorySel = value;
				OnPropertyChanged(nameof(CategorySel));
			}
		}

		/// <summary>
		/// Changing either grouping flag reloads the list at once; the other filters wait for
		/// ApplyFilterCommand.
		/// </summary>
		public bool GroupNumber
		{
			get { return _groupNumber; }
			set
			{
				_groupNumber = value;
				OnPropertyChanged(nameof(GroupNumber));
				LoadList();
			}
		}

		public bool GroupFunction
		{
			get { return _groupFunction; }
			set
			{
				_groupFunction = value;
				OnPropertyChanged(nameof(GroupFunction));
				LoadList();
			}
		}

		public List<IdeaRisk> IdeaRisks { get; set; }
		/// <summary>
		/// Each risk property is an upper bound: LoadList keeps an idea only if the idea's risk ID
		/// is at most the selected risk's ID. An idea with no risk set is compared as High.
		/// </summary>
		public IdeaRisk RiskFunction
		{
			get { return _riskFunction; }
			set
			{
				_riskFunction = value;
				OnPropertyChanged(nameof(RiskFunction));
			}
		}

		public IdeaRisk RiskCost
		{
			get { return _riskCost; }
			set
			{
				_riskCost = value;
				OnPropertyChanged(nameof(RiskCost));
			}
		}

		public IdeaRisk RiskTime
		{
			get { return _riskTime; }
			set
			{
				_riskTime = value;
				OnPropertyChanged(nameof(RiskTime));
			}
		}

		public IdeaRisk RiskWeight
		{
			get { return _riskWeight; }
			set
			{
				_riskWeight = value;
				OnPropertyChanged(nameof(RiskWeight));
			}
		}
		public IdeaRisk RiskCO2
		{
			get { return _riskCO2; }
			set
			{
				_riskCO2 = value;
				OnPropertyChanged(nameof(RiskCO2));
			}
		}

		public IdeaRisk RiskRepair
		{
			get { return _riskRepair; }
			set
			{
				_riskRepair = value;
				OnPropertyChanged(nameof(RiskRepair));
			}
		}

		/// <summary>
		/// Min and Max are taken from all ideas in LoadList. InvestmentCosts is the upper bound of
		/// the filter and starts at Max, so at first no idea is excluded on cost.
		/// </summary>
		public decimal MinInvestmentCosts { get; set; }
		public decimal MaxInvestmentCosts { get; set; }
		public decimal InvestmentCosts
		{
			get { return _investmentCosts; }
			set
			{
				_investmentCosts = value;
				OnPropertyChanged(nameof(InvestmentCosts));
			}
		}
		/// <summary>
		/// Largest DevSpendHours of all ideas; CapacityHours is the matching upper bound.
		/// </summary>
		public decimal MaxCapacityHours { get; set; }
		public decimal CapacityHours
		{
			get { return _capacityHours; }
			set
			{
				_capacityHours = value;
				OnPropertyChanged(nameof(CapacityHours));
			}
		}

		public System.Windows.Visibility TileLayoutVisibility {
			get { return _tileLayoutVisibility; }
			set { if (_tileLayoutVisibility != value) { _tileLayoutVisibility = value; OnPropertyChanged(nameof(TileLayoutVisibility)); } }
		}

		#endregion

		#region Commands

		public ICommand CreatePackageCommand { get; }
		public ICommand DeletePackageCommand { get; }
		public ICommand GeneratePackagesCommand { get; }
		public ICommand ResetFilterCommand { get; }
		public ICommand ApplyFilterCommand { get; }

		public ICommand SelectIdeaCommand { get; }
		public ICommand SelectPackageCommand { get; }
		public ICommand AddIdeaCommand { get; }
		public ICommand RemoveIdeaCommand { get; }

		/// <summary>
		/// Set by the host; ShowIdeaCommand passes the idea to it and does nothing while it is
		/// null.
		/// </summary>
		public Action<Idea>? OnShowIdea { get; set; }
		public ICommand ShowIdeaCommand { get; }

		#endregion

		#region Constructors

		/// <summary>
		/// Only the base receives a context here, so the controllers, lookup lists and commands
		/// stay null.
		/// </summary>
		public vmIdeaPackage() : base(new TordeBexContext())
		{
		}

		public vmIdeaPackage(TordeBexContext db, EditState editState) : base(db, editState)
		{
			// Set before the commands and lists exist, so nothing reaches LoadList through
			// _isLoading until setup ends. OnResetFilter clears the flag again before it loads.
			_isLoading = true;

			_cntrIdea = new IdeaController(db);
			_cntrPackage = new IdeaPackageController(db);
			_cntrIdeaPckIdea = new IdeaPackageIdeaController(db);

			IdeaStatusList = new IdeaStatusController(db).GetList(false);
			OnPropertyChanged(nameof(IdeaStatusList));

			IdeaRisks = new IdeaRiskController(db).GetList();
			OnPropertyChanged(nameof(IdeaRisks));

			CreatePackageCommand = new RelayCommand<IdeaPackage>(
				_ => TryExecute(() => OnCreatePackage()),
				_ => CanCreatePackage());

			// The edit-mode check is inside the execute action, not in a CanExecute. Outside edit
			// mode the command stays enabled but does nothing.
			DeletePackageCommand = new RelayCommand<IdeaPackage>((pck) => { if (pck != null && editState.IsEditMode) { TryExecute(() => OnDeletePackage(pck)); } });

			GeneratePackagesCommand = new RelayCommand<IdeaPackage>(
				_ => TryExecute(() => OnGeneratePackage()),
				_ => CanCreatePackage());

			ResetFilterCommand = new RelayCommand<Idea>((_) => TryExecute(() => OnResetFilter()));
			ApplyFilterCommand = new RelayCommand<Idea>((_) => TryExecute(() => OnApplyFilter()));

			SelectPackageCommand = new RelayCommand<IdeaPackage>((pck) => { if (pck != null) { TryExecute(() => OnPackageSelected(pck!)); } });
			SelectIdeaCommand = new RelayCommand<Idea>((i) => { if (i != null) { TryExecute(() => OnIdeaSelected(i!)); } });
			// The CanExecute predicates ignore their parameter and depend only on edit mode.
			AddIdeaCommand = new RelayCommand<Idea>((i) => { if (i != null) { TryExecute(() => OnAddIdeaToPackage(i)); } }, _ => CanAddIdeaToPackage());
			RemoveIdeaCommand = new RelayCommand<Idea>((i) => { if (i != null) { TryExecute(() => OnRemoveIdeaFromPackage(i)); } }, _ => CanRemoveIdeaFromPackage());

			ShowIdeaCommand = new RelayCommand<Idea>((i) => { if (i != null) { TryExecute(() => OnShowIdea?.Invoke(i)); } });

			// CategoryList and VariantList are still null here, so their selections become null.
			// LoadList, once a Project exists, fills those lists and resets the filters again.
			OnResetFilter(true);
			_isLoading = false;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Fills the lookup lists and packages on first use, then filters the cached ideas and
		/// rebuilds ItemList with group headers. It does nothing while loading or without a
		/// Project.
		/// </summary>
		protected override void LoadList()
		{
			var stNumber = TordeBexLocal.Texts.LBL_NUMBER;
			var stEmpty = TordeBexLocal.Texts.LBL_EMPTY;

			if (_isLoading || Project == null) { return; }
			Common.CursorWait();

			#region Fill Category list + no Variants

			// Each lookup list is fetched only when empty. OnResetFilter(false) then selects all
			// new entries, which also resets the risk, cost and hour limits and clears the marker
			// flags.
			if (CategoryList == null || CategoryList.Count == 0)
			{
				CategoryList = _cntrIdea.GetCategories(Project);
				OnPropertyChanged(nameof(CategoryList));
				OnResetFilter(false);
			}

			if (VariantList == null || VariantList.Count == 0)
			{
				VariantList = new ProductVariantController(_db).GetList(Project, false);
				// An extra entry with an empty ID and a bracketed label is added so it appears in
				// the selection, sorted among the real variants by name.
				VariantList.Add(new ProductVariant() { ID = Guid.Empty, VariantName = "(" + TordeBexLocal.Texts.LBL_NO_VARIANTS + ")" });
				VariantList = VariantList.OrderBy(v => v.VariantName).ToList();
				OnPropertyChanged(nameof(VariantList));
				OnResetFilter(false);
			}

			#endregion

			#region Load packages first

			// Packages are loaded only the first time. Later calls keep PackageList as it is, and
			// OnGeneratePackage forces a reload by marking the collection as not loaded.
			if (!_db.Entry(Project).Collection(p => p.IdeaPackages).IsLoaded)
			{
				_db.Entry(Project).Collection(p => p.IdeaPackages).Load();
				PackageList = new ObservableCollection<IdeaPackage>(Project.IdeaPackages.OrderBy(p => p.Name));

				foreach (var pck in PackageList)
				{
					pck.IsEnabled = EditState.IsEditMode;
					// The four collections of every linked idea are loaded explicitly, so they are
					// in memory before the packages are shown.
					foreach (var link in pck.IdeaPackageIdea)
					{
						// Collection property gets loaded lazy by default
						_db.Entry(link.Idea).Collection(i => i.IdeaItemsPre).Load();
						_db.Entry(link.Idea).Collection(i => i.IdeaItemsPost).Load();
						_db.Entry(link.Idea).Collection(i => i.IdeaRestrictions).Load();
						_db.Entry(link.Idea).Collection(i => i.IdeaSeconds).Load();
					}
				}
			}

			#endregion

			#region Load Ideas

			var co = new List<Idea>();
			var ci = new List<Idea>();
			Func<Idea, string> grp;
			grp = (i) => { return i.Number; };

			// With ideas 100, 250 and 400 in investment cost, Min becomes 100 and Max and
			// InvestmentCosts become 400, so every idea passes the cost filter. If no ideas are
			// found, the bounds keep their old values.
			if (_IdeaListAll == null || _IdeaListAll.Count == 0)
			{
				_IdeaListAll = _cntrIdea.GetByProject(Project.ID, UserToken.UserName, true);
				foreach (var idea in _IdeaListAll) { _db.Entry(idea).Reference(p => p.Sketch_Post).Load(); }

				if (_IdeaListAll.Count > 0)
				{
					MinInvestmentCosts = _IdeaListAll.Min(i => i.InvestmentCosts);
					_isLoading = true;
					InvestmentCosts = MaxInvestmentCosts = _IdeaListAll.Max(i => i.InvestmentCosts);
					CapacityHours = MaxCapacityHours = _IdeaListAll.Max(i => i.DevSpendHours);
					_isLoading = false;
					OnPropertyChanged(nameof(MinInvestmentCosts));
					OnPropertyChanged(nameof(MaxInvestmentCosts));
					OnPropertyChanged(nameof(MaxCapacityHours));
				}
			}

			#region Filter

			// A null or empty status or category selection makes the condition below false for
			// every idea, so the list comes out empty. The variant check is left to the idea
			// itself.
			var selStatusList = IdeaStatusSel?.Cast<IdeaStatus>().ToList();
			var selCategoryList = CategorySel?.Cast<string>().ToList();
			var selVariantList = VariantSel?.Cast<ProductVariant>().ToList();

			co = _IdeaListAll.Where(i =>
				selStatusList != null && selStatusList.Count > 0 && selStatusList.Contains(i.Status) &&                      // Status
				selCategoryList != null && selCategoryList.Count > 0 && selCategoryList.Contains(i.Category) &&              // Category
				i.MatchesVariantFilter(selVariantList) &&                                                                     // Variant
				(i.RiskFunction?.ID ?? (int)EnumRisk.High) <= RiskFunction.ID &&                                                                 // Risks
				(i.RiskCost?.ID ?? (int)EnumRisk.High) <= RiskCost.ID &&
				(i.RiskTime?.ID ?? (int)EnumRisk.High) <= RiskTime.ID &&
				(i.RiskWeight?.ID ?? (int)EnumRisk.High) <= RiskWeight.ID &&
				(i.RiskCO2?.ID ?? (int)EnumRisk.High) <= RiskCO2.ID &&
				(i.RiskRepair?.ID ?? (int)EnumRisk.High) <= RiskRepair.ID &&
				i.InvestmentCosts <= InvestmentCosts &&                                                                     // Investments
				i.DevSpendHours <= CapacityHours).ToList();                                                                 // Capacity

			#endregion

			// Sorting by the same key used for group names keeps each group contiguous. With
			// function grouping, a blank function carrier is grouped under the empty label.
			if (GroupNumber) { ci = co.OrderBy(i => i.Number).ToList(); grp = (i) => { return stNumber + " " + i.Number; }; }
			else if (GroupFunction) { ci = co.OrderBy(i => i.FunctionCarrier).ToList(); grp = (i) => { return string.IsNullOrWhiteSpace(i.FunctionCarrier) ? stEmpty : i.FunctionCarrier; }; }

			// co is reused for the final ordered list. For numbers 7, 7 and 9, the keys are the
			// number label plus " 7", " 7" and " 9", so IsGroupStart comes out true, false, true.
			co.Clear();
			string stLastGroup = string.Empty;
			foreach (var i in ci)
			{
				var n = grp(i);
				if (stLastGroup == n) { i.IsGroupStart = false; }
				else { i.IsGroupStart = true; }
				co.Add(i);
				stLastGroup = i.GroupName = n;
			}

			// The tile layout is collapsed while ItemList is replaced and made visible afterwards,
			// so two visibility changes surround the swap.
			TileLayoutVisibility = Visibility.Collapsed;
			ItemList = new ObservableCollection<Idea>(co);
			TileLayoutVisibility = Visibility.Visible;
			#endregion

			Common.CursorDefault();
			OnPropertyChanged(nameof(Project));
		}

		/// <summary>
		/// Used by both the create and generate commands: edit mode and a project are required.
		/// </summary>
		private bool CanCreatePackage()
		{
			return EditState.IsEditMode && Project != null;
		}
		private void OnCreatePackage()
		{
			// The package is only added to the context, not saved here. EF Core relationship
			// fix-up places it in Project.IdeaPackages, and PackageList is rebuilt from that
			// collection without the name sort used in LoadList.
			var pck = new IdeaPackage() { Name = TordeBexLocal.Texts.LBL_NEW_PACKAGE, Project = this.Project, IsEnabled = true };
			_db.Add(pck);
			PackageList = new ObservableCollection<IdeaPackage>(Project.IdeaPackages);
		}

		/// <summary>
		/// After confirmation, the package is removed from the database controller, the project and
		/// the visible list. All idea and package markers are then cleared, because they may refer
		/// to the deleted package.
		/// </summary>
		private void OnDeletePackage(IdeaPackage pck)
		{
			if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
			{
				_cntrPackage.Delete(pck);
				Project.IdeaPackages.Remove(pck);
				PackageList.Remove(pck);
				if (SelectedPackage == pck) { SelectedPackage = null; }

				foreach (var item in _IdeaListAll)
				{
					item.IsSelected = false;
					item.IsAssignedToPackage = false;
				}

				foreach (var p in PackageList)
				{
					p.IsSelected = false;
					p.ContainsIdea = false;
				}
			}
		}

		/// <summary>
		/// LoadList passes false here so that resetting after a lookup fill does not call LoadList
		/// again. The risk limits go to High and the cost and hour limits to their maxima.
		/// </summary>
		private void OnResetFilter(bool bLoadList = true)
		{
			_isLoading = true;

			IdeaStatusSel = IdeaStatusList.Cast<object>().ToList();
			CategorySel = CategoryList?.Cast<object>().ToList();
			VariantSel = VariantList?.Cast<object>().ToList();

			RiskCost = RiskTime = RiskFunction = IdeaRisks.FirstOrDefault(r => r.ID == (int)EnumRisk.High);
			RiskCO2 = RiskRepair = RiskWeight = IdeaRisks.FirstOrDefault(r => r.ID == (int)EnumRisk.High);

			InvestmentCosts = MaxInvestmentCosts;
			CapacityHours = MaxCapacityHours;
			_isLoading = false;

			foreach (var item in _IdeaListAll)
			{
				item.IsSelected = false;
				item.IsAssignedToPackage = false;
			}

			foreach (var p in PackageList)
			{
				p.IsSelected = false;
				p.ContainsIdea = false;
			}

			if (bLoadList) { LoadList(); }
		}

		private void OnApplyFilter()
		{
			LoadList();
		}

		/// <summary>
		/// Clears both selections and every marker flag, so only one idea or one package is
		/// highlighted at a time.
		/// </summary>
		private void ResetSelection()
		{
			SelectedIdea = null;
			SelectedPackage = null;

			ItemList.ForEach(i => i.IsSelected = false);
			ItemList.ForEach(i => i.IsAssignedToPackage = false);

			PackageList.ForEach(i => i.IsSelected = false);
			PackageList.ForEach(i => i.ContainsIdea = false);
			OnPropertyChanged(nameof(ItemList));
			OnPropertyChanged(nameof(PackageList));
		}

		private void OnIdeaSelected(Idea i)
		{
			ResetSelection();

			i.IsSelected = true;
			SelectedIdea = i;
			OnPropertyChanged(nameof(ItemList));

			// Every package linked to the idea gets ContainsIdea, which marks where the idea is
			// already used.
			i.IdeaPackageIdea.ForEach(p => p.IdeaPackage.ContainsIdea = true);
		}

		private void OnPackageSelected(IdeaPackage p)
		{
			ResetSelection();

			p.IsSelected = true;
			SelectedPackage = p;
			OnPropertyChanged(nameof(PackageList));

			// The reverse of idea selection: every idea in the package is flagged as assigned.
			p.IdeaPackageIdea.ForEach(i => i.Idea.IsAssignedToPackage = true);
		}

		private bool CanAddIdeaToPackage() { return EditState.IsEditMode; }
		/// <summary>
		/// The target is the first package with IsSelected, not SelectedPackage. An idea that is
		/// already linked is skipped, and the new link is only added to the context before the
		/// package's values are recalculated.
		/// </summary>
		private void OnAddIdeaToPackage(Idea i)
		{
			var pck = PackageList.FirstOrDefault(p => p.IsSelected);
			if (pck != null && i != null && !pck.IdeaPackageIdea.Any(x => x.Idea == i))
			{
				var link = new IdeaPackageIdea() { IdeaPackage = pck, Idea = i };
				_db.Add(link);
				i.IsAssignedToPackage = true;
				pck.RefreshCalcValues();
				RaiseDataChanged();
			}
		}

		private bool CanRemoveIdeaFromPackage() { return EditState.IsEditMode; }
		/// <summary>
		/// Only acts on an idea linked to SelectedPackage, and only after the user confirms. The
		/// flag, the database link and the in-memory link are removed before the package values are
		/// recalculated.
		/// </summary>
		private void OnRemoveIdeaFromPackage(Idea i)
		{
			if (SelectedPackage != null && SelectedPackage.IdeaPackageIdea.Any(x => x.Idea == i))
			{
				if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
				{
					var link = SelectedPackage.IdeaPackageIdea.FirstOrDefault(x => x.Idea == i);
					if (link != null)
					{
						i.IsAssignedToPackage = false;
						_cntrIdeaPckIdea.Delete(link);
						SelectedPackage.IdeaPackageIdea.Remove(link);
						SelectedPackage.RefreshCalcValues();
						RaiseDataChanged();
					}
				}
			}
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// Keeps each package's IsEnabled in step with edit mode, matching the value LoadList gives
		/// packages when they are loaded.
		/// </summary>
		protected override void OnEditStateChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnEditStateChanged(sender, e);

			if (e.PropertyName == nameof(EditState.IsEditMode))
			{
				if (PackageList != null)
				{
					foreach (var pck in PackageList) { pck.IsEnabled = EditState.IsEditMode; }
				}
			}
		}
		#endregion

		#region Generate Packages
		/// <summary>
		/// Opens the generator on the currently filtered ideas. If it creates a package, packages
		/// are reloaded from the database, and the new one is found by ID, gets its ROI calculated
		/// and is selected through SelectPackageCommand.
		/// </summary>
		private void OnGeneratePackage()
		{
			var w = new winIdeaPackageGen(Project!, ItemList.ToList()) { Owner = myOwner };
			_ = w.ShowDialog();
			var pck = w.CreatedPackage;
			if (pck != null)
			{
				_db.Entry(Project!).Collection(p => p.IdeaPackages).IsLoaded = false;
				_db.Entry(Project!).Collection(p => p.IdeaPackages).Load();
				PackageList = new ObservableCollection<IdeaPackage>(Project!.IdeaPackages.OrderBy(p => p.Name));
				var npck = PackageList.FirstOrDefault(p => p.ID == pck.ID)!;
				npck.CalcROI();
				npck.IsEnabled = EditState.IsEditMode;
				SelectPackageCommand.Execute(npck);
				OnPropertyChanged(nameof(PackageList));
				CommonMsg.PackageCreated(npck.Name!);
			}
		}
		#endregion

		#region implemented abstract members of ViewModelBase
		/// <summary>
		/// The remaining abstract members are left empty, so none of these base-class operations
		/// does anything in this view model.
		/// </summary>
		protected override void SaveChanges() { }
		protected override void RowDoubleClick() { }

		protected override void OK() { }
		protected override void Cancel() { }
		protected override void WindowClosing() { }
		protected override void SwitchEditMode(ref bool bCancel) { }
		protected override void ItemAdded() { }
		protected override void DeleteItems(List<Idea> selectedItems) { }

		#endregion
	}
}
