using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using TalriVel.Models;
using TorvoVex;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// The automatic burn-down of a project: its schedule, kept in the project's BD_ fields of the
    /// caller's context (the caller checks and saves them), and the SQL Server Agent job that runs
    /// the schedules of all projects.
    /// </summary>
    public partial class winBurnDownJob : Window, INotifyPropertyChanged
    {
        private const enAuthObject _AUTH_OBJECT = enAuthObject.Project;

        private Project _project;
        public Project Project
        {
            get { return _project; }
            set { if (_project != value) { _project = value; OnPropertyChanged(); } }
        }

        /// <summary>
        /// The project's employees as the caller lists them. The job runs under no employee of its
        /// own since the column BD_UserContextID was dropped (migration
        /// UserContextID_ExtViewsUpdate), so nothing here selects from it.
        /// </summary>
        public List<Employee> EmployeeList { get; set; }

        private JobActivity _jobActivity;
        public JobActivity JobActivity
        {
            get { return _jobActivity; }
            set { if (_jobActivity != value) { _jobActivity = value; OnPropertyChanged(); } }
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

        public winBurnDownJob()
        {
            InitializeComponent();

            // No text names Sunday; the culture's name is used.
            chkSunday.Content = CultureInfo.CurrentUICulture.DateTimeFormat.DayNames[(int)DayOfWeek.Sunday];

            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The caller's edit mode holds only with the write permission; its project lock
                // covers the BD_ fields.
                if (EditMode && !UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Edit))
                {
                    EditMode = false;
                    ReadOnly = true;
                }
                if (!UserToken.CheckAuth(_AUTH_OBJECT, enAuthActivity.Display))
                {
                    Visibility = Visibility.Hidden;
                    CommonMsg.NoPermission();
                    Close();
                    return;
                }
                JobActivity = Job.Get_Activity();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdCreateJob_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The agent job is one for the whole database; it is created only if missing.
                if (Job.Get_Activity().job_name == null)
                {
                    Job.Create_Job();
                    CommonMsg.JobCreated();
                }
                JobActivity = Job.Get_Activity();
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdDeleteJob_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (JobActivity?.job_name != null && CommonMsg.JobDeleteQuery() == MessageBoxResult.Yes)
                {
                    Job.Delete_Job();
                    JobActivity = Job.Get_Activity();
                }
            }
            catch (Exception ex)
            {
                Common.ShowException(ex, Dispatcher, true, true);
            }
        }

        private void cmdRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                JobActivity = Job.Get_Activity();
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
    }
}
