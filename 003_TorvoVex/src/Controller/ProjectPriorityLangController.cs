using TordeBex;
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
            List<ProjectPriority> d = new ProjectPriorityController(_db).GetList();
            // Hands the merged base list and its runtime type to the shared save. First() throws
            // InvalidOperationException when there are no project priorities.
            return base.Save(d, d.First().GetType());
        }


        //--------------------------------------------------------------------------------------
        public bool IsUsed(ProjectPriorityLang entry)
        {
            // True as soon as any Project uses this priority.
            if (_db.Project.Where(x => x.Priority.ID == entry.ID).Select(x => x.Priority).FirstOrDefault() != null)
            { return true; }
            return false;
        }
    }
}
