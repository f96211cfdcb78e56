using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a time type from the 
    /// database.
    /// </summary>
    public class TimeTypeLangController : MasterDataLangController<TimeTypeLang>
    {
        # region "members"

        // the attached controller
        TimeTypeController _ctrlTimeType;

        #endregion

        # region "constructor"

        public TimeTypeLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
            // The base controller shares the same context, so base records and translations are
            // tracked together.
            _ctrlTimeType = new TimeTypeController(db);
        }

        #endregion

        #region "public properties"

        /// <summary>
        /// The attached base controller
        /// </summary>
        public TimeTypeController BaseController
        {
            get
            {
                return _ctrlTimeType;
            }
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method retrieves the names for all time types in addition
        /// to the base data.
        /// </summary>
        /// <returns>List of time types</returns>
        public new List<TimeTypeLang> GetList()
        {
            // first, get the base data
            List<TimeType> iEntities = _ctrlTimeType.GetList(true);


            // second, get the translations
            List<TimeTypeLang> iEntLanguages = GetList(false);

            // third, update the translations by the base data
            foreach (TimeTypeLang typL in iEntLanguages)
            {
                TimeType? typBase = iEntities
                                               .FirstOrDefault(t => t.ID == typL.ID);

                if (typBase != null)
                {
                    // ShortName belongs to the base record, and this copies it onto the
                    // translation.
                    typL.ShortName = typBase.ShortName;
                }
            }

            return iEntLanguages;
        }

        /// <summary>
        /// This method saves the time type translations including their base.
        /// </summary>
        /// <returns>true - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // first save the base
            // second, save the translations
            // same id needed!

            List<TimeType> iEntBase = _ctrlTimeType.GetList(false);

            // A tracked translation without a matching base record gets a new base built from its
            // ID and ShortName.
            foreach (var change in _db.ChangeTracker.Entries().ToList())
            {
                if (change.Entity is TimeTypeLang)
                {
                    TimeTypeLang entL = (TimeTypeLang)change.Entity;
                    TimeType? entBase = iEntBase
                                                    .FirstOrDefault(t => t.ID == entL.ID);

                    if (entBase == null)
                    {
                        entBase = new TimeType()
                        {
                            ID = entL.ID,
                            ShortName = entL.ShortName
                        };

                        _db.Add(entBase);
                        iEntBase.Add(entBase);
                    }
                }
            }

            // A failed first save stops the method before any base record is deleted.
            if (!base.Save())
            {
                return false;
            }

            // delete missed base
            List<TimeTypeLang> iEntTranslation = GetList(true);

            // Base records with no remaining translation are removed by the second save.
            foreach (TimeType entBase in iEntBase)
            {
                TimeTypeLang? entT = iEntTranslation
                                            .FirstOrDefault(t => t.ID == entBase.ID);

                if (entT == null)
                {
                    // no translation anymore --> remove base
                    _db.Remove(entBase);
                }
            }

            return base.Save();
        }

        #endregion
    }
}
