namespace TorvoVex.ModelController
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using TalriVel.DAL;
    using TalriVel.Models;
    using TorvoVex.Controller;
    using System;

    public class AIResponseController : BaseController<AIResponse>
    {
        public AIResponseController(TordeBexContext db) : base(db)
        {
        }

        /// <summary>
        /// Matches on the entity type name of m (also for a lazy-loading proxy), so a derived
        /// type's answers stay apart from its base type's. Newest answers come first.
        /// </summary>
        public ObservableCollection<AIResponse> GetList(ModelBase m, Guid id)
        {
            var stName = m?.ModelName();
            return new ObservableCollection<AIResponse>(GetList(a => a.EntityType == stName && a.EntityId== id).OrderByDescending(a=>a.CreatedAt));
        }
    }
}
