/*
 * Gathers application-wide WPF helpers: a named mutex for single-instance start, pruning of stored
 * error logs, save prompts for changed contexts, report settings read from the app config, raw SQL
 * reads, DataGrid, TabControl and TreeView navigation, and image shrinking. Many members simply
 * forward to QualeMex.Common. The only state kept here is the mutex created by IsOneTimeLaunch and
 * disposed when the application exits. ClearErrorLogHistory and the SQL helpers read
 * TorvoVex.UserToken, so its connection string must be set before they are called.
 */
using TorvoVex.Controller;
using Microsoft.Data.SqlClient;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Windows.Media;

namespace TordeBex;

/// <summary>
/// Application-wide helpers, many of them forwarding to QualeMex.Common.
/// </summary>
public static class Common
{
    /// <summary>
    /// Holds the instance mutex from IsOneTimeLaunch until the application's Exit event disposes
    /// it; a second call would replace the reference with a new mutex.
    /// </summary>
    private static System.Threading.Mutex _mutex;

    public const int DEMO_CLIENT_LIMIT = 1;
    public const int DEMO_CLIENT_PROJECT_LIMIT = 2;
    public const int DEMO_CLIENT_IDEA_LIMIT = 3;

    /// <summary>
    /// Compared against the ToString text of the new-row placeholder item that a WPF DataGrid adds;
    /// see IsNewItemPlaceholder.
    /// </summary>
    public const string stNEWITEMPLACEHOLDER = "{NewItemPlaceholder}";

    public const string _keyTRIZ3 = "TRIZ_KEY_PLACEHOLDER";
    public const string _keyXML3 = "XML_KEY_PLACEHOLDER";

    /// <summary>
    /// Uses the "description|pattern" filter format that the file dialogs expect.
    /// </summary>
    public const string ENCRYPTED_FILE_FILTER = "Lansavex encrypted file (*.lansavex)|*.lansavex";
    public const string XML_FILE_FILTER = "XML-Document (*.xml)|*.xml";

