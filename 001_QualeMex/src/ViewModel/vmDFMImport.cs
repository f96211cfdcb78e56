/*
 * Defines the DFM analysis record for a part and a single-choice dialog over a caller-supplied
 * list. A double-click or OK confirms; OK is enabled only when a row is selected. Cancel, or a
 * window close that was not confirmed, drops SelectedItem. A selection is left only after a
 * confirmed close. All other hooks are empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TalriVel.DAL;
using TalriVel.Models;
using QualeMex.Shared;

namespace QualeMex.ViewModel
{
    public class DFMAnalysis: DFMAAnalysis
    {
        public string PartName { get; set; } = string.Empty;

        public string PartNumber { get; set; } = string.Empty;

        public string LifeVolume { get; set; } = string.Empty;

        public DFMAnalysis() { }
    }   


    public class vmDFMImport : ViewModelBase<DFMAnalysis,Product>
    {
        /// <summary>
        /// This constructor creates its own context and leaves MustSelectForOK false, so OK cannot
        /// be enabled.
        /// </summary>
        public vmDFMImport() : base(new TalriVel.DAL.TordeBexContext()) { }

        public vmDFMImport(TordeBexContext db, ObservableCollection<DFMAnalysis> dfmList)
            : base(db)
        {
            // Assigning through the setter hooks the list's CollectionChanged handler.
            ItemList = dfmList;
            MustSelectForOK = true;
        }

        protected override void Cancel()
        {
            SelectedItem = null;
        }

        protected override void WindowClosing()
        {
            // Only a confirmed close sets LastDialogResult to true; otherwise the selection is
            // cleared.
            if (!LastDialogResult && SelectedItem != null)
                SelectedItem = null;
        }


        protected override void RowDoubleClick()
        {
            CloseDialog(true);
        }

        protected override void OK()
        {
        }

        protected override void DeleteItems(List<DFMAnalysis> selectedItems)
        {
        }

        protected override void ItemAdded()
        {
        }

        protected override void LoadList()
        {
        }

        protected override void SaveChanges()
        {
        }

        protected override void SwitchEditMode(ref bool bCancel)
        {
        }

    }
}
