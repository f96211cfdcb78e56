using DevExpress.Xpf.Core;
using TalriVel.DAL;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;

namespace TordeBex;

/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : System.Windows.Application
{
    /// <summary>
    /// Handlers are wired in the constructor so errors raised during startup and login are already
    /// caught.
    /// </summary>
    public App()
    {
        SetupUnhandledExceptionHandling();
    }

    /// <summary>
    /// Dependingon <see cref="Debugger.IsAttached"/>, either enables debugger-stopping
    /// on exceptions or displays a message box with detailed information (that is copyable).
    /// Also handles exceptions on non-UI threads.
    /// </summary>
    private void SetupUnhandledExceptionHandling()
    {
        // Catch exceptions from all threads in the AppDomain.
        AppDomain.CurrentDomain.UnhandledException += (sender, args) => ShowUnhandledException(args.ExceptionObject as Exception, "AppDomain.CurrentDomain.UnhandledException", false);

        // Catch exceptions from each AppDomain that uses a task scheduler for async operations.
        System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (sender, args) => ShowUnhandledException(args.Exception, "TaskScheduler.UnobservedTaskException", false);

        // Catch exceptions from the main UI dispatcher thread.
        Dispatcher.UnhandledException += (sender, args) =>
        {
            // If we are debugging, let Visual Studio handle the exception and take us to the code that threw it.
            if (!Debugger.IsAttached)
            {
                // Marking the error handled keeps WPF from ending the process. This only happens
                // without a debugger, so under a debugger the exception still breaks at the
                // throwing code.
                args.Handled = true;
                ShowUnhandledException(args.Exception, "Dispatcher.UnhandledException", true);
            }
        };
    }

    /// <summary>
    /// Only dispatcher errors pass true and get a Yes/No choice. AppDomain and task errors show OK
    /// only, so shutdown never happens for them here.
    /// </summary>
    void ShowUnhandledException(Exception e, string unhandledExceptionType, bool promptUserForShutdown)
    {
        var messageBoxTitle = $"Unexpected Error Occurred: {unhandledExceptionType}";
        var messageBoxMessage = $"The following exception occurred:\n\n{e}";
        var messageBoxButton = MessageBoxButton.OK;

        if (promptUserForShutdown)
        {
            messageBoxMessage += "\n\nNormally the app would die now. Should we let it die?";
            messageBoxButton = MessageBoxButton.YesNo;
        }

        // Let the user decide if the app should die or not (if applicable).
        if (MessageBox.Show(messageBoxMessage, messageBoxTitle, messageBoxButton) == MessageBoxResult.Yes)
            Current.Shutdown();
    }

    /// <summary>
    /// base.OnStartup raises the Startup event. Skipping it for a second instance means
    /// ApplicationStart never runs.
    /// </summary>
    protected override void OnStartup(StartupEventArgs e)
    {
        try
        {
            // Globally setting up use of the legacy DevExpress theme
            ApplicationThemeHelper.UseLegacyDefaultTheme = true;

            if (Common.IsOneTimeLaunch(this))
            {
                base.OnStartup(e);
            }
            else
            {
                // BeginInvoke returns at once, so the Shutdown below is requested without waiting
                // for the box.
                Dispatcher.BeginInvoke(() => MessageBox.Show("The application is already running.", Common.ProductName, MessageBoxButton.OK, MessageBoxImage.Error));

                Shutdown();
            }
        }
        catch (Exception ex)
        {
            Common.ShowException(ex, Dispatcher);
        }
    }

    /// <summary>
    /// Runs only for the first instance. Shutdown in finally ends the app after a cancelled login,
    /// after the main window closes, or after an error.
    /// </summary>
    private void ApplicationStart(object sender, StartupEventArgs e)
    {
        try
        {
            StartBase();
        }
        catch (Exception ex)
        {
            Common.ShowException(ex, Dispatcher, true, false);
        }
        finally
        {
            Shutdown();
        }
    }

    private void StartBase()
    {
        // The first window created becomes Application.MainWindow and stays in
        // Application.Windows. Closing the login dialog is therefore not the last window closing.
        _ = new MainWindow();

        winLogin dlg = new winLogin();
        if (dlg.ShowDialog() == true)
        {
            TorvoVex.UserToken.LoginJournal = dlg.LogJournal;
            // Runs only after a successful login, never for a cancelled one.
            Common.ClearErrorLogHistory();

            MainWindow winMain = new MainWindow();

            winMain.WindowState = TorvoVex.UserToken.Settings.Fullscreen_HomeScreen ? WindowState.Maximized : WindowState.Normal;
            winMain.Load();
            winMain.ShowDialog();
        }
    }
}
