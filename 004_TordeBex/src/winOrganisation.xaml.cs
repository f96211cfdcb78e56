/*
 * Shows the client's organisation units as a tree, with the employee assignments of the selected
 * unit in a grid, and adds or deletes units and employees from buttons. All changes go into one
 * context shared by the organisation, assignment and employee controllers, and they are saved
 * through the organisation controller. The tree binds to Organizations, a copy of the private root
 * list _roots. Each structural change edits _roots or a parent's sub-unit collection and then
 * assigns a fresh copy, which raises PropertyChanged and rebuilds the tree. Edit mode locks the
 * whole organisation as one object, and the lock is released when edit mode ends or the window
 * closes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.EntityFrameworkCore;
using TalriVel.DAL;
using TalriVel.Models;
using TordeBexLocal;
using TorvoVex;
using TorvoVex.Controller;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// The organisation tree of the client with the employees of each unit. The result is true
    /// once something was saved, so callers reload their employees.
    /// </summary>
    public partial class winOrganisation : Window, INotifyPropertyChanged
    {
        private const enAuthObject _AUTH_OBJECT = enAuthObject.Organization;

        /// <summary>
        /// The whole organisation is locked as one, as master data is.
        /// </summary>
        private OrgManagement _orgManagement = new OrgManagement() { ID = new Guid() };

        private TordeBexContext _db;
        private OrganizationController _ctrlOrg;
        private OrganizationEmployeeController _ctrlOrgEmployee;
        private EmployeeController _ctrlEmployee;
        /// <summary>
        /// The root units as loaded and then edited; the tree never binds to this list itself, only
        /// to copies of it.
        /// </summary>
        private List<Organization> _roots;
        /// <summary>
        /// Set once any save succeeds; Window_Closing combines it into DialogResult.
        /// </summary>
        private bool _saved;

        private List<Organization> _organizations;
        /// <summary>
        /// The root units; a new list rebuilds the tree.
        /// </summary>
        public List<Organization> Organizations
        {
            get { return _organizations; }
            // Only a different list instance raises PropertyChanged, which is why callers assign
            // _roots.ToList(): assigning _roots again would be the same instance and would leave
            // the tree unchanged.
            set { if (_organizations != value) { _organizations = value; OnPropertyChanged(); } }
        }

        private List<OrganizationEmployee> _orgEmployees;
        /// <summary>
        /// The employees of the selected unit.
        /// </summary>
        public List<OrganizationEmployee> OrgEmployees
        {
            get { return _orgEmployees; }
            // Replaced by a new list after each change to the unit's employees, for the same
            // reason as Organizations.
            set { if (_orgEmployees != value) { _orgEmployees = value; OnPropertyChanged(); } }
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

        public winOrganisation()
        {
            InitializeComponent();

            // One context for all three controllers, so one save stores every change.
            _db = new TordeBexContext(UserToken.ConnectionString);
            _ctrlOrg = new OrganizationController(_db);
            _ctrlOrgEmployee = new OrganizationEmployeeController(_db);
            _ctrlEmployee = new EmployeeController(_db);

            // Organizations gets a copy, so _roots stays the list that edits go to.
            _roots = _ctrlOrg.GetRootList();
            Organizations = _roots.ToList();
            // The manager list comes from the shared context, so a chosen manager is a tracked
            // instance.
            cboManager.ItemsSource = _ctrlEmployee.GetSortedList();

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

        private void SetEditMode(bool bEditMode)
        {
            EditMode = bEditMode;
            ReadOnly = !bEditMode;
            EditButton = bEditMode ? Brushes.Red : Brushes.Black;
            SaveButton = Brushes.Black;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // A caller in edit mode hands it on; it holds only with the write permission and
                // the lock.
                if (EditMode && !UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Edit))
                {
                    SetEditMode(false);
                }
                if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Display))
                {
                    Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    Close();
                    return;
                }
                // The organisation lock is requested only after both permission checks pass; if it
                // is not granted, the window stays read-only.
                if (EditMode && !Locking.Instance.Lock(_orgManagement))
                {
                    SetEditMode(false);
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // A false result means the user cancelled the prompt: closing is cancelled and the
                // lock stays held.
                bool? result = Common.CheckAndSaveChanges(_db, _ctrlOrg.Save);
                if (result == false)
                {
                    e.Cancel = true;
                    return;
                }
                if (EditMode)
                {
                    Locking.Instance.Unlock(_orgManagement);
                }
                // Example: a successful Ctrl+S earlier makes the result true even if this prompt
                // saves nothing.
                DialogResult = _saved || result == true;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdEditMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EditMode)
                {
                    // Before edit mode is left, pending changes are offered for saving; a cancel
                    // keeps edit mode and the lock.
                    bool? result = Common.CheckAndSaveChanges(_db, _ctrlOrg.Save);
                    if (result == false)
                    {
                        return;
                    }
                    _saved |= result == true;
                    Locking.Instance.Unlock(_orgManagement);
                }
                else
                {
                    // To enter edit mode the licence, the edit permission and the organisation
                    // lock are checked in that order, and any failure keeps the window read-only.
                    if (UserToken.LicenseTerms.IsExpired())
                    {
                        CommonMsg.LicenseExpired();
                        return;
                    }
                    if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Edit))
                    {
                        CommonMsg.NoPermission();
                        return;
                    }
                    if (!Locking.Instance.Lock(_orgManagement))
                    {
                        return;
                    }
                }
                SetEditMode(!EditMode);
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Outside edit mode Ctrl+S saves nothing.
                if (EditMode && Common.SaveChanges(_ctrlOrg.Save))
                {
                    SaveButton = Brushes.Black;
                    _saved = true;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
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
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void tvOrganization_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                if (tvOrganization.SelectedItem is Organization org)
                {
                    // Each selection loads the unit's assignments with their employees into the
                    // tracked collection, so the grid and the delete checks see that unit's
                    // employees.
                    _db.Entry(org).Collection(o => o.Employees).Query().Include(oe => oe.Employee).Load();
                    OrgEmployees = org.Employees.ToList();
                }
                else
                {
                    // Anything other than a unit, including no selection, empties the grid.
                    OrgEmployees = null;
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void dgEmployees_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any pending change in the context, in the tree or the grid, turns the save
                // button red.
                SaveButton = _db.ChangeTracker.HasChanges() ? Brushes.Red : Brushes.Black;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// A new unit goes under the selected one, or to the top when none is selected.
        /// </summary>
        private void cmdNewOrg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Organization parent = tvOrganization.SelectedItem as Organization;
                Organization org = new Organization() { Description = Texts.OBJ_NEW_ORGUNIT };
                if (parent == null)
                {
                    // The unit is placed in the tree's source list before the context is told
                    // about it; the fresh copy below then rebuilds the tree.
                    _roots.Add(org);
                }
                else
                {
                    parent.Organizations.Add(org);
                }
                // Add also ties the unit to the current client.
                _ctrlOrg.Add(org);
                Organizations = _roots.ToList();
                SaveButton = Brushes.Red;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Only a unit without sub-units, employees and projects that name it as stakeholder is
        /// removed.
        /// </summary>
        private void cmdDeleteOrg_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (tvOrganization.SelectedItem is not Organization org)
                {
                    return;
                }
                // The employee count relies on Employees being loaded, which selecting this unit
                // did in tvOrganization_SelectedItemChanged; the stakeholder check runs as a
                // database query.
                if (org.Organizations.Count > 0 || org.Employees.Count > 0 || _db.Project.Any(p => p.StakeHolder_OrgUnitID == org.ID))
                {
                    CommonMsg.OrganizationInUse(org);
                    return;
                }
                if (CommonMsg.DeleteQuery() != MessageBoxResult.Yes)
                {
                    return;
                }
                // After the context deletion, ParentOrg decides which list the unit leaves: _roots
                // for a top unit, otherwise its parent's sub-units.
                _ctrlOrg.Delete(org);
                if (org.ParentOrg == null)
                {
                    _roots.Remove(org);
                }
                else
                {
                    org.ParentOrg.Organizations.Remove(org);
                }
                Organizations = _roots.ToList();
                SaveButton = Brushes.Red;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdNewEmployee_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A new employee needs a selected unit to be assigned to.
                if (tvOrganization.SelectedItem is not Organization org)
                {
                    return;
                }
                // The last name starts empty rather than null.
                Employee emp = new Employee() { Firstname = Texts.OBJ_NEW_EMPLOYEE, Lastname = string.Empty };
                _ctrlEmployee.Add(emp);
                // The assignment starts active; it goes into the unit's collection and into the
                // context, so the save stores it under this unit.
                OrganizationEmployee orgEmployee = new OrganizationEmployee() { Employee = emp, Active = true };
                org.Employees.Add(orgEmployee);
                _ctrlOrgEmployee.Add(orgEmployee);
                OrgEmployees = org.Employees.ToList();
                dgEmployees.SelectedItem = orgEmployee;
                SaveButton = Brushes.Red;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        /// <summary>
        /// Removes the employee with its assignment, unless tasks or projects still name them.
        /// </summary>
        private void cmdDeleteEmployee_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both an assignment row and a unit must be selected.
                if (dgEmployees.SelectedItem is not OrganizationEmployee orgEmployee || tvOrganization.SelectedItem is not Organization org)
                {
                    return;
                }
                Employee emp = orgEmployee.Employee;
                // An employee still named by actions or projects is left in place, and nothing is
                // removed.
                if (_ctrlEmployee.GetAssignedActions(emp).Count > 0 || _ctrlEmployee.GetAssignedProjects(emp).Count > 0)
                {
                    CommonMsg.EmployeeInUse(emp);
                    return;
                }
                if (CommonMsg.DeleteQuery() != MessageBoxResult.Yes)
                {
                    return;
                }
                // The assignment is deleted before the employee record itself.
                _ctrlOrgEmployee.Delete(orgEmployee);
                _ctrlEmployee.Delete(emp);
                // The assignment also leaves the unit's collection, so the new grid list no longer
                // contains it.
                org.Employees.Remove(orgEmployee);
                OrgEmployees = org.Employees.ToList();
                SaveButton = Brushes.Red;
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }
    }
}
