/*
 * Keeps action priority translations and their base records in step. GetList copies each base
 * record's Short onto the matching translation. Save first adds a base record for every tracked
 * translation whose ID has none, and saves. It then removes base records whose ID no translation
 * from GetList(true) carries, and saves again. IsUsed checks actions for the priority.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class ActionPriorityLangController : MasterDataLangController<ActionPriorityLang>
    {
        /// <summary>
        /// Shares this controller's context, so base records it loads or adds are saved through the
        /// same _db.
        /// </summary>
        private ActionPriorityController _ctrlActionPriority;

        //--------------------------------------------------------------------------------------
        public ActionPriorityLangController(TordeBexContext db) : base(db)
        {
            _ctrlActionPriority = new ActionPriorityController(db);
        }


        //--------------------------------------------------------------------------------------
        public ActionPriorityController BaseController
        {
            get { return _ctrlActionPriority; }
        }


        //--------------------------------------------------------------------------------------
        public List<ActionPriorityLang> GetList()
        {
            List<ActionPriority> tl = new ActionPriorityController(_db).GetList(true);
            List<ActionPriorityLang> dl = this.GetList(false);

            foreach (ActionPriorityLang dt in dl)
            {
                // A translation with no base record of the same ID keeps its own Short.
                var t = tl.FirstOrDefault(t => t.ID == dt.ID);
                if (t != null)
                    dt.Short = t.Short;
            }

            return dl;
        }


        //--------------------------------------------------------------------------------------
        public new bool Save()
        {
            // Base records created below are added to this list, so a second translation of the
            // same new ID finds them; their translations keep them from the removal pass.
            List<ActionPriority> t = _ctrlActionPriority.GetList(false);

            // ToList takes a snapshot because the Add inside the loop changes the tracker while it
            // would still be enumerated.
            foreach (var e in _db.ChangeTracker.Entries().ToList())
            {
                if (e.Entity is ActionPriorityLang)
                {
                    ActionPriorityLang entL = (ActionPriorityLang)e.Entity;
                    var entBase = t.FirstOrDefault(t => t.ID == entL.ID);
                    if (entBase == null)
                    {
                        // Seeds the base record from the translation: a new translation with ID 7
                        // and Short "HI" yields a base record with ID 7 and Short "HI".
                        entBase = new ActionPriority { ID = entL.ID, Short = entL.Short };
                        _db.Add<ActionPriority>(entBase);
                        t.Add(entBase);
                    }
                }
            }

            // If the first save fails, nothing is removed and false is returned.
            if (!base.Save())
                return false;

            List<ActionPriorityLang> dl = GetList(true);

            foreach (var entBase in t)
            {
                if (dl.FirstOrDefault(t => t.ID == entBase.ID) == null)
                {
                    _db.Remove(entBase);
                }
            }

            return base.Save();
        }


        //--------------------------------------------------------------------------------------
        public bool IsUsed(ActionPriorityLang entry)
        {
            if (_db.Action.Where(x => x.Priority.ID == entry.ID).Select(x => x.Priority).FirstOrDefault() != null)
            { return true; }
            return false;
        }
    }
}
