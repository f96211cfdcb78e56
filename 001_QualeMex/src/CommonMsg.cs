/*
 * Shows the application's modal message boxes and confirmation questions. Each helper picks
 * localized texts from Texts, fills in any placeholders, and usually passes them to a
 * MessageBoxCursor overload. Those overloads save Mouse.OverrideCursor, call Common.CursorDefault,
 * show the box, and then put the saved cursor back. When a call comes from a thread that does not
 * own the application dispatcher, nothing is shown: the text is appended to a shared static buffer
 * and MessageBoxResult.None is returned. A caller can read that buffer later through
 * GetCollectedMessages. ConvertMessage turns one known database foreign-key error into a
 * user-facing message.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using TalriVel.Models;
using TorvoVex;
using TordeBexLocal;
using QualeMex.ViewModel;
using System;
using System.Globalization;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Input;

namespace QualeMex
{
    public static class CommonMsg
    {
		#region Cursor befreien
		/// <summary>
		/// One static slot shared by all MessageBoxCursor overloads. It holds the override cursor
		/// that was active before the box opened, so that cursor can be put back after the box
		/// closes.
		/// </summary>
		static Cursor ovrCursor;

		#endregion Cursor befreien

		#region Sammeln von Meldungen
		/// <summary>
		/// Null until InitMessageCollection runs or the first CollectMessage or
		/// GetCollectedMessages call creates it. It gathers the texts of message boxes requested
		/// from non-UI threads.
		/// </summary>
		private static System.Text.StringBuilder _sbMessages;

		/// <summary>
		/// Replaces the buffer with a new empty one, so any text collected so far is discarded.
		/// </summary>
		public static void InitMessageCollection()
		{
			_sbMessages = new System.Text.StringBuilder(); 
		}

		/// <summary>
		/// Creates the buffer lazily, so no init call is needed first. AppendLine ends every
		/// message with a line break. For example, "A" then "B" gives "A\r\nB\r\n" on Windows.
		/// </summary>
		public static void CollectMessage(string stMessage)
		{
			if( _sbMessages == null )
				InitMessageCollection();

			_sbMessages.AppendLine(stMessage);
		}

		/// <summary>
		/// Returns the collected text, or an empty string if nothing was collected. By default it
		/// also starts a fresh buffer, so each message is returned once. With bClear false, the
		/// same text is returned again on the next call together with later messages.
		/// </summary>
		public static string GetCollectedMessages(bool bClear = true)
		{
			if( _sbMessages == null )
				InitMessageCollection();

			string stText = _sbMessages.ToString();
			// The buffer is swapped for a new one only after ToString has copied its contents into
			// stText, so the returned text is not lost.
			if ( bClear ) 
				_sbMessages = new System.Text.StringBuilder();

			return stText;
		}

		#endregion Sammeln von Meldungen

		#region Übersetzung der Meldungen aus der Datenbank

		/// <summary>
		/// Matches are case-sensitive substring checks, and both substrings must appear. A message
		/// naming a different foreign key, or the same key without "FOREIGN KEY", is returned
		/// unchanged. A null stMessage throws at the first Contains call.
		/// </summary>
		public static string ConvertMessage(string stMessage)
		{
			if ( stMessage.Contains("FOREIGN KEY") && stMessage.Contains("FK_Action_Employee_ResponsibleID") )
			{
				// Only this single constraint name is translated. Any other database error text
				// passes through as it is.
				return Texts.MSG_TASK_RESPONSIBLE; 
			};

			return stMessage;
		}

		#endregion Übersetzung der Meldungen aus der Datenbank

		#region Just MessageBox.Show
		/// <summary>
		/// Simplest overload: text only, so the box gets no caption and default buttons.
		/// CheckAccess is true only on the thread that owns the application dispatcher.
		/// </summary>
		public static MessageBoxResult MessageBoxCursor(string messageBoxText)
		{
			if( !System.Windows.Application.Current.Dispatcher.CheckAccess() )
			{
				// Off the UI thread only the text is kept; the caption, buttons and icon are
				// dropped. Callers get None, so a check for Yes treats this case as "not
				// confirmed".
				CollectMessage( messageBoxText ); 
				return MessageBoxResult.None;
			}

			// The cursor is read before CursorDefault runs, so a wait cursor set by the caller is
			// shown again after the user closes the box.
			ovrCursor = Mouse.OverrideCursor; 
			Common.CursorDefault();

			MessageBoxResult messageBoxResult = MessageBox.Show(messageBoxText);

			// Puts back exactly the value saved above, which may be null if no override was set.
			Mouse.OverrideCursor = ovrCursor;

			return messageBoxResult;
		}

		/// <summary>
		/// Same flow as the text-only overload, with a caption added.
		/// </summary>
		public static MessageBoxResult MessageBoxCursor(string messageBoxText, string caption)
		{
			if( !System.Windows.Application.Current.Dispatcher.CheckAccess() )
			{
				CollectMessage( messageBoxText ); 
				return MessageBoxResult.None;
			}

			ovrCursor = Mouse.OverrideCursor; 
			Common.CursorDefault();

			MessageBoxResult messageBoxResult = MessageBox.Show(messageBoxText, caption);

			Mouse.OverrideCursor = ovrCursor;

			return messageBoxResult;
		}

		/// <summary>
		/// Same flow, with button set and icon. The default result is left to MessageBox.Show, so
		/// it is not controlled here.
		/// </summary>
		public static MessageBoxResult MessageBoxCursor(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
		{
			if( !System.Windows.Application.Current.Dispatcher.CheckAccess() )
			{
				CollectMessage( messageBoxText ); 
				return MessageBoxResult.None;
			}

			ovrCursor = Mouse.OverrideCursor; 
			Common.CursorDefault();

			MessageBoxResult messageBoxResult = MessageBox.Show(messageBoxText, caption, button, icon);

			Mouse.OverrideCursor = ovrCursor;

			return messageBoxResult;
		}

		/// <summary>
		/// Full overload. defaultResult is the answer MessageBox.Show gives if the user closes the
		/// box without choosing a button.
		/// </summary>
		public static MessageBoxResult MessageBoxCursor(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
		{
			if( !System.Windows.Application.Current.Dispatcher.CheckAccess() )
			{
				CollectMessage( messageBoxText ); 
				return MessageBoxResult.None;
			}

			ovrCursor = Mouse.OverrideCursor; 
			Common.CursorDefault();

			MessageBoxResult messageBoxResult = MessageBox.Show(messageBoxText, caption, button, icon, defaultResult);

			Mouse.OverrideCursor = ovrCursor;

			return messageBoxResult;
		}
		#endregion Just MessageBox.Show

		#region Fragen bzw. Info
		/// <summary>
		/// Yes/No/Cancel question with No as the default, so dismissing the box does not confirm
		/// the delete.
		/// </summary>
		public static MessageBoxResult DeleteQuery()
		{
			return MessageBoxCursor(Texts.MSG_DELETE, Texts.MSG_DELETE_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		/// <summary>
		/// Same as DeleteQuery but uses the structure-delete text.
		/// </summary>
		public static MessageBoxResult DeleteStructureQuery()
		{
			return MessageBoxCursor(Texts.MSG_DELETE_STRUCTURE, Texts.MSG_DELETE_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		public static void MasterdataInUse()
		{
			MessageBoxCursor(Texts.MSG_DELETE_MASTERDATA, Texts.MSG_DELETE_WARNING_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		/// <summary>
		/// No default result is passed here, unlike DeleteQuery, so the four-argument overload is
		/// used.
		/// </summary>
		public static MessageBoxResult SaveQuery()
		{
			return MessageBoxCursor(Texts.MSG_SAVE, Texts.MSG_SAVE_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
		}
		/// <summary>
		/// Only an exactly empty title selects the default saved title. Any other value, including
		/// whitespace, is used as the caption.
		/// </summary>
		public static void SavedInfo(string stTitle = "")
		{
			if(stTitle == "")
				MessageBoxCursor(Texts.MSG_SAVED, Texts.MSG_SAVED_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
			else
				MessageBoxCursor(Texts.MSG_SAVED, stTitle, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		/// <summary>
		/// bWithMeeting chooses between two question texts; the caption and buttons are the same
		/// for both.
		/// </summary>
		public static MessageBoxResult CreateBurnDown(bool bWithMeeting) 
		{
			if( bWithMeeting == true )
				return MessageBoxCursor(Texts.MSG_BURNDOWN, Texts.MSG_BURNDOWN_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
			else
				return MessageBoxCursor(Texts.MSG_BURNDOWN2, Texts.MSG_BURNDOWN_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
		}
		/// <summary>
		/// Defaults to No, so closing the box does not overwrite the existing burn-down.
		/// </summary>
		public static MessageBoxResult OverwriteBurnDown() 
		{
			return MessageBoxCursor(Texts.MSG_BURNDOWN_EXISTS, Texts.MSG_BURNDOWN_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		public static MessageBoxResult ResetBurnDown() 
		{
			return MessageBoxCursor(Texts.MSG_BURNDOWN_RESET, Texts.MSG_BURNDOWN_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		public static void DependencyMessage1() 
		{
			MessageBoxCursor(Texts.MSG_DELETE_WARNING1, Texts.MSG_DELETE_WARNING_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		public static void DependencyMessage2() 
		{
			MessageBoxCursor(Texts.MSG_DELETE_WARNING2, Texts.MSG_DELETE_WARNING_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		public static void SelectEmployeeMessage() 
		{
			MessageBoxCursor(Texts.MSG_SELECT_EMP, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void SelectSingleEntry() 
		{
			MessageBoxCursor(Texts.MSG_SELECT_SINGLE, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void EnterProjectManagerMessage() 
		{
			MessageBoxCursor(Texts.MSG_SET_PM, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		/// <summary>
		/// Replace swaps every occurrence of each placeholder, and each value is wrapped in
		/// brackets. For example, idea "Pump" and task "Seal" turn %1 into "[Pump]" and %2 into
		/// "[Seal]".
		/// </summary>
		public static void MissingTaskResponsible(string stIdeaDescription, string stTaskDescription) 
		{
			string stMessage = Texts.MSG_SET_TASK_RESPONSIBLE
									.Replace("%1", "[" + stIdeaDescription + "]" )
									.Replace("%2", "[" + stTaskDescription + "]"); 
			MessageBoxCursor(stMessage, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void GetClientOutdated() 
		{
			MessageBoxCursor(Texts.MSG_APPLICATION_OUTDATED, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		public static void LicenseExpired() 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_EXPIRED, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void FunctionalEnd() 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_FUNCTIONALEND, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		/// <summary>
		/// stActiveUsers is appended right after the text with no separator, so any spacing must
		/// come from the resource text.
		/// </summary>
		public static void NumberOfUsersReached(string stActiveUsers) 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_NUMBEROFUSERS + stActiveUsers, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		public static void LicenseMissing() 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_MISSING, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		/// <summary>
		/// %1 gets the file and %2 the path. Both are inserted as given, without brackets.
		/// </summary>
		public static void CopyLicenseFileToAppFolder(string stFile, string stPath) 
		{
			MessageBoxCursor((Texts.MSG_LICENSE_FILE_COPY).Replace("%1", stFile).Replace("%2", stPath), Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void DBConnectionTestPassed() 
		{
			MessageBoxCursor(Texts.MSG_DBCONNECTION_TEST_PASSED, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void DBConnectionNotExists() 
		{
			MessageBoxCursor(Texts.MSG_DBCONNECTION_NOT_EXISTS, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void DBConnectionFailed() 
		{
			MessageBoxCursor(Texts.MSG_DBCONNECTION_FAILED, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		
		public static void ClientLimit() 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_CLIENT, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void DemoClientLimit() 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_CLIENTDEMO, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void ClientNoDemo() 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_CLIENTNODEMO, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void ClientLimitLogin() 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_CLIENTLOGIN, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		/// <summary>
		/// The server name replaces every %1 in the text.
		/// </summary>
		public static void ServerInvalid(string stServerName) 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_SERVERINVALID.Replace("%1", stServerName), Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		public static void DomainInvalid(string stDomainName) 
		{
			MessageBoxCursor(Texts.MSG_LICENSE_DOMAININVALID.Replace("%1", stDomainName), Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		public static void JobCreated() 
		{
			MessageBoxCursor(Texts.MSG_JOB_CREATED, Texts.MSG_JOB_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static MessageBoxResult JobDeleteQuery()
		{
			return MessageBoxCursor(Texts.MSG_JOB_DELETE, Texts.MSG_JOB_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		/// <summary>
		/// The ID follows the text after a single space.
		/// </summary>
		public static void ID2Clipboard(string stID) 
		{
			MessageBoxCursor(Texts.MSG_ID_COPIED + " " + stID, Texts.MSG_ID_COPIED_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}

		public static void NoPermission() 
		{
			MessageBoxCursor(Texts.MSG_AUTH, Texts.MSG_AUTH_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void NoAppPermission() 
		{
			MessageBoxCursor(Texts.MSG_AUTH_APP, Texts.MSG_AUTH_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void ShowReportExtern() 
		{
			MessageBoxCursor(Texts.MSG_REPORT_EXTERN, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void ReportNoPermission() 
		{
			MessageBoxCursor(Texts.MSG_REPORT_NOPERMISSION, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void AdminAdded() 
		{
			MessageBoxCursor(Texts.MSG_ADMIN_ADDED, Texts.MSG_AUTH_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static MessageBoxResult SyncIdeaItems() 
		{
			return MessageBoxCursor(Texts.MSG_SYNCITEMS, Texts.MSG_SYNCITEMS_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
		}
		public static void ExportFinished() 
		{
			MessageBoxCursor(Texts.MSG_EXPORT_FINISHED, Texts.MSG_EXPORT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void ImportFinished() 
		{
			MessageBoxCursor(Texts.MSG_IMPORT_FINISHED, Texts.MSG_IMPORT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void ImportCheckFinished() 
		{
			MessageBoxCursor(Texts.MSG_IMPORT_CHECKED, Texts.MSG_IMPORT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void FileNotFound() 
		{
			MessageBoxCursor(Texts.MSG_IMPORT_FILENOTFOUND, Texts.MSG_IMPORT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void ProjectFinishedOpenTasks() 
		{
			MessageBoxCursor(Texts.MSG_PROJECT_FINISHED, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static MessageBoxResult ReImportDFAQuery()
		{
			return MessageBoxCursor(Texts.MSG_REIMPORT_DFA, Texts.MSG_REIMPORT_DFA_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		public static MessageBoxResult ReImportDFMQuery()
		{
			return MessageBoxCursor(Texts.MSG_REIMPORT_DFM, Texts.MSG_REIMPORT_DFM_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		/// <summary>
		/// string.Format fills indices {0} to {11} in argument order: field name, new value, then
		/// old value, for each of the four fields. The template must use no index above 11, or
		/// Format throws a FormatException. Costs use the "C" format and weights use "N", both in
		/// the current culture. For example, 1234.5 with en-US gives "$1,234.50" and "1,234.50".
		/// stWeightUnit is trimmed only at the end and is appended after one space. The default
		/// result is Yes, unlike most questions here.
		/// </summary>
		public static MessageBoxResult ApplyDFMValues(string stField1, decimal dCostsNew1, decimal dCostsOld1, string stField2, decimal dCostsNew2, decimal dCostsOld2, 
													string stField3, decimal dWeightNew3, decimal dWeightOld3, string stField4, decimal dWeightNew4, decimal dWeightOld4, string stWeightUnit)
		{
			CultureInfo cultI = System.Globalization.CultureInfo.CurrentCulture;
			return MessageBoxCursor(
				string.Format(Texts.MSG_APPLY_DFM_VALUES,
					stField1, dCostsNew1.ToString("C", cultI), dCostsOld1.ToString("C", cultI), 
					stField2, dCostsNew2.ToString("C", cultI), dCostsOld2.ToString("C", cultI), 
					stField3, dWeightNew3.ToString("N", cultI)+" "+stWeightUnit.TrimEnd(), dWeightOld3.ToString("N", cultI)+" "+stWeightUnit.TrimEnd(), 
					stField4, dWeightNew4.ToString("N", cultI)+" "+stWeightUnit.TrimEnd(), dWeightOld4.ToString("N", cultI)+" "+stWeightUnit.TrimEnd() ), 
					Texts.CMD_APPLY_VALUES, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes); 
		}
		/// <summary>
		/// Both rates are shown in the current culture's currency format. %1 is the labor rate and
		/// %2 the hourly rate. The default answer is No.
		/// </summary>
		public static MessageBoxResult ImportDFMAHourlyRate(decimal dLaborRate, decimal dHourlyRate)
		{
			CultureInfo cultI = System.Globalization.CultureInfo.CurrentCulture;
			return MessageBoxCursor(
				Texts.MSG_IMPORT_DFMA_HOURLYRATE.Replace("%1", dLaborRate.ToString("C", cultI))
												.Replace("%2", dHourlyRate.ToString("C", cultI)), 
				Texts.MSG_IMPORT_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		/// <summary>
		/// ToString("N2") uses the current culture with two decimals. For example, 85.5f becomes
		/// "85.50" in en-US. %1 is the import value and %2 the project value.
		/// </summary>
		public static MessageBoxResult ImportDFMAEfficiency(float fDFMAEfficiency, float fProjectEfficiency)
		{
			return MessageBoxCursor(
				Texts.MSG_IMPORT_DFMA_EFFICIENCY.Replace("%1", fDFMAEfficiency.ToString("N2"))
												.Replace("%2", fProjectEfficiency.ToString("N2")), 
				Texts.MSG_IMPORT_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		public static void ImportDFAOperatingMode()
		{
			MessageBoxCursor(Texts.MSG_DFA_OPERATING_MODE, Texts.MSG_IMPORT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		/// <summary>
		/// The parameter order is the reverse of the placeholder order: %1 gets the imported volume
		/// and %2 the project volume. "N0" adds group separators with no decimals, so 125000 shows
		/// as "125,000" in en-US.
		/// </summary>
		public static void ImportDFMALifeVolumeDifferent(int iProjectLifeCycleManuQuant, int iImportLifeVolume)
		{
			MessageBoxCursor(
				Texts.MSG_DFMA_LIFEVOLUME.Replace("%1", iImportLifeVolume.ToString("N0"))
										.Replace("%2", iProjectLifeCycleManuQuant.ToString("N0")), 
				Texts.MSG_IMPORT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		/// <summary>
		/// Also reversed: %1 is the imported currency and %2 the project currency.
		/// </summary>
		public static void ImportDFMACurrencyDifferent(string stProjectCurrency, string stImportCurrency)
		{
			MessageBoxCursor(
				Texts.MSG_IMPORT_DFMA_CURRENCY.Replace("%1", stImportCurrency)
											.Replace("%2", stProjectCurrency), 
				Texts.MSG_IMPORT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static MessageBoxResult PasteIdeaPostQuery()
		{
			return MessageBoxCursor(Texts.MSG_IDEAPASTEFROMPRE, Texts.CMD_IDEAPASTEFROMPRE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}
		/// <summary>
		/// The user name replaces %1 as given.
		/// </summary>
		public static void LockedByAnotherUser(string stUser)
		{
			MessageBoxCursor(Texts.MSG_LOCKED_BY_USER.Replace("%1", stUser), Texts.MSG_LOCK_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void LockSetError()
		{
			MessageBoxCursor(Texts.MSG_LOCK_SET_ERROR, Texts.MSG_LOCK_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		public static void LockDeleteError()
		{
			MessageBoxCursor(Texts.MSG_LOCK_DELETE_ERROR, Texts.MSG_LOCK_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}
		/// <summary>
		/// The number is appended directly to the text with invariant-free ToString, so any label
		/// or spacing before it must come from the resource text.
		/// </summary>
		public static void FormatError(int iLine)
		{
			MessageBoxCursor(Texts.MSG_FORMAT_ERROR + iLine.ToString(), Texts.MSG_FORMAT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void DemoClientProjectLimit()
		{
			MessageBoxCursor(Texts.MSG_LICENSE_PROJECT, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void DemoClientIdeaLimit()
		{
			MessageBoxCursor(Texts.MSG_LICENSE_IDEA, Texts.MSG_LICENSE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void NoObjectsFound()
		{
			MessageBoxCursor(Texts.MSG_IMPORT_NOOBJECT, Texts.MSG_IMPORT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		/// <summary>
		/// ToShortDateString uses the current culture's short date pattern.
		/// </summary>
		public static void MeetingGenerated(DateTime dDueDate)
		{
			MessageBoxCursor(Texts.MSG_MEETING_GENERATED.Replace("%1", dDueDate.ToShortDateString()), Texts.LBL_MEETING, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		/// <summary>
		/// Same date formatting as MeetingGenerated, but with the "selected" text.
		/// </summary>
		public static void MeetingSelected(DateTime dDueDate)
		{
			MessageBoxCursor(Texts.MSG_MEETING_SELECTED.Replace("%1", dDueDate.ToShortDateString()), Texts.LBL_MEETING, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		public static void UnitChanged()
		{
			MessageBoxCursor(Texts.MSG_UNIT_CHANGED, Texts.MSG_UNIT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		/// <summary>
		/// %1 is the source currency and %2 the target currency.
		/// </summary>
		public static void ExchangeRateMissing (string stCurrFrom, string stCurrTo)
		{
			MessageBoxCursor(Texts.MSG_CURRENCYRATE_MISSING.Replace("%1", stCurrFrom).Replace("%2", stCurrTo), Texts.LBL_CURRENCYRATE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		public static void TaskReportResult()
		{
			MessageBoxCursor(Texts.MSG_TASK_REPORTRESULT, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		public static void TrizLoadError()
		{
			MessageBoxCursor(Texts.MSG_TRIZ_READ_ERROR, Texts.MSG_TRIZ_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
		}

		public static MessageBoxResult ReplaceAgenda()
		{
			return MessageBoxCursor(Texts.MSG_REPLACEAGENDA, Texts.MSG_REPLACEAGENDA_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
		}

		/// <summary>
		/// Calls emp.FullName(), so emp must not be null.
		/// </summary>
		public static void EmployeeInUse( TalriVel.Models.Employee emp)
		{
			MessageBoxCursor(Texts.MSG_DELETE_EMPLOYEE.Replace("%1", emp.FullName()), Texts.MSG_DELETE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// org.Description replaces %1. A null org throws before any box is shown.
		/// </summary>
		public static void OrganizationInUse(Organization org)
		{
			MessageBoxCursor(Texts.MSG_DELETE_ORG.Replace("%1", org.Description), Texts.MSG_DELETE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// Offers only Yes and No with no explicit default, so a Cancel result is not expected from
		/// this box.
		/// </summary>
		public static MessageBoxResult DragDropMoveElement(string sourceItem, string targetItem)
		{
			return MessageBoxCursor(Texts.MSG_DRAGDROP.Replace("%1", sourceItem).Replace("%2", targetItem), Texts.MSG_DRAGDROP_TITLE, MessageBoxButton.YesNo, MessageBoxImage.Question );
		}

		public static void DragDropSameParent()
		{
			MessageBoxCursor(Texts.MSG_DRAGDROP_PARENT, Texts.MSG_DRAGDROP_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		public static void DragDropCircle()
		{
			MessageBoxCursor(Texts.MSG_DRAGDROP_CIRCLE, Texts.MSG_DRAGDROP_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		public static void VariantInUse()
		{
			MessageBoxCursor(Texts.MSG_DELETE_VARIANT, Texts.MSG_DELETE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// Calls MessageBox.Show directly rather than MessageBoxCursor, so the dispatcher check,
		/// message collection and cursor save and restore do not run for this message.
		/// </summary>
		public static void IdeaCopiedAsVariant(string stIdeaDescription)
		{
			MessageBox.Show( Texts.MSG_IDEA_COPY_VARIANT.Replace("%1", stIdeaDescription), Texts.MSG_IDEA_COPY_TITLE, 
								MessageBoxButton.OK, MessageBoxImage.Information );
		}

		/// <summary>
		/// %1 is the idea and %2 the target project. This one goes through MessageBoxCursor.
		/// </summary>
		public static void IdeaCopiedInProject(string stIdeaDescription, string stProjectName)
		{
			MessageBoxCursor(Texts.MSG_IDEA_COPY.Replace("%1", stIdeaDescription).Replace("%2", stProjectName), Texts.MSG_IDEA_COPY_TITLE, 
								MessageBoxButton.OK, MessageBoxImage.Information );
		}

		public static void MeetingInUse()
		{
			MessageBoxCursor(Texts.MSG_DELETE_MEETING, Texts.MSG_DELETE_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// Defaults to No, so dismissing the box keeps the meeting's burn-down data.
		/// </summary>
		public static MessageBoxResult DeleteMeetingBurnDown()
		{
			return MessageBoxCursor(Texts.MSG_DELETE_MEETING_BURNDOWN, Texts.MSG_DELETE_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}

		/// <summary>
		/// Uses the text-only overload, so the box has no caption and no icon.
		/// </summary>
		public static void LifecycleAmortisation()
		{
			MessageBoxCursor(Texts.MSG_PLAUSI_YEARS);
		}

		/// <summary>
		/// Also text-only, like LifecycleAmortisation.
		/// </summary>
		public static void SelectMeetingForReport()
		{
			MessageBoxCursor(Texts.MSG_SELECT_MEETING);
		}

		/// <summary>
		/// Defaults to No, so the procurement type stays unchanged unless the user clicks Yes.
		/// </summary>
		public static MessageBoxResult ChangeProcurementType()
		{
			return MessageBoxCursor(Texts.MSG_CHANGEPROCUREMENTTYPE, Texts.MSG_CHANGE_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}

		public static void ChangeIdeaInfluencesSaveChanges()
		{
			MessageBoxCursor(Texts.MSG_CHANGEIDEAINFLUENCES_SAVE, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		public static void RampUpManual()
		{
			MessageBoxCursor(Texts.MSG_RAMPUP_MANUAL, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// The question form of the influences message; ChangeIdeaInfluencesSaveChanges is only an
		/// OK notice.
		/// </summary>
		public static MessageBoxResult ChangeIdeaInfluences()
		{
			return MessageBoxCursor(Texts.MSG_CHANGEIDEAINFLUENCES, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}

		public static void JiraConfigurationIncomplete()
		{
			MessageBoxCursor(Texts.MSG_JIRA_CONFIGURATION_INCOMPLETE, Texts.MSG_JIRA_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		public static void PlannerConfigurationIncomplete()
		{
			MessageBoxCursor(Texts.MSG_PLANNER_CONFIGURATION_INCOMPLETE, Texts.MSG_PLANNER_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// The task key follows the text after one space.
		/// </summary>
		public static void TMTaskCreated(string stTaskKey) 
		{
			MessageBoxCursor(Texts.MSG_TM_TASK_CREATED + " " + stTaskKey, Texts.MSG_TM_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}

		/// <summary>
		/// The check result starts on a new line below the fixed text.
		/// </summary>
		public static void TMTaskIncomplete(string stCheckResult) 
		{
			MessageBoxCursor(Texts.MSG_TM_TASK_INCOMPLETE + "\r\n" + stCheckResult, Texts.MSG_TM_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		
		/// <summary>
		/// The action description replaces %1. The caption is the Jira title, while TMTaskCreated
		/// uses the TM title.
		/// </summary>
		public static void TMTaskUpdated(string stActionDescription) 
		{
			MessageBoxCursor(Texts.MSG_TM_TASK_UPDATED.Replace("%1", stActionDescription), Texts.MSG_JIRA_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}
		/// <summary>
		/// Defaults to No.
		/// </summary>
		public static MessageBoxResult TMTaskNotFound() 
		{
			return MessageBoxCursor(Texts.MSG_TM_TASK_NOTFOUND, Texts.MSG_JIRA_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}

		/// <summary>
		/// Defaults to No, so the sync does not run unless the user clicks Yes.
		/// </summary>
		public static MessageBoxResult TMRunSync() 
		{
			return MessageBoxCursor(Texts.MSG_RUN_SYNC, Texts.MSG_TM_TITLE, MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.No);
		}

		public static void CheckLogForErrors()
		{
			MessageBoxCursor(Texts.MSG_CHECK_LOG_FOR_ERRORS, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// Uses string.Format, so the organization name fills {0} rather than a %1 placeholder.
		/// </summary>
		public static void SameNameFound(string stOrgName)
		{
			MessageBoxCursor(string.Format(Texts.MSG_SAME_NAME_EMP_FOUND, stOrgName), Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>
		/// The package name replaces %1.
		/// </summary>
		public static void PackageCreated(string stPackageName)
		{
			MessageBoxCursor(Texts.MSG_PACKAGE_CREATED.Replace("%1", stPackageName), Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}

		public static void IdeaStatusRejectReason()
		{
			MessageBoxCursor(Texts.MSG_IDEA_STATUS_REJECT_REASON, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}
		/// <summary>
		/// The project name replaces %1.
		/// </summary>
		public static void IdeaNoDuration(string stProjectName)
		{
			MessageBoxCursor(Texts.MSG_NO_DURATION.Replace("%1", stProjectName), Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		public static void NotImplemented()
		{
			MessageBoxCursor(Texts.MSG_NOT_IMPLEMENTED, Texts.MSG_DEFAULT_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
		}

		#endregion Fragen bzw. Info
	}
	
}
