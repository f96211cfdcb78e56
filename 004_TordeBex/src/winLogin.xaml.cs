/*
 * Runs a staged startup check of configuration, license and database, showing each stage's result
 * as a coloured light and in a text log, then fills the client, language and number-format choices
 * and enables OK. An exception in any stage, or a license server or domain mismatch, returns early
 * and leaves OK disabled. cmdOK_Click applies the chosen cultures, enforces the functional-end,
 * user-count and role rules, writes a login journal entry and closes with a DialogResult. The log
 * text collected by AddMessage2Log is handed to the configuration window, which can rerun
 * InitApplication. The context in _db is created by the startup check and by OK, and disposed on
 * closing.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Media;
using System.Globalization;
using System.Reflection;
using System.Linq;
using System.Diagnostics;

using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;

using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winLogin.xaml
    /// </summary>
    public partial class winLogin : Window
    {
        /// <summary>
        /// Collected startup messages. InitLog clears this at the start of each InitApplication
        /// run, and cmdConfiguration_Click passes it to the configuration window.
        /// </summary>
        private string _stLog = String.Empty;

        /// <summary>
        /// Long-lived context, created at the end of InitApplication and again in cmdOK_Click, and
        /// disposed in Window_Closing.
        /// </summary>
        private TordeBexContext _db;
        /// <summary>
        /// Set by the hidden keyboard shortcut. It lets a user with no roles log in and gives that
        /// session an in-memory administrator role.
        /// </summary>
        private bool _bEmergencyAdmin;
        /// <summary>
        /// Journal entry created and saved by cmdOK_Click for a successful login.
        /// </summary>
        private LoginJournal _logJournal;
        public LoginJournal LogJournal
        {
            get { return _logJournal; }
            set { _logJournal = value; }
        }
        private LoginJournalController _ctrlLogJournal;
        public LoginJournalController CtrlLogJournal
        {
            get { return _ctrlLogJournal; }
            set { _ctrlLogJournal = value; }
        }

        /// <summary>
        /// Foreground of the version text. cmdEmergencyAdmin_Click sets it to red to show that
        /// emergency mode is armed.
        /// </summary>
        private Brush _versionColor = Brushes.Black;
        public Brush VersionColor
        {
            get { return _versionColor; }
            set
            {
                if (_versionColor != value)
                {
                    _versionColor = value;
                    OnPropertyChanged();
                }
            }
        }

        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public winLogin()
        {
            InitializeComponent();
            // Ctrl+Alt+Shift+G triggers the emergency-admin handler. The startup checks run
            // immediately from the constructor.
            CommandBindings.Add(Common.NewCommandBinding(Key.G, ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Shift, cmdEmergencyAdmin_Click));
            InitApplication();
        }
        private void InitApplication()
        {
            // OK stays disabled until the last line of this method, so every early return below
            // leaves login impossible.
            this.cmdOK.IsEnabled = false;
            string stConnectionString;
            string stLicenseFile;
            string stLicenseKey;
            string stReportUrlPC;
            string stUseExternalBrowser;
            List<Client> lsClientsValid;

            bool bEVIONESP_QUERY = false;
            bool bLicenseError = false;
            bool bFreeClientError = false;

            InitLog();
            // UserToken holds static session state that the rest of the application reads after
            // login.
            UserToken.UserName = ModelBase.CurrentUserName();
            UserToken.DomainName = Environment.UserDomainName;
            UserToken.FileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            this.txtVersion.Text = UserToken.FileVersionInfo.FileVersion.ToString();
            this.txtUserName.Text = UserToken.UserName;
            this.txtDomainName.Text = UserToken.DomainName;
            // Passing true starts a new section separated by a blank line; later messages in the
            // same stage follow on single line breaks.
            AddMessage2Log(Texts.LBL_CONFIGURATION, true);
            try
            {
                Configuration myConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // If the "TordeBexDB" entry is absent, the lookup yields null and reading
                // ConnectionString throws, which the catch below turns into a red light.
                stConnectionString = Common.IsNull(myConfig.ConnectionStrings.ConnectionStrings["TordeBexDB"].ConnectionString, "");
                TorvoVex.UserToken.ConnectionString = stConnectionString;

                // The postfix selects an alternative license-file key; for example a postfix of
                // "2" reads "LicenseFile2".
                string stLicenseFilePostFix = Common.IsNull(ConfigurationManager.AppSettings.Get("LicenseFilePostFix"), "");
                stLicenseFile = Common.IsNull(ConfigurationManager.AppSettings.Get("LicenseFile" + stLicenseFilePostFix), "");
                stLicenseKey = Common.IsNull(ConfigurationManager.AppSettings.Get("LicenseKey"), "");
                stReportUrlPC = ConfigurationManager.AppSettings.Get("ReportURLParameterChar");
                stUseExternalBrowser = ConfigurationManager.AppSettings.Get("UseExternalBrowser");
                // Missing optional settings are written back with the defaults "&" and "0" and the
                // file is saved, so the config file then contains them.
                if (stReportUrlPC == null || stUseExternalBrowser == null)
                {
                    if (stReportUrlPC == null)
                    {
                        myConfig.AppSettings.Settings.Add("ReportURLParameterChar", "&");
                    }
                    if (stUseExternalBrowser == null)
                    {
                        myConfig.AppSettings.Settings.Add("UseExternalBrowser", "0");
                    }
                    myConfig.Save();
                }

                // The light starts red and turns green only when all three values are non-empty. A
                // missing value is only logged and does not return, so the license stage still
                // runs with the empty value.
                this.lightConfig.Fill = Brushes.Red;
                if (stConnectionString.Length == 0)
                {
                    AddMessage2Log(Texts.LBL_DATABASE + " " + Texts.LBL_CONNECTION + " " + Texts.LBL_MISSING);
                }
                else if (stLicenseFile.Length == 0)
                {
                    AddMessage2Log(Texts.LBL_LICENSE_FILE + " " + Texts.LBL_MISSING);
                }
                else if (stLicenseKey.Length == 0)
                {
                    AddMessage2Log(Texts.LBL_KEY_FILE + " " + Texts.LBL_MISSING);
                }
                else
                {
                    this.lightConfig.Fill = Brushes.Green;
                    AddMessage2Log(Texts.OK);
                }
            }
            catch (Exception ex)
            {
                this.lightConfig.Fill = Brushes.Red;
                AddMessage2Log(ex.Message);
                return;
            }

            AddMessage2Log(Texts.LBL_LICENSE, true);
            try
            {
                // Null or zero license terms get defaults: languages "en;de", at least one client,
                // and empty server and domain strings, which later mean no restriction.
                TorvoVex.UserToken.LicenseTerms = TorvoVex.License.GetLicenseTerms(stLicenseFile, stLicenseKey);
                if (TorvoVex.UserToken.LicenseTerms.ActiveLanguages == null)
                {
                    TorvoVex.UserToken.LicenseTerms.ActiveLanguages = "en;de";
                }
                if (TorvoVex.UserToken.LicenseTerms.NumberOfClients == 0)
                {
                    TorvoVex.UserToken.LicenseTerms.NumberOfClients = 1;
                }
                if (TorvoVex.UserToken.LicenseTerms.ServerNames == null)
                {
                    TorvoVex.UserToken.LicenseTerms.ServerNames = string.Empty;
                }
                if (TorvoVex.UserToken.LicenseTerms.DomainName == null)
                {
                    TorvoVex.UserToken.LicenseTerms.DomainName = string.Empty;
                }

                SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder(stConnectionString);
                // Server names are matched by case-insensitive containment. For example,
                // ServerNames "SQL01;SQL02" accepts a DataSource of "sql02".
                if (TorvoVex.UserToken.LicenseTerms.ServerNames.Length > 0
                    && !TorvoVex.UserToken.LicenseTerms.ServerNames.Contains(scsb.DataSource, StringComparison.OrdinalIgnoreCase))
                {
                    AddMessage2Log(Texts.MSG_LICENSE_SERVERINVALID.Replace("%1", scsb.DataSource), false);
                    bLicenseError = true;
                }
                if (TorvoVex.UserToken.LicenseTerms.DomainName.Length > 0
                    && !TorvoVex.UserToken.LicenseTerms.DomainName.Contains(Environment.UserDomainName, StringComparison.OrdinalIgnoreCase))
                {
                    AddMessage2Log(Texts.MSG_LICENSE_DOMAININVALID.Replace("%1", Environment.UserDomainName), false);
                    bLicenseError = true;
                }
                // Both the server and the domain check run before returning, so either or both
                // messages reach the log.
                if (bLicenseError)
                {
                    return;
                }

                this.lightLicense.Fill = Brushes.Green;
                AddMessage2Log(Texts.OK);
            }
            catch (Exception ex)
            {
                this.lightLicense.Fill = Brushes.Red;
                AddMessage2Log(ex.Message);
                return;
            }

            AddMessage2Log(Texts.LBL_DATABASE, true);
            try
            {
                Common.CursorWait();
                using (TordeBexContext db = new TordeBexContext(TorvoVex.UserToken.ConnectionString))
                {
                    // Migration IDs begin with a 14-digit number, so sorting by name puts the
                    // oldest pending migration first.
                    var migrationsPending = db.Database.GetPendingMigrations().OrderBy(x => x);
                    if (migrationsPending.Count() > 0)
                    {
                        var migrationsApplied = db.Database.GetAppliedMigrations();

                        if (migrationsApplied.Count() > 0)
                        {
                            // The oldest pending prefix is compared with the newest applied
                            // prefix. For example, if the pending prefix parses to 100 and the
                            // applied one to 200, the database already holds a newer schema, so
                            // the client is reported outdated and the stage fails.
                            var appliedLastMigration = migrationsApplied.OrderByDescending(x => x).First().ToString();
                            var applicationMigration = migrationsPending.First().ToString().Substring(0, 14);
                            var applicationNumber = long.Parse(applicationMigration);
                            var databaseNumber = long.Parse(appliedLastMigration.Substring(0, 14));
                            if (applicationNumber < databaseNumber)
                            {
                                CommonMsg.GetClientOutdated();
                                throw new Exception(Texts.MSG_APPLICATION_OUTDATED);
                            }
                        }

                        // Each pending migration gets its cleanup step, in order, before Migrate
                        // applies them.
                        DBCleanUp cleaner = new DBCleanUp(db);
                        foreach (string migname in migrationsPending)
                        {
                            cleaner.CleanUp(migname);
                        }
                    }
                    db.Database.Migrate();

                    // Logs the ID of the last applied migration, or null when none is applied.
                    AddMessage2Log(db.Database.GetAppliedMigrations().LastOrDefault());

                    UserToken.Settings = new SettingsController(db).Get();

                    // A result of "1" gives a green light. Any other result gives a yellow light
                    // with a message, but startup still continues.
                    if (Common.ExecuteQuery(UserToken.EVIONESP_QUERY) == "1")
                    {
                        bEVIONESP_QUERY = true;
                    }

                    // The client list is loaded before the using block disposes this short-lived
                    // context.
                    lsClientsValid = new ClientController(db).GetList();
                }

                Common.CursorDefault();
                if (bEVIONESP_QUERY)
                {
                    this.lightDB.Fill = Brushes.Green;
                    AddMessage2Log(Texts.OK);
                }
                else
                {
                    this.lightDB.Fill = Brushes.Yellow;
                    AddMessage2Log(Texts.MSG_EVIONESPS);
                }
            }
            catch (Exception ex)
            {
                Common.CursorDefault();
                this.lightDB.Fill = Brushes.Red;
                AddMessage2Log(ex.Message);
                return;
            }

            // Non-demo clients beyond the licensed count are dropped from the front of the loaded
            // list, one per pass, until the count fits. For example, 3 non-demo clients with
            // NumberOfClients 1 leaves one. Demo clients are never removed.
            while (lsClientsValid.Where(c => !c.Demo).Count() > TorvoVex.UserToken.LicenseTerms.NumberOfClients)
            {
                Client c = lsClientsValid.FirstOrDefault(c1 => !c1.Demo);
                lsClientsValid.Remove(c);
                bFreeClientError = true;
            }
            if (bFreeClientError)
            {
                CommonMsg.ClientLimitLogin();
            }

            // Clients are shown sorted by name with the first one preselected. Without the
            // ClientSelection module the user cannot change it.
            this.cboClient.ItemsSource = lsClientsValid.OrderBy(c => c.Name);
            this.cboClient.SelectedIndex = 0;
            if (!TorvoVex.UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.ClientSelection))
            {
                this.cboClient.IsEnabled = false;
            }

            var cultures = MyCulture.GetAvailableLanguages();
            this.cboLanguage.ItemsSource = cultures;
            this.cboNumberFormat.ItemsSource = cultures;

            // An entry is selected when it matches the thread culture or its parent; for example,
            // a current culture "de-CH" selects the "de" entry. Later matches overwrite earlier
            // ones.
            foreach (var culture in cultures)
            {
                if (MyCulture.GetCultureFromText(culture).Name == Thread.CurrentThread.CurrentCulture.Name)
                {
                    this.cboLanguage.SelectedItem = this.cboNumberFormat.SelectedItem = culture;
                }
                else if (Thread.CurrentThread.CurrentCulture.Parent != null && MyCulture.GetCultureFromText(culture).Name == Thread.CurrentThread.CurrentCulture.Parent.Name)
                {
                    this.cboLanguage.SelectedItem = this.cboNumberFormat.SelectedItem = culture;
                }
            }

            // When nothing matched, the first available language is used.
            if (this.cboLanguage.SelectedItem == null)
            {
                this.cboLanguage.SelectedIndex = 0;
            }
            if (this.cboNumberFormat.SelectedItem == null)
            {
                this.cboNumberFormat.SelectedIndex = 0;
            }
            if (!TorvoVex.UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.LanguageSelection))
            {
                this.cboLanguage.IsEnabled = false;
            }

            _db = new TordeBexContext(TorvoVex.UserToken.ConnectionString);

            this.cmdOK.IsEnabled = true;
        }
        private void cmdEmergencyAdmin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The shortcut arms emergency mode only while the version text has focus.
                // UpdateTarget refreshes its foreground binding so the text turns red.
                if (this.txtVersion.IsFocused)
                {
                    _bEmergencyAdmin = true;
                    VersionColor = Brushes.Red;
                    this.txtVersion.GetBindingExpression(TextBlock.ForegroundProperty).UpdateTarget();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }
        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                TorvoVex.UserToken.Client = (Client)this.cboClient.SelectedItem;

                // The language entry sets both culture and UI culture. The number-format entry
                // then replaces their number and date formats, so "de" with "en" gives German
                // texts with English number formatting.
                Thread.CurrentThread.CurrentCulture = MyCulture.GetCultureFromText(this.cboLanguage.SelectedItem.ToString());
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

                CultureInfo clNumberFormat = MyCulture.GetCultureFromText(this.cboNumberFormat.SelectedItem.ToString());
                Thread.CurrentThread.CurrentCulture.NumberFormat = clNumberFormat.NumberFormat;
                Thread.CurrentThread.CurrentCulture.DateTimeFormat = clNumberFormat.DateTimeFormat;
                Thread.CurrentThread.CurrentUICulture.NumberFormat = clNumberFormat.NumberFormat;
                Thread.CurrentThread.CurrentUICulture.DateTimeFormat = clNumberFormat.DateTimeFormat;

                // Once the license reports its functional end, login is refused.
                if (TorvoVex.UserToken.LicenseTerms.IsFunctionalEnd())
                {
                    CommonMsg.FunctionalEnd();
                    this.DialogResult = false;
                }
                else
                {
                    _db = new TordeBexContext(TorvoVex.UserToken.ConnectionString);

                    CtrlLogJournal = new LoginJournalController(_db);
                    // Stale active logins are cleared and saved before counting, so the limit
                    // check sees only current sessions.
                    CtrlLogJournal.ClearActiveLogins();
                    CtrlLogJournal.Save();

                    // Uses >=, so with NumberOfUsers 5 and five active logins a sixth is refused,
                    // and the active users are listed in a dialog.
                    if (CtrlLogJournal.GetActive().Count() >= TorvoVex.UserToken.LicenseTerms.NumberOfUsers)
                    {
                        CommonMsg.NumberOfUsersReached(CtrlLogJournal.GetActiveUsers());
                        var window = new winActiveUsers();
                        window.Owner = this;
                        window.ShowDialog();
                        this.DialogResult = false;
                    }
                    else
                    {
                        UserRoleController ctrlUserRole = new UserRoleController(_db);
                        TorvoVex.UserToken.UserRoles = ctrlUserRole.GetByUser(TorvoVex.UserToken.UserName);
                        // The role count is taken before CheckAppendAdmin can add roles. If an
                        // admin role was added, login proceeds; otherwise a user with no roles is
                        // refused unless emergency mode is armed.
                        int iRoleCountOrg = TorvoVex.UserToken.UserRoles.Count;
                        if (ctrlUserRole.CheckAppendAdmin(TorvoVex.UserToken.UserRoles))
                        {
                            CommonMsg.AdminAdded();
                        }
                        else if (iRoleCountOrg == 0 && !_bEmergencyAdmin)
                        {
                            CommonMsg.NoAppPermission();
                            this.DialogResult = false;
                            return;
                        }

                        //Write login journal
                        LogJournal = new LoginJournal();
                        // The journal records client, UI culture, Windows user and machine, and is
                        // saved before any emergency role is added.
                        LogJournal.ClientID = TorvoVex.UserToken.Client.ID;
                        LogJournal.Culture = Thread.CurrentThread.CurrentUICulture.Name;
                        LogJournal.WindowsUser = TorvoVex.UserToken.UserName;
                        LogJournal.ComputerName = Environment.MachineName;
                        CtrlLogJournal.Add(LogJournal);
                        CtrlLogJournal.Save();

                        // The emergency administrator role exists only in UserToken for this
                        // session and is not passed to the role controller.
                        if (_bEmergencyAdmin)
                        {
                            UserRole role = new UserRole();
                            role.AuthRole = new AuthRole();
                            role.AuthRole.IsAdministrator = true;
                            TorvoVex.UserToken.UserRoles.Add(role);
                        }

                        // Employee and administrator names are filled only when found; otherwise
                        // the UserToken values stay as they were.
                        EmployeeController ctrlEmployee = new EmployeeController(_db);
                        Employee employee = ctrlEmployee.GetByUserName(TorvoVex.UserToken.UserName);
                        if (employee != null)
                        {
                            TorvoVex.UserToken.EmployeeName = employee.FullName();
                        }
                        employee = ctrlEmployee.GetAdmin();
                        if (employee != null)
                        {
                            TorvoVex.UserToken.AdminName = employee.FullName();
                        }

                        // Locks held under this user name are cleared before the login is
                        // accepted.
                        Locking.Instance.ClearLocks(TorvoVex.UserToken.UserName);
                        this.DialogResult = true;
                    }
                }
                this.Close();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the client tells the caller that no login happened.
                TorvoVex.UserToken.Client = null;
                this.DialogResult = false;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Disposes the context created in InitApplication or cmdOK_Click and clears the
                // field.
                if (_db != null)
                {
                    _db.Dispose();
                    _db = null;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }
        private void cmdConfiguration_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any MaintAdmin value other than "0" sets maintenance-admin mode; a missing value
                // counts as "0".
                TorvoVex.UserToken.MaintAdminOnly = Common.IsNull(ConfigurationManager.AppSettings.Get("MaintAdmin"), "0") != "0";
                var window = new winAppConfig();
                window.Owner = this;
                window.Log = _stLog;
                // When the configuration window returns true, the whole startup check runs again
                // with the new settings.
                if (window.ShowDialog().GetValueOrDefault())
                {
                    InitApplication();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, this.Dispatcher);
            }
        }
        private void InitLog()
        {
            // Called at the start of InitApplication so a rerun starts with an empty log.
            _stLog = String.Empty;
        }
        private void AddMessage2Log(string stMessage, bool bNewLine = false)
        {
            // The first message is stored without leading line breaks, whatever bNewLine says. For
            // example, "A" then "B" with bNewLine true gives "A", a blank line, then "B".
            if (_stLog == String.Empty)
            {
                _stLog = stMessage;
                return;
            }
            if (bNewLine)
            {
                _stLog = _stLog + Environment.NewLine + Environment.NewLine + stMessage;
                return;
            }
            _stLog = _stLog + Environment.NewLine + stMessage;
        }
    }
}
