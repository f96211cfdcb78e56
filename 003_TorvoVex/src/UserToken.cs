/*
 * Holds process-wide session state as static members: the signed-in client, user and domain,
 * connection string, settings, license, roles, login journal, default values and lazily built API
 * clients. Settings must be assigned before JiraApi or PlannerApi is read, since both getters
 * dereference it. Its setter also pushes the decimal-place setting into CurrentSettings. CheckAuth
 * and IsAdmin only read UserRoles, so both give false until roles are loaded.
 */
namespace TorvoVex
{
    using TalriVel.DAL;
    using System.Collections.Generic;
    using TalriVel.Models;
    using System.Diagnostics;
    using System.Security.Principal;

    public static class UserToken
    {
        private static Settings _settings;
        private static JiraApi _jiraApi;
        private static PlannerAPI _plannerApi;
        private static bool _maintAdminOnly;
        public static Client Client { get; set; }
        public static string EmployeeName { get; set; } = string.Empty;
        public static string AdminName { get; set; } = string.Empty;
        public static string ConnectionString { get; set; }
        public static string UserName { get; set; }
        public static string DomainName { get; set; }
        public static FileVersionInfo FileVersionInfo { get; set; }
        public static string IsBeta { get { if (FileVersionInfo.FilePrivatePart % 2 != 0) return "[beta]"; else return string.Empty; } }
        /// <summary>
        /// Returns a single 1 when the login is in TordeBexSPs or db_owner or is sysadmin, otherwise
        /// 0.
        /// </summary>
        public static string EVIONESP_QUERY = "SELECT CASE WHEN IS_ROLEMEMBER(N'TordeBexSPs') = 1 OR IS_ROLEMEMBER(N'db_owner') = 1 OR IS_SRVROLEMEMBER(N'sysadmin') = 1 THEN 1 ELSE 0 END;";
        public static Settings Settings
        {
            get { return _settings; }
            set
            {
                _settings = value;
                // A null value can't be assigned, because this line dereferences it.
                CurrentSettings.IdeaItemDecimalPlaces = value.IdeaItemDecimalPlaces;
            }
        }

        public static JiraApi JiraApi
        {
            // Built on the first read that finds all three settings non-empty, and null until
            // then. Later changes to the settings don't rebuild it unless the setter first clears
            // it with null.
            get { if (_jiraApi == null && !string.IsNullOrEmpty(_settings.JiraBaseURL) && !string.IsNullOrEmpty(_settings.JiraLogin) && !string.IsNullOrEmpty(_settings.JiraApiToken)) _jiraApi = new JiraApi(_settings.JiraBaseURL, _settings.JiraLogin, _settings.JiraApiToken); return _jiraApi; }
            set { _jiraApi = value; }
        }

        public static PlannerAPI PlannerApi
        {
            // Follows the same lazy rule as JiraApi, keyed on tenant, application and secret.
            get { if (_plannerApi == null && !string.IsNullOrEmpty(_settings.PlannerTenantID) && !string.IsNullOrEmpty(_settings.PlannerApplicationID) && !string.IsNullOrEmpty(_settings.PlannerClientSecret)) _plannerApi = new PlannerAPI(_settings.PlannerTenantID, _settings.PlannerApplicationID, _settings.PlannerClientSecret); return _plannerApi; }
            set { _plannerApi = value; }
        }

        public static LicenseTerms LicenseTerms { get; set; }
        public static List<UserRole> UserRoles { get; set; }
        public static LoginJournal LoginJournal { get; set; }
        public static DefaultValues Defaults { get; set; } = new DefaultValues();
        /// <summary>
        /// Any administrator role grants everything. An object or activity ID of 1 matches any
        /// value. An Edit role also grants Display. Null or empty UserRoles gives false.
        /// </summary>
        public static bool CheckAuth(enAuthObject aObj, enAuthActivity aAct)
        {
            if (UserRoles != null)
            {
                foreach (UserRole role in UserRoles)
                {
                    // Checked first, so an administrator role matches whatever its object and
                    // activity IDs are; roles are tried in list order and the first match returns.
                    if (role.AuthRole.IsAdministrator)
                    {
                        return true;
                    }
                    else if (role.AuthRole.AuthObjectID == (int)aObj || role.AuthRole.AuthObjectID == (int)enAuthObject.All)
                    {
                        if (role.AuthRole.AuthActivityID == (int)aAct || role.AuthRole.AuthActivityID == (int)enAuthActivity.All)
                        {
                            return true;
                        }
                        else if (aAct == enAuthActivity.Display && role.AuthRole.AuthActivityID == (int)enAuthActivity.Edit)
                        {
                            return true;
                        }

                    }
                }
            }
            return false; // No matching role found
        }

        /// <summary>
        /// Looks only at the administrator flag; a role granting All objects and All activities
        /// still gives false here, though CheckAuth accepts it.
        /// </summary>
        public static bool IsAdmin()
        {
            if (UserRoles != null)
            {
                foreach (UserRole role in UserRoles)
                {
                    if (role.AuthRole.IsAdministrator)
                    {
                        return true;
                    }

                }
            }
            return false; // No matching role found
        }

        /// <summary>
        /// Reads the Windows token of the running process, so a member of Administrators under UAC
        /// without elevation usually gets false.
        /// </summary>
        public static bool IsWindowsAdministrator()
        {
            WindowsIdentity wId = WindowsIdentity.GetCurrent();
            WindowsPrincipal wPrincipal = new WindowsPrincipal(wId);
            return wPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        public static bool MaintAdminOnly
        {
            get
            {
                return _maintAdminOnly;
            }
            set
            {
                _maintAdminOnly = value;
            }
        }
    }

    /// <summary>
    /// Mutable defaults for new records; UserToken.Defaults starts with one instance, and changing
    /// its fields changes what later code reads from it.
    /// </summary>
    public class DefaultValues
    {
        /// <summary>
        /// default due date for measure list entries: in days from today
        /// </summary>
        public int Action_DueDate_Days = 21;
        public int Action_Status_ID = 1;
        public int Action_Priority_ID = 2;
        public int Idea_Status_ID = 1;
        public int Product_Entry_Type_ID = 2;
        public int Procurement_Type_ID = 3;
        public int Time_Type_ID = 4;
    }
}
