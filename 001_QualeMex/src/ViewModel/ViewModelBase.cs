/*
 * Generic base view model for list dialogs and grids. It holds an observable item list, a selected
 * item and a selected parent, and binds a shared set of commands to abstract hooks that subclasses
 * fill in. Setting a new non-null SelectedParent reloads the list through LoadList. Adding items
 * to the list selects each new item and calls ItemAdded. Every command body runs inside
 * TryExecute, so exceptions are shown to the user instead of being thrown. OK and Cancel run the
 * subclass hook first and then raise RequestClose for the window to handle.
 */
using TalriVel.DAL;
using QualeMex.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace QualeMex.ViewModel
{
    public abstract class ViewModelBase<Item, Parent> : INotifyPropertyChanged where Item : class
    {
        /// <summary>
        /// Shared data context; SaveCommand is enabled only while its change tracker reports
        /// pending changes.
        /// </summary>
        protected readonly TordeBexContext _db;

        /// <summary>
        /// Uses the instance passed by the caller, which other view models can also hold, or a new
        /// one when none is given; its IsEditMode changes are handled by OnEditStateChanged.
        /// </summary>
        public EditState EditState { get; }

        public bool CanAddRows { get; set; }
        public bool CanDeleteRows { get; set; }
        /// <summary>
        /// When true, OkCommand is enabled only while SelectedItem is non-null; when false,
        /// OkCommand is never enabled.
        /// </summary>
        protected bool MustSelectForOK { get; set; }
        protected Window myOwner { get; set; }

        public event EventHandler<bool?>? RequestClose;
        /// <summary>
        /// Stores a null result as false, so WindowClosing overrides can tell a confirmed close
        /// from any other; listeners still receive the raw nullable value.
        /// </summary>
        protected void CloseDialog(bool? dialogResult)
        {
            LastDialogResult = dialogResult ?? false;
            RequestClose?.Invoke(this, dialogResult);
        }

        protected bool LastDialogResult { get; set; }

        private ObservableCollection<Item> _itemList = new();
        /// <summary>
        /// Replacing the list moves the CollectionChanged subscription from the old collection to
        /// the new one, so only the current list drives selection and ItemAdded. Items already in a
        /// newly assigned list raise no Add events.
        /// </summary>
        public ObservableCollection<Item> ItemList
        {
            get => _itemList;
            set
            {
                if (_itemList != null)
                    _itemList.CollectionChanged -= OnItemListChanged;

                _itemList = value;

                if (_itemList != null)
                    _itemList.CollectionChanged += OnItemListChanged;

                OnPropertyChanged(nameof(ItemList));
            }
        }

        private Item _selectedItem;
        public Item SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Uses reference equality, so assigning a distinct but Equals-equal item still
                // counts as a change.
                if (ReferenceEquals(_selectedItem, value))
                    return;

                // 🔴 UNSUBSCRIBE OLD ITEM
                if (_selectedItem is INotifyPropertyChanged oldINpc)
                    oldINpc.PropertyChanged -= OnSelectedItemPropertyChanged;

                _selectedItem = value;

                // 🟢 SUBSCRIBE NEW ITEM
                if (_selectedItem is INotifyPropertyChanged newINpc)
                    newINpc.PropertyChanged += OnSelectedItemPropertyChanged;

                OnPropertyChanged(nameof(SelectedItem));
                OnSelectedItemChanged(value);
            }
        }

        protected virtual void OnSelectedItemChanged(Item item) { }

        protected virtual void OnSelectedItemPropertyChanged(object? sender, PropertyChangedEventArgs e) { }

        private Parent _selectedParent;
        public Parent SelectedParent
        {
            get => _selectedParent;
            set
            {
                // While the current parent is null, any assignment passes this check, including
                // null again. Reassigning an equal parent does nothing, so the list is not
                // reloaded.
                if (_selectedParent == null || !_selectedParent.Equals(value))
                {
                    _selectedParent = value;

                    if (_selectedParent != null)
                    {
                        // TryExecute catches exceptions from LoadList, so the default cursor is
                        // restored even when loading fails.
                        Common.CursorWait();
                        TryExecute(() => LoadList());
                        Common.CursorDefault();
                    }
                    OnPropertyChanged(nameof(SelectedParent));
                }
            }
        }

        public ICommand OkCommand { get; protected set; }
        public ICommand CancelCommand { get; protected set; }
        public ICommand WindowClosingCommand { get; protected set; }
        public ICommand DeleteCommand { get; protected set; }
        public ICommand SaveCommand { get; protected set; }
        public ICommand RowDoubleClickCommand { get; protected set; }
        public ICommand ManualCommand { get; protected set; }
        public ICommand PrintCommand { get; protected set; }
        public ICommand EditModeCommand { get; protected set; }
        public ICommand GridColumnsMenuOpenedCommand { get; protected set; }

        protected abstract void LoadList();
        protected abstract void OK();
        protected abstract void Cancel();
        protected abstract void WindowClosing();
        protected abstract void ItemAdded();
        protected abstract void DeleteItems(List<Item> selectedItems);
        protected abstract void SaveChanges();
        protected abstract void RowDoubleClick();
        protected abstract void SwitchEditMode(ref bool bCancel);

        public ViewModelBase(TordeBexContext db) : this(db, null) { }

        public ViewModelBase(TordeBexContext db, EditState editState = null)
        {
            _db = db ?? throw new ArgumentNullException(nameof(db));
            EditState = editState ?? new EditState();

            // Delete needs a non-empty selection, CanDeleteRows and edit mode. Save needs tracked
            // changes and edit mode. OK needs MustSelectForOK and a selected item.
            OkCommand = new RelayCommand<Item>(_ => TryExecute(() => OnOk()), _ => MustSelectForOK && SelectedItem != null);
            CancelCommand = new RelayCommand<Item>(_ => TryExecute(() => OnCancel()));
            WindowClosingCommand = new RelayCommand<Window>(_ => TryExecute(() => OnWindowClosing()));
            ManualCommand = new RelayCommand<Window>(window => TryExecute(() => OnManual(window)));
            DeleteCommand = new RelayCommand<IList>(selectedItems => TryExecute(() => OnDeleteRequested(selectedItems)), selectedItems => selectedItems != null && selectedItems.Count > 0 && CanDeleteRows && EditState.IsEditMode);
            SaveCommand = new RelayCommand<Item>(_ => TryExecute(() => SaveChanges()), _ => _db.ChangeTracker.HasChanges() && EditState.IsEditMode);
            RowDoubleClickCommand = new RelayCommand<Item>(_ => TryExecute(() => RowDoubleClick()));
            PrintCommand = new RelayCommand<Window?>(window => TryExecute(() => Common.PrintGrid(window)));
            EditModeCommand = new RelayCommand<Item>(_ => TryExecute(() => OnEditState()));
            GridColumnsMenuOpenedCommand = new RelayCommand<MenuItem>(mi => TryExecute(() => OnGridColumnsMenuOpened(mi)));

            // The initial list's subscription is added here because the field initializer bypasses
            // the ItemList setter.
            EditState.PropertyChanged += OnEditStateChanged;
            _itemList.CollectionChanged += OnItemListChanged;
        }


        private void OnEditState()
        {
            bool bCancel = false;

            // The subclass can set bCancel to veto the toggle. The requery afterwards refreshes
            // CanExecute for commands that depend on IsEditMode.
            SwitchEditMode(ref bCancel);

            if (!bCancel)
            {
                EditState.IsEditMode = !EditState.IsEditMode;
                CommandManager.InvalidateRequerySuggested();
            }
        }

        private void OnOk()
        {
            OK();
            CloseDialog(true);
        }

        private void OnCancel()
        {
            Cancel();
            CloseDialog(false);
        }

        private void OnWindowClosing()
        {
            WindowClosing();
        }

        private void OnManual(Window window)
        {
            Common.ShowManual(window.GetType().Name);
        }

        private void OnDeleteRequested(IList selectedItems)
        {
            try
            {
                var result = CommonMsg.DeleteQuery();

                if (result == MessageBoxResult.Yes)
                {
                    // Keeps the selected row's position so that a neighbouring row is selected
                    // after deletion. Example: five items with index 4 selected; deleting it
                    // leaves four, 4 is not less than 4, so the last item (index 3) is selected.
                    var oldIndex = ItemList.IndexOf(SelectedItem);
                    DeleteItems([.. selectedItems.OfType<Item>()]);
                    // Clearing first makes the reselection below a real change, even when the same
                    // item ends up selected again.
                    SelectedItem = null;
                    if(ItemList.Count > 0)
                        SelectedItem = oldIndex < ItemList.Count ? ItemList[oldIndex] : ItemList.Last();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex);
            }
        }

        protected void TryExecute(Action action)
        {
            try { action(); }
            catch (Exception ex) { Common.ShowException(ex); }
        }

        /// <summary>
        /// Reacts only to IsEditMode changes. Any bCancel set by SwitchEditMode is ignored here.
        /// </summary>
        protected virtual void OnEditStateChanged(object? sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == nameof(EditState.IsEditMode))
                {
                    bool bCancel = false;
                    SwitchEditMode(ref bCancel);
                    CommandManager.InvalidateRequerySuggested();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex);
            }
        }

        private void OnItemListChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            try
            {
                switch (e.Action)
                {
                    // Each new item becomes the selection in turn, so after a multi-item add the
                    // last one stays selected. ItemAdded runs once per item.
                    case NotifyCollectionChangedAction.Add:
                        foreach (Item newItem in e.NewItems)
                        {
                            SelectedItem = newItem;
                            ItemAdded();
                        }
                        OnPropertyChanged(nameof(ItemList));
                        break;
                    // Removals only raise a change notification. Reset, Replace and Move are not
                    // handled.
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var oldItem in e.OldItems)
                        {
                        }
                        OnPropertyChanged(nameof(ItemList));
                        break;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex);
            }
        }

        /// <summary>
        /// Sorts the default collection view rather than the collection itself, replacing any
        /// earlier sort. The items must expose the named property, which is SortKey by default.
        /// </summary>
        protected void SortList(string propertyName = "SortKey", ListSortDirection direction = ListSortDirection.Ascending)
        {
            var view = CollectionViewSource.GetDefaultView(ItemList);
            view.SortDescriptions.Clear();
            view.SortDescriptions.Add(new SortDescription(propertyName, direction));
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnGridColumnsMenuOpened(MenuItem sender)
        {
            Common.BuildColumnsMenu(sender);
        }

        public event EventHandler DataChanged;

        /// <summary>
        /// Lets subclasses tell outside listeners that the data changed.
        /// </summary>
        protected void RaiseDataChanged() => DataChanged?.Invoke(this, EventArgs.Empty);
    }
}
