/*
 * Fills a picker with the projects from ProjectController, leaving out the one passed in, and
 * hands back the choice in SelectedItem. Cancel, or closing without a positive result, clears
 * SelectedItem so the caller sees null. A double click confirms, and the remaining overrides do
 * nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;

namespace QualeMex.ViewModel
{
    /// <summary>
    /// Picker for a project of the current client other than the one passed in. The chosen row is
    /// left in SelectedItem.
    /// </summary>
    public class vmProjectList : ViewModelBase<Project, Project>
    {
        public vmProjectList(TordeBexContext db, Project pExclude) : base(db)
        {
            // With a null pExclude each ID is compared with null, so no project is left out.
            ItemList = new ObservableCollection<Project>(new ProjectController(db).GetList().Where(p => p.ID != pExclude?.ID));
            MustSelectForOK = true;
        }

        protected override void Cancel()
        {
            SelectedItem = null;
        }

        protected override void WindowClosing()
        {
            // A row picked before the window was closed some other way is dropped here.
            if (!LastDialogResult && SelectedItem != null)
                SelectedItem = null;
        }

        protected override void RowDoubleClick()
        {
            CloseDialog(true);
        }

        protected override void LoadList() { }
        protected override void OK() { }
        protected override void ItemAdded() { }
        protected override void DeleteItems(List<Project> selectedItems) { }
        protected override void SaveChanges() { }
        protected override void SwitchEditMode(ref bool bCancel) { }
    }
}