    /// <summary>
    /// Reads the AssemblyProductAttribute of the entry assembly, so that assembly must carry the
    /// attribute; if it is missing, the cast gives null and reading Product throws.
    /// </summary>
    public static string ProductName => ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetEntryAssembly(), typeof(AssemblyProductAttribute))).Product;

    public static bool IsOneTimeLaunch(this System.Windows.Application application, string uniqueName = null)
    {
        string exeName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
        // The name is built per machine, user and executable, e.g. "HOST_user_TordeBex", so
        // another user on the same machine can run a separate copy.
        uniqueName ??= $"{Environment.MachineName}_{TalriVel.Models.ModelBase.CurrentUserName()}_{exeName}";

        // Disposal is tied to Exit so the named mutex stays alive, and its name stays claimed, for
        // as long as the application runs.
        application.Exit += (sender, e) => _mutex.Dispose();

        // With initiallyOwned true, onlyInstance is true only when this call created the name. If
        // another process already holds it, the result is false and App.OnStartup shuts the new
        // process down.
        _mutex = new System.Threading.Mutex(true, uniqueName, out bool onlyInstance);

        return onlyInstance;
    }

    #region Cursor

    public static void CursorWait()
    {
        QualeMex.Common.CursorWait();
    }

    /// <summary>
    /// Only null is replaced; an empty string is returned unchanged.
    /// </summary>
    public static string IsNull(string stValue, string stDefault = "")
    {
        return (stValue == null ? stDefault : stValue);
    }

    public static void CursorDefault()
    {
        QualeMex.Common.CursorDefault();
    }

    #endregion

    #region Exceptions

    public static void ShowException(Exception dbEx, Dispatcher dispatcher, bool bShow = true, bool bSaveLog = true)
    {
        QualeMex.Common.ShowException(dbEx, dispatcher, bShow, bSaveLog);
    }

    /// <summary>
    /// Deletes error logs that are either older than 30 days or written by a different application
    /// version, then saves once. The cutoff is the current UTC date at midnight minus 30 days, so
    /// on day 40 of a year every row inserted before the start of day 10 matches. Needs
    /// TorvoVex.UserToken.ConnectionString.
    /// </summary>
    public static void ClearErrorLogHistory()
    {
        ErrorLogController _controller = new ErrorLogController(new TalriVel.DAL.TordeBexContext(TorvoVex.UserToken.ConnectionString));
        // Starting from False lets each Or-ed condition decide alone, because false OR x equals x.
        Expression<Func<TalriVel.Models.ErrorLog, bool>> predicate = PredicateBuilder.False<TalriVel.Models.ErrorLog>();

        predicate = predicate.Or(p => p.InsertDate < DateTime.UtcNow.Date.AddDays(-30));

        if (TorvoVex.UserToken.FileVersionInfo != null)
        {
            // The version test is added only when FileVersionInfo is known; otherwise age is the
            // only criterion.
            predicate = predicate.Or(p => p.AppVersion != TorvoVex.UserToken.FileVersionInfo.FileVersion);
        }

        // Each matching row is marked for deletion one by one, and the single Save afterwards
        // writes them all.
        foreach (TalriVel.Models.ErrorLog el in _controller.GetList(predicate))
        {
            _controller.Delete(el);
        }

        _controller.Save();
    }

    /// <summary>
    /// Lists at most ten action descriptions in a warning box. The counter reaches 11 only when an
    /// eleventh item exists, which triggers the break and the "more" line. With 12 actions, ten
    /// lines plus MSG_MORE are shown. With exactly ten, no suffix is added. An empty list shows
    /// only the MSG_REASSIGN text.
    /// </summary>
    public static void ReassignWarning(List<TalriVel.Models.Action> lstAction)
    {
        int iCount = 0;
        string stMsg = string.Empty;


        foreach (TalriVel.Models.Action actTemp in lstAction)
        {
            iCount++;
            if (iCount > 10)
            {
                break;
            }
            stMsg += Environment.NewLine + "- " + actTemp.Description;
        }
        if (iCount > 10)
        {
            stMsg += Environment.NewLine + TordeBexLocal.Texts.MSG_MORE;
        }

        QualeMex.CommonMsg.MessageBoxCursor(TordeBexLocal.Texts.MSG_REASSIGN + stMsg, TordeBexLocal.Texts.MSG_REASSIGN_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);

    }

    /// <summary>
    /// Checks if the given context has Changes and saves them if the user agrees.
    /// </summary>
    /// <param name="db">The TordeBex context to check.</param>
    /// <returns>the result of the save function if the user agrees to save,
    /// <c>false</c> if the user cancels or an exception occurs,
    /// <c>null</c> if no changes are made or the user discards the changes.</returns>
    public static bool? CheckAndSaveChanges(TalriVel.DAL.TordeBexContext db, Func<bool> controllerSave)
    {
        try
        {
            if (db.ChangeTracker.HasChanges())
            {
                switch (QualeMex.CommonMsg.SaveQuery())
                {
                    case MessageBoxResult.Cancel:
                        return false;
                    case MessageBoxResult.Yes:
                        return SaveChanges(controllerSave);
                    case MessageBoxResult.No:
                        return null;
                }
            }
        }
        catch (Exception ex)
        {
            // No dispatcher is passed, so the message goes through QualeMex.Common.ShowException
            // without one.
            ShowException(ex, null);
            return false;
        }

        // For bool? the default is null. It is returned when there are no changes, and also when
        // the dialog returns a result that no case above handles.
        return default;
    }

    /// <summary>
    /// Saves Changes using the given function and shows the exceptions if any
    /// </summary>
    /// <param name="controllerSave">the save function of the controller</param>
    /// <returns>the result of the save function, <c>false</c> if an exception occurs</returns>
    public static bool SaveChanges(Func<bool> controllerSave)
    {
        try
        {
            return controllerSave();
        }

        catch (Exception ex)
        {
            ShowException(ex, null);
            return false;
        }
    }

    #endregion

    #region File Actions

    public static OpenFileDialog SelectFile(string stFilter, int iFilterIndex = 1)
    {
        return QualeMex.Common.SelectFile(stFilter, iFilterIndex);
    }

    /// <summary>
    /// Only configures the dialog without showing it; the caller calls ShowDialog and reads
    /// FileName. RestoreDirectory puts the working directory back after the dialog closes.
    /// </summary>
    public static SaveFileDialog SaveFile(string stFilter, int iFilterIndex, string stFileName = "")
    {
        SaveFileDialog sfd = new SaveFileDialog();

        sfd.FilterIndex = iFilterIndex;
        sfd.RestoreDirectory = true;

        sfd.Filter = stFilter;
        sfd.FileName = stFileName;

        return sfd;
    }

    public static byte[] ReadFile(FileStream fileStream)
    {
        return QualeMex.Common.ReadFile(fileStream);

    }

    #endregion

    /// <summary>
    /// TryParse uses the current culture. Null, non-numeric or out-of-range text gives the default,
    /// so "12a" yields 0 unless another default is passed.
    /// </summary>
    public static int ParseInt(this string value, int defaultIntValue = 0)
    {
        return Int32.TryParse(value, out var intValue) ? intValue : defaultIntValue;
    }

    public static RoutedCommand NewRoutedCommand(Key key, ModifierKeys modifiers)
    {
        return QualeMex.Common.NewRoutedCommand(key, modifiers);
    }

    public static CommandBinding NewCommandBinding(Key key, ModifierKeys modifiers, ExecutedRoutedEventHandler executed)
    {
        return QualeMex.Common.NewCommandBinding(key, modifiers, executed);
    }

    /// <summary>
    /// Makes the next tab visible
    /// </summary>
    /// <param name="tabControl">The TabControl with the TabItems</param>
    /// <param name="iSelIndex">The tab, from where the jump should be performed</param>
    /// <param name="iDelta">How many tabs ahead (or back, for iDelta -1) from the iSelIndex do you want to jump?</param>
    public static void SetNextTab(TabControl tabControl, int iSelIndex, int iDelta)
    {
        // Moves by iDelta and recurses past hidden tabs. For example, from index 1 with delta 1,
        // where tab 2 is collapsed and tab 3 is visible, tab 3 is selected. Running off either end
        // returns with the selection unchanged.
        iSelIndex = iSelIndex + iDelta;

        if (iSelIndex < 0 || iSelIndex >= tabControl.Items.Count)
        {
            return;
        }

        // The cast requires every item of the TabControl to be a TabItem.
        var ti = (TabItem)tabControl.Items[iSelIndex];

        if (ti.Visibility == Visibility.Visible)
        {
            ti.IsSelected = true;
        }
        else
        {
            SetNextTab(tabControl, iSelIndex, iDelta);
        }
    }

    #region COLOR

    /// <summary>
    /// Gives a fixed palette for indexes 0 to 12. Any other index, negative ones included, returns
    /// black, so callers with more series must wrap the index themselves.
    /// </summary>
    public static Brush GetChartColor(int colIndex)
    {
        switch (colIndex)
        {
            case 0:
                return Brushes.SteelBlue;
            case 1:
                return Brushes.Firebrick;
            case 2:
                return Brushes.MediumSeaGreen;
            case 3:
                return Brushes.Gold;
            case 4:
                return Brushes.Indigo;
            case 5:
                return Brushes.DarkSlateGray;
            case 6:
                return Brushes.LightSkyBlue;
            case 7:
                return Brushes.Olive;
            case 8:
                return Brushes.Orchid;
            case 9:
                return Brushes.DarkGreen;
            case 10:
                return Brushes.DarkGray;
            case 11:
                return Brushes.DarkBlue;
            case 12:
                return Brushes.DarkOrchid;
            default:
                return Brushes.Black;
        }
    }

    public static Brush GetStatusColor(string stShort)
    {
        // The controller supplies a color name. System.Drawing.Color.FromName returns an all-zero
        // ARGB value for unknown names, which becomes a transparent brush. The components are
        // copied into a WPF Color.
        var color = System.Drawing.Color.FromName(IdeaStatusController.GetStatusColor(stShort));
        return new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
    }

    #endregion

    /// <summary>
    /// Searches depth-first. It first asks the control for a direct container of the model, then
    /// recurses into each child's container. ContainerFromItem returns null for items whose
    /// containers are not generated, such as children of collapsed nodes, and the recursion treats
    /// null as "not found".
    /// </summary>
    public static TreeViewItem FindTviFromObjectRecursive(ItemsControl ic, object oModel)
    {
        if (ic != null)
        {
            if (ic.ItemContainerGenerator.ContainerFromItem(oModel) is TreeViewItem v)
            {
                return v;
            }

            foreach (object i in ic.Items)
            {
                TreeViewItem tvi = FindTviFromObjectRecursive(ic.ItemContainerGenerator.ContainerFromItem(i) as TreeViewItem, oModel);
                if (tvi != null)
                {
                    return tvi;
                }
            }
        }

        return null;
    }

    public static TreeViewItem SelectTviFromObject(ItemsControl ic, object oModel)
    {
        // Returns null and leaves the selection unchanged when no realized container holds the
        // model.
        var item = FindTviFromObjectRecursive(ic, oModel);
        if (item != null)
        {
            item.IsSelected = true;
        }

        return item;
    }

    #region Reports

    public static string ReportServerURL()
    {
        return ConfigurationManager.AppSettings.Get("ReportServer");
    }

    public static string ReportFolder()
    {
        return ConfigurationManager.AppSettings.Get("ReportsFolder");
    }

    public static string ReportServerFolderURL()
    {
        // The two settings are joined with no separator, so any slash has to be part of the
        // configured values. A missing setting counts as an empty string in the concatenation.
        return ReportServerURL() + ReportFolder();
    }

    /// <summary>
    /// True only for "1" or any casing of "true"; a missing or other value gives false.
    /// </summary>
    public static bool UseExternalBrowser()
    {
        string stUEB = ConfigurationManager.AppSettings.Get("UseExternalBrowser");

        if (stUEB == "1" || (stUEB != null && stUEB.ToLower() == "true"))
        {
            return true;
        }
        return false;
    }

    public static string ReportURLParameterChar()
    {
        string stParamChar = ConfigurationManager.AppSettings.Get("ReportURLParameterChar");
        // Falls back to "&" when the setting is missing or empty.
        if (stParamChar == null || stParamChar == string.Empty)
        {
            return "&";
        }
        return stParamChar;
    }

    public static void PrintGrid(object sender, RoutedEventArgs e)
    {
        QualeMex.Common.PrintGrid(sender, e);
    }

    #endregion

    #region SQL

    /// <summary>
    /// Opens a new connection for each call. ExecuteScalar returns the first column of the first
    /// row. No rows gives null, which is turned into an empty string here. A database NULL also
    /// becomes an empty string, because DBNull.ToString returns one.
    /// </summary>
    public static string ExecuteQuery(string sqlCommand)
    {
        string stResult = string.Empty;

        using (SqlConnection connection = new SqlConnection(TorvoVex.UserToken.ConnectionString))
        {
            connection.Open();
            SqlCommand command = new SqlCommand(sqlCommand, connection);
            object oResult = command.ExecuteScalar();
            if (oResult != null)
            {
                stResult = oResult.ToString();
            }
            connection.Close();
        }

        return stResult;
    }

    /// <summary>
    /// Copies the columns of each row into same-named public properties of target. Rows are read in
    /// order and each row overwrites the last, so the final values come from the last row. NULL
    /// columns leave the property untouched. Column types must be assignable to the property types
    /// or SetValue throws.
    /// </summary>
    public static void ExecuteReader(string sqlCommand, ref object target)
    {
        using (SqlConnection connection = new SqlConnection(TorvoVex.UserToken.ConnectionString))
        {
            connection.Open();

            SqlCommand myCommand = new SqlCommand(sqlCommand, connection);
            SqlDataReader myReader = myCommand.ExecuteReader();
            if (myReader.HasRows)
            {
                DataTable myDataTable = myReader.GetSchemaTable();

                while (myReader.Read())
                {
                    Type tType = target.GetType();
                    foreach (MemberInfo mi in tType.GetMembers())
                    {
                        // The schema table lists one row per result column, so a match means the
                        // member name is a column name.
                        if (myDataTable.Select("ColumnName = '" + mi.Name + "'").ToList().Count > 0)
                        {
                            object oValue = myReader.GetValue(myReader.GetOrdinal(mi.Name));

                            // GetMembers also returns methods and fields; only names that resolve
                            // to a property are written.
                            PropertyInfo pi = tType.GetProperty(mi.Name);
                            if (pi != null)
                            {
                                if (oValue != DBNull.Value)
                                {
                                    pi.SetValue(target, oValue);
                                }
                            }
                        }
                    }
                }
            }

            myReader.Close();
            myReader.DisposeAsync();
            myCommand.Dispose();
            connection.Close();
            connection.Dispose();
        }
    }

    #endregion SQL

    public static TalriVel.Models.BinaryData GetBinaryData(TalriVel.DAL.TordeBexContext db, byte[] data)
    {
        return QualeMex.Common.GetBinaryData(db, data);
    }

    public static void ShowManual(string stFormName)
    {
        QualeMex.Common.ShowManual(stFormName);
    }

    public static void ShowReleaseNotes()
    {
        System.Diagnostics.Process.Start("explorer.exe", "https://www.product-site.example/release-notes/");
    }

    public static bool IsNewItemPlaceholder(string stItem)
    {
        return (stItem == stNEWITEMPLACEHOLDER);
    }

    public static bool IsNewItemPlaceholder(object Item)
    {
        // The object overload compares ToString text, which is how the DataGrid's new-row
        // placeholder item is recognized.
        return IsNewItemPlaceholder(Item.ToString());
    }

    public static bool IsNewItemPlaceholder(DataGridRow dgRow)
    {
        return IsNewItemPlaceholder(dgRow.Item);
    }

    /// <summary>
    /// The DataGrid's new-row placeholder is the last item. When the last real row (Count - 2) is
    /// selected, selection and the current cell move to the placeholder's first column. With 5
    /// items, index 3 moves to 4.
    /// </summary>
    public static void DataGrid_EditNewLine(DataGrid dg)
    {
        if (dg.SelectedIndex == dg.Items.Count - 2)
        {
            dg.SelectedIndex = dg.Items.Count - 1;
            dg.CurrentCell = new DataGridCellInfo(dg.Items[dg.Items.Count - 1], dg.Columns[0]);
        }
    }

    public static void DataGrid_NextRowOnTab(DataGrid dg, KeyEventArgs e)
    {
        if (e.Key == Key.Tab)
        {
            // Acts only when Tab is pressed in the last column of the last real row; CurrentColumn
            // must be set at that point.
            if ((dg.SelectedIndex == dg.Items.Count - 2)
                && (dg.CurrentColumn.DisplayIndex == dg.Columns.Count - 1))
            {
                // Commits the row and marks the key handled, so the default Tab navigation does
                // not run for this press.
                dg.CommitEdit(DataGridEditingUnit.Row, false);
                e.Handled = true;
            }
        }
    }

    #region WeightUnit

    public static List<WeightUnit> GetWeightUnitList()
    {
        // Both IDs are three characters; "kg " includes a trailing space, so stored values
        // compared with these IDs must include it.
        return new List<WeightUnit> { new WeightUnit { ID = "kg ", Name = TordeBexLocal.Texts.LBL_WEIGHTUNIT_KG }
            , new WeightUnit { ID = "lbs", Name = TordeBexLocal.Texts.LBL_WEIGHTUNIT_LBS } };
    }
    #endregion

    #region LengthUnit
    public static List<LengthUnit> GetLengthUnitList()
    {
        return new List<LengthUnit> { new LengthUnit { ID = "mm" , Name = TordeBexLocal.Texts.LBL_LENGTHUNIT_METRIC }
            , new LengthUnit { ID = "in", Name = TordeBexLocal.Texts.LBL_LENGTHUNIT_IMPERIAL }};
    }
    #endregion

    #region Image
    /// <summary>
    /// Serves as the abort delegate that Image.GetThumbnailImage requires.
    /// </summary>
    public static bool ThumbnailCallback()
    {
        return true;
    }

    public static System.Drawing.Image GetImageFromBinary(byte[] bImage)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream(bImage, 0, bImage.Length);
        ms.Write(bImage, 0, bImage.Length);
        // GDI+ requires the source stream to stay open while the returned Image is used, and the
        // stream is not disposed here.
        return System.Drawing.Image.FromStream(ms, true); //Returns the Image.
    }

    public static byte[] GetBinaryFromImage(System.Drawing.Image image)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        // Encodes as JPEG whatever the source format was.
        image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
        return ms.ToArray();
    }

    /// <summary>
    /// Returns null for null input. Otherwise it scales to exactly the given width and height,
    /// without keeping the aspect ratio, and returns JPEG bytes.
    /// </summary>
    public static byte[] GetThumbnailImage(byte[] bImage, int newWidth, int newHeight)
    {
        if (bImage == null)
        {
            return null;
        }

        using System.Drawing.Image image = GetImageFromBinary(bImage);

        System.Drawing.Image.GetThumbnailImageAbort myCallback = ThumbnailCallback;

        using System.Drawing.Image thumbnail = image.GetThumbnailImage(newWidth, newHeight, myCallback, IntPtr.Zero);
        return GetBinaryFromImage(thumbnail);
    }

    /// <summary>
    /// maxSize is a byte count, and input already within it is returned unchanged. The first scale
    /// factor is sqrt(length / (4 * maxSize)). With 4,000,000 bytes and maxSize 250,000 the factor
    /// is sqrt(4) = 2, so a 4000x3000 image becomes 2000x1500. Inputs under four times maxSize give
    /// a factor below 1, which produces dimensions larger than the source.
    /// </summary>
    public static byte[] ResizeImage(byte[] bImage, int maxSize)
    {
        if (bImage == null)
        {
            return null;
        }

        if (bImage.Length <= maxSize)
        {
            return bImage;
        }

        int newWidth;
        int newHeight;

        using var image = GetImageFromBinary(bImage);
        System.Drawing.Image.GetThumbnailImageAbort callBack = ThumbnailCallback;

        var factor = Math.Sqrt(((double)bImage.Length) / (maxSize * 4));

        newWidth = Convert.ToInt32(image.Width / factor);
        newHeight = Convert.ToInt32(image.Height / factor);

        byte[] newBinary;
        using (var thumbnail = image.GetThumbnailImage(newWidth, newHeight, callBack, IntPtr.Zero))
        {
            newBinary = GetBinaryFromImage(thumbnail);
        }

        // Each pass grows the factor by 10 percent and scales again from the original image, until
        // the JPEG output fits within maxSize.
        while (newBinary.Length > maxSize)
        {
            factor *= 1.1;
            newWidth = Convert.ToInt32(image.Width / factor);
            newHeight = Convert.ToInt32(image.Height / factor);
            using (var thumbnail = image.GetThumbnailImage(newWidth, newHeight, callBack, IntPtr.Zero))
            {
                newBinary = GetBinaryFromImage(thumbnail);
            }
        }

        return newBinary;
    }

    #endregion

    public static void AddFile2Delete(string stFile)
    {
        QualeMex.Common.AddFile2Delete(stFile);
    }

    public static void AddFolder2Delete(string stFolder)
    {
        QualeMex.Common.AddFolder2Delete(stFolder);
    }

    public static void DeleteFiles()
    {
        QualeMex.Common.DeleteFiles();
    }

    public static decimal ParseDecimalSciFi(string stValue)
    {
        return QualeMex.Common.ParseDecimalSciFi(stValue);
    }
}
