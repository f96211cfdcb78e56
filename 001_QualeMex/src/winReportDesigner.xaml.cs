/*
 * Hosts the report designer and plugs in a file-based storage that opens layouts from either the
 * program's reports folder or the user's custom folder. When saving, a new report, a Save As, or a
 * report located in the program folder goes through a save dialog that starts in the custom
 * folder; other reports are written back in place. F1 opens the designer manual in the browser,
 * handled both by a preview key handler and by a command binding.
 */
namespace QualeMex
{
    using DevExpress.Mvvm.POCO;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Reports.UserDesigner;
    using DevExpress.XtraReports.UI;
    using TordeBexLocal;
    using QualeMex.ViewModel;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using static QualeMex.Common;

    /// <summary>
    /// Interaction logic for winReportDesigner.xaml
    /// </summary>
    public partial class winReportDesigner : Window
    {
        // wichtig für die Quellendatei, ohne Zugriffshinweis funktioniert der Properties Button im Designer nicht
        private vmReportDesigner ViewModel { get; }

        public winReportDesigner()
        {
            InitializeComponent();
            // The storage is attached only after Loaded, once the designer control exists. The
            // paths match Reports.StandardReportDir and Reports.CustomReportDir.
            this.Loaded += (s, e) =>
            {
                string appDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, REPORTS_FOLDER);
                string customDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                                APP_FOLDER, REPORTS_FOLDER);

                reportDesigner.ReportStorage = new FileReportStorage(appDir, customDir);
            };

            // Eigenes ViewModel
            ViewModel = ViewModelSource.Create(() => new vmReportDesigner());

            // DataContext setzen
            this.DataContext = ViewModel;

            // Tastenkombination für globales Handbuch registrieren
            CommandBindings.Add(NewCommandBinding(Key.F1, ModifierKeys.None, cmdManual_Click));
        }


        /// <summary>
        /// Runs in the tunnelling phase and marks F1 as handled, so the event does not reach the
        /// designer's own key handling.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1 && Keyboard.Modifiers == ModifierKeys.None)
            {
                e.Handled = true;
                ShowManual();
            }
        }

        /// <summary>
        /// Errors from starting the browser are shown through ShowException on this window's
        /// dispatcher instead of escaping.
        /// </summary>
        private void cmdManual_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowManual();
            }
            catch (Exception ex)
            {
                ShowException(ex, Dispatcher);
            }
        }

        private void ShowManual()
        {
            Process.Start("explorer.exe", "https://manual.example/reportdesignermanual/");
        }

    }

    // ReportStorage für den ReportDesigner, damit dieser nicht nur aus dem Programmverzeichnis Reports öffnen und speichern kann
    public class FileReportStorage : IReportStorage
    {
        /// <summary>
        /// Folder offered by the "default" button and checked on save, so changes there are written
        /// elsewhere.
        /// </summary>
        private readonly string appDir;
        private readonly string customDir;

        public FileReportStorage(string appDir, string customDir)
        {
            this.appDir = appDir;
            this.customDir = customDir;
            // Creates the custom folder if it is missing, so both dialogs can start in it.
            Directory.CreateDirectory(customDir);
        }

        public bool CanCreateNew() => true;

        public bool CanOpen() => true;

        public XtraReport CreateNew() => new XtraReport();

        public XtraReport CreateNewSubreport() => new XtraReport();

        /// <summary>
        /// The reportID is the full file path returned by Open or Save; the serializer is not used.
        /// </summary>
        public XtraReport Load(string reportID, IReportSerializer serializer)
        {
            var report = new XtraReport();
            report.LoadLayoutFromXml(reportID);
            return report;
        }

        /// <summary>
        /// Returns the chosen file path, or an empty string when the user cancels at either step.
        /// </summary>
        public string Open(IReportDesignerUI designer)
        {
            // Dialog: Report-Ordner wählen
            Window owner = Window.GetWindow(designer as DependencyObject);

            var btnDefault = new DevExpress.Mvvm.UICommand
            {
                Id = "default",
                Caption = Texts.LBL_REPORTS_DEFAULT,
                IsDefault = true,
                IsCancel = false
            };

            var btnCustom = new DevExpress.Mvvm.UICommand
            {
                Id = "custom",
                Caption = Texts.LBL_REPORTS_OWN,
                IsDefault = false,
                IsCancel = false
            };

            var btnCancel = new DevExpress.Mvvm.UICommand
            {
                Id = "cancel",
                Caption = Texts.CANCEL,
                IsDefault = false,
                IsCancel = true
            };

            var parameters = new ThemedMessageBoxParameters(MessageBoxImage.Question, enableSound: false)
            {
                Owner = owner
            };


            var result = ThemedMessageBox.Show(
                            Texts.LBL_OPEN_REPORT,
                            Texts.LBL_WHICH_REPORT,
                            new[] { btnDefault, btnCustom, btnCancel },
                            parameters);

            // A null result comes from closing the box without pressing a button and is treated
            // like Cancel.
            if (result == null || result == btnCancel)
                return string.Empty;                    // Abbruch

            // If the program's folder does not exist, the file dialog falls back to the custom
            // folder.
            string folder = (result == btnDefault) ? appDir : customDir;

            // Datei­auswahl starten
            var dlg = new System.Windows.Forms.OpenFileDialog
            {
                InitialDirectory = Directory.Exists(folder) ? folder : customDir,
                Filter = Reports.FILE_FILTER,
                RestoreDirectory = true
            };

            return dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK
                   ? dlg.FileName
                   : string.Empty;                         // Abgebrochen
        }

        public string Save(string reportID, IReportProvider reportProvider, bool saveAs, string reportTitle, IReportDesignerUI designer)
        {
            // Three cases go through the dialog: no ID yet (a new report), Save As, or an ID that
            // IsUnder places in appDir.
            var report = reportProvider.GetReport();

            // blockieren von Änderungen in den Standardreports
            if (string.IsNullOrEmpty(reportID) || saveAs || reportID.IsUnder(appDir))
            {
                var dlg = new System.Windows.Forms.SaveFileDialog
                {
                    InitialDirectory = customDir,
                    Filter = Reports.FILE_FILTER,
                    DefaultExt = Reports.DEFAULT_EXT,
                    AddExtension = true,
                    RestoreDirectory = true,
                    FileName = string.IsNullOrEmpty(reportTitle) ? "Report" : reportTitle
                };

                // Cancelling returns null here, while Open signals cancel with an empty string.
                if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return null;          // Abgebrochen

                // The chosen path becomes the report's ID, so later saves write to that file
                // without asking again.
                reportID = dlg.FileName;
            }

            // Overwrites any existing file at that path.
            report.SaveLayoutToXml(reportID);
            return reportID;
        }

        public string GetErrorMessage(Exception exception) => exception.Message;
    }
}
