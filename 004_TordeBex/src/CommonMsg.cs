using TordeBex.Properties;
using System;

namespace TordeBex
{
    /// <summary>
    /// Central place for the standard message boxes, so every dialog restores the caller's busy
    /// cursor and uses the same resource texts, captions, buttons and icons.
    /// </summary>
    public static class CommonMsg
    {
        /// <summary>
        /// Holds the override cursor only while a box is open. Being one shared static, a nested
        /// MessageBoxCursor call would overwrite it before the outer call restores it.
        /// </summary>
        private static System.Windows.Input.Cursor ovrCursor;

        /// <summary>
        /// Replaces the raw text of a foreign-key error on FK_Action_Employee_ResponsibleID with a
        /// readable resource message. Any other text is returned unchanged, and a null argument
        /// throws on Contains.
        /// </summary>
        public static string ConvertMessage(string stMessage)
        {
            // Both substrings must be present, so a different foreign-key violation keeps its
            // original text.
            if (stMessage.Contains("FOREIGN KEY") && stMessage.Contains("FK_Action_Employee_ResponsibleID"))
            {
                return TordeBex.Properties.Resources.MSG_TASK_RESPONSIBLE;
            }
            return stMessage;
        }

        // Zeigt Message mit default-cursor
        public static System.Windows.MessageBoxResult MessageBoxCursor(string messageBoxText)
        {
            // The current override cursor (for example a wait cursor) is saved first, because the
            // box would otherwise show under it and the caller's cursor would be lost afterwards.
            ovrCursor = System.Windows.Input.Mouse.OverrideCursor;
            Common.CursorDefault();
            System.Windows.MessageBoxResult tmp = System.Windows.MessageBox.Show(messageBoxText);
            // The saved cursor is restored after the modal box closes, so a long-running operation
            // still shows its busy cursor when it resumes.
            System.Windows.Input.Mouse.OverrideCursor = ovrCursor;
            return tmp;
        }

        public static System.Windows.MessageBoxResult MessageBoxCursor(string messageBoxText, string caption)
        {
            ovrCursor = System.Windows.Input.Mouse.OverrideCursor;
            Common.CursorDefault();
            System.Windows.MessageBoxResult tmp = System.Windows.MessageBox.Show(messageBoxText, caption);
            System.Windows.Input.Mouse.OverrideCursor = ovrCursor;
            return tmp;
        }

        /// <summary>
        /// This overload and the one below repeat the same save, reset and restore steps. Any
        /// change to that order has to be made in all four overloads.
        /// </summary>
        public static System.Windows.MessageBoxResult MessageBoxCursor(string messageBoxText, string caption,
                            System.Windows.MessageBoxButton button, System.Windows.MessageBoxImage icon)
        {
            ovrCursor = System.Windows.Input.Mouse.OverrideCursor;
            Common.CursorDefault();
            System.Windows.MessageBoxResult tmp = System.Windows.MessageBox.Show(messageBoxText, caption, button, icon);
            System.Windows.Input.Mouse.OverrideCursor = ovrCursor;
            return tmp;
        }

        public static System.Windows.MessageBoxResult MessageBoxCursor(string messageBoxText, string caption,
                            System.Windows.MessageBoxButton button,System.Windows.MessageBoxImage icon, System.Windows.MessageBoxResult defaultResult)
        {
            ovrCursor = System.Windows.Input.Mouse.OverrideCursor;
            Common.CursorDefault();
            System.Windows.MessageBoxResult tmp = System.Windows.MessageBox.Show(messageBoxText, caption, button, icon,defaultResult);
            System.Windows.Input.Mouse.OverrideCursor = ovrCursor;
            return tmp;
        }

