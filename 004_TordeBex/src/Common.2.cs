using CsvHelper;
using TordeBex.Controls;
using TordeBex.Controls.MeetingMinutes;
using TordeBex.Controls.Messages;
using TordeBex.Controls.Statistic;
using TordeBex.Mail;
using TordeBex.Windows;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Exception = System.Exception;
using Image = System.Drawing.Image;

namespace TordeBex
{
	public static class Common
	{
		private static Mutex _mutex;

		private static List<string> _lstDeleteFiles;


		/// <summary>
		/// Prüft, ob die Anwendung zum ersten Mal gestartet wird
		/// Achtung: wird bei höheren Versionen ev. nicht mehr funktionieren, da keine Toplevel-Anwendungen mehr verwendet werden
		/// aber für solche reichts auch noch
		/// (https://stackoverflow.com/questions/19305050/detect-if-application-is-already-running-at-application-start)
		/// </summary>
		/// <param name="application"></param>
		/// <param name="uniqueName"></param>
		/// <returns></returns>
		public static bool IsOneTimeLaunch(this Application application, string uniqueName = null)
		{
			string entryAssemblyFileName = Path.GetFileName(Assembly.GetEntryAssembly().GetName().Name);
			// The default name is per machine, user and entry assembly, so other users on the same
			// machine can each run their own instance.
			uniqueName = uniqueName ?? string.Format("{0}_{1}_{2}", Environment.MachineName, Environment.UserName, entryAssemblyFileName);

			// The Exit handler disposes the mutex held in the static field. Calling this method
			// twice replaces that field and adds a second handler.
			application.Exit += (sender, e) => { _mutex.Dispose(); };

			bool created;
			//The recommended way of checking for a mutex's existence
			//http://stackoverflow.com/questions/229565/what-is-a-good-pattern-for-using-a-global-mutex-in-c
			_mutex = new Mutex(true, uniqueName, out created);
			return created;
		}


		public const int DEMO_CLIENT_LIMIT = 1;
		public const int DEMO_CLIENT_PROJECT_LIMIT = 2;
		public const int DEMO_CLIENT_IDEA_LIMIT = 3;

		public const string stNEWITEMPLACEHOLDER = "{NewItemPlaceholder}";

		#region General Helper Functions

		/// <summary>
		/// Gets the product name.
		/// </summary>
		public static string ProductName
		{
			get
			{
				return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product;
			}
		}

		/// <summary>
		/// Weitergabe an den Cursor den Zeitstatus
		/// </summary>
		public static void CursorWait()
		{
			Mouse.OverrideCursor = Cursors.Wait;
		}

