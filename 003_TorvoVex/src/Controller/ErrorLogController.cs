/*
 * Exposes ErrorLog entries only through the generic BaseController operations.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class ErrorLogController : BaseController<ErrorLog>
    {
        public ErrorLogController(TordeBexContext db) : base(db){ }
    }
}
