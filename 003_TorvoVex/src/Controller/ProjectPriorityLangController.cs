/*
 * Saves project priority translations through the shared translation save and reports whether any
 * project still points to a priority.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class ProjectPriorityLangController : MasterDataLangController<ProjectPriorityLang>
    {
        //--------------------------------------------------------------------------------------
        public ProjectPriorityLangController(TordeBexContext db) : base(db)
        {
        }


        //--------------------------------------------------------------------------------------
        public new bool Save()
        {
            // The merging GetList is used, so the base list reaching the shared save carries
            // translated Names rather than stored ones.
            List<ProjectPriority> d = new ProjectPriorityController(_db).GetList();
            // Hands the merged base list and the base type to the shared save.
            return base.Save(d, typeof(ProjectPriority));
        }


        //--------------------------------------------------------------------------------------
        public bool IsUsed(ProjectPriorityLang entry)
        {
            // Projects are matched through their Priority's ID, and one match returns true.
            if (_db.Project.Where(x => x.Priority.ID == entry.ID).Select(x => x.Priority).FirstOrDefault() != null)
            { return true; }
            return false;
        }
    }
}
