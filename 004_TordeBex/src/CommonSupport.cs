using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using System.Globalization;
using TalriVel.Models;

namespace TordeBex
{
#if REPEATS // MyCulture, CommonExport and PredicateBuilder are built from MyCulture.cs, CommonExport.cs and PredicateBuilder.cs.
    // Localization without recompile
    public class MyCulture
    {
        /// <summary>
        /// Lists cultures that have a satellite resource set and whose two-letter language code
        /// appears in the licence's ActiveLanguages.
        /// </summary>
        public static IEnumerable<CultureInfo> GetAvailableCultures()
        {
            List<CultureInfo> result = new List<CultureInfo>();

            System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(Resources));

            // English is added without a resource-set check because the neutral resources serve
            // it. It is listed first, before the loop.
            if (TorvoVex.UserToken.LicenseTerms.ActiveLanguages.Contains("en"))
            {
                result.Add(new CultureInfo("en"));
            }

            // Every known culture is probed. A culture that has a resource set and is licensed is
            // added once per culture, so regional variants of one language can each appear.
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                try
                {
                    // don't use invariant language
                    if (culture.Equals(CultureInfo.InvariantCulture)) continue;
                    // The arguments are createIfNotExists true and tryParents false, so only a
                    // culture with its own resource set qualifies, not one that falls back to a
                    // parent.
                    if (rm.GetResourceSet(culture, true, false) != null && TorvoVex.UserToken.LicenseTerms.ActiveLanguages.Contains(culture.TwoLetterISOLanguageName))
                    {
                        result.Add(culture);
                    }
                    
                }
                catch (CultureNotFoundException) { }
               
            }
            return result;
        }

        /// <summary>
        /// Each entry is formatted as "DisplayName [name]". GetCultureFromText depends on this
        /// bracket format.
        /// </summary>
        public static List<string> GetAvailableLanguages()
        {
            List<string> result = new List<string>();

            foreach (CultureInfo culture in GetAvailableCultures())
            {
                result.Add(culture.DisplayName + " [" + culture.Name + "]");
            }
            // Sorted by display text, so English loses its first position.
            result.Sort();
            return result;
        }

        public static CultureInfo GetCultureFromText(string stCultureString)
        {
            // Takes the text after the last '[' and drops the ']'. For example, "German [de-DE]"
            // gives "de-DE". Text without a '[' is passed whole to CultureInfo.
            return new CultureInfo(stCultureString.Substring(stCultureString.LastIndexOf('[') + 1).Replace(']', ' ').TrimEnd());
        }
    }

    public class CommonExport
    {
        /// <summary>
        /// Export Daten in die Zwischenablage für Export nach "Excel"
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="entities"></param>
        public static void SaveToClipboard<TEntity>(List<TEntity> entities, string stDelimiter = "\t")
        {
            // Uses CurrentCulture so that numbers and dates paste in the format the user's
            // spreadsheet expects. The default tab delimiter splits the text into cells.
            var config = new CsvHelper.Configuration.CsvConfiguration(
                   System.Globalization.CultureInfo.CurrentCulture)
            {
                HasHeaderRecord = true,
                Delimiter = stDelimiter,
                NewLine = Environment.NewLine,
                Encoding = System.Text.Encoding.UTF8,
                IgnoreReferences = true,                
                IncludePrivateMembers = false
            };

            using (var memoryStream = new System.IO.MemoryStream())
            using (var streamWriter = new System.IO.StreamWriter(memoryStream))
            using (var csvWriter = new CsvHelper.CsvWriter(streamWriter, config))
            {
                // The header is written by hand, and WriteRecords also writes a header when
                // HasHeaderRecord is true, so the output may contain the header row twice.
                csvWriter.WriteHeader<TEntity>();
                csvWriter.NextRecord();
                csvWriter.WriteRecords(entities);
                // Flush before reading the stream. Without it, buffered text is missing from the
                // clipboard.
                streamWriter.Flush();

                // The whole CSV is built in memory. An empty list still yields the header row.
                System.Windows.Clipboard.SetText(System.Text.Encoding.UTF8.GetString(memoryStream.ToArray()));
            }
        }

    }
#endif
    /// <summary>
    /// Converter für Enum-Radiobuttons
    /// </summary>
    public class EnumBooleanConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Checks whether the bound enum value equals the button's parameter. A null value throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unchecked radio button returns DoNothing, so only the checked button writes its
            // parameter back to the source.
            if ((bool)value == false)
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            return parameter;
        }
    }

