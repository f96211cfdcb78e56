/*
 * Loads the connection string, license file path and key file path from the executable's
 * configuration file into three text boxes. The user can test the connection or pick files, and
 * saving writes the boxes back to the same file. The constructor builds the license setting's key
 * name once, and the save writes to that same key, so a postfix changed in the file while the
 * window is open is not picked up. Only Log raises change notification for binding.
 */
using System.ComponentModel;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Data.SqlClient;
using Microsoft.Win32;
using TorvoVex;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// Edits the App.config entries the login reads: the connection string TordeBexDB, the license
    /// file ("LicenseFile" + LicenseFilePostFix) and the key file (LicenseKey). Saving closes the
    /// window with true, so the login checks again. With MaintAdmin set in App.config only a Windows
    /// administrator may change them.
    /// </summary>
    public partial class winAppConfig : Window, INotifyPropertyChanged
    {
        private const string CONNECTION_NAME = "TordeBexDB";

        /// <summary>
        /// Key of the license file setting, built once in the constructor and reused by
        /// cmdSave_Click, so reading and writing hit the same entry.
        /// </summary>
        private string _licenseFileKey;

        private string _log;
        /// <summary>
        /// The login's check log, shown read-only.
        /// </summary>
        public string Log
        {
            get { return _log; }
            set
            {
                if (_log != value)
                {
                    _log = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Fixed for the window's lifetime, with ReadOnly as its inverse; neither raises
        /// PropertyChanged, so bindings read them only once.
        /// </summary>
        public bool EditMode { get; }
        public bool ReadOnly { get { return !EditMode; } }

        public winAppConfig()
        {
            // The login sets MaintAdminOnly from the MaintAdmin setting just before it opens this
            // window. Set before InitializeComponent, as these two raise no change.
            EditMode = !UserToken.MaintAdminOnly || UserToken.IsWindowsAdministrator();
            InitializeComponent();

            // Opens the configuration of the executable itself rather than a per-user file, which
            // is the same file cmdSave_Click writes. A missing entry fills its box with an empty
            // string rather than null.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            _licenseFileKey = "LicenseFile" + Common.IsNull(config.AppSettings.Settings["LicenseFilePostFix"]?.Value);
            txtConnectionString.Text = config.ConnectionStrings.ConnectionStrings[CONNECTION_NAME]?.ConnectionString ?? string.Empty;
            txtLicenseFile.Text = config.AppSettings.Settings[_licenseFileKey]?.Value ?? string.Empty;
            txtLicenseKey.Text = config.AppSettings.Settings["LicenseKey"]?.Value ?? string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void cmdTestConnection_Click(object sender, RoutedEventArgs e)
        {
            // A blank or whitespace-only string is rejected before any connection attempt.
            if (txtConnectionString.Text.Trim().Length == 0)
            {
                CommonMsg.DBConnectionNotExists();
                return;
            }
            try
            {
                Common.CursorWait();
                // Only opening the connection is tested, and the connection is disposed at once.
                // Any exception, including one from a malformed string, is caught below and
                // reported as a failed connection.
                using (SqlConnection connection = new SqlConnection(txtConnectionString.Text))
                {
                    connection.Open();
                }
                Common.CursorDefault();
                CommonMsg.DBConnectionTestPassed();
            }
            catch (Exception)
            {
                Common.CursorDefault();
                CommonMsg.DBConnectionFailed();
            }
        }

        private void cmdSelectFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // One handler serves both browse buttons; any sender other than cmdLicenseFile
                // fills the key file box.
                TextBox target = sender == cmdLicenseFile ? txtLicenseFile : txtLicenseKey;
                OpenFileDialog dlg = Common.SelectFile(TordeBexLocal.Texts.LBL_ALLFILES + "|*.*", 1);
                if (dlg.ShowDialog() == true)
                {
                    target.Text = dlg.FileName;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, false);
            }
        }

        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

                // The connection entry is added when absent and updated otherwise, in the same way
                // SetAppSetting handles app settings.
                ConnectionStringSettings connection = config.ConnectionStrings.ConnectionStrings[CONNECTION_NAME];
                if (connection == null)
                {
                    config.ConnectionStrings.ConnectionStrings.Add(new ConnectionStringSettings(CONNECTION_NAME, txtConnectionString.Text));
                }
                else
                {
                    connection.ConnectionString = txtConnectionString.Text;
                }
                SetAppSetting(config, _licenseFileKey, txtLicenseFile.Text);
                SetAppSetting(config, "LicenseKey", txtLicenseKey.Text);
                config.Save(ConfigurationSaveMode.Modified);

                // The login reads through ConfigurationManager.AppSettings, which caches the file.
                ConfigurationManager.RefreshSection("appSettings");
                ConfigurationManager.RefreshSection("connectionStrings");

                // Setting DialogResult closes the window. It is reached only after the save and
                // both refreshes succeed, so a failed save keeps the window open with its entries.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                // No database may be reachable yet, so the error is shown but not logged there.
                Common.ShowException(ex, Dispatcher, true, false);
            }
        }

        /// <summary>
        /// An empty text is stored as an empty value; the entry itself is never removed.
        /// </summary>
        private static void SetAppSetting(Configuration config, string stKey, string stValue)
        {
            if (config.AppSettings.Settings[stKey] == null)
            {
                config.AppSettings.Settings.Add(stKey, stValue);
            }
            else
            {
                config.AppSettings.Settings[stKey].Value = stValue;
            }
        }
    }
}
