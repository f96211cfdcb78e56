using System.Collections.Generic;
using System.Collections.ObjectModel;
using TalriVel.DAL;

namespace QualeMex.ViewModel
{
    /// <summary>
    /// Shows the change history (ItemList) and the deleted records (DeletedList) of one entity
    /// type, both lists handed in by the caller. Closing goes through CancelCommand.
    /// </summary>
    public class vmShowHistory<T> : ViewModelBase<T, T> where T : class
    {
        public ObservableCollection<T> DeletedList { get; }

        public vmShowHistory(TordeBexContext db, ObservableCollection<T> lstHist, ObservableCollection<T> lstDeleted)
            : base(db)
        {
            ItemList = lstHist;
            DeletedList = lstDeleted;
        }

        protected override void LoadList() { }
        protected override void OK() { }
        protected override void Cancel() { }
        protected override void WindowClosing() { }
        protected override void ItemAdded() { }
        protected override void DeleteItems(List<T> selectedItems) { }
        protected override void SaveChanges() { }
        protected override void RowDoubleClick() { }
        protected override void SwitchEditMode(ref bool bCancel) { }
    }
}
