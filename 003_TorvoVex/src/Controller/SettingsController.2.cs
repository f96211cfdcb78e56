/*
 * Reads the settings record and supplies the fixed choice list of task-management systems.
 */
using System.Collections.Generic;
using TalriVel.DAL;
using TalriVel.Models;
using TordeBexLocal;

namespace TorvoVex.Controller
{
    public class SettingsController : BaseController<Settings>
    {
        public SettingsController(TordeBexContext db) : base(db)
        {
        }

        public Settings Get()
        {
            // Passes 0 to the inherited Get to fetch the settings record.
            return Get(0);
        }

        public List<TaskSystemItem> GetTaskManagementSystems()
        {
            // A new list is built on each call, starting with an empty entry for no system,
            // followed by Jira and Planner, with labels from Texts.
            return new List<TaskSystemItem>
            {
                new TaskSystemItem { ID = enTaskSystem.TS_NONE, Name = Texts.LBL_EMPTY },
                new TaskSystemItem { ID = enTaskSystem.TS_JIRA, Name = Texts.LBL_JIRA },
                new TaskSystemItem { ID = enTaskSystem.TS_PLANNER, Name = Texts.LBL_PLANNER }
            };
        }
    }
}
