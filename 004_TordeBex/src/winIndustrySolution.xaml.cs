/*
 * Shows and edits one industry solution in a context of its own. The IndustrySolution setter reads
 * the solution again by ID into that context, so saves and change checks work on the window's
 * copy. The edit button locks the record when edit mode starts. When edit mode ends, it settles
 * pending changes through CheckAndSaveChanges and unlocks. On closing, pending changes are settled
 * again and a held lock is released. DialogResult then reports whether anything was saved while
 * the window was open.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using TalriVel.DAL;
using TalriVel.Models;
using TordeBexLocal;
using TorvoVex;
using TorvoVex.ModelController;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// One industry solution: its own fields and its texts in the current language. The solution is read again into this window's own context; the result is
    /// true once something was saved. Reading needs no permission, as in the export window that
    /// opens it; like master data, only an administrator edits it.
    /// </summary>
    public partial class winIndustrySolution : Window, INotifyPropertyChanged
    {
        private TordeBexContext _db;
        private IndustrySolutionController _ctrlIndustrySolution;
        /// <summary>
        /// This flag remembers a save made before closing, so the result stays true even when the
        /// final check saves nothing.
        /// </summary>
        private bool _saved;

        private IndustrySolution _industrySolution;
        public IndustrySolution IndustrySolution
        {
            get { return _industrySolution; }
            // Only value.ID is used, and a null value throws. Unlike the other setters there is no
            // equality check, so even the same solution is read again.
            set
            {
                // Get also reads the texts in the UI language (or its fallbacks).
                _industrySolution = _ctrlIndustrySolution.Get(value.ID);
                // The references are loaded before the binding is notified, so the bound fields
                // see them.
                _ctrlIndustrySolution.LoadAllReferences(_industrySolution);
                OnPropertyChanged();
            }
        }

        private bool _editMode;
        public bool EditMode
        {
            get { return _editMode; }
            set { if (_editMode != value) { _editMode = value; OnPropertyChanged(); } }
        }
        private bool _readOnly = true;
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { if (_readOnly != value) { _readOnly = value; OnPropertyChanged(); } }
        }
        /// <summary>
        /// Black is the idle colour. Edit mode turns EditButton red, and every mode switch resets
        /// SaveButton to black.
        /// </summary>
        private Brush _editButton = Brushes.Black;
        public Brush EditButton
        {
            get { return _editButton; }
            set { if (_editButton != value) { _editButton = value; OnPropertyChanged(); } }
        }
        private Brush _saveButton = Brushes.Black;
        public Brush SaveButton
        {
            get { return _saveButton; }
            set { if (_saveButton != value) { _saveButton = value; OnPropertyChanged(); } }
        }

        public winIndustrySolution()
        {
            InitializeComponent();

            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlIndustrySolution = new IndustrySolutionController(_db);

            CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // This runs whether or not edit mode is on. A result of false keeps the window
                // open.
                bool? result = Common.CheckAndSaveChanges(_db, _ctrlIndustrySolution.Save);
                if (result == false)
                {
                    e.Cancel = true;
                    return;
                }
                // The lock is only taken on entering edit mode, so it is released only then.
                if (EditMode)
                {
                    Locking.Instance.Unlock(IndustrySolution);
                }
                // For example, if Ctrl+S saved earlier (_saved true) and this check does not
                // return true, the result is still true. If nothing was saved at all, the result
                // is false.
                DialogResult = _saved || result == true;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    // Leaving edit mode settles pending changes first. A result of false keeps
                    // edit mode and the lock.
                    bool? result = Common.CheckAndSaveChanges(_db, _ctrlIndustrySolution.Save);
                    if (result == false)
                    {
                        return;
                    }
                    // The |= keeps an earlier save remembered.
                    _saved |= result == true;
                    Locking.Instance.Unlock(IndustrySolution);
                }
                else
                {
                    // Licence, admin right and lock are checked in that order, so the lock is only
                    // taken once the other two pass.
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
                    // A failed lock returns silently and the window stays read-only.
                    if (!Locking.Instance.Lock(IndustrySolution))
                    {
                        return;
                    }
                }
                EditMode = !EditMode;
                // After each switch, ReadOnly is the opposite of EditMode.
                ReadOnly = !EditMode;
                EditButton = EditMode ? Brushes.Red : Brushes.Black;
                SaveButton = Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Outside edit mode, Ctrl+S does nothing.
                if (EditMode && Common.SaveChanges(_ctrlIndustrySolution.Save))
                {
                    SaveButton = Brushes.Black;
                    _saved = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
    }
}
