/*
 * Login dialog that chooses client, language and number format, applies them to the current thread
 * and checks licence limits before it admits the user. The constructor trims the client list to
 * the licensed number of non-demo clients, preselects the language matching the thread culture and
 * locks combos for modules that are not licensed. On OK the code checks the licence end, clears
 * stale logins and enforces the concurrent user count. It then writes a login journal entry and
 * loads the user's roles into UserToken. A hidden key command marks an emergency admin login,
 * which lets a user without roles through with an administrator role added in memory. The outcome
 * is reported through DialogResult, and the database context is disposed when the window closes.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBex.ResTex;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace TordeBex
{
    public partial class winLogin : Window
    {
        // Local attributes
        private TordeBexContext _db;
        /// <summary>
        /// Set only by the hidden key command and read in cmdOK_Click to skip the no-role refusal.
        /// </summary>
        private bool _bEmergencyAdmin = false;

        /// <summary>
        /// Holds the journal entry written for a successful login; it stays unset on the refusal
        /// paths that end earlier.
        /// </summary>
        public LoginJournal LogJournal { get; set; }

        public LoginJournalController CtrlLogJournal { get; set; }

        // PropertyChanged for VersionColor

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Black by default; the emergency command turns it red as the only visible sign of that
        /// mode.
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
                    OnPropertyChanged("VersionColor");
                }
            }
        }


        public winLogin()
        {
            bool bShowClientLimitMsg = false;

            // Initialize Window variables
            InitializeComponent();
            txtVersion.Text = UserToken.FileVersionInfo.FileVersion.ToString().Substring(0, UserToken.FileVersionInfo.FileVersion.LastIndexOf("."));

            // Initialize Db context
            _db = new TordeBexContext(UserToken.ConnectionString);

            // Init combos
            var ctrlClient = new ClientController(_db);
            var clients = ctrlClient.GetList();
            // Removes the first non-demo client in list order until no more than the licensed
            // number remain, keeping all demo clients; with a limit of 2 and non-demo A, B, C plus
            // demo D, only A is removed.
            while (clients.Count(c => !c.Demo) > UserToken.LicenseTerms.NumberOfClients)
            {
                var nonDemoClient = clients.FirstOrDefault(c => !c.Demo);
                clients.Remove(nonDemoClient);
                bShowClientLimitMsg = true;
            }
            // The limit message is shown once after trimming, not once for each removed client.
            if (bShowClientLimitMsg)
            {
                CommonMsg.ClientLimitLogin();
            }
            // Sorting happens after trimming, so which clients were dropped depends on GetList
            // order, and index 0 below is the first name alphabetically.
            cboClient.ItemsSource = clients.OrderBy(c => c.Name);

            // Default: first entry
            cboClient.SelectedIndex = 0;
            txtUserName.Text = UserToken.UserName;
            txtDomainName.Text = UserToken.DomainName;
            // The same culture list feeds both combos, so each starts on the same entry.
            List<string> myCultures = MyCulture.GetAvailableLanguages();
            cboLanguage.ItemsSource = myCultures;
            cboNumberFormat.ItemsSource = myCultures;
            // The loop does not stop at a match, so the last entry matching either the thread
            // culture or its parent wins; a later parent match can replace an earlier exact match.
            foreach (string myCulture in myCultures)
            {
                if (MyCulture.GetCultureFromText(myCulture).Name == System.Threading.Thread.CurrentThread.CurrentCulture.Name)
                {
                    cboLanguage.SelectedItem = cboNumberFormat.SelectedItem = myCulture;
                }
                else
                {
                    // The parent comparison lets a regional thread culture such as de-CH select a
                    // neutral entry such as de.
                    if (System.Threading.Thread.CurrentThread.CurrentCulture.Parent != null && 
                        MyCulture.GetCultureFromText(myCulture).Name == System.Threading.Thread.CurrentThread.CurrentCulture.Parent.Name)
                    {
                        cboLanguage.SelectedItem = cboNumberFormat.SelectedItem = myCulture;
                    }
                }
            }
            // With no matching entry each combo falls back to its first item.
            if (cboLanguage.SelectedItem == null)
            {
                cboLanguage.SelectedIndex = 0;
            }
            if (cboNumberFormat.SelectedItem == null)
            {
                cboNumberFormat.SelectedIndex = 0;
            }

            // No client selection, if module not active
            if (!UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.ComboBoxClient))
            {
                // A disabled client combo keeps the first client selected above.
                cboClient.IsEnabled = false;
            }

            // No language selection, if module not active
            if (!UserToken.LicenseTerms.IsModuleActive(LicenseTerms.enModules.ComboBoxLanguage))
            {
                // Only the language combo is locked; the number format combo stays selectable.
                cboLanguage.IsEnabled = false;
            }

            // Add command bindings
            this.CommandBindings.Add(Common.NewCommandBinding(
                Key.G,
                ModifierKeys.Control | ModifierKeys.Alt | ModifierKeys.Shift,
                cmdEmergencyAdmin_Click));
        }



        /// <summary>
        /// Acts only while the version text has keyboard focus; pressing the key combination
        /// anywhere else changes nothing.
        /// </summary>
        private void cmdEmergencyAdmin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtVersion.IsFocused)
                {
                    _bEmergencyAdmin = true;
                    VersionColor = Brushes.Red;
                    // Makes the Foreground binding on the version text read VersionColor again
                    // right away.
                    txtVersion.GetBindingExpression(System.Windows.Controls.TextBlock.ForegroundProperty).UpdateTarget();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Every check that fails ends with DialogResult false; DialogResult true is set only after
        /// the licence, user count and role checks pass.
        /// </summary>
        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The chosen client is stored before any check, so it stays set even when the
                // login is refused; only Cancel clears it.
                UserToken.Client = (Client)cboClient.SelectedItem;

                // The language choice drives both the culture and the UI culture; the number
                // format choice then replaces their number and date formats.
                Thread.CurrentThread.CurrentCulture = MyCulture.GetCultureFromText(cboLanguage.SelectedItem.ToString());
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                CultureInfo numberFormatCulture = MyCulture.GetCultureFromText(cboNumberFormat.SelectedItem.ToString());
                Thread.CurrentThread.CurrentCulture.NumberFormat = numberFormatCulture.NumberFormat;
                Thread.CurrentThread.CurrentCulture.DateTimeFormat = numberFormatCulture.DateTimeFormat;
                Thread.CurrentThread.CurrentUICulture.NumberFormat = numberFormatCulture.NumberFormat;
                Thread.CurrentThread.CurrentUICulture.DateTimeFormat = numberFormatCulture.DateTimeFormat;

                // An expired licence ends the login before any database work.
                if (UserToken.LicenseTerms.IsFunctionalEnd())
                {
                    CommonMsg.FunctionalEnd();
                    this.DialogResult = false;
                }
                else
                {
                    // Initialize Db related variables
                    _db = new TordeBexContext(UserToken.ConnectionString);

                    // Call Controller
                    CtrlLogJournal = new LoginJournalController(_db);

                    // Check # of concurrent user licences if licence retrictions
                    CtrlLogJournal.ClearActiveLogins();
                    // Stale logins are cleared and saved before counting, so they do not use up
                    // licence slots.
                    CtrlLogJournal.Save();
                    // The count uses greater-or-equal because the new login would be one more;
                    // with 5 licensed users and 5 active logins the login is refused.
                    if (CtrlLogJournal.GetActive().Count() >= UserToken.LicenseTerms.NumberOfUsers)
                    {
                        CommonMsg.NumberOfUsersReached(CtrlLogJournal.GetActiveUsers());
                        // The active users list opens modally before the login is refused.
                        winActiveUsers winActiveUsers = new winActiveUsers { Owner = this };
                        winActiveUsers.ShowDialog();
                        this.DialogResult = false;
                    }
                    else
                    {
                        // Records client, UI culture, Windows user and machine name, and saves the
                        // entry at once.
                        LogJournal = new LoginJournal
                        {
                            ClientID = UserToken.Client.ID,
                            Culture = Thread.CurrentThread.CurrentUICulture.Name,
                            WindowsUser = UserToken.UserName,
                            ComputerName = System.Environment.MachineName
                        };
                        CtrlLogJournal.Add(LogJournal);
                        CtrlLogJournal.Save();

                        var ctrlUserRoles = new UserRoleController(_db);
                        UserToken.UserRoles = ctrlUserRoles.GetByUser(UserToken.UserName);
                        // A user without roles is refused unless the emergency flag was set.
                        if (UserToken.UserRoles.Count == 0 && !_bEmergencyAdmin)
                        {
                            CommonMsg.NoAppPermission();
                            this.DialogResult = false;
                        }
                        else
                        {
                            // When the role controller returns true, the user is shown the
                            // admin-added message.
                            if (ctrlUserRoles.CheckAppendAdmin(UserToken.UserRoles))
                            {
                                CommonMsg.AdminAdded();
                            }
                            // Emergency admin
                            if (_bEmergencyAdmin)
                            {
                                // The administrator role is only added to the in-memory role list,
                                // and this code does not save it through the controller.
                                UserToken.UserRoles.Add(new UserRole { AuthRole = new AuthRole { IsAdministrator = true } });
                            }
                            // Employee and admin names are optional; when no employee is found the
                            // UserToken names are left as they were.
                            var ctrlEmp = new EmployeeController(_db);
                            Employee employee = ctrlEmp.GetByUserName(UserToken.UserName);
                            if (employee != null)
                            {
                                UserToken.EmployeeName = employee.FullName();
                            }
                            employee = ctrlEmp.GetAdmin();
                            if (employee != null)
                            {
                                UserToken.AdminName = employee.FullName();
                            }
                            this.DialogResult = true;
                        }
                    }
                }
                // Every branch above has set DialogResult by this point.
                this.Close();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Clearing the client undoes the selection, and DialogResult false ends the dialog.
        /// </summary>
        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                UserToken.Client = null;
                this.DialogResult = false;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// Runs however the dialog closes, so the context is disposed after OK, Cancel or a
        /// refusal.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                _db.Dispose();
                _db = null;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher);
            }
        }
    }
}
