/*
 * Shared static helpers for a WPF desktop client, plus one extension class. The helpers cover the
 * wait cursor, file dialogs and reading files, and a queue of temporary files and folders deleted
 * at a later point. ShowException logs an error to the database and then shows it on screen. The
 * column-layout methods handle both DataGrid and TreeListControl columns: each column is keyed by
 * a stable string, its visibility, position and width are saved per user, view-model type and
 * control name, and the same keys are used to match stored settings back to columns on restore.
 * Icons are loaded from embedded pack resources and cached by file name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using TalriVel.DAL;
using TalriVel.Models;
using BinaryData = TalriVel.Models.BinaryData;
using Action = System.Action;
using TorvoVex;
using TorvoVex.Controller;
using TordeBexLocal;
using QualeMex.Shared;
using System.Windows.Threading;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Grid;

namespace QualeMex
{
    public static class Common
    {
        public static readonly string APP_FOLDER = "TordeBex";
        public static readonly string REPORTS_FOLDER = "Reports";

        /// <summary>
        /// Created on first use by AddFile2Delete. Paths stay here until DeleteFiles removes them
        /// successfully, so a failed deletion is retried on the next call.
        /// </summary>
        private static List<string> _lstDeleteFiles;
        private static List<string> _lstDeleteFolders;
        /// <summary>
        /// Holds one ImageSource per file name for the life of the process, so each icon resource
        /// is decoded once.
        /// </summary>
        private static readonly Dictionary<string, ImageSource> _iconCache = new();

        public static void CursorWait()
        {
            // OverrideCursor applies to the whole application until it is reset to null by
            // CursorDefault; ShowException also resets it before showing a message.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public static void CursorDefault()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Returns a configured dialog without showing it; the caller calls ShowDialog. FilterIndex
        /// is 1-based and selects a pair from a filter such as "Text|*.txt|All|*.*".
        /// </summary>
        public static OpenFileDialog SelectFile(string stFilter, int iFilterIndex = 1)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FilterIndex = iFilterIndex;
            dlg.RestoreDirectory = true;
            dlg.Filter = stFilter;
            return dlg;
        }

        /// <summary>
        /// Copies the whole stream into memory in 512-byte chunks. Disposing the StreamReader also
        /// closes the passed FileStream, so the caller cannot use it afterwards.
        /// </summary>
        public static byte[] ReadFile(FileStream fileStream)
        {
            byte[] buffer = null;

            using (StreamReader sourceStream = new StreamReader(fileStream))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    byte[] read = new byte[512];
                    int count = 0;
                    while ((count = sourceStream.BaseStream.Read(read, 0, read.Length)) > 0)
                    {
                        ms.Write(read, 0, count);
                    }

                    buffer = ms.ToArray();
                }
            }

            return buffer;
        }

        /// <summary>
        /// Reuses a record whose content equals the given bytes; only when GetByContent finds none
        /// is a new record created and passed to Add. The returned object is the one the caller
        /// should reference.
        /// </summary>
        public static BinaryData GetBinaryData(TordeBexContext db, byte[] data)
        {
            BinaryData dataValueBinary = null;
            BinaryDataController controllerData = new BinaryDataController(db);

            dataValueBinary = controllerData.GetByContent(data);
            if (dataValueBinary == null)
            {
                dataValueBinary = new BinaryData() { Data = data };
                controllerData.Add(dataValueBinary);
            }

            return dataValueBinary;
        }

        public static decimal ParseDecimalSciFi(string stValue)
        {
            return TorvoVex.Common.ParseDecimalSciFi(stValue);
        }

        /// <summary>
        /// Empty strings are ignored, but a null path is queued. The same path can be queued more
        /// than once.
        /// </summary>
        public static void AddFile2Delete(string stFile)
        {
            if (_lstDeleteFiles == null)
                _lstDeleteFiles = new List<string>();

            if (stFile != string.Empty)
                _lstDeleteFiles.Add(stFile);

        }

        public static void AddFolder2Delete(string stFolder)
        {
            if (_lstDeleteFolders == null)
                _lstDeleteFolders = new List<string>();

            if (stFolder != string.Empty)
                _lstDeleteFolders.Add(stFolder);
        }

        /// <summary>
        /// Retries until every queued file and folder is gone or the user answers No. Failed
        /// entries remain queued for a later call. Folders are processed only when the file list
        /// has been created, and Directory.Delete without the recursive flag fails on a folder that
        /// still has content, so a folder is removed only after its files.
        /// </summary>
        public static void DeleteFiles()
        {
            bool bWait = false;
            if (_lstDeleteFiles != null)
            {
                do
                {
                    bWait = false;
                    // Iterates over a copy because successful deletions remove entries from the
                    // list inside the loop.
                    foreach (var stFile in _lstDeleteFiles.ToList())
                    {
                        try
                        {
                            File.Delete(stFile);
                            _lstDeleteFiles.Remove(stFile);
                        }
                        catch (Exception)
                        {
                            bWait = true;
                        }
                    }
                    foreach (var stDir in _lstDeleteFolders?.ToList() ?? new List<string>())
                    {
                        try
                        {
                            Directory.Delete(stDir);
                            _lstDeleteFolders.Remove(stDir);
                        }
                        catch (Exception)
                        {
                            bWait = true;
                        }
                    }

                    if (bWait)
                    {
                        // Any answer other than Yes ends the loop. The default button is No.
                        if (CommonMsg.MessageBoxCursor(Texts.MSG_DELETE_TEMP_FILES, Texts.MSG_DELETE_FILE_TITLE, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) != MessageBoxResult.Yes)
                        {
                            bWait = false;
                        }
                    }
                } while (bWait);
            }
        }

        public static string ProductName
        {
            get
            {
                // Reads the product attribute of the entry assembly, not of this library.
                return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyProductAttribute))).Product;
            }
        }

        /// <summary>
        /// Example: a missing path with no fallback gives an empty string instead of throwing.
        /// </summary>
        public static string ReadIfExists(string path, string fallback = "")
        => File.Exists(path) ? File.ReadAllText(path) : fallback;

        /// <summary>
        /// Unwraps the exception chain recursively. Every level is logged, but only the innermost
        /// message is displayed. Example: an outer exception with one inner exception writes two
        /// log rows and shows one box with the inner message.
        /// </summary>
        public static void ShowException(Exception dbEx, Dispatcher dispatcher = null, bool bShow = true, bool bSaveLog = true)
        {
            string stFileVersion = string.Empty;

            if (bShow)
            {
                CursorDefault();
            }

            // The context is created even when bSaveLog is false; with logging disabled it is
            // simply not used.
            var controllerError = new ErrorLogController(new TordeBexContext(UserToken.ConnectionString));

            if (UserToken.FileVersionInfo != null)
            {
                stFileVersion = UserToken.FileVersionInfo.FileVersion;
            }

            string stStackTrace = dbEx.StackTrace ?? string.Empty;
            // Logging runs before the display is attempted. If saving fails, the message is still
            // shown.
            if (bSaveLog)
            {
                var errorLog = new ErrorLog()
                {
                    Message = dbEx.Message,
                    Source = dbEx.Source,
                    StackTrace = stStackTrace,
                    WindowsUser = UserToken.UserName,
                    Culture = Thread.CurrentThread.CurrentCulture.Name,
                    AppVersion = stFileVersion
                };
                // Any error while saving the log is swallowed so that showing the message still
                // goes ahead.
                try
                {
                    controllerError.Add(errorLog);
                    controllerError.Save();
                }
                catch (Exception) { }
            }

            try
            {
                if (bShow)
                {
                    // Messages starting with this text are logged but never shown.
                    if (dbEx.Message.StartsWith("\"DialogResult"))
                        return;

                    if (dbEx.InnerException != null)
                    {
                        // The recursive call repeats the cursor reset and the logging for the
                        // inner exception.
                        ShowException(dbEx.InnerException, dispatcher, bShow, bSaveLog);
                    }
                    else
                    {
                        if (dispatcher == null)
                        {
                            CommonMsg.MessageBoxCursor(CommonMsg.ConvertMessage(dbEx.Message), ProductName);
                        }
                        else
                        {
                            // With a dispatcher the box is queued asynchronously on that
                            // dispatcher's thread, so this method returns before the message is
                            // shown.
                            dispatcher.BeginInvoke(new Action(() =>
                            {
                                CommonMsg.MessageBoxCursor(CommonMsg.ConvertMessage(dbEx.Message), ProductName);
                            }));
                        }
                    }
                }
            }
            catch (Exception)
            {
                try
                {
                    // Last fallback if displaying the converted message fails; a failure here is
                    // swallowed too.
                    CommonMsg.MessageBoxCursor(Texts.MSG_ERRORHANDLING);
                }
                catch (Exception) {}
            }
        }

        /// <summary>
        /// The command has no name or owner. It fires only after a CommandBinding for it is added
        /// to an element.
        /// </summary>
        public static RoutedCommand NewRoutedCommand(Key key, ModifierKeys modifiers)
        {
            RoutedCommand command = new RoutedCommand();
            command.InputGestures.Add(new KeyGesture(key, modifiers));
            return command;
        }

        /// <summary>
        /// Example: Key.S with ModifierKeys.Control gives a binding for Ctrl+S. The caller must add
        /// it to a CommandBindings collection.
        /// </summary>
        public static CommandBinding NewCommandBinding(Key key, ModifierKeys modifiers, ExecutedRoutedEventHandler executed)
        {
            RoutedCommand command = new RoutedCommand();
            command.InputGestures.Add(new KeyGesture(key, modifiers));
            return new CommandBinding(command, executed);
        }

        public static void ShowManual(string stFormName)
        {
            // Builds the manual address from two-digit version parts and the upper-cased culture
            // name. Example: version 3.7 under de-DE gives the suffix _03_07_DE-DE.
            string stVersionMajor = TorvoVex.UserToken.FileVersionInfo.FileMajorPart.ToString("00");
            string stVersionMinor = TorvoVex.UserToken.FileVersionInfo.FileMinorPart.ToString("00");
            string stCulture = System.Threading.Thread.CurrentThread.CurrentCulture.ToString().ToUpper();
            var url = "https://vendor.example/download/Manual_Basis_" + stVersionMajor + "_" + stVersionMinor + "_" + stCulture;
            // Passing the address to explorer.exe opens it in the default handler.
            System.Diagnostics.Process.Start("explorer.exe", url);
        }

        public static void ShowReleaseNotes()
        {
            var url = "https://www.vendor.example/release-notes/";
            System.Diagnostics.Process.Start("explorer.exe", url);
        }

        /// <summary>
        /// The sender must be a Window (the cast throws otherwise) containing a Grid named grMain.
        /// If no element with that name is found, nothing is printed.
        /// </summary>
        public static void PrintGrid(object sender, RoutedEventArgs e = null)
        {
            // Assuming your Window contains the Grid you want to print
            var grid = (Grid)((Window)sender).FindName("grMain");
            if (grid == null) return;

            PrintDialog printDialog = new PrintDialog();

            if (printDialog.ShowDialog() == true)
            {
                // Prepare content for printing
                grid.Measure(new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight));
                // Arranging at 50,50 leaves a margin on the page; Measure first sizes the grid to
                // the printable area so DesiredSize is valid here.
                grid.Arrange(new Rect(new Point(50, 50), grid.DesiredSize));

                // Print the Grid
                printDialog.PrintVisual(grid, "lansavex:One Print");
            }
        }

        /// <summary>
        /// Tries to open an existing file for read and write access. A missing file, a file locked
        /// by another process or denied access all return false.
        /// </summary>
        public static bool HasWritePermission(string filePath)
        {
            try
            {
                using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite)) { }
                return true;
            }
            catch
            {
                return false;
            }
        }

        // ################################################################################################################

        public static void BuildColumnsMenu(object sender)
        {
            // Rebuilds the menu on each call from the DataGrid the context menu was opened on.
            // Nothing happens if the sender is not a menu item of such a menu.
            if (sender is not MenuItem miColumns) return;

            var grid = ((sender as MenuItem)?.Parent as ContextMenu)?.PlacementTarget as DataGrid;
            if (grid == null) return;

            miColumns.Items.Clear();

            foreach (var column in grid.Columns)
            {
                // GetColumnKey throws for a column with neither SortMemberPath nor a binding path,
                // so every column of the grid needs one of them.
                var key = GetColumnKey(column);
                var item = new MenuItem
                {
                    Header = column.Header?.ToString(),
                    IsCheckable = true,
                    IsChecked = column.Visibility == Visibility.Visible
                };

                item.Click += (s, args) =>
                {
                    column.Visibility = item.IsChecked ? Visibility.Visible : Visibility.Collapsed;

                    // Marking the grid dirty records the change as unsaved layout.
                    DataGridLayoutTracker.SetDirty(grid, true);
                };

                miColumns.Items.Add(item);
            }
        }

        /// <summary>
        /// Width is null when ActualWidth is 0, for example before the column has been rendered, so
        /// no width is restored for it later.
        /// </summary>
        private static UserGridColumnSettings CreateColumnSetting(DataGrid grid, DataGridColumn column)
        => new UserGridColumnSettings
        {
            UserName = UserToken.UserName,
            ViewName = (grid.DataContext)?.GetType().Name, // ← Typname des ViewModels
            GridName = grid.Name,
            ColumnKey = GetColumnKey(column),
            IsVisible = column.Visibility == Visibility.Visible,
            DisplayIndex = column.DisplayIndex,
            Width = column.ActualWidth > 0 ? column.ActualWidth : null
        };

        public static async Task SaveGridColumnsLayout(DataGrid grid)
        {
            if (grid == null) return;

            // Columns not yet attached to the grid have DisplayIndex -1 and are skipped.
            var settings = grid.Columns.Where(c => c.DisplayIndex >= 0)
                                       .Select(c => CreateColumnSetting(grid, c))
                                       .ToList();

            // ConfigureAwait(false) means code after an awaited call to this method may not run on
            // the UI thread.
            await SaveColumnSettingsAsync(settings)
                  .ConfigureAwait(false);
        }

        public static async Task SaveGridColumnsLayout(TreeListView view)
        {
            if (view?.DataControl is not TreeListControl treeList) return;

            // Unlike the DataGrid overload, every column is saved, including hidden ones.
            var settings = treeList.Columns
                                   .Select(c => CreateColumnSetting(treeList, c))
                                   .ToList();

            await SaveColumnSettingsAsync(settings)
                 .ConfigureAwait(false);
        }

        private static async Task SaveColumnSettingsAsync(List<UserGridColumnSettings> settings)
        {
            // An empty list is skipped so no controller is created.
            if (settings.Count == 0) return;

            var ctrl = new UserGridColumnSettingsController();
            await ctrl.SaveManyAsync(settings).ConfigureAwait(false);
        }

        private static UserGridColumnSettings CreateColumnSetting(TreeListControl treeList, ColumnBase column)
        => new()
        {
            UserName = TorvoVex.UserToken.UserName,
            ViewName = treeList.DataContext?.GetType().Name,
            GridName = treeList.Name,
            ColumnKey = GetColumnKey(column),
            IsVisible = column.Visible,
            DisplayIndex = column.VisibleIndex,      // real column display index
            Width = column.ActualWidth > 0 ? column.ActualWidth : null
        };

        /// <summary>
        /// Key order: SortMemberPath first, then the path of a bound column's Binding. Example: a
        /// text column bound to "Customer.Name" without SortMemberPath gives "Customer.Name". Other
        /// columns throw.
        /// </summary>
        private static string GetColumnKey(DataGridColumn column)
        {
            if (!string.IsNullOrWhiteSpace(column.SortMemberPath))
                return column.SortMemberPath;

            if (column is DataGridBoundColumn bound &&
                bound.Binding is Binding binding)
                return binding.Path?.Path;

            throw new InvalidOperationException(
                $"DataGridColumn '{column.Header}' has no SortMemberPath or Binding Path defined.");
        }

        public static async Task RestoreGridLayoutAsync(DataGrid grid,
                                CancellationToken cancellationToken = default)
        {
            if (grid == null) return;

            // ConfigureAwait(true) resumes on the UI thread, which is needed because the columns
            // are changed afterwards.
            var settings = await LoadColumnSettingsAsync(grid, cancellationToken)
                                .ConfigureAwait(true); // UI-Thread fortsetzen

            // Without stored settings the current layout is left unchanged and the dirty flag is
            // not reset.
            if (settings == null || settings.Count == 0) return;

            foreach (var column in grid.Columns)
            {
                // Columns without a matching stored key keep their current state.
                var model = settings.FirstOrDefault(x => x.ColumnKey == GetColumnKey(column));
                if (model is null) continue; // no layout set

                column.Visibility = model.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                // DisplayIndex is applied in the grid's column order; the DataGrid shifts the
                // other columns whenever one moves.
                column.DisplayIndex = model.DisplayIndex;

                if (model.Width.HasValue)
                    column.Width = new DataGridLength(model.Width.Value);
            }

            // Resetting the flag keeps the restored layout from counting as a user change.
            DataGridLayoutTracker.SetDirty(grid, false);
        }

        public static async Task RestoreGridLayoutAsync(TreeListView view,
                                               CancellationToken cancellationToken = default)
        {
            // Only a view whose data control is a TreeListControl is handled.
            if (view?.DataControl is not TreeListControl treeList)
                return;

            var settings = await LoadColumnSettingsAsync(treeList, cancellationToken)
                                 .ConfigureAwait(true);

            if (settings is null || settings.Count == 0) return;

            // already existing columns
            var pairs = treeList.Columns
                                .Select(column => new
                                {
                                    column,
                                    model = settings.FirstOrDefault(
                                                x => x.ColumnKey == GetColumnKey(column))
                                })
                                .Where(x => x.model is not null)
                                .ToList();


            // 1. Set visibility & width first
            foreach (var x in pairs)
            {
                // Visibility comes first because VisibleIndex has meaning only for visible
                // columns.
                x.column.Visible = x.model!.IsVisible;
                if (x.model.Width.HasValue)
                    x.column.Width = new GridColumnWidth(x.model.Width.Value);
            }

            // 2. Set display index only for visible columns
            foreach (var x in pairs
                         .Where(x => x.model!.IsVisible &&
                                     x.model.DisplayIndex >= 0)
                         .OrderBy(x => x.model!.DisplayIndex))
            {
                // Indexes are applied in ascending order so each column lands next to those
                // already placed. Example: B stored at 0 and A at 2 are set B first, then A.
                x.column.VisibleIndex = x.model!.DisplayIndex;
            }

            // Clears the dirty flag so the restored layout is not counted as an unsaved change.
            DataGridLayoutTracker.SetDirty(view, false);
        }

        private static async Task<List<UserGridColumnSettings>> LoadColumnSettingsAsync(
                FrameworkElement control, CancellationToken cancellationToken)
        {
            // Without a control name there is no key to look up, so null is returned and the
            // restore is skipped.
            string gridName = control.Name;
            if (string.IsNullOrWhiteSpace(gridName))
                return null;
            // View name is the runtime type name of the data context. Settings saved under one
            // view model are not found under another.
            string viewName = control.DataContext?.GetType().Name;

            var repo = new UserGridColumnSettingsController();
            return await repo.LoadAsync(UserToken.UserName, viewName, gridName, cancellationToken).ConfigureAwait(true);
        }

        /// <summary>
        /// Key order: FieldName, then Name, then header text. Example: an unbound column named
        /// colSum with no FieldName gives "colSum".
        /// </summary>
        private static string GetColumnKey(DevExpress.Xpf.Grid.ColumnBase column)
        => string.IsNullOrEmpty(column.FieldName)
             ? string.IsNullOrEmpty(column.Name)
                    ? column.Header?.ToString()
                    : column.Name
             : column.FieldName;

        // ################################################################################################################

        public static string AddUnit2Label(string stLabel, string stUnit)
        {
            // A null or blank unit returns the label unchanged.
            if (string.IsNullOrWhiteSpace(stUnit))
                return stLabel;

            // Example: "Length" with unit "mm " gives "Length [mm]". Calling again with that
            // result leaves it unchanged because the label already ends with "[mm]".
            stUnit = "[" + stUnit.TrimEnd() + "]";
            if (!stLabel.EndsWith(stUnit))
            {
                stLabel = stLabel + " " + stUnit;
            }

            return stLabel;
        }

        /// <summary>
        /// True when the path lies inside the folder or one of its subfolders. The trailing
        /// separator keeps a sibling such as C:\tmp\abc2 from matching C:\tmp\abc.
        /// </summary>
        public static bool IsUnder(this string path, string folder)
        {
            // GetFullPath resolves relative paths and ".." segments against the current directory
            // before comparing, and the comparison ignores case.
            string baseFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Adds the items one at a time, so each raises its own collection change.
        /// </summary>
        public static void AddRange<T>(this System.Collections.ObjectModel.ObservableCollection<T> list, IEnumerable<T> items)
        {
            foreach (var item in items)
                list.Add(item);
        }

        public static ImageSource GetIcon(string fileName)
        {
            // The key is the file name exactly as passed, so names differing only in case are
            // cached separately.
            if (!_iconCache.TryGetValue(fileName, out var src))
            {
                src = new System.Windows.Media.Imaging.BitmapImage(
                          new Uri("pack://application:,,,/QualeMex;component/Images/" + fileName));
                _iconCache[fileName] = src;      // Cache befüllen
            }
            return src;
        }
    }

    /// <summary>
    /// ex.ShowException(dispatcher) for Common.ShowException.
    /// </summary>
    public static class ExceptionExtensions
    {
        public static void ShowException(this Exception ex, Dispatcher dispatcher, bool bShow = true, bool bSaveLog = true)
            => Common.ShowException(ex, dispatcher, bShow, bSaveLog);
    }
}
