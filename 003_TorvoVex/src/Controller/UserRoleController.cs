/*
 * Queries user-role assignments by employee or by Windows user within the current client, sorted
 * by role name. It also detects a client that has no administrator yet; in that case
 * CheckAppendAdmin adds an in-memory administrator role to the caller's list.
 */
using TalriVel.DAL;
using TalriVel.Models;
using System.Reflection.Emit;

namespace TorvoVex.Controller
{
    public class UserRoleController : HistoryController<TalriVel.Models.UserRole>
    {
        public UserRoleController(TordeBexContext db) : base(db)
        {
        }

        public List<TalriVel.Models.UserRole> GetByEmployee(TalriVel.Models.Employee e)
        {
            // Comparing the employee entity translates into a comparison of its key.
            return _db.UserRole
                      .Where(r => r.Employee == e)
                      .OrderBy(i => i.AuthRole.Name)
                      .ToList();
        }

        public List<TalriVel.Models.UserRole> GetByUser(string stWinUser)
        {
            return _db.UserRole
                      .Where(r => r.Employee.WindowsUser == stWinUser)
                      .Where(r => r.Employee.Client == UserToken.Client)
                      .OrderBy(i => i.AuthRole.Name)
                      .ToList();
        }

        /// <summary>
        /// An admin counts only if its employee has a non-empty Windows user. Example: if the
        /// client's sole admin role has an empty WindowsUser, lstRoles gets one extra administrator
        /// UserRole and true is returned. That role is never added to the context.
        /// </summary>
        public bool CheckAppendAdmin(List<UserRole> lstRoles)
        {
            List<UserRole> lstAdminRoles = 
                    _db.UserRole
                    .Where(r => r.Employee.Client == UserToken.Client)
                    .Where(r => r.AuthRole.IsAdministrator == true)
                    .Where(r => r.Employee.WindowsUser != "")
                    .ToList();
            if( lstAdminRoles == null || lstAdminRoles.Count == 0 )
            {                
                lstRoles.Add(
                    new UserRole()
                    {
                        AuthRole = new AuthRole() { IsAdministrator = true }
                    });
                return true;
            }
            return false;
        }
    }
}
