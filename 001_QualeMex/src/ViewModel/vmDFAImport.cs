/*
 * Defines the DFA analysis record and a selection dialog over a list supplied by the caller. OK
 * requires a selection, and a double-click closes with a true result. Cancel, or closing without a
 * confirmed result, clears SelectedItem. SelectedItem is therefore non-null after closing only
 * when the dialog was confirmed. The remaining hooks do nothing.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using TalriVel.DAL;
using TalriVel.Models;
using QualeMex.Shared;

namespace QualeMex.ViewModel
{
    public class DFAAnalysis: DFMAAnalysis
    {
        public string Manufacturer { get; set; } = string.Empty;

        public string ManLocation { get; set; } = string.Empty;

        public string OperatingMode { get; set; } = string.Empty;

        public DFAAnalysis() { }
    }


    public class vmDFAImport : ViewModelBase<DFAAnalysis,Project>
    {
        /// <summary>
        /// With this constructor the list stays empty and MustSelectForOK stays false, so OK is
        /// never enabled.
        /// </summary>
        public vmDFAImport() : base(new TalriVel.DAL.TordeBexContext()) { }

        public vmDFAImport(TordeBexContext db, ObservableCollection<DFAAnalysis> dfaList)
            : base(db)
        {
            // Assigning through the setter hooks the list's CollectionChanged handler.
            ItemList = dfaList;
            MustSelectForOK = true;
        }

        protected override void Cancel()
        {
            SelectedItem = null;
        }

        protected override void WindowClosing()
        {
            // LastDialogResult is true only after OK or a double-click, so closing the window any
            // other way discards the selection.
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

        protected override void DeleteItems(List<DFAAnalysis> selectedItems)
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
