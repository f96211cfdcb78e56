/*
 * Shows every error log entry, newest first, in a grid bound to ErrorLogs. The constructor opens a
 * context of its own from the user's connection string, builds the controller over it and loads
 * the list once. Nothing in the window reloads the list afterwards. F1 opens the manual and Ctrl+P
 * prints the grid.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using QualeMex;

namespace TordeBex
{
    /// <summary>
    /// The error log of all users, newest first. Like the active users window it asks no
    /// permission to read.
    /// </summary>
    public partial class winErrorLog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The context lives as long as the window and serves only the controller's reads.
        /// </summary>
        private TordeBexContext _db;
        private ErrorLogController _ctrlErrorLog;

        private List<ErrorLog> _errorLogs;
        public List<ErrorLog> ErrorLogs
        {
            get { return _errorLogs; }
            set
            {
                // Assigning the same list instance raises no change notification.
                if (_errorLogs != value)
                {
                    _errorLogs = value;
                    OnPropertyChanged();
                }
            }
        }

        public winErrorLog()
        {
            InitializeComponent();

            _db = new TordeBexContext(UserToken.ConnectionString);
            // The controller takes the context, so the context has to be created first.
            _ctrlErrorLog = new ErrorLogController(_db);
            LoadErrorLogs();

            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void LoadErrorLogs()
        {
            // A new list is assigned, so the grid is refreshed through the setter.
            ErrorLogs = _ctrlErrorLog.GetList().OrderByDescending(l => l.InsertDate).ToList();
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
