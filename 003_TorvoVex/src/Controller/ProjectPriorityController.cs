/*
 * Loads every project priority and, where a translation row shares its ID, replaces its Name with
 * the translated Name before returning the list.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class ProjectPriorityController : BaseController<ProjectPriority>
    {
        //--------------------------------------------------------------------------------------
        public ProjectPriorityController(TordeBexContext db) : base(db)
        {
        }

        //--------------------------------------------------------------------------------------
        public new List<ProjectPriority> GetList()
        {
            List<ProjectPriority> tl = base.GetList();
            List<ProjectPriorityLang> dl = new ProjectPriorityLangController(_db).GetList(false);

            foreach (ProjectPriority dt in tl)
            {
                // This is a linear search per priority. One without a translation keeps its stored
                // Name, and if IDs are duplicated the first translation wins.
                var t = dl.FirstOrDefault(t => t.ID == dt.ID);
                if (t != null)
                    dt.Name = t.Name;
            }
            return tl;
        }
    }
}
