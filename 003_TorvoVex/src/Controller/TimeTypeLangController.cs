/*
 * Keeps time type translations and their base records in step. GetList copies each base record's
 * ShortName onto its translation, asking the base controller for unmerged records. Save adds a
 * base record for each tracked translation whose ID has none, and saves. It then removes base
 * records whose ID no translation from GetList(true) carries, and saves again. IsUsed checks
 * products.
 */
using TorvoVex.Controller;
using TalriVel.Models;
using TalriVel.DAL;

namespace TorvoVex.Controller
{
    public class TimeTypeLangController : MasterDataLangController<TimeTypeLang>
    {
        /// <summary>
        /// Shares this controller's context, so base records it loads or adds are saved through the
        /// same _db.
        /// </summary>
        private TimeTypeController _ctrlTimeType;

        //--------------------------------------------------------------------------------------
        public TimeTypeLangController(TordeBexContext db) : base(db)
        {
            _ctrlTimeType = new TimeTypeController(db);
        }


        //--------------------------------------------------------------------------------------
        public TimeTypeController BaseController
        {
            get { return _ctrlTimeType; }
        }


        //--------------------------------------------------------------------------------------
        public List<TimeTypeLang> GetList()
        {
            // baseOnly must be true here, because the merging base GetList calls this method and
            // false would recurse.
            List<TimeType> tl = _ctrlTimeType.GetList(true);
            List<TimeTypeLang> dl = this.GetList(false);

            foreach (TimeTypeLang dt in dl)
            {
                var t = tl.FirstOrDefault(t => t.ID == dt.ID);
                if (t != null)
                    dt.ShortName = t.ShortName;
            }

            return dl;
        }


        //--------------------------------------------------------------------------------------
        public new bool Save()
        {
            // New base records are added to this list, so a second translation of the same new ID
            // finds them; their translations keep them from the removal pass below.
            List<TimeType> t = _ctrlTimeType.GetList(false);

            // ToList takes a snapshot because the Add inside the loop changes the tracker while it
            // would still be enumerated.
            foreach (var e in _db.ChangeTracker.Entries().ToList())
            {
                if (e.Entity is TimeTypeLang)
                {
                    TimeTypeLang entL = (TimeTypeLang)e.Entity;
                    var entBase = t.FirstOrDefault(t => t.ID == entL.ID);
                    if (entBase == null)
                    {
                        // Seeds the base record from the translation: a translation with ID 3 and
                        // ShortName "D" gives a base record with ID 3 and ShortName "D".
                        entBase = new TimeType { ID = entL.ID, ShortName = entL.ShortName };
                        _db.Add<TimeType>(entBase);
                        t.Add(entBase);
                    }
                }
            }

            if (!base.Save())
                return false;

            List<TimeTypeLang> dl = GetList(true);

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
        public bool IsUsed(TimeTypeLang entry)
        {
            if (_db.Product.Where(p => p.TimeTypeID == entry.ID).Select(p => p.TimeType).FirstOrDefault() != null)
            { return true; }
            return false;
        }
    }
}
