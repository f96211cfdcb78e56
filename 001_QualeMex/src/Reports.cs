/*
 * Finds .repx report layouts in two folders, one next to the executable and one under the user's
 * application data, and reads each layout's parameters and display name through XtraReport.
 * Results are cached per path and reused while the file's last-write time is unchanged.
 * GetReportNames keeps only main reports that have a parameter whose name ends in an alias of the
 * requested ID kind. GetAvailablePrintForms merges standard and custom lists with a separator, and
 * BuildPrintMenu turns that list into a WPF context menu whose items carry their ReportFileInfo in
 * Tag. SetParameterValue writes a value into every matching parameter info.
 */
namespace QualeMex
{
    using DevExpress.XtraReports.UI;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using static QualeMex.Common;

    public static class Reports
    {
        /// <summary>
        /// Also used by the designer's open and save dialogs in FileReportStorage.
        /// </summary>
        public const string FILE_FILTER = "Report files (*.repx)|*.repx|All files (*.*)|*.*";
        public const string DEFAULT_EXT = ".repx"; // Default Dateiendung für Report-Dateien
        private const string StandardIcon = "Document.png"; // Standard-Report
        private const string CustomIcon = "Custom.png"; // Custom-Report
        private const int IconSize = 16; // Einheitliche Icon-Größe
        /// <summary>
        /// The separator entry is recognised in BuildPrintMenu by its null FileName, not by this
        /// text.
        /// </summary>
        private const string SeparatorDisplayName = "-";

        /// <summary>
        /// The comparer only affects set membership; the matching below enumerates the set and uses
        /// EndsWith, so set lookups are never used.
        /// </summary>
        private static HashSet<string> Aliases(params string[] names)
            => new(names, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Every ReportParam member needs an entry here, otherwise GetReportNames throws and
        /// SetParameterValue returns false. Because matching is by suffix, a parameter named
        /// "pProjektID" counts as a ProjectID parameter.
        /// </summary>
        private static readonly Dictionary<ReportParam, HashSet<string>> ParamAliases = new()
        {
            { ReportParam.ProjectID, Aliases("ProjectID", "ProjektID", "Project_ID", "Projekt_ID") },
            { ReportParam.MeetingID, Aliases("MeetingID", "Meeting_ID") },
            { ReportParam.IdeaID, Aliases("IdeaID", "IdeeID", "Idea_ID", "Idee_ID") },
            { ReportParam.TaskID, Aliases("TaskID", "Task_ID") }
        };

        // Reports werden maximal einmal geladen – unverändert lassen sie sich beliebig oft öffnen.
        private static readonly ConcurrentDictionary<string, (DateTime LastWrite, ReportFileInfo Info)> ReportCache
                    = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Members are the keys of ParamAliases; a new member without aliases makes GetReportNames
        /// throw.
        /// </summary>
        public enum ReportParam
        {
            ProjectID,
            MeetingID,
            IdeaID,
            TaskID
        }

        // ---------- 1. Standard- und Custom-Verzeichnis ----------
        public static readonly string StandardReportDir = Path.Combine(
            AppDomain.CurrentDomain.BaseDirectory, REPORTS_FOLDER);

        /// <summary>
        /// The designer window builds the same path for its custom folder.
        /// </summary>
        public static readonly string CustomReportDir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), APP_FOLDER, REPORTS_FOLDER);

        // ---------- 2. Öffentliche Hilfsfunktionen ----------

        /// <summary>
        /// Liefert alle *.repx in <paramref name="folder"/>,
        /// deren Parameterliste den gewünschten <see cref="ReportParam"/> enthält.
        /// </summary>
        public static List<ReportFileInfo> GetReportNames(string folder, ReportParam param)
        {
            List<ReportFileInfo> list = new();

            // A missing folder is not an error, so callers may pass both folders unconditionally.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return list;        // leer – kein Ordner

            CursorWait();

            // Checked after the wait cursor is set, so this throw leaves the wait cursor showing.
            if (!ParamAliases.TryGetValue(param, out var aliases))
                throw new ArgumentOutOfRangeException(nameof(param),
                    param,
                    "no aliases defined");

            // Only the top level of the folder is searched, not subfolders.
            foreach (string fPath in Directory.EnumerateFiles(folder, $"*{DEFAULT_EXT}"))
            {
                // Returns the cached object itself, so the list holds shared instances that later
                // callers also see.
                ReportFileInfo reportInfo = GetCachedReportFileInfo(fPath);

                // Example: file "ProjOverview.repx" with DisplayName "Project overview" and a
                // parameter "rptProjectID" is listed for ProjectID. A layout whose DisplayName is
                // empty or equals the file name is treated as a subreport and skipped.
                if (reportInfo.IsMainReport &&
                    reportInfo.Parameters.Any(p => p.Name != null &&
                    aliases.Any(a => p.Name.EndsWith(a, StringComparison.OrdinalIgnoreCase))))
                    list.Add(reportInfo);
            }

            CursorDefault();
            return list;
        }

        /// <summary>
        /// Gibt die Parameterliste eines einzelnen Reports zurück.
        /// </summary>
        public static List<ReportParameterInfo> GetReportParameters(string file)
        {
            // A missing or empty path gives a fresh empty list instead of an exception.
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return new List<ReportParameterInfo>();

            // The returned list is the cached one, so changes made to it persist until the file's
            // write time changes or ClearCache runs.
            return GetCachedReportFileInfo(file).Parameters;
        }

        /// <summary>
        /// Leert den Cache, z.B. nachdem der ReportDesigner eine .repx gespeichert hat.
        /// </summary>
        public static void ClearCache() => ReportCache.Clear();

