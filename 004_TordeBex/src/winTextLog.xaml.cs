/*
 * Window showing a block of log text under a title built from the localized log label. Callers set
 * WindowTitle and LogText; LogText notifies bindings, while WindowTitle writes straight to the
 * window's Title. Ctrl+P prints through the shared grid printing helper, and F1 opens the manual
 * page keyed by this.ToString().
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace TordeBex
{
    /// <summary>
    /// Interaction logic for wintextlog.xaml
    /// </summary>
    public partial class winTextLog : Window, INotifyPropertyChanged
    {
        private string _windowTitle;
        public string WindowTitle
        {
            get
            {
                return _windowTitle;
            }
            set
            {
                if(_windowTitle != value)
                {
                    // Stores the prefixed text, e.g. "Import" becomes LBL_LOG followed by ":
                    // Import", and mirrors it to Title.
                    _windowTitle = TordeBexLocal.Texts.LBL_LOG + ": " + value;
                    Title = _windowTitle;
                }
            }
        }

        private string _logText;
        public string LogText
        {
            get
            {
                return _logText;
            }
            set
            {
                if(_logText !=value)
                {
                    // Null or empty input is replaced by the localized no-messages text, so after
                    // any set the getter never returns an empty string.
                    if (string.IsNullOrEmpty(value))
                    {
                        _logText = TordeBexLocal.Texts.LBL_NO_MESSAGES;
                    }
                    else
                    {
                        _logText = value;
                    }
                    OnPropertyChanged("LogText");
                }
            }
        }

        public winTextLog()
        {
            InitializeComponent();

            // Both shortcuts are attached as command bindings on the window itself.
            CommandBindings.Add(Common.NewCommandBinding(Key.P, ModifierKeys.Control, Common.PrintGrid));
            CommandBindings.Add(Common.NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void cmdClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();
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
    }
}
