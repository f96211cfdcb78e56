/*
 * Imports selected models from an XML file into the database, either as a test run or for real.
 * The caller sets ImportType and ParentID and then assigns an XMLController. That fills the model
 * grid, shows the file's version and name, and sets a hint comparing that version with the
 * application's. The test and import buttons run the selected models through the controller, using
 * one context per run, and collect the returned master data entries for display. Closing sets the
 * dialog result to whether a real import happened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winXMLImport.xaml
    /// </summary>
    public partial class winXMLImport : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Becomes the dialog result on closing; set only after a real import finishes without an
        /// exception.
        /// </summary>
        private bool _bRefresh;
        /// <summary>
        /// Starts true; when true at closing, the controller is set to null, which clears the grid
        /// and text fields.
        /// </summary>
        private bool _bCancelled = true;

        private List<ModelListItem> _lstModels = new List<ModelListItem>();
        public List<ModelListItem> ModelList
        {
            get
            {
                return _lstModels;
            }
            set
            {
                if (_lstModels != value)
                {
                    _lstModels = value;
                    // A non-empty list selects its first row, and the import buttons follow the
                    // list's count.
                    if (_lstModels.Count > 0)//on xml change new
                    {
                        dgModels.SelectedIndex = 0;
                    }
                    OnPropertyChanged("ModelList");
                    EnableButtons();
                }
            }
        }

        private List<MasterDataListItem> _lstMasterData = new List<MasterDataListItem>();
        public List<MasterDataListItem> MasterDataList
        {
            get
            {
                return _lstMasterData;
            }
            set
            {
                if(_lstMasterData != value)
                {
                    _lstMasterData = value;
                    OnPropertyChanged("MasterDataList");
                }
            }
        }
        private XMLController _XMLController;
        public XMLController XMLController
        {
            get
            {
                return _XMLController;
            }
            set
            {
                if (_XMLController != value)
                {
                    _XMLController = value;
                    // Null clears the list in place and empties both text boxes, so SetVersionHint
                    // below then clears the hint.
                    if (_XMLController == null)
                    {
                        ModelList.Clear();
                        txtImportVersion.Text = string.Empty;
                        txtFileName.Text = string.Empty;
                    }
                    else
                    {
                        // Content is read for ImportType, so ImportType must be set before the
                        // controller is assigned.
                        ModelList = _XMLController.GetContent(ImportType);
                        if (ModelList.Count == 0)
                        {
                            CommonMsg.NoObjectsFound();
                        }
                        txtImportVersion.Text = _XMLController.Version.ToString();
                        txtFileName.Text = _XMLController.FileName;
                    }

                    SetVersionHint();
                }
            }
        }

        private Guid _parentID;
        public Guid ParentID
        {
            get
            {
                return _parentID;
            }
            set
            {
                if (_parentID != value)
                {
                    _parentID = value;
                    OnPropertyChanged("ParentID");
                }
            }
        }

        private Type _importType;
        public Type ImportType
        {
            get
            {
                return _importType;
            }
            set
            {
                // Plain setter without notification; it is only read when content is loaded.
                _importType = value;
            }
        }
        
        public winXMLImport()
        {
            InitializeComponent();
            txtAppVersion.Text = UserToken.FileVersionInfo.FileVersion;
            // No import version is shown yet, so this call only clears the hint.
            SetVersionHint();

            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SetVersionHint()
        {
            if(txtAppVersion.Text == string.Empty || txtImportVersion.Text == string.Empty)
            {
                txtHint.Text = string.Empty;
                return;
            }

            Version verApp = new Version(UserToken.FileVersionInfo.FileVersion);
            Version verImp = XMLController.Version;

            if(verApp > verImp)
            {
                txtHint.Text = Texts.MSG_IMPORT_OLDER;
            }
            else if (verApp < verImp)
            {
                txtHint.Text = Texts.MSG_IMPORT_NEWER;
            }
            else
            {
                txtHint.Text = Texts.MSG_IMPORT_COMPATIBLE;
            }
        }

        private void EnableButtons()
        {
            // Test and import are enabled only when at least one model is listed.
            if(ModelList.Count > 0)
            {
                cmdImport.IsEnabled = true;
                cmdTest.IsEnabled = true;
            }
            else
            {
                cmdImport.IsEnabled = false;
                cmdTest.IsEnabled = false;
            }
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _bCancelled = true;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true);
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (_bCancelled)
                {
                    XMLController = null;
                }
                this.DialogResult = _bRefresh;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true);
            }
        }

        private void cmdTest_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.CursorWait();
                ImportToDatabase(true);
                Common.CursorDefault();

                CommonMsg.ImportCheckFinished();
                
                // Reloading assigns a new list, whose setter selects the first row; the previous
                // index, or 0 if none, is restored afterwards, so a multi-row selection ends as
                // one row.
                int iSelectIndex = dgModels.SelectedIndex;
                if(iSelectIndex <0)
                {
                    iSelectIndex = 0;
                }
                ModelList = _XMLController.GetContent(ImportType);
                dgModels.SelectedIndex = iSelectIndex;
            }
            catch (Exception ex)
            {
                // The wait cursor is reset on failure too.
                Common.CursorDefault();
                Common.ShowException(ex, Dispatcher, true);
            }
        }

        private void cmdImport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.CursorWait();
                ImportToDatabase(false);
                // Set after the import, so an exception leaves it unchanged and the window open.
                _bRefresh = true;
                Common.CursorDefault();
                
                CommonMsg.ImportFinished();
                this.Close();
            }
            catch (Exception ex)
            {
                Common.CursorDefault();
                Common.ShowException(ex, Dispatcher, true);
            }
        }

        private void ImportToDatabase(bool bTestMode)
        {
            List<MasterDataListItem> lstMasterData = new List<MasterDataListItem>();

            // Each run gets its own context, disposed at the end of the using block.
            using (TordeBexContext db = new TordeBexContext(UserToken.ConnectionString))
            {
                // Cleared in place first; the collected results are assigned as a new list
                // afterwards, which notifies the binding.
                MasterDataList.Clear();
                // Only the rows selected in the grid are imported; with none selected the result
                // list stays empty.
                foreach (ModelListItem item in dgModels.SelectedItems)
                {
                    string sToday = DateTime.Today.ToShortDateString();
                    // The $1 and $2 placeholders in the localized labels take today's date in
                    // short format and the current user name, and ParentID is passed with every
                    // model.
                    string sImpVer = Texts.LBL_IMPORT_AT.Replace("$1", sToday);
                    string sImpNo = Texts.LBL_IMPORT_FROM_AT.Replace("$1", UserToken.UserName).Replace("$2", sToday);
                    lstMasterData.AddRange(XMLController.ImportToDatabase(db, item.Model, bTestMode, sImpNo, sImpVer, ParentID));
                }
                MasterDataList = lstMasterData;
            }
        }
        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true);
            }
        }
    }
}
