using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using TalriVel.DAL;
using TalriVel.Models;
using TordeBexLocal;
using TorvoVex;
using TorvoVex.ModelController;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// One industry solution: its texts in the current language, its innovation principles and
    /// its attachments. The solution is read again into this window's own context; the result is
    /// true once something was saved. Reading needs no permission, as in the export window that
    /// opens it; like master data, only an administrator edits it.
    /// </summary>
    public partial class winIndustrySolution : Window, INotifyPropertyChanged
    {
        private TordeBexContext _db;
        private IndustrySolutionController _ctrlIndustrySolution;
        private IndustrySolutionAttachmentController _ctrlAttachment;
        private IndustrySolutionAttachmentLangController _ctrlAttachmentLang;
        private InnoPrincipleIndustrySolutionController _ctrlPrinciple;
        private bool _saved;

        private IndustrySolution _industrySolution;
        public IndustrySolution IndustrySolution
        {
            get { return _industrySolution; }
            set
            {
                // Get also reads the texts in the UI language (or its fallbacks).
                _industrySolution = _ctrlIndustrySolution.Get(value.ID);
                _ctrlIndustrySolution.LoadAllReferences(_industrySolution);
                foreach (IndustrySolutionAttachment attachment in _industrySolution.Files)
                {
                    attachment.Current_Lang = _ctrlAttachmentLang.Get(attachment, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
                }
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
            _ctrlAttachment = new IndustrySolutionAttachmentController(_db);
            _ctrlAttachmentLang = new IndustrySolutionAttachmentLangController(_db);
            _ctrlPrinciple = new InnoPrincipleIndustrySolutionController(_db);

            cboInnoPrinciple.ItemsSource = new InnoPrincipleController(_db).GetList();

            CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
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
                bool? result = Common.CheckAndSaveChanges(_db, _ctrlIndustrySolution.Save);
                if (result == false)
                {
                    e.Cancel = true;
                    return;
                }
                if (EditMode)
                {
                    Locking.Instance.Unlock(IndustrySolution);
                }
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
                    bool? result = Common.CheckAndSaveChanges(_db, _ctrlIndustrySolution.Save);
                    if (result == false)
                    {
                        return;
                    }
                    _saved |= result == true;
                    Locking.Instance.Unlock(IndustrySolution);
                }
                else
                {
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
                    if (!Locking.Instance.Lock(IndustrySolution))
                    {
                        return;
                    }
                }
                EditMode = !EditMode;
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

        private void dgPrinciples_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                // A row from the grid's new line is in the solution's list but not yet linked.
                if (e.Row.Item is InnoPrincipleIndustrySolution link && link.IndustrySolution == null)
                {
                    _ctrlPrinciple.Add(link);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void Grid_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveButton = _db.ChangeTracker.HasChanges() ? Brushes.Red : Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void Grid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                if (EditMode && dataGrid != null && dataGrid.SelectedIndex >= 0)
                {
                    DataGridRow dgr = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);
                    if (e.Key == Key.Delete && dgr.IsEditing == false && Common.IsNewItemPlaceholder(dgr) == false)
                    {
                        if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                        {
                            // Unhandled, the key lets the grid drop the row as well.
                            e.Handled = false;
                            if (dgr.Item is InnoPrincipleIndustrySolution link)
                            {
                                _ctrlPrinciple.Delete(link);
                            }
                            else if (dgr.Item is IndustrySolutionAttachment attachment)
                            {
                                _ctrlAttachment.Delete(attachment);
                            }
                        }
                        else
                        {
                            e.Handled = true;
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
        /// Attaches a file, described by its name in the current language.
        /// </summary>
        private void cmdAddFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog dlg = Common.SelectFile(Texts.LBL_ALLFILES + "|*.*", 1);
                if (dlg.ShowDialog() != true)
                {
                    return;
                }
                byte[] data = Common.ReadFile(dlg.OpenFile() as FileStream);
                IndustrySolutionAttachment attachment = new IndustrySolutionAttachment()
                {
                    OriginalFilename = Path.GetFileName(dlg.FileName),
                    AttachedFile = Common.GetBinaryData(_db, data)
                };
                IndustrySolution.Files.Add(attachment);
                _ctrlAttachment.Add(attachment);

                attachment.Current_Lang = new IndustrySolutionAttachmentLang() { Description = attachment.OriginalFilename };
                attachment.IndustrySolutionAttachments_Lang.Add(attachment.Current_Lang);
                _ctrlAttachmentLang.Add(attachment.Current_Lang);

                dgFiles.Items.Refresh();
                SaveButton = Brushes.Red;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdShowFile_Click(object sender, RoutedEventArgs e)
        {
            string file = string.Empty;
            try
            {
                if (dgFiles.SelectedItem is IndustrySolutionAttachment attachment && attachment.AttachedFile?.Data != null)
                {
                    // The GUID keeps files of the same name apart.
                    file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + attachment.OriginalFilename);
                    File.WriteAllBytes(file, attachment.AttachedFile.Data);
                    System.Diagnostics.Process.Start("explorer.exe", file);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
            finally
            {
                Common.AddFile2Delete(file);
            }
        }
    }
}
