/*
 * Reports whether an AuthRole is still assigned to any user.
 */
using TalriVel.DAL;
using TalriVel.Models;
using System.Reflection.Emit;

namespace TorvoVex.Controller
{
    public class AuthRoleController : BaseController<TalriVel.Models.AuthRole>
    {
        public AuthRoleController(TordeBexContext db) : base(db)
        {
        }

        public bool IsUsed(TalriVel.Models.AuthRole entry)
        {
            // Returns true when at least one UserRole row points to this role's ID, and false when
            // none does.
            if (
                _db.UserRole
                    .Where(x => x.AuthRoleID == entry.ID)
                    .Select(x => x.AuthRole)
                    .FirstOrDefault() == null
                )
            {
                return false;
            }
            return true;
        }
    }
}
