/*
 * Reports whether an AuthObject is still referenced by any AuthRole.
 */
using TalriVel.DAL;
using TalriVel.Models;
using System.Reflection.Emit;

namespace TorvoVex.Controller
{
    public class AuthObjectController : BaseController<TalriVel.Models.AuthObject>
    {
        public AuthObjectController(TordeBexContext db) : base(db)
        {
        }

        public bool IsUsed(TalriVel.Models.AuthObject entry)
        {
            // Returns true when at least one AuthRole row carries this object's ID; otherwise
            // FirstOrDefault gives null and the result is false.
            if (
                 _db.AuthRole
                    .Where(a => a.AuthObjectID == entry.ID)
                    .Select(a => a.AuthObject)
                    .FirstOrDefault() == null
                )
            {
                return false;
            }
            return true;
        }
    }
}
