/*
 * Reports whether an AuthActivity is still referenced by any AuthRole.
 */
using TalriVel.DAL;
using TalriVel.Models;
using System.Reflection.Emit;

namespace TorvoVex.Controller
{
    public class AuthActivityController : BaseController<TalriVel.Models.AuthActivity>
    {
        public AuthActivityController(TordeBexContext db) : base(db)
        {
        }

        public bool IsUsed(TalriVel.Models.AuthActivity entry)
        {
            // Returns true as soon as one AuthRole row carries this activity's ID; an activity
            // with no roles yields false.
            if (
                 _db.AuthRole
                    .Where(a => a.AuthActivityID == entry.ID)
                    .Select(a => a.AuthActivity)
                    .FirstOrDefault() == null
                )
            {
                return false;
            }
            return true;
        }
    }
}
