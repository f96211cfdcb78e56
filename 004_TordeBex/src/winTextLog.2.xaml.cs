/*
 * Displays a log text in a simple window that can print it, open the manual or close. The caller
 * sets WindowTitle and LogText. The title setter prefixes the localized log label and writes the
 * result straight to the window's Title. The text setter replaces null or empty input with a
 * localized "no messages" label and raises PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for winTextLog.xaml
    /// </summary>
    public partial class winTextLog : Window, INotifyPropertyChanged
    {

        #region Properties

        string _windowTitle;
        public string WindowTitle
        {
            get => _windowTitle;
            set
            {
                // The stored value carries the prefix, so it never equals a raw value and every
                // assignment rebuilds the title. For example, setting "Import" gives the log
                // label, then ": Import".
                if (_windowTitle != value)
                {
                    // No PropertyChanged is raised here, because Title is assigned directly.
                    _windowTitle = TordeBexLocal.Texts.LBL_LOG + ": " + value;
                    Title = _windowTitle;
                }
            }
        }

        string _logText;
        public string LogText
        {
            get => _logText;
            set
            {
                if (_logText != value)
                {
                    // An empty log is never shown as a blank area. For example, both null and ""
                    // store the no-messages label.
                    if (string.IsNullOrEmpty(value))
                    {
                        _logText = TordeBexLocal.Texts.LBL_NO_MESSAGES;
                    }
                    else
                    {
                        _logText = value;
                    }
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region Constructors
        public winTextLog()
        {
            InitializeComponent();

            CommandBindings.Add(Common.NewCommandBinding(
                Key.P, ModifierKeys.Control,
                new ExecutedRoutedEventHandler(Common.PrintGrid)));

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
        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Close();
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

        #endregion


    }
}
