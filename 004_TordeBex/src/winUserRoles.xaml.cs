/*
 * Edits the user roles of one employee in a data grid backed by a single database context. The
 * caller sets Employee, which loads its roles through the role controller, and may set EditMode
 * before showing the window. Switching into edit mode needs a valid license, write permission and
 * a lock on the employee; leaving it saves pending changes and releases the lock. Grid events add
 * new rows to the context and delete rows through the controller. The save button turns red while
 * changes are pending, and closing offers to save and sets a dialog result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex;


namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winUserRoles.xaml
    /// </summary>
    public partial class winUserRoles : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Authorization object checked for Read and Write when loading and when entering edit
        /// mode.
        /// </summary>
        private const enAuthObject _AUTH_OBJECT = enAuthObject.UserRoles;
        
        /// <summary>
        /// One context for the whole window: the role controller saves through it, new grid rows
        /// are added to it, and its change tracker decides the save button colour.
        /// </summary>
        private TordeBexContext _db;
        private UserRoleController _ctrlUserRole;
        private bool _saved;
        
        private Employee _employee;
        public Employee Employee
        {
            get
            {
                return _employee;
            }
            set
            {
                _employee = value;
                // Uses the controller created in the constructor, so Employee can only be set
                // after construction; every assignment reloads the roles, even for the same
                // employee.
                UserRoles = _ctrlUserRole.GetByEmployee(_employee);
                OnPropertyChanged("Employee");
            }
        }
        
        private List<UserRole> _userRole;
        public List<UserRole> UserRoles
        {
            get
            {
                return _userRole;
            }
            set
            {
                if (_userRole != value)
                {
                    _userRole = value;
                    OnPropertyChanged("UserRoles");
                }
            }
        }

        /// <summary>
        /// Turned off while PreviewKeyDown moves to the next row, so RowEditEnding does not open a
        /// new line during that move.
        /// </summary>
        private bool gridNewLineOnCommit = true;
        
        private bool _editMode;
        public bool EditMode
        {
            get
            {
                return _editMode;
            }
            set
            {
                if (_editMode != value)
                {
                    _editMode = value;
                    OnPropertyChanged("EditMode");
                }
            }
        }
        
        /// <summary>
        /// Starts read-only and is kept as the inverse of EditMode by SwitchEditMode.
        /// </summary>
        private bool _readOnly = true;
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    OnPropertyChanged("ReadOnly");
                }
            }
        }

        /// <summary>
        /// Black normally, red while edit mode is on.
        /// </summary>
        private Brush _editButton = Brushes.Black;
        public Brush EditButton
        {
            get
            {
                return _editButton;
            }
            set
            {
                if (_editButton != value)
                {
                    _editButton = value;
                    OnPropertyChanged("EditButton");
                }
            }
        }

        /// <summary>
        /// Red when the context has unsaved changes, reset to black after a successful save or when
        /// leaving edit mode.
        /// </summary>
        private Brush _saveButton = Brushes.Black;
        public Brush SaveButton
        {
            get
            {
                return _saveButton;
            }
            set
            {
                if (_saveButton != value)
                {
                    _saveButton = value;
                    OnPropertyChanged("SaveButton");
                }
            }
        }

        public winUserRoles()
        {
            InitializeComponent();

            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlUserRole = new UserRoleController(_db);

            // Fills the role combo box from the same context used for the user roles.
            AuthRoleController _ctrlAuthRole = new AuthRoleController(_db);
            cboAuthRole.ItemsSource = _ctrlAuthRole.GetList();

            CommandBindings.Add(Common.NewCommandBinding(Key.E, ModifierKeys.Control, cmdEditMode_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.S, ModifierKeys.Control, cmdSave_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SwitchEditMode();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true);
            }
        }

        /// <summary>
        /// Toggles between read and edit mode; each guard that fails returns early and leaves
        /// EditMode, ReadOnly and the button colours unchanged.
        /// </summary>
        private void SwitchEditMode()
        {
            if (EditMode)
            {//Switch from to edit mode to read mode.
                // A false result means the user cancelled the save prompt, so the window stays in
                // edit mode and keeps the lock.
                if (Common.CheckAndSaveChanges(_db, _ctrlUserRole.Save)==false)
                {
                    return;
                }

                Locking.Instance.Unlock(Employee);
            }
            else
            {//Switch from read mode to edit mode.
                if (UserToken.LicenseTerms.IsExpired())
                {
                    CommonMsg.LicenseExpired();
                    return;
                }

                if (!UserToken.CheckAuth(_AUTH_OBJECT, TorvoVex.enAuthActivity.Write))
                {
                    CommonMsg.NoPermission();
                    return;
                }

                // The lock on the employee is taken last, only after the license and permission
                // checks have passed.
                if (!Locking.Instance.Lock(Employee))
                {
                    return;
                }
            }
            
            EditMode = !EditMode;
            // ReadOnly mirrors EditMode, e.g. entering edit mode gives EditMode true and ReadOnly
            // false.
            ReadOnly = !EditMode;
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
                // The save button returns to black only when SaveChanges reports success;
                // otherwise it stays red.
                if (Common.SaveChanges(_ctrlUserRole.Save))
                {
                    SaveButton = Brushes.Black;
                }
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
                // The result is three-valued: true after saving, false when the user cancels, null
                // when nothing needed saving.
                bool? result = Common.CheckAndSaveChanges(_db, _ctrlUserRole.Save);

                if (result == true)
                {
                    this.DialogResult = true;
                }
                else if (result == false)
                {//cancel
                    e.Cancel = true;
                }
                else
                {//no checking or saving required
                    // With nothing to save, the dialog result follows _saved.
                    this.DialogResult = _saved == true ? _saved : false;
                }
                                
                // The lock is released only when the window really closes in edit mode; a
                // cancelled close keeps it.
                if (EditMode == true && !e.Cancel)
                {
                    Locking.Instance.Unlock(Employee);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true);
            }
        }

        private void dgUserRole_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            try
            {
                UserRole userRole = e.Row.Item as UserRole;
                if (userRole == null)
                {
                    return;
                }
                // An empty EmployeeID marks a row created in the grid; it is tied to the current
                // Employee and added to the context once, since a reloaded row already carries the
                // ID.
                if (userRole.EmployeeID == Guid.Empty)
                {
                    userRole.EmployeeID = Employee.ID;
                    _db.Add(userRole);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true);
            }
        }

        private void dgUserRole_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checked each time the grid gets focus, so the save button colour reflects the
                // tracker at that moment.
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
                Common.ShowException(ex, Dispatcher, true);
            }
        }

        private void dgUserRole_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                DataGrid dataGrid = sender as DataGrid;
                // Key handling only applies in edit mode with a selected row.
                if (EditMode == true && dataGrid != null && dataGrid.SelectedIndex >= 0)
                {
                    DataGridRow dgr = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(dataGrid.SelectedIndex);
                    // Delete is intercepted only for a row that is not being edited and is not the
                    // new-item placeholder.
                    if (e.Key == Key.Delete && dgr.IsEditing == false && Common.IsNewItemPlaceholder(dgr) == false)
                    {
                        if (CommonMsg.DeleteQuery() == MessageBoxResult.Yes)
                        {
                            // Leaving the event unhandled lets the grid remove the row from view
                            // while the controller deletes the entity; handling it on No
                            // suppresses the grid's own delete.
                            e.Handled = false;
                            _ctrlUserRole.Delete(dgr.Item as UserRole);
                        }
                        else
                        {
                            e.Handled = true;
                        }
                    }
                    // Tab navigation runs with new-line creation off and turns it back on
                    // afterwards.
                    gridNewLineOnCommit = false;
                    Common.DataGrid_NextRowOnTab(dataGrid, e);
                    gridNewLineOnCommit = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //at least view permission is required.
                bool bViewAuth = false;
                // EditMode may already be true when the caller opens the window for editing; with
                // read but no write permission, the window drops back to read mode.
                if (EditMode == true)
                {
                    bViewAuth = UserToken.CheckAuth(_AUTH_OBJECT, TorvoVex.enAuthActivity.Write);
                    if (bViewAuth == false)
                    {
                        bViewAuth = UserToken.CheckAuth(_AUTH_OBJECT, TorvoVex.enAuthActivity.Read);
                        if (bViewAuth == true)
                        {
                            SwitchEditMode();
                        }
                    }
                }
                else
                {
                    bViewAuth = UserToken.CheckAuth(_AUTH_OBJECT, TorvoVex.enAuthActivity.Read);    
                }
                // Without read permission the window is hidden before the message, so it is not
                // shown empty, then closed.
                if (!bViewAuth)
                {
                    Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    Close();
                    return;
                }

                // A window opened in edit mode takes the lock here; if locking fails it switches
                // to read mode.
                if (EditMode == true && !Locking.Instance.Lock(Employee))
                {
                    SwitchEditMode();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true);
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

        private void dgUserRole_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                // After a row commit the helper starts editing a new line unless a tab move is in
                // progress.
                if (gridNewLineOnCommit == true)
                {
                    Common.DataGrid_EditNewLine((DataGrid)sender);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true);
            }
        }
    }
}