		/// <summary>
		/// Zurücksetzen auf Standardcursor
		/// </summary>
		public static void CursorDefault()
		{
			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Exceptions anzeigen, wenn dieses Flag gesetzt ist: MainWindow.bShowErrors
		/// </summary>
		/// <param name="dbEx"></param>
		/// <param name="dispatcher"></param>
		/// <param name="bShow"></param>
		public static void ShowException(Exception dbEx, Dispatcher dispatcher, bool bShow = true, bool bSaveLog = true)
		{
			string stAppVersion = string.Empty;
			Common.CursorDefault();
			TorvoVex.Controller.ErrorLogController errorLogController = new TorvoVex.Controller.ErrorLogController(new TordeBexContext(UserToken.ConnectionString));
			if (UserToken.FileVersionInfo != null)
			{
				stAppVersion = UserToken.FileVersionInfo.FileVersion;
			}
			string stSource = string.Empty;
			if (dbEx.StackTrace != null)
				stSource = dbEx.StackTrace.Replace("TordeBex", "TordeBex");
			if (bSaveLog == true)
			{
				ErrorLog oErrorLog = new ErrorLog
				{
					Message = dbEx.Message,
					Source = dbEx.Source,
					StackTrace = stSource,
					WindowsUser = UserToken.UserName,
					Culture = Thread.CurrentThread.CurrentCulture.Name,
					AppVersion = stAppVersion // kein Lokalisierungsproblem beim Parsen --> ideale Lösung
				};
				// The log is saved before anything is shown. If saving fails, the message is
				// still shown.
				try
				{
					errorLogController.Add(oErrorLog);
					errorLogController.Save();
				}
				catch (Exception) { }
			}

			try
			{
				if (bShow == true)
				{
					// This check comes before the inner exception is followed, so such a message
					// is logged but never shown.
					if (dbEx.Message.StartsWith("\"DialogResult"))
						return;   // vermutlich doppeltes OK, Cancel optisch wird das aber nicht angezeigt --> umgeht die Fehlermeldung
					if (dbEx.InnerException != null)
					{
						// Only the innermost exception is shown. Each level is logged again on the
						// way down, so one failure can write several ErrorLog rows.
						Common.ShowException(dbEx.InnerException, dispatcher, bShow, bSaveLog);
					}
					else
					{
						if (dispatcher == null)
							CommonMsg.MessageBoxCursor(CommonMsg.ConvertMessage(dbEx.Message), Common.ProductName);
						else
						{
							// With a dispatcher the message box is queued for that thread and this
							// method returns at once. Without one it opens right away on the
							// calling thread.
							dispatcher.BeginInvoke(new System.Action(() => CommonMsg.MessageBoxCursor(CommonMsg.ConvertMessage(dbEx.Message), Common.ProductName)));
						}
					}
				}
			}
			catch (Exception)
			{
				try
				{
					CommonMsg.MessageBoxCursor(Properties.Resources.MSG_ERRORHANDLING);
				}
				catch (Exception) { }
			}
		}

		/// <summary>
		/// Alte Log-Einträge löschen
		/// </summary>
		public static void ClearErrorLogHistory()
		{
			TorvoVex.Controller.ErrorLogController errorLogController = new TorvoVex.Controller.ErrorLogController(new TordeBexContext(UserToken.ConnectionString));
			// The predicate starts as False so that each Or adds one more condition under which an
			// entry is deleted.
			var predicate = PredicateBuilder.False<ErrorLog>();

			// alle älteren als 30 Tage
			predicate = predicate.Or(p => p.InsertDate < DateTime.UtcNow.Date.AddDays(-30));

			// und alle anderen Fehlermeldungen nach einem Versionswechsel
			if (UserToken.FileVersionInfo != null)
			{
				// After a version change, every entry written by another app version is removed,
				// however new it is.
				predicate = predicate.Or(p => p.AppVersion != UserToken.FileVersionInfo.FileVersion);
			}

			List<TalriVel.Models.ErrorLog> lstErrors = errorLogController.GetList(predicate);

			foreach (TalriVel.Models.ErrorLog oElement in lstErrors)
			{
				errorLogController.Delete(oElement);
			}
			errorLogController.Save();
		}

		/// <summary>
		/// Message, um den Client auf die korrekte Versionsnummer hinzuweisen
		/// </summary>
		/// <returns></returns>
		public static string GetClientOutdatedMessage()
		{
			return Properties.Resources.MSG_APPLICATION_OUTDATED;
		}

		/// <summary>
		/// Message, um anzuzeigen, dass Ideen neu zugeordnet werden müssen
		/// </summary>
		/// <param name="lstAction"></param>
		public static void ReassignWarning(List<TalriVel.Models.Action> lstAction)
		{
			int iCount = 0;
			string stTxt = string.Empty;
			foreach (TalriVel.Models.Action oAction in lstAction)
			{
				iCount++;
				// At most 10 descriptions are listed. When an 11th exists, the loop stops and the
				// "more" text is added instead.
				if (iCount > 10)
					break;
				stTxt = stTxt + System.Environment.NewLine + "- " + oAction.Description;
			}

			if (iCount > 10)
			{
				stTxt = stTxt + System.Environment.NewLine + Properties.Resources.MSG_MORE;
			}

			TordeBex.CommonMsg.MessageBoxCursor($"{Properties.Resources.MSG_REASSIGN}{stTxt}", Properties.Resources.MSG_REASSIGN_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// Änderungen prüfen und speichern
		/// </summary>
		/// <param name="db"></param>
		/// <param name="controllerSave"></param>
		/// <returns></returns>
		public static bool? CheckAndSaveChanges(TordeBexContext db, Func<bool> controllerSave)
		{
			try
			{
				// The user is asked only when tracked changes exist. Return values: null means
				// nothing to save or No, false means Cancel or an error, true or false from Yes is
				// the result of the save.
				if (db.ChangeTracker.HasChanges())
				{
					switch (CommonMsg.SaveQuery())
					{
						case MessageBoxResult.Cancel:
							return false;
						case MessageBoxResult.Yes:
							return SaveChanges(controllerSave);
						case MessageBoxResult.No:
							return null;
					}
				}
				return null;
			}
			catch (Exception ex)
			{
				ShowException(ex, null);
				return false;
			}
		}

		/// <summary>
		/// Änderungen speichern
		/// </summary>
		/// <param name="controllerSave"></param>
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

		/// <summary>
		/// Dateibrowser - öffnen
		/// </summary>
		/// <param name="stFilter"></param>
		/// <param name="iFilterIndex"></param>
		/// <returns></returns>
		public static Microsoft.Win32.OpenFileDialog SelectFile(string stFilter, int iFilterIndex)
		{
			Microsoft.Win32.OpenFileDialog dlg = new()
			{
				FilterIndex = iFilterIndex,
				RestoreDirectory = true,
				Filter = stFilter
			};
			return dlg;
		}

		/// <summary>
		/// Dateibrowser - speichern
		/// </summary>
		/// <param name="stFilter"></param>
		/// <param name="iFilterIndex"></param>
		/// <returns></returns>
		public static Microsoft.Win32.SaveFileDialog SaveFile(string stFilter, int iFilterIndex)
		{
			Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
			{
				dlg.FilterIndex = iFilterIndex;
				dlg.RestoreDirectory = true;
				dlg.Filter = stFilter;
			}
			return dlg;
		}

		/// <summary>
		/// Inhalt einer Datei lesen 
		/// </summary>
		/// <param name="fileStream"></param>
		/// <returns></returns>
		public static Byte[] ReadFile(System.IO.FileStream fileStream)
		{
			Byte[] bData = null;
			using (System.IO.StreamReader srFileName = new System.IO.StreamReader(fileStream))
			{
				using (MemoryStream memoryStream = new MemoryStream())
				{
					var chunk = new Byte[512];
					int bytesRead;
					// The data is read from the base stream of the StreamReader, so no text
					// decoding takes place. Disposing the reader also closes the given FileStream.
					while ((bytesRead = srFileName.BaseStream.Read(chunk, 0, chunk.Length)) > 0)
						memoryStream.Write(chunk, 0, bytesRead);

					bData = memoryStream.ToArray();
				}
			}
			return bData;
		}

		/// <summary>
		/// int-Werte parsen
		/// </summary>
		/// <param name="value"></param>
		/// <param name="defaultIntValue"></param>
		/// <returns></returns>
		public static int ParseInt(this string value, int defaultIntValue = 0)
		{
			if (int.TryParse(value, out int intValue))
			{
				return intValue;
			}
			return defaultIntValue;
		}

		/// <summary>
		/// Stakeholdername eines Ursprungsprojekts anzeigen
		/// </summary>
		/// <returns></returns>
		public static string TextStakeholder()
		{
			return Properties.Resources.LBL_STAKEHOLDER;
		}

		/// <summary>
		/// Stakeholdername eines Ursprungsprojekts anzeigen, falls man sie nicht importieren kann
		/// </summary>
		/// <returns></returns>
		public static string TextStakeholderNoImport()
		{
			return Properties.Resources.MSG_STAKEHOLDER_NO_IMPORT;
		}

		/// <summary>
		/// fügt eine Einheit an das Label an
		/// </summary>
		/// <param name="stLabel"></param>
		/// <param name="stUnit"></param>
		/// <returns></returns>
		public static string AddUnit2Label(string stLabel, string stUnit)
		{
			// Trailing blanks are trimmed from the unit, so the "kg " ID gives "[kg]".
			return $"{stLabel} [{stUnit.TrimEnd()}]";
		}

		/// <summary>
		/// Tastenkombination generieren
		/// </summary>
		/// <param name="key"></param>
		/// <param name="modifiers"></param>
		/// <returns></returns>
		public static RoutedCommand NewRoutedCommand(Key key, ModifierKeys modifiers)
		{
			RoutedCommand command = new RoutedCommand();
			command.InputGestures.Add(new KeyGesture(key, modifiers));
			return command;
		}

		/// <summary>
		/// Tastenkombination generieren
		/// </summary>
		/// <param name="key"></param>
		/// <param name="modifiers"></param>
		/// <param name="executed"></param>
		/// <returns></returns>
		public static CommandBinding NewCommandBinding(Key key, ModifierKeys modifiers, ExecutedRoutedEventHandler executed)
		{
			RoutedCommand command = new RoutedCommand();
			command.InputGestures.Add(new KeyGesture(key, modifiers));
			return new CommandBinding(command, executed);
		}

		public static void SetNextTab(TabControl tabControl, int iSelIndex, int iDelta)
		{
			iSelIndex = iSelIndex + iDelta;
			// iDelta is usually +1 or -1; a delta of 0 on a hidden tab would recurse without end.
			if (iSelIndex >= 0 && iSelIndex < tabControl.Items.Count)
			{
				TabItem tbItemParent = (TabItem)tabControl.Items[iSelIndex];
				if (tbItemParent.Visibility == Visibility.Visible)
				{
					tbItemParent.IsSelected = true;
				}
				else
				{
					// falls er unsichtbar ist (nur Admin) dann den nächsten / vorigen aktivieren
					SetNextTab(tabControl, iSelIndex, iDelta);
				}
			}
		}

		/// <summary>
		/// Diagrammfarbe holen
		/// </summary>
		/// <param name="colIndex"></param>
		/// <returns></returns>

		public static Brush GetChartColor(int colIndex)
		{
			switch (colIndex)
			{
				case (0):
					return Brushes.SteelBlue;
				case (1):
					return Brushes.Firebrick;
				case (2):
					return Brushes.MediumSeaGreen;
				case (3):
					return Brushes.Gold;
				case (4):
					return Brushes.Indigo;
				case (5):
					return Brushes.DarkSlateGray;
				case (6):
					return Brushes.LightSkyBlue;
				case (7):
					return Brushes.Olive;
				case (8):
					return Brushes.Orchid;
				case (9):
					return Brushes.DarkGreen;
				case (10):
					return Brushes.DarkGray;
				case (11):
					return Brushes.DarkBlue;
				case (12):
					return Brushes.DarkOrchid;
				default:
					return Brushes.Black;
			}
		}

		/// <summary>
		/// Statusfarbe holen
		/// </summary>
		/// <param name="stShort"></param>
		/// <returns></returns>
		public static Brush GetStatusColor(string stShort)
		{
			// The status color is given as a known color name. A name that is not known gives ARGB
			// 0, which is fully transparent.
			var oColor = System.Drawing.Color.FromName(IdeaStatusController.GetStatusColor(stShort));
			return new SolidColorBrush(Color.FromArgb(oColor.A, oColor.R, oColor.G, oColor.B));
		}

		/// <summary>
		///  TreeViewItem mit Objekt finden
		/// </summary>
		/// <param name="ic"></param>
		/// <param name="oModel"></param>
		/// <returns></returns>
		public static TreeViewItem FindTviFromObjectRecursive(ItemsControl ic, object oModel)
		{
			if (ic != null)
			{
				// ContainerFromItem finds only containers that have already been generated, so
				// items inside collapsed or virtualized nodes are not found.
				TreeViewItem candidate = ic.ItemContainerGenerator.ContainerFromItem(oModel) as TreeViewItem;
				if (candidate != null)
				{
					return candidate;
				}
				foreach (object item in ic.Items)
				{
					candidate = FindTviFromObjectRecursive(ic.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem, oModel);
					if (candidate != null)
					{
						return candidate;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// TreeViewItem selektieren
		/// </summary>
		/// <param name="ic"></param>
		/// <param name="oModel"></param>
		/// <returns></returns>
		public static TreeViewItem SelectTviFromObject(ItemsControl ic, object oModel)
		{
			TreeViewItem tviFound = FindTviFromObjectRecursive(ic, oModel);
			if (tviFound != null)
			{
				tviFound.IsSelected = true;
			}
			return tviFound;
		}

		/// <summary>
		/// URL des Reportservers
		/// </summary>
		/// <returns></returns>
		public static string ReportServerURL()
		{
			return System.Configuration.ConfigurationManager.AppSettings.Get("ReportServer");
		}

		/// <summary>
		/// Reportordner
		/// </summary>
		/// <returns></returns>
		public static string ReportFolder()
		{
			return System.Configuration.ConfigurationManager.AppSettings.Get("ReportsFolder");
		}

		/// <summary>
		/// Vollständige URL
		/// </summary>
		/// <returns></returns>
		public static string ReportServerFolderURL()
		{
			return ReportServerURL() + ReportFolder();
		}

		/// <summary>
		/// CEF reicht nicht aus falls man ein Formular einbettet (HTML im HTMLView außerhalb des Reportservers aufrufen)
		/// --> ev. besser JavaScriptDialog in HTML
		/// </summary>
		/// <returns></returns>
		public static bool UseExternalBrowser()
		{
			string useExternalBrowser = System.Configuration.ConfigurationManager.AppSettings.Get("UseExternalBrowser");
			// Only "1" or "true" in any letter case turns this on. A missing key means false.
			if (useExternalBrowser == "1" || useExternalBrowser?.ToLower() == "true")
			{
				return true;   // Aktiviert -- sorgt dafür daß POST-Formulare korrekt durchgereicht werden
			}

			return false;   // geht mit http recht gut, aber mit IIS absolut nicht, da fehlt der UTF8 Header
		}

		/// <summary>
		/// REST-URL
		/// </summary>
		/// <returns></returns>
		public static string ReportURLParameterChar()
		{
			string parameterChar = System.Configuration.ConfigurationManager.AppSettings.Get("ReportURLParameterChar");
			// A missing or empty setting falls back to "&".
			if (parameterChar == null || parameterChar == string.Empty)
				return "&";
			return parameterChar;
		}

		public static void PrintGrid(object sender, RoutedEventArgs e)
		{
			Grid grdPrint = (Grid)((Window)sender).FindName("grMain");
			if (grdPrint == null)
				return;

			PrintDialog printDialog = new PrintDialog();

			if (printDialog.ShowDialog() == true)
			{
				// The grid is measured and arranged again for the printable area, with a 50-pixel
				// offset, so its layout on screen changes too.
				grdPrint.Measure(new Size(printDialog.PrintableAreaWidth, printDialog.PrintableAreaHeight));
				grdPrint.Arrange(new Rect(new Point(50, 50), grdPrint.DesiredSize));
				printDialog.PrintVisual(grdPrint, "Lansavex:One Druck");
			}
		}

		#endregion

		#region SQL Serverfunktionen

		/// <summary>
		/// Schnelle Abfrage zuerst mal eines Scalars
		/// </summary>
		/// <param name="sqlCommand"></param>
		/// <returns></returns>
		public static string ExecuteQuery(string sqlCommand)
		{
			string stResult = string.Empty;
			using (SqlConnection sqlConnection = new SqlConnection(UserToken.ConnectionString))
			{
				sqlConnection.Open();
				SqlCommand cmd = new SqlCommand(sqlCommand, sqlConnection);
				// A missing row and a NULL value both give an empty string.
				Object? val = cmd.ExecuteScalar();
				if (val != null)
					stResult = val.ToString();
				else
					stResult = string.Empty;

				sqlConnection.Close();
			}
			return stResult;
		}

		/// <summary>
		/// Schnelle Abfrage zuerst Datenzeilen auf Objekte anwenden
		/// </summary>
		/// <param name="sqlCommand"></param>
		/// <param name="target"></param>
		public static void ExecuteReader(string sqlCommand, ref object target)
		{
			using (SqlConnection sqlConnection = new SqlConnection(UserToken.ConnectionString))
			{
				sqlConnection.Open();
				SqlCommand cmd = new SqlCommand(sqlCommand, sqlConnection);
				SqlDataReader dataReader = cmd.ExecuteReader();
				if (dataReader.HasRows)
				{
					DataTable columns = dataReader.GetSchemaTable();
					while (dataReader.Read())
					{
						// Every row that is read is written onto the same target object, so when
						// the query returns several rows the last one wins. DBNull values are
						// skipped, so the property keeps the value it had before.
						Type type = target.GetType();
						// GetMembers also returns methods and fields. Only members that match a
						// column and are also public properties get a value.
						var pis = type.GetMembers();
						foreach (var p in pis)
						{
							// The column name is put straight into a DataTable filter expression.
							// A member name holding a quote would break the expression.
							if (columns.Select("ColumnName = '" + p.Name + "'").ToList().Count > 0)
							{
								object value = dataReader.GetValue(dataReader.GetOrdinal(p.Name));
								PropertyInfo? info = type.GetProperty(p.Name);
								if (info != null && value != DBNull.Value)
								{
									// SetValue throws when the column's type cannot be assigned to
									// the property's type.
									info.SetValue(target, value);
								}
							}
						}
					}
				}
				dataReader.Close();
				dataReader.DisposeAsync();
				cmd.Dispose();
				sqlConnection.Close();
				sqlConnection.Dispose();
			}
		}

		#endregion

		public static TalriVel.Models.BinaryData GetBinaryData(TordeBexContext db, byte[] data)
		{
			TalriVel.Models.BinaryData binaryData = null;
			// wenn es schon vorhanden ist            
			BinaryDataController binaryDataController = new BinaryDataController(db);
			// Content that already exists is reused and not stored twice. A new entry is only
			// added to the context; the caller has to save it.
			binaryData = binaryDataController.GetByContent(data);
			if (binaryData == null)
			{
				binaryData = new TalriVel.Models.BinaryData
				{
					Data = data
				};
				binaryDataController.Add(binaryData);
			}
			return binaryData;
		}

		public static void ShowManual(string stFormName)
		{
			int iMajorVersion = UserToken.FileVersionInfo.FileMajorPart;
			int iMinorVersion = UserToken.FileVersionInfo.FileMinorPart;
			var culture = Thread.CurrentThread.CurrentCulture;

			// The manual file name uses the major and minor version padded to two digits and the
			// culture name in upper case. Version 3.7 with de-DE gives Basis_03_07_DE-DE.pdf.
			string stURL = $"https://manual.example/wp-content/uploads/Basis_{iMajorVersion:00}_{iMinorVersion:00}_{culture.ToString().ToUpper()}.pdf";
			System.Diagnostics.Process.Start("explorer.exe", stURL);
		}

		/// <summary>
		/// Platzhaltereinträge für DataGrids, falls man eine Master-/Detailansicht importiert, kann man hier keine neuen Einträge anfügen --> zu umständlich
		/// </summary>
		/// <param name="stItem"></param>
		/// <returns></returns>
		public static bool IsNewItemPlaceholder(string stItem)
		{
			// im Binding durch StringToBooleanNewItemExConverter abgebildet
			if (stItem == Common.stNEWITEMPLACEHOLDER)
				return true;
			return false;
		}

		/// <summary>
		/// Platzhaltereinträge für DataGrids, falls man eine Master-/Detailansicht importiert, kann man hier keine neuen Einträge anfügen --> zu umständlich
		/// </summary>
		/// <param name="Item"></param>
		/// <returns></returns>
		public static bool IsNewItemPlaceholder(object Item)
		{
			// Item.ToString() throws on a null item.
			return IsNewItemPlaceholder(Item.ToString());
		}

		/// <summary>
		/// Platzhaltereinträge für DataGrids, falls man eine Master-/Detailansicht importiert, kann man hier keine neuen Einträge anfügen --> zu umständlich
		/// </summary>
		/// <param name="dgRow"></param>
		/// <returns></returns>
		public static bool IsNewItemPlaceholder(DataGridRow dgRow)
		{
			return IsNewItemPlaceholder(dgRow.Item);
		}

		/// <summary>
		/// Platzhaltereinträge für DataGrids, falls man eine Master-/Detailansicht importiert, kann man hier keine neuen Einträge anfügen --> zu umständlich
		/// </summary>
		/// <param name="dg"></param>
		public static void DataGrid_EditNewLine(DataGrid dg)
		{
			// auf der letzten Zeile steht hier noch ein Platzhalter
			if (dg.SelectedIndex == dg.Items.Count - 2)
			{
				dg.SelectedIndex = dg.Items.Count - 1;
				// Moving the current cell to the first column of the placeholder row starts a new
				// line there.
				dg.CurrentCell = new DataGridCellInfo(dg.Items[dg.Items.Count - 1], dg.Columns[0]);
			}
		}

		/// <summary>
		/// Platzhaltereinträge für DataGrids, falls man eine Master-/Detailansicht importiert, kann man hier keine neuen Einträge anfügen --> zu umständlich
		/// </summary>
		/// <param name="dg"></param>
		/// <param name="e"></param>
		public static void DataGrid_NextRowOnTab(DataGrid dg, System.Windows.Input.KeyEventArgs e)
		{
			// Tab in the last column of the last real row commits the row, and the key is marked
			// handled so that focus does not leave the grid.
			if (e.Key == Key.Tab && dg.SelectedIndex == dg.Items.Count - 2 && dg.CurrentColumn.DisplayIndex == dg.Columns.Count - 1)
			{
				dg.CommitEdit(DataGridEditingUnit.Row, false);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Gewichtseinheiten
		/// </summary>
		/// <returns></returns>
		public static List<WeightUnit> GetWeightUnitList()
		{
			// The "kg " ID carries a trailing space so that it has the same three-character length
			// as "lbs".
			return new List<WeightUnit> {       // verschiedene Gewichtseinheiten anbieten
						new WeightUnit { ID = "kg ", Name = Properties.Resources.LBL_WEIGHTUNIT_KG},
						new WeightUnit { ID = "lbs", Name = Properties.Resources.LBL_WEIGHTUNIT_LBS}
                    };
		}

		/// <summary>
		/// Thumbnail ist im Prinzip ein Dummy
		/// </summary>
		/// <returns></returns>
		static public bool ThumbnailCallback()
		{
			return true;
		}

		/// <summary>
		/// Image ist einfacher 
		/// </summary>
		/// <param name="bImage"></param>
		/// <returns></returns>
		public static Image GetImageFromBinary(byte[] bImage)
		{

			// The stream is not disposed, because Image.FromStream needs the stream to stay open
			// for as long as the image lives.
			MemoryStream ms = new MemoryStream(bImage, 0, bImage.Length);
			// The MemoryStream wraps a fixed-size buffer, so this Write overwrites the same bytes,
			// and the stream position ends at the end.
			ms.Write(bImage, 0, bImage.Length);
			return Image.FromStream(ms, true);
		}

		/// <summary>
		/// Bild in Binär umwandeln
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		public static byte[] GetBinaryFromImage(Image image)
		{
			using (var stream = new MemoryStream())
			{
				image.Save(stream, ImageFormat.Jpeg);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Verkleinertes Binärbild laden (Schnelle Variante)
		/// </summary>
		/// <param name="bImage"></param>
		/// <param name="newWidth"></param>
		/// <param name="newHeight"></param>
		/// <returns></returns>
		public static byte[] GetThumbnailImage(byte[] bImage, int newWidth, int newHeight)
		{
			if (bImage == null)
				return null;
			using Image image = GetImageFromBinary(bImage);
			Image.GetThumbnailImageAbort myCallback = Common.ThumbnailCallback;
			// newWidth and newHeight are used as they are, so the aspect ratio is not kept.
			using Image thumbnail = image.GetThumbnailImage(newWidth, newHeight, myCallback, IntPtr.Zero);
			return GetBinaryFromImage(thumbnail);
		}

		/// <summary>
		/// Bild schrittweise im Groesse anpassen solange bis es klein genug ist
		/// </summary>
		/// <param name="bImage"></param>
		/// <param name="maxSize"></param>
		/// <returns></returns>
		public static byte[] ResizeImage(byte[] bImage, int maxSize)
		{
			if (bImage == null)
				return null;
			// Data that already fits is returned unchanged, even when it is not JPEG. Any other
			// input always comes back as JPEG.
			if (bImage.Length <= maxSize)
				return bImage;
			int iWidth, iHeight;

			using Image image = GetImageFromBinary(bImage);
			Image.GetThumbnailImageAbort myCallback = Common.ThumbnailCallback;

			// ich schätze zuerst die Größe grob ab
			double dResizeRatio = Math.Sqrt((double)bImage.Length / (double)(maxSize * 4));
			iWidth = System.Convert.ToInt32(image.Width / dResizeRatio);
			iHeight = System.Convert.ToInt32(image.Height / dResizeRatio);
			byte[] bNewData;
			using (Image thumbnail = image.GetThumbnailImage(iWidth, iHeight, myCallback, IntPtr.Zero))
				bNewData = GetBinaryFromImage(thumbnail);

			// und dann reduziere noch bis alles passt
			while (bNewData.Length > maxSize)
			{
				dResizeRatio *= 1.1;
				iWidth = System.Convert.ToInt32(image.Width / dResizeRatio);
				iHeight = System.Convert.ToInt32(image.Height / dResizeRatio);
				using (Image thumbnail = image.GetThumbnailImage(iWidth, iHeight, myCallback, IntPtr.Zero))
					bNewData = GetBinaryFromImage(thumbnail);
			}
			return bNewData;
		}

		/// <summary>
		/// Dateiname der a Cleanup-Liste kommt
		/// </summary>
		/// <param name="stFile"></param>
		public static void AddFile2Delete(string stFile)
		{
			if (_lstDeleteFiles == null)
			{
				_lstDeleteFiles = new List<string>();
			}
			// Only the empty string is filtered out. A null name is added and later fails inside
			// File.Delete.
			if (stFile != string.Empty)
			{
				_lstDeleteFiles.Add(stFile);
			}
		}

		/// <summary>
		/// Temporäre Dateien löschen
		/// </summary>
		public static void DeleteFiles()
		{
			bool bRetry = false;
			if (_lstDeleteFiles != null)
			{
				do
				{
					bRetry = false;
					// Looping over a copy allows entries to be removed from the list while it is
					// walked. Files that were deleted leave the list, so a retry tries only the
					// ones that failed.
					foreach (string stFile in _lstDeleteFiles.ToList())
					{
						try
						{
							File.Delete(stFile);
							_lstDeleteFiles.Remove(stFile);
						}
						catch (Exception)   // vermutlich Excel-Datei noch geöffnet
						{
							bRetry = true;
						}
					}
					// When a delete failed, the user is asked whether to try again. Only Yes
					// repeats the loop; No, Cancel or closing the box keeps the failed names in
					// the list for a later call.
					if (bRetry && MessageBoxResult.Yes != CommonMsg.MessageBoxCursor(Properties.Resources.MSG_DELETE_TEMP_FILES, Properties.Resources.MSG_DELETE_FILE_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No))
					{
						bRetry = false;
					}
				}
				while (bRetry == true);
			}
		}

	}
}