#if REPEATS
    /// <summary>
    /// Erstellt dynamische Sql-Expressions zum Durchsuchen von DataSets
    /// </summary>
    public static class PredicateBuilder
    {
        public static System.Linq.Expressions.Expression<Func<T, bool>> True<T>()
        {
            return item => true;
        }

        public static System.Linq.Expressions.Expression<Func<T, bool>> False<T>()
        {
            return item => false;
        }

        /// <summary>
        /// Invoke makes expr2 reuse expr1's parameter, so the two lambdas can be combined even
        /// though their parameters are different objects.
        /// </summary>
        public static System.Linq.Expressions.Expression<Func<T, bool>> Or<T>(this System.Linq.Expressions.Expression<Func<T, bool>> expr1, System.Linq.Expressions.Expression<Func<T, bool>> expr2)
        {
            // Some LINQ providers cannot translate an InvocationExpression, so these combined
            // predicates may fail when used against a database.
            var invokedExpr = System.Linq.Expressions.Expression.Invoke(expr2, expr1.Parameters.Cast<System.Linq.Expressions.Expression>());
            return System.Linq.Expressions.Expression.Lambda<Func<T, bool>>(System.Linq.Expressions.Expression.OrElse(expr1.Body, invokedExpr), expr1.Parameters);
        }

        public static System.Linq.Expressions.Expression<Func<T, bool>> And<T>(this System.Linq.Expressions.Expression<Func<T, bool>> expr1, System.Linq.Expressions.Expression<Func<T, bool>> expr2)
        {
            var invokedExpr = System.Linq.Expressions.Expression.Invoke(expr2, expr1.Parameters.Cast<System.Linq.Expressions.Expression>());
            return System.Linq.Expressions.Expression.Lambda<Func<T, bool>>(System.Linq.Expressions.Expression.AndAlso(expr1.Body, invokedExpr), expr1.Parameters);
        }
    }

