/*
 * Looks up a stored binary record by its content, reading BinaryData through the context inherited
 * from BaseController.
 */
using TalriVel.DAL;
using TalriVel.Models;
using System.Linq;
using BinaryData = TalriVel.Models.BinaryData;

namespace TorvoVex.Controller
{
    public class BinaryDataController : BaseController<BinaryData>
    {
        public BinaryDataController(TordeBexContext db) : base(db){ }

        public BinaryData GetByContent(byte[] Data)
        {
            // ToList loads every match before the first is taken, and the result is null when none
            // match.
            return _db.BinaryData.Where(b => b.Data == Data).ToList().FirstOrDefault();
        }
    }
}
