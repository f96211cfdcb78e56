/*
 * Shows and edits the application settings in a window, together with a list of record locks that
 * admins can delete. The constructor opens one database context and hands it to a
 * SettingsController, which loads the Settings object and the task-management choices. Edit mode,
 * saving and the close prompt all check that same context for pending changes. Edit mode can only
 * be entered with an unexpired license and admin rights. Leaving edit mode or closing the window
 * first goes through Common.CheckAndSaveChanges, and on close the shared UserToken.Settings is
 * reloaded from the database.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winSettings.xaml
    /// </summary>
    public partial class winSettings : Window, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// The single context for this window; the controller, tab_GotFocus and both
        /// CheckAndSaveChanges calls must all use this same instance so its change tracker sees
        /// every edit.
        /// </summary>
        TordeBexContext _db;

        /// <summary>
        /// Set once any explicit save succeeds and never cleared, so Window_Closing can still
        /// report success when the final prompt returns null.
        /// </summary>
        bool _saved;
        SettingsController _ctrlSettings;

        List<Lock> _locks;
        /// <summary>
        /// Reassigning a new list raises PropertyChanged because the setter compares references,
        /// which is how cmdDeleteLock_Click refreshes the grid.
        /// </summary>
        public List<Lock> Locks
        {
            get { return _locks; }
            set
            {
                if (_locks != value)
                {
                    _locks = value;
                    OnPropertyChanged();
                }
            }
        }

        Settings _settings;
        public Settings Settings
        {
            get { return _settings; }
            set
            {
                if (_settings != value)
                {
                    _settings = value;
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region Edit Mode

        /// <summary>
        /// Edit mode
        /// </summary>
        bool _editMode;
        public bool EditMode
        {
            get { return _editMode; }
            set
            {
                if (_editMode != value)
                {
                    _editMode = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Read only view
        /// </summary>
        bool _readOnly = true;
        /// <summary>
        /// Always the inverse of EditMode after SwitchEditMode runs; it starts true so the window
        /// opens read only.
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Colour of the icon for edit mode
        /// </summary>
        Brush _editButton = Brushes.Black;
        public Brush EditButton
        {
            get => _editButton;
            set
            {
                if (_editButton != value)
                {
                    _editButton = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Colour of the icon for saving
        /// </summary>
        Brush _saveButton = Brushes.Black;
        public Brush SaveButton
        {
            get => _saveButton;
            set
            {
                if (_saveButton != value)
                {
                    _saveButton = value;
                    OnPropertyChanged();
                }
            }
        }



        #endregion

        #region Constructors

        public winSettings()
        {
            InitializeComponent();

            // The context must exist before the controller is built, because the controller
            // receives it and Settings is loaded through it.
            _db = new TordeBexContext(UserToken.ConnectionString);

            Locks = Locking.Instance.GetLocks();

            _ctrlSettings = new SettingsController(_db);

            Settings = _ctrlSettings.Get();
            cboTaskManagement.ItemsSource = _ctrlSettings.GetTaskManagementSystems();

            // Define Shortcut-Keys
            CommandBindings.Add(Common.NewCommandBinding(
                Key.E, ModifierKeys.Control,
                new ExecutedRoutedEventHandler(cmdEditMode_Click)));

            // Shortcuts: Ctrl+E toggles edit mode, Ctrl+S saves, Ctrl+P prints,
            // Ctrl+PageUp/PageDown move between tabs and F1 opens the manual.
            CommandBindings.Add(Common.NewCommandBinding(
                Key.S, ModifierKeys.Control,
                new ExecutedRoutedEventHandler(cmdSave_Click)));

            CommandBindings.Add(Common.NewCommandBinding(
                Key.P, ModifierKeys.Control,
                new ExecutedRoutedEventHandler(Common.PrintGrid)));

            CommandBindings.Add(Common.NewCommandBinding(
                Key.PageUp, ModifierKeys.Control,
                new ExecutedRoutedEventHandler(cmdPrevTab_Click)));

            CommandBindings.Add(Common.NewCommandBinding(
                Key.PageDown, ModifierKeys.Control,
                new ExecutedRoutedEventHandler(cmdNextTab_Click)));

            CommandBindings.Add(Common.NewCommandBinding(
                Key.F1, ModifierKeys.None,
                new ExecutedRoutedEventHandler(cmdManual_Click)));

        }

        #endregion

        #region Interfaces

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion 

        #region Events

        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SwitchEditMode();
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }

        /// <summary>
        /// When leaving edit mode, a false result from CheckAndSaveChanges aborts the toggle, while
        /// true or null let it go ahead. When entering edit mode, an expired license or a non-admin
        /// user shows a message and leaves the mode unchanged. For example, an admin with a valid
        /// license goes from EditMode false to true, and EditButton turns red.
        /// </summary>
        void SwitchEditMode()
        {
            if (EditMode)
            {
                if (Common.CheckAndSaveChanges(_db, _ctrlSettings.Save) == false) { return; }
            }
            else
            {
                if (UserToken.LicenseTerms.IsExpired())
                {
                    QualeMex.CommonMsg.LicenseExpired();
                    return;
                }
                else if (!UserToken.IsAdmin())
                {
                    QualeMex.CommonMsg.NoPermission();
                    return;
                }
            }
            EditMode = !EditMode;
            ReadOnly = !EditMode;

            // Leaving edit mode resets both icons to black, because the save indicator has no
            // meaning outside edit mode.
            if (EditMode)
            {
                EditButton = Brushes.Red;
            }
            else
            {
                EditButton = Brushes.Black;
                SaveButton = Brushes.Black;
            }
        }

        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SaveChanges catches its own exceptions and returns false, so this catch only
                // sees failures outside the save itself.
                if (SaveChanges())
                {
                    SaveButton = Brushes.Black;
                }
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }

        bool SaveChanges()
        {
            try
            {
                // Only a true result latches _saved; a false result or an exception leaves the
                // earlier value in place.
                var res = _ctrlSettings.Save();
                if (res)
                {
                    _saved = true;
                }
                return res;
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
                return false;
            }

        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // The three-way result decides the close: true closes with DialogResult true, null
                // closes with DialogResult reflecting whether any earlier save succeeded, and
                // false cancels the close.
                var res = Common.CheckAndSaveChanges(_db, _ctrlSettings.Save);
                if (res == true)
                {
                    DialogResult = true;
                }
                else if (res == null)
                {
                    DialogResult = _saved ? (bool?)_saved : (bool?)false;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
            finally
            {
                // Runs even when the close is cancelled or an exception occurred, and it rebuilds
                // a controller on the same context so the global settings match what was stored.
                UserToken.Settings = new SettingsController(_db).Get();
            }
        }

       
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hidden keeps the buttons' layout space, while the module checks below use
                // Collapsed. The report designer can therefore be hidden by either rule.
                if (!UserToken.IsAdmin())
                {
                    cmdDeleteLock.Visibility = Visibility.Hidden;
                    cmdReportDesigner.Visibility = Visibility.Hidden;
                }

                if (!UserToken.LicenseTerms.IsModuleActive(TorvoVex.LicenseTerms.enModules.TASK_MANAGEMENT))
                {
                    txtTaskManagement.Visibility = Visibility.Collapsed;
                }

                if (!UserToken.LicenseTerms.IsModuleActive(TorvoVex.LicenseTerms.enModules.REPORTS))
                {
                    cmdReportDesigner.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }

        private void tab_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Marks the save icon red whenever the change tracker holds unsaved edits, so
                // moving between tabs shows whether a save is pending.
                if (_db.ChangeTracker.HasChanges())
                {
                    SaveButton = Brushes.Red;
                }
                else
                {
                    SaveButton = Brushes.Black;
                }
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }

        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                _ = (TabItem)tabMain.SelectedItem;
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
                Common.ShowManual(this.ToString());
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdDeleteLock_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The delete question is asked only when a row is selected, because &&
                // short-circuits.
                if (dgLocks.SelectedItem is not null
                    && QualeMex.CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                {
                    var l = dgLocks.SelectedItem as Lock;
                    Locking.Instance.Delete(l);

                    // Reloads the list from the locking service instead of removing the row
                    // locally, so the grid matches the service's state.
                    Locks = Locking.Instance.GetLocks();
                }
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdPrevTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Passes the current tab index and a step of -1 (previous) or +1 (next) to
                // Common.SetNextTab.
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), -1);
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cmdNextTab_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.SetNextTab(tabMain, tabMain.Items.IndexOf(tabMain.SelectedItem), 1);
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }


        private void cmdReportDesigner_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The designer gets its own STA thread with its own dispatcher loop, because WPF
                // windows need an STA thread. Dispatcher.Run blocks that thread while the designer
                // window is open.
                var t = new System.Threading.Thread(() =>
                {
                    var frm = new QualeMex.winReportDesigner();
                    frm.WindowState = UserToken.Settings.Fullscreen_Reports ? WindowState.Maximized : WindowState.Normal;
                    frm.Show();
                    System.Windows.Threading.Dispatcher.Run();
                });
                t.SetApartmentState(System.Threading.ApartmentState.STA);
                // As a background thread, it does not keep the process alive after the main
                // application exits.
                t.IsBackground = true;

                t.Start();
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }

        private void cboTaskManagement_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The switch reads Settings.TaskSystem instead of the event arguments, so it only
                // works if that property already holds the new choice when this event fires. JIRA
                // and PLANNER each show their own frame plus the shared settings frame; any other
                // value hides all three frames.
                switch (Settings.TaskSystem)
                {
                    case TalriVel.Models.enTaskSystem.JIRA:
                        fraJIRA.Visibility = Visibility.Visible;
                        fraPlanner.Visibility = Visibility.Collapsed;
                        fraTaskManSettings.Visibility = Visibility.Visible;
                        break;
                    case TalriVel.Models.enTaskSystem.PLANNER:
                        fraJIRA.Visibility = Visibility.Collapsed;
                        fraPlanner.Visibility = Visibility.Visible;
                        fraTaskManSettings.Visibility = Visibility.Visible;
                        break;
                    default:
                        fraJIRA.Visibility = Visibility.Collapsed;
                        fraPlanner.Visibility = Visibility.Collapsed;
                        fraTaskManSettings.Visibility = Visibility.Collapsed;
                        break;
                }
            }
            catch (Exception ex)
            {

                Common.ShowException(ex, Dispatcher);
            }
        }
        #endregion
    }
}
