/*
 * Deletes a client along with the projects, employees and organizations whose Client is that
 * client. Delete runs DeleteDependencies first, then passes the client to the inherited Delete.
 * The dependent controllers are built on this controller's own context, so every deletion goes
 * through one TordeBexContext.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Linq.Expressions;
using System.Xml.Serialization;
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    //#############################################################
    public class ClientController : HistoryController<Client>
    {
        //#############################################################
        public ClientController(TordeBexContext db) : base(db)
        {

        }

        #region HistoryController
        //#############################################################
        public new void Delete(Client client)
        {
            // Dependents are removed before the client itself. Because this method hides Delete
            // rather than overriding it, a call made through a HistoryController<Client> or
            // BaseController<Client> reference skips this step.
            DeleteDependencies(client);
            base.Delete(client);
        }
        //#############################################################
        // Delete Dependencies (when deleting a client)
        //#############################################################
        private void DeleteDependencies(Client client)
        {
            var entry = _db.Entry(client);
            // Delete dependencies in projects
            ProjectController ProjectCont = new ProjectController(_db);
            // Each dependent type is deleted through its own controller's Delete, so any
            // dependent-specific delete logic in those controllers also runs.
            foreach (Project project in ProjectCont.GetList(p => p.Client == client))
            {
                ProjectCont.Delete(project);
            }
            EmployeeController EmployeeCont = new EmployeeController(_db);
            foreach (Employee employee in EmployeeCont.GetList(p => p.Client == client))
            {
                EmployeeCont.Delete(employee);
            }
            OrganizationController OrganizationCont = new OrganizationController(_db);
            foreach (Organization organization in OrganizationCont.GetList(p => p.Client == client))
            {
                OrganizationCont.Delete(organization);
            }

        }

        #endregion
    }
}