        /// <summary>
        /// Bestätigen, ob ein Element gelöscht werden soll
        /// </summary>
        /// <returns></returns>
        public static System.Windows.MessageBoxResult DeleteQuery()
        {
            // The default button is No, so pressing Enter by reflex does not delete. Cancel is
            // returned separately, so callers can tell an aborted action from a refusal.
            return MessageBoxCursor(Resources.MSG_DELETE, Resources.MSG_DELETE_TITLE, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
        }

        /// <summary>
        /// Bestätigen, ob gespeichert werden soll
        /// </summary>
        /// <returns></returns>
        public static System.Windows.MessageBoxResult SaveQuery()
        {
            // No default result is passed here, so the dialog's own default applies, unlike the
            // delete and overwrite queries, which default to No.
            return MessageBoxCursor(Resources.MSG_SAVE, Resources.MSG_SAVE_TITLE, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
        }

        /// <summary>
        /// Info, dass gespeichert wurde
        /// </summary>
        public static void SavedInfo(string stTitle="")
        {
            // Only the empty string picks the standard title. Any other value, including
            // whitespace, is shown as the caption.
            if (stTitle == "")
            {
                MessageBoxCursor(Resources.MSG_SAVED, Resources.MSG_SAVED_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            else
            {
                MessageBoxCursor(Resources.MSG_SAVED, stTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Burndowndaten berechnen und abspeichern
        /// </summary>
        public static System.Windows.MessageBoxResult CreateBurnDown(bool bWithMeeting)
        {
            // The choice of text depends only on bWithMeeting. Title, buttons and icon are the
            // same in both branches.
            if (bWithMeeting)
            {
                return MessageBoxCursor(Resources.MSG_BURNDOWN, Resources.MSG_BURNDOWN_TITLE, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
            }
            else
            {
                return MessageBoxCursor(Resources.MSG_BURNDOWN2, Resources.MSG_BURNDOWN_TITLE, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
            }

        }

        public static System.Windows.MessageBoxResult OverwriteBurnDown()
        {
            // Defaults to No, so existing burndown data is not overwritten by pressing Enter.
            return MessageBoxCursor(Resources.MSG_BURNDOWN_EXISTS, Resources.MSG_BURNDOWN_TITLE, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
        }

        public static void DependencyMessage()
        {
            MessageBoxCursor(Resources.MSG_DELETE_WARNING1, Resources.MSG_DELETE_WARNING_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

        /// <summary>
        /// Info, dass ein Mitarbeiter ausgewählt werden muss
        /// </summary>
        public static void SelectEmployeeMessage()
        {
            MessageBoxCursor(Resources.MSG_SELECT_EMP, Resources.MSG_DEFAULT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        /// <summary>
        ///  Info, dass ein Propject Manager ausgewählt werden muss
        /// </summary>
        public static void EnterProjectManagerMessage()
        {
            MessageBoxCursor(Resources.MSG_SET_PM, Resources.MSG_DEFAULT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }


        // FEHLERMELDUNGEN bei der Lizensierung

        // ***********************************************************
        // Überschreitung der 1 Jahres-Grenze - sprechen Sie unseren Vertrieb an
        // ( after 1 year restriction contact sales )
        public static void LicenseExpired()
        {
            MessageBoxCursor(Resources.MSG_LICENSE_EXPIRED, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        // ***********************************************************
        public static void FunctionalEnd()
        {
            MessageBoxCursor(Resources.MSG_LICENSE_FUNCTIONALEND, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }
        
        // ***********************************************************
        // Anzahl der zu Anmeldenden Mitarbeiter wurde überschritten
        // (Number of registered users has been exceeded)
        public static void NumberOfUsersReached(string stActiveUsers)
        {
            // The count is appended directly after the resource text, so any spacing or
            // punctuation has to be part of MSG_LICENSE_NUMBEROFUSERS.
            MessageBoxCursor(Resources.MSG_LICENSE_NUMBEROFUSERS + stActiveUsers, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }


        // ***********************************************************
        // Keine Lizenzdatei gefunden 
        // (License file not found )
        public static void LicenseMissing()
        {
            MessageBoxCursor(Resources.MSG_LICENSE_MISSING, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        // ***********************************************************
        // Anzahl der zu verwaltenden Mandanten wurde überschritten
        // (Number of managed clients has been exceeded)
        public static void ClientLimit()
        {
            MessageBoxCursor(Resources.MSG_LICENSE_CLIENT, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        // ***********************************************************
        // Testlizenz: Anzahl der zu verwaltenden Mandanten wurde überschritten
        // (Trial license: Number of managed clients has been exceeded)
        public static void DemoClientLimit()
        {
            MessageBoxCursor(Resources.MSG_LICENSE_CLIENTDEMO, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        // **************************
        /// <summary>
        /// Keine Demoversion erlaubt, anderer Mandant existiert bereits auf dem Server
        /// </summary>
        public static void ClientNoDemo()
        {
            MessageBoxCursor(Resources.MSG_LICENSE_CLIENTNODEMO, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        // ***********************************************************
        // Anzahl der Mandanten überschritten (Laufender Anmeldevorgang)
        // (Number of clients exceeded (ongoing login process))
        public static void ClientLimitLogin()
        {
            MessageBoxCursor(Resources.MSG_LICENSE_CLIENTLOGIN, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        public static void ServerInvalid(string stServerName)
        {
            // The resource text is expected to contain the placeholder %1. Without it the server
            // name is silently left out.
            MessageBoxCursor(Resources.MSG_LICENSE_SERVERINVALID.Replace("%1", stServerName), Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

        public static void DomainInvalid(string stServerName)
        {
            MessageBoxCursor(Resources.MSG_LICENSE_DOMAININVALID.Replace("%1", stServerName), Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

        // FEHLERMELDUNGEN bei der Lizensierung - ENDE

        /// <summary>
        /// Info, dass ein Job erstellt wurde (Uhrendienst)
        /// </summary>
        public static void JobCreated()
        {
            MessageBoxCursor(Resources.MSG_JOB_CREATED, Resources.MSG_JOB_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        /// <summary>
        /// Bestätigen, ob der Job gelöscht werden soll
        /// </summary>
        /// <returns></returns>
        public static System.Windows.MessageBoxResult JobDeleteQuery()
        {
            // Defaults to No, the same as the other destructive queries.
            return MessageBoxCursor(Resources.MSG_JOB_DELETE, Resources.MSG_JOB_TITLE, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
        }

        /// <summary>
        /// Anzeige dass ID in die Zwischenablage kopiert wurde
        /// </summary>
        public static void ID2Clipboard(string stID)
        {
            // A single space separates the label from the ID that was copied.
            MessageBoxCursor(Resources.MSG_ID_COPIED + " " + stID, Resources.MSG_ID_COPIED_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        /// <summary>
        /// Anzeige Programmstart nicht berechtigt
        /// </summary>
        public static void NoPermission()
        {
            MessageBoxCursor(Resources.MSG_AUTH, Resources.MSG_AUTH_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>
        /// Anzeige One App-Start nicht berechtigt
        /// </summary>
        public static void NoAppPermission()
        {
            MessageBoxCursor(Resources.MSG_AUTH_APP, Resources.MSG_AUTH_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>
        /// Anzeige, dass Findungstext extern angeschaut wird
        /// </summary>
        public static void ShowReportExtern()
        {
            MessageBoxCursor(Resources.MSG_REPORT_EXTERN, Resources.MSG_DEFAULT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        public static void AdminAdded()
        {
            MessageBoxCursor(Resources.MSG_ADMIN_ADDED, Resources.MSG_AUTH_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>
        /// Abfrage, ob Zging die Maßnahmen mit den Vorschlägen synchronisieren soll (Idee in die Postliste schreiben)
        /// </summary>
        /// <returns></returns>
        public static System.Windows.MessageBoxResult SyncIdeaItems()
        {
            return MessageBoxCursor(Resources.MSG_SYNCITEMS, Resources.MSG_SYNCITEMS_TITLE, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
        }

        /// <summary>
        /// Info, dass export fertig ist
        /// </summary>
        public static void ExportFinished()
        {
            MessageBoxCursor(Resources.MSG_EXPORT_FINISHED, Resources.MSG_EXPORT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        /// <summary>
        /// Info, dass import fertig ist
        /// </summary>
        public static void ImportFinished()
        {
            MessageBoxCursor(Resources.MSG_IMPORT_FINISHED, Resources.MSG_IMPORT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        /// <summary>
        /// Info, dass der Check fertig ist
        /// </summary>
        public static void ImportCheckFinished()
        {
            MessageBoxCursor(Resources.MSG_IMPORT_CHECKED, Resources.MSG_IMPORT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        /// <summary>
        /// Info, falls die Datei nicht gefunden wird
        /// </summary>
        public static void FileNotFound()
        {
            MessageBoxCursor(Resources.MSG_IMPORT_FILENOTFOUND, Resources.MSG_IMPORT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }

        /// <summary>
        /// Bestätigen,ob der Import wiederholt werden soll
        /// Confirm whether the import should be repeated
        /// </summary>
        /// <returns></returns>
        public static System.Windows.MessageBoxResult ReImportQuery()
        {
            // Defaults to No, so a repeat import needs an explicit Yes.
            return MessageBoxCursor(Resources.MSG_REIMPORT, Resources.MSG_REIMPORT_TITLE, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
        }

        public static System.Windows.MessageBoxResult PasteIdeaPostQuery()
        {
            return MessageBoxCursor(Resources.MSG_IDEAPASTEFROMPRE, Resources.CMD_IDEAPASTEFROMPRE, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
        }

        /// <summary>
        /// Info, dass ein Fehler beim Import aufgetreten ist
        /// </summary>
        public static void FormatError(int iLine)
        {
            // The line number is appended with no separator, so the resource text has to end with
            // its own spacing.
            MessageBoxCursor(Resources.MSG_FORMAT_ERROR + iLine.ToString(), Resources.MSG_FORMAT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        // **************************
        /// <summary>
        /// Testlizenz - habe Du Projekte importiert - die DB muss neu angelegt werden!
        /// </summary>
        public static void DemoClientProjectLimit()
        {
            MessageBoxCursor(Resources.MSG_LICENSE_PROJECT, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>
        /// Testlizenz 
        /// </summary>
        public static void DemoClientIdeaLimit()
        {
            MessageBoxCursor(Resources.MSG_LICENSE_IDEA, Resources.MSG_LICENSE_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
        // **************************

        /// <summary>
        /// Info, falls keine importierbaren Objekte gefunden wurden
        /// </summary>
        public static void NoObjectsFound()
        {
            MessageBoxCursor(Resources.MSG_IMPORT_NOOBJECT, Resources.MSG_IMPORT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>
        /// Info, dass ein Meeting generiert wurde
        /// </summary>
        public static void MeetingGenerated(DateTime dDueDate)
        {
            // The date uses the current culture's short format, so the text differs between user
            // locales.
            MessageBoxCursor(Resources.MSG_MEETING_GENERATED.Replace("%1", dDueDate.ToShortDateString()), Resources.LBL_MEETING, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
        }
        /// <summary>
        /// Info, dass das Idea einem Meeting hinzugefügt wurde
        /// </summary>
        public static void MeetingSelected(System.DateTime dDueDate)
        {
            MessageBoxCursor(Resources.MSG_MEETING_SELECTED.Replace("%1", dDueDate.ToShortDateString()), Resources.LBL_MEETING, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);

        }

        /// <summary>
        /// Info, dass die Einheit des Systems geändert wurde
        /// </summary>
        public static void UnitChanged()
        {
            MessageBoxCursor(Resources.MSG_UNIT_CHANGED, Resources.MSG_UNIT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>
        /// Währungskurs fehlt in der Datenbank.
        /// </summary>
        public static void ExchangeRateMissing(string stCurrFrom, string stCurrTo)
        {
            // %1 is replaced with the source currency and %2 with the target currency. Both
            // placeholders must be in the resource text.
            MessageBoxCursor(Resources.MSG_CURRENCYRATE_MISSING.Replace("%1", stCurrFrom).Replace("%2", stCurrTo), Resources.LBL_CURRENCYRATE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        /// <summary>
        /// Hinweis für Bändereport, bei Umstellung des Einheits Systems
        /// </summary>
        public static void TaskReportResult()
        {
            MessageBoxCursor(Resources.MSG_TASK_REPORTRESULT, Resources.MSG_DEFAULT_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }
    }
}
