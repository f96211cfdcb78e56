/*
 * Loads all time types and, unless baseOnly is true, overwrites each Description with that of the
 * translation sharing its ID.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class TimeTypeController : BaseController<TimeType>
    {
        //--------------------------------------------------------------------------------------
        public TimeTypeController(TordeBexContext db) : base(db)
        {
        }

        //--------------------------------------------------------------------------------------
        public new List<TimeType> GetList(bool baseOnly = false)
        {
            List<TimeType> tl = base.GetList();
            // TimeTypeLangController.GetList() passes true here. With false, it would ask that
            // same method for translations again and recurse without end.
            if (!baseOnly)
            {
                List<TimeTypeLang> dl = new TimeTypeLangController(_db).GetList();

                foreach (TimeType dt in tl)
                {
                    var t = dl.FirstOrDefault(t => t.ID == dt.ID);
                    if (t != null)
                        dt.Description = t.Description;
                }
            }
            return tl;
        }


    }
}