#endif

    /// <summary>
    /// Verwaltung von SQL Agent Job
    /// X: SQL Agent Job Management
    /// </summary>
    public static class Job
    {
        // **** CONSTANTS ****
        private const string JOB_NAME = "TordeBex_Jobs";

        // **** PRIVATE PROPERTIES ****
        private static string QUERY_SERVICE_STATUS
        {
            // Matches the agent service by a name pattern. If no row matches, the query result
            // depends on what Common.ExecuteQuery returns for no rows.
            get { return "SELECT dss.[status_desc] FROM sys.dm_server_services dss WHERE dss.[servicename] LIKE N'SQL Server%Agent (%'"; }
        }

        private static string QUERY_JOB_ACTIVITY
        {
            // JOB_NAME is a constant, so inserting it straight into the string involves no user
            // input.
            get { return $"exec msdb.dbo.sp_help_jobactivity @Job_name = '{JOB_NAME}'"; }
        }

        private static string QUERY_JOB_DELETE
        {
            get { return $"exec msdb.dbo.sp_delete_job @job_name = '{JOB_NAME}', @delete_unused_schedule=1"; }
        }

        private static string DB_NAME
        {
            get { return Common.ExecuteQuery("select DB_NAME()"); }
        }

        private static string ORIGINAL_LOGIN
        {
            get { return Common.ExecuteQuery("select ORIGINAL_LOGIN()"); }
        }

        // **** PUBLIC PROPERTIES ****
        public static string Get_Service_Status
        {
            get { return Common.ExecuteQuery(QUERY_SERVICE_STATUS); }
        }

        // **** PUBLIC METHODS ****
        public static JobActivity Get_Activity()
        {
            // Declared as object because ExecuteReader takes a ref object. Errors are swallowed,
            // so a missing job leaves job_name null.
            Object activity = new JobActivity();

            try
            {
                Common.ExecuteReader(QUERY_JOB_ACTIVITY, ref activity);
            }
            catch (Exception)
            {}

            (activity as JobActivity).AgentStatus = Get_Service_Status;

            return activity as JobActivity;
        }

        public static void Create_Job()
        {
            Common.ExecuteQuery(QUERY_JOB_CREATE());
        }

        public static void Delete_Job()
        {
            Common.ExecuteQuery(QUERY_JOB_DELETE);
        }

        public static string QUERY_JOB_CREATE()
        {
            // Created in one transaction. Any failing step jumps to QuitWithRollback, so no
            // half-built job is left behind.
            return $"BEGIN TRANSACTION\r\n\t" +
            "DECLARE @ReturnCode INT\r\n\t" +
            "SELECT @ReturnCode = 0\r\n\r\n\t" +
            "IF NOT EXISTS(SELECT name FROM msdb.dbo.syscategories WHERE name= N'[Uncategorized (Local)]' AND category_class = 1)\r\n\t" +
            "BEGIN\r\n\t" +
            "EXEC @ReturnCode = msdb.dbo.sp_add_category @class = N'JOB', @type = N'LOCAL', @name = N'[Uncategorized (Local)]'\r\n\t" +
            "IF(@@ERROR<> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback\r\n\t" +
            "END\r\n\r\n\t" +
            "DECLARE @jobId BINARY(16)\r\n\t" +
            $"EXEC @ReturnCode = msdb.dbo.sp_add_job @job_name=N'{JOB_NAME}',\r\n\t\t\t\t@enabled =1, \r\n\t\t" +
                    "@notify_level_eventlog=0, \r\n\t\t" +
                    "@notify_level_email=0, \r\n\t\t" +
                    "@notify_level_netsend=0, \r\n\t\t" +
                    "@notify_level_page=0, \r\n\t\t" +
                    "@delete_level=0, \r\n\t\t" +
                    "@description=N'No description available.', \r\n\t\t" +
                    "@category_name=N'[Uncategorized (Local)]', \r\n\t\t" +
                    $"@owner_login_name=N'{ORIGINAL_LOGIN?.Replace("'", "''")}', @job_id = @jobId OUTPUT\r\n\t" +
            "IF(@@ERROR<> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback\r\n\t" +
            "EXEC @ReturnCode = msdb.dbo.sp_add_jobstep @job_id=@jobId, @step_name=N'Execute jobs', \r\n\t\t" +
                    "@step_id=1, \r\n\t\t" +
                    "@cmdexec_success_code=0, \r\n\t\t" +
                    "@on_success_action=1, \r\n\t\t" +
                    "@on_success_step_id=0, \r\n\t\t" +
                    "@on_fail_action=2, \r\n\t\t" +
                    "@on_fail_step_id=0, \r\n\t\t" +
                    "@retry_attempts=0, \r\n\t\t" +
                    "@retry_interval=0, \r\n\t\t" +
                    "@os_run_priority=0, @subsystem=N'TSQL', \r\n\t\t" +
                    "@command=N'exec [dbo].[spExecuteJobs]', \r\n\t\t" +
                    $"@database_name=N'{DB_NAME?.Replace("'", "''")}', \r\n\t\t" +
                    "@database_user_name=N'dbo', \r\n\t\t" +
                    "@flags=0\r\n\t" +
            "IF(@@ERROR<> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback\r\n\t" +
            "EXEC @ReturnCode = msdb.dbo.sp_update_job @job_id = @jobId, @start_step_id = 1\r\n\t" +
            "IF(@@ERROR<> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback\r\n\t" +
            "EXEC @ReturnCode = msdb.dbo.sp_add_jobschedule @job_id=@jobId, @name=N'Default Schedule', \r\n\t\t" +
                    "@enabled=1, \r\n\t\t" +
                    "@freq_type=4, \r\n\t\t" +
                    "@freq_interval=1, \r\n\t\t" +
                    "@freq_subday_type=4, \r\n\t\t" +
                    "@freq_subday_interval=5, \r\n\t\t" +
                    "@freq_relative_interval=0, \r\n\t\t" +
                    "@freq_recurrence_factor=0, \r\n\t\t" +
                    "@active_start_date=20230508, \r\n\t\t" +
                    "@active_end_date=99991231, \r\n\t\t" +
                    "@active_start_time=0, \r\n\t\t" +
                    "@active_end_time=235959, \r\n\t\t" +
                    "@schedule_uid=N'639595c7-3720-4638-84c8-c09994040610'\r\n\t" +
            "IF(@@ERROR<> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback\r\n\t" +
            "EXEC @ReturnCode = msdb.dbo.sp_add_jobserver @job_id = @jobId, @server_name = N'(local)'\r\n\t" +
            "IF(@@ERROR<> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback\r\n\t" +
            "COMMIT TRANSACTION\r\n\t" +
            "GOTO EndSave\r\n\t" +
            "QuitWithRollback:\r\n\t" +
                "IF(@@TRANCOUNT > 0) ROLLBACK TRANSACTION\r\n\t" +
            "EndSave:";
        }

        public static bool ExistsAndRunning()
        {
            JobActivity jobActivity = Get_Activity();

            // True only when the job exists (a name was read) and the agent service reports
            // Running.
            if (jobActivity.job_name != null && jobActivity.AgentStatus == "Running")
                return true;

            return false;
        }
    }

    /// <summary>
    /// SQL Agent Job Activity
    /// X: SQL Agent Job Information
    /// </summary>
    public class JobActivity
    {
        // **** PROPERTIES ****
        public string AgentStatus { get; set; }
        /// <summary>
        /// Non-nullable DateTimes: any value not set by the reader stays DateTime.MinValue.
        /// </summary>
        public DateTime run_requested_date { get; set; }
        public DateTime start_execution_date { get; set; }
        public DateTime last_executed_step_date { get; set; }
        public DateTime stop_execution_date { get; set; }
        public DateTime next_scheduled_run_date { get; set; }
        public string message { get; set; }
        public int session_id { get; set; }
        public Guid job_id { get; set; }
        public string job_name { get; set; }
        public string run_requested_source { get; set; }
        public DateTime queued_date { get; set; }
        public int last_executed_step_id { get; set; }
        public int job_history_id { get; set; }
        public int run_status { get; set; }
        public int operator_id_emailed { get; set; }
        public int operator_id_netsent { get; set; }
        public int operator_id_paged { get; set; }
    }

    public class WeightUnit
    {
        public string ID { get; set; }
        public string Name { get; set; }

        public static double KilogramsToPounds(double kilograms)
        {
            // 1 kg = 2.20462262 lb, so 10 kg gives 22.046 lb.
            return kilograms * 2.20462262;
        }

        public static double PoundsToKilograms(double pounds)
        {
            // 1 lb = 0.45359237 kg, the exact definition, so 10 lb gives 4.536 kg. The two factors
            // are not exact inverses, so converting back and forth drifts slightly.
            return pounds * 0.45359237;
        }
    }

    public class LengthUnit
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