        private static ReportFileInfo GetCachedReportFileInfo(string file)
        {
            DateTime lastWrite = File.GetLastWriteTimeUtc(file);

            // Any difference in the timestamp, older or newer, triggers a reload, not only a newer
            // file.
            if (ReportCache.TryGetValue(file, out (DateTime LastWrite, ReportFileInfo Info) entry) && entry.LastWrite == lastWrite)
                return entry.Info;                                          // unveränderte Datei → aus Cache

            ReportFileInfo info = LoadReportFileInfo(file);
            // Two threads missing the cache at the same time may both load the file; the later
            // assignment wins.
            ReportCache[file] = (lastWrite, info);   // neu bzw. geändert → (re)cachen
            return info;
        }

        private static ReportFileInfo LoadReportFileInfo(string file)       // nur beim ersten Lesen bzw. nach Änderung der Datei, sonst aus dem Cache
        {
            string fileName = Path.GetFileNameWithoutExtension(file);
            ReportFileInfo reportInfo = new ReportFileInfo
            {
                FileName = fileName,
                FullPath = file,
                Parameters = new List<ReportParameterInfo>()
            };

            // Report-Instanz nur lesend laden
            using (XtraReport report = new XtraReport())
            {
                // Throws for an unreadable layout; nothing is cached in that case, so the next
                // call tries again.
                report.LoadLayoutFromXml(file);

                foreach (var p in report.Parameters)
                    reportInfo.Parameters.Add(new ReportParameterInfo
                    {
                        Name = p.Name,
                        Description = p.Description,
                        Type = p.Type,
                        DefaultValue = p.Value,
                        Visible = p.Visible,
                        MultiValue = p.MultiValue
                    });

                string displayName = report.DisplayName?.Trim();
                reportInfo.DisplayName = displayName;
                // Example: fileName "Invoice" with display name "invoice" counts as not main,
                // because the comparison ignores case.
                reportInfo.IsMainReport = !string.IsNullOrEmpty(displayName)
                                          && !string.Equals(displayName, fileName, StringComparison.OrdinalIgnoreCase);
            }
            return reportInfo;
        }

        public static List<ReportFileInfo> GetAvailablePrintForms(ReportParam param)
        {
            var standardReports = GetReportNames(StandardReportDir, param);
            var customReports = GetReportNames(CustomReportDir, param);

            // Sets the flag on the shared cached objects, which CreateMenuItem later uses to
            // choose the icon.
            foreach (var cr in customReports)
                cr.IsCustom = true;

            // With only one non-empty list, no separator is added.
            if (customReports.Count == 0)
                return standardReports;

            if (standardReports.Count == 0)
                return customReports;

            // Beide vorhanden: Standard, Trennlinie, Custom
            var combined = new List<ReportFileInfo>(standardReports.Count + customReports.Count + 1);
            combined.AddRange(standardReports);
            // The only entry without FileName, which is how BuildPrintMenu tells it apart from
            // real reports.
            combined.Add(new ReportFileInfo { DisplayName = SeparatorDisplayName });
            combined.AddRange(customReports);
            return combined;
        }

        public static bool SetParameterValue(ReportFileInfo report, ReportParam param, string value)
        {
            // The same suffix rule as GetReportNames decides which parameters get the value.
            if (report?.Parameters == null
                || !ParamAliases.TryGetValue(param, out var aliases))
                return false;

            bool any = false;
            // Every matching parameter receives the value, not just the first one; the method
            // returns false only when none matched.
            foreach (var parameter in report.Parameters)
            {
                if (parameter.Name != null &&
                    aliases.Any(alias => parameter.Name.EndsWith(alias, StringComparison.OrdinalIgnoreCase)))
                {
                    parameter.Value = value;
                    any = true;
                }
            }
            return any;
        }

        /// <summary>
        /// Zeigt ein ContextMenu für die Druckformulare; gibt false zurück wenn keine Reports vorhanden sind.
        /// </summary>
        public static bool ShowPrintMenu(UIElement target, ReportParam param, RoutedEventHandler onReportClick)
        {
            var menu = BuildPrintMenu(param, onReportClick);

            // An empty menu is never opened, and the caller learns this from the false result.
            if (menu.Items.Count == 0)
                return false;

            menu.PlacementTarget = target;
            menu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            menu.IsOpen = true;
            return true;
        }

        private static ContextMenu BuildPrintMenu(ReportParam param, RoutedEventHandler onReportClick)
        {
            ContextMenu menu = new ContextMenu();

            foreach (var report in GetAvailablePrintForms(param))
            {
                // Real entries have FileName set from the file path in LoadReportFileInfo.
                if (report.FileName == null)
                    menu.Items.Add(new Separator());
                else
                    menu.Items.Add(CreateMenuItem(report, onReportClick));
            }

            return menu;
        }

        private static MenuItem CreateMenuItem(ReportFileInfo report, RoutedEventHandler onReportClick)
        {
            // Tag carries the ReportFileInfo so the click handler can read the chosen report from
            // the sender.
            var miReport = new MenuItem
            {
                Header = report.DisplayName,
                Tag = report,
                Icon = new System.Windows.Controls.Image
                {
                    Source = GetIcon(report.IsCustom ? CustomIcon : StandardIcon),
                    Width = IconSize,
                    Height = IconSize
                }
            };

            // The caller's handler is attached to each item, so one handler serves the whole menu.
            miReport.Click += onReportClick;

            return miReport;
        }
    }
}
