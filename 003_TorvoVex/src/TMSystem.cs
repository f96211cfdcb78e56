/*
 * Acts as the base for task-management-system integrations. It checks that an action can be
 * forwarded and offers overridable hooks to create and update remote tasks; the default create
 * does nothing and the default update reports (false, null). ImportUser maps a remote user onto a
 * local Employee by e-mail. When enabled by the user's settings, it creates the employee, a shared
 * root organization and a project membership and adds them to the given context. Flags in
 * UserToken.Settings decide which checks run and whether users are imported.
 */
using System.Linq;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using TordeBexLocal;
using Action = TalriVel.Models.Action;

namespace TorvoVex
{
    public abstract class TMSystem
    {

        // Check a task if it is valid to be forwarded to TMS
        public virtual string CheckAction(Action action)
        {
            // Each problem is appended as "\r\n- message". An empty result means the action passed
            // every enabled check.
            string stResult = string.Empty;
            if (string.IsNullOrEmpty(action.Description)) stResult += "\r\n- " + Texts.MSG_JIRA_CHECK_DESCRIPTION;

            // Due-date checks run only when TMCheckDueDate is set. A date before today counts as
            // expired, so a task due today passes.
            if (UserToken.Settings.TMCheckDueDate)
                if (action.DueDate == null)
                    stResult += "\r\n- " + Texts.MSG_JIRA_CHECK_NO_DUEDATE;

            if (UserToken.Settings.TMCheckDueDate)
                if (action.DueDate != null && action.DueDate.Value < System.DateTime.Today)
                    stResult += "\r\n- " + Texts.MSG_JIRA_CHECK_EXP_DUEDATE;

            if (action.Status == null)
                stResult += "\r\n- " + Texts.MSG_JIRA_CHECK_NO_STATE;

            if (action.Status != null && action.Status.ID == 3)
                stResult += "\r\n- " + Texts.MSG_JIRA_CHECK_STATE_DONE;

            if (UserToken.Settings.TMForceResponsible && action.Responsible == null)
                stResult += "\r\n- " + Texts.MSG_JIRA_CHECK_RESPONSIBLE;

            // This strips only the leading line break so the text starts with "- ". With a single
            // missing description, for example, the result is "- " plus that message.
            return stResult.TrimStart('\r').TrimStart('\n');
        }

        // Create a new task in Team Management System
        public virtual void CreateTask(Action action, ActionController ctrlAction) { }

        // Update an exisiting task in TM System
        public virtual (bool hasChanges, Employee? jiraUser) UpdateAction(Action action, ActionController ctrlAction, Project project) { return (false, null); }

        /// <summary>
        /// Looks the employee up by e-mail first. It creates records only when none is found and
        /// TMImportUsers is on; otherwise the result may be null.
        /// </summary>
        protected Employee? ImportUser(TordeBexContext db, Project prj, string stDisplayName, string stEmailAddress)
        {
            EmployeeController employeeController = new(db);
            var emp = employeeController.GetByEMail(stEmailAddress);
            if (emp == null && UserToken.Settings.TMImportUsers)
            {
                OrganizationController orgController = new(db);
                // External users are grouped under one root organization whose Description is the
                // external-user label. The organization is created once and reused by later
                // imports.
                var parent = orgController.GetRootList().Find(o => o.Description == Texts.LBL_EXT_USER);
                if (parent == null)
                {
                    parent = new()
                    {
                        Description = Texts.LBL_EXT_USER,
                    };
                    orgController.Add(parent);
                    db.Add(parent);
                }
                emp = new()
                {
                    ClientID = UserToken.Client.ID,
                    Lastname = stDisplayName,
                    Mail = stEmailAddress,
                };
                employeeController.Add(emp);
                db.Add(emp);

                OrganizationEmployee orgEmp = new()
                {
                    Employee = emp,
                    ParentOrg = parent
                };
                // The link is added both to the parent's Employees collection and to the context,
                // so the in-memory graph and the tracked entities agree.
                parent.Employees.Add(orgEmp);
                db.Add(orgEmp);
            }
            // The ProjectEmployees collection is loaded explicitly before the membership check.
            // Without this, an unloaded collection would look empty and a duplicate membership
            // could be added.
            var entry = db.Entry(prj);
            if (!entry.Collection(p => p.ProjectEmployees).IsLoaded)
            {
                entry.Collection(p => p.ProjectEmployees).Load();
            }
            // The employee is added to the project only if no membership exists and imports are
            // enabled. The new membership is inactive and uses the external-user label as its
            // faculty.
            if (emp != null && prj.ProjectEmployees.FirstOrDefault(e => e.EmployeeID == emp.ID) == null && UserToken.Settings.TMImportUsers)
            {
                ProjectEmployee pe = new()
                {
                    EmployeeID = emp.ID,
                    ProjectID = prj.ID,
                    Faculty = Texts.LBL_EXT_USER,
                    IsActive = false,
                };
                db.Add(pe);
                prj.ProjectEmployees.Add(pe);
            }
            return emp;
        }

    }

}
