using TalriVel.DAL;
using TalriVel.Models;
using TordeBexLocal;
using System.Collections.Generic;

namespace TorvoVex.Controller
{
    public class SettingsController : BaseController<Settings>
    {
        public SettingsController(TordeBexContext db) : base(db){ }

        /// <summary>
        /// Liefert den Datensatz, der standardmäßig die Einstellungen beinhaltet zurück
        /// </summary>
        /// <returns></returns>
        public Settings Get()
        {
            // Delegates to the base lookup with the fixed key 0, the record that holds the default
            // settings.
            return Get(0);
        }

        /// <summary>
        /// Liefert die eingestellten Werte des enums zurück
        /// </summary>
        /// <returns></returns>
        public List<TaskSystemItem> GetTaskManagementSystems()
        {
            // A new list is built on each call, so callers may change it. None comes first as the
            // empty choice.
            List<TaskSystemItem> lstTaskSystems = new List<TaskSystemItem>();
            // Keines
            lstTaskSystems.Add(new TaskSystemItem() { ID = enTaskSystem.None, Name = Texts.LBL_EMPTY });
            // Jira
            lstTaskSystems.Add(new TaskSystemItem() { ID = enTaskSystem.Jira, Name = Texts.LBL_JIRA });
            // MS Planner
            lstTaskSystems.Add(new TaskSystemItem() { ID = enTaskSystem.Planner, Name = Texts.LBL_PLANNER});
            return lstTaskSystems;
        }

        /// <summary>
        /// Liefert die eingestellten Werte des enums zurück
        /// </summary>
        /// <returns></returns>
        public List<AIProviderItem> GetAIProvider()
        {
            // Same layout as the task systems: None first, with the labels taken from Texts.
            List<AIProviderItem> lstAIProvider = new List<AIProviderItem>();
            // Keines
            lstAIProvider.Add(new AIProviderItem() { ID = enAIProvider.None, Name = Texts.LBL_EMPTY });
            // OpenAI
            lstAIProvider.Add(new AIProviderItem() { ID = enAIProvider.OpenAI, Name = Texts.LBL_OPENAI });
            // Andere
            lstAIProvider.Add(new AIProviderItem() { ID = enAIProvider.Other, Name = Texts.LBL_OTHER });
            return lstAIProvider;
        }
    }
}
