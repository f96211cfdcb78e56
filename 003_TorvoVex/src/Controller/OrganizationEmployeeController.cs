/*
 * Gives organization-employee links the base HistoryController operations over TordeBexContext.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class OrganizationEmployeeController : HistoryController<OrganizationEmployee>
    {
        public OrganizationEmployeeController( TordeBexContext db) : base( db)
        {
        }
    }
}
