using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a ActionEntry priority from the 
    /// database.
    /// </summary>
    public class ActionPriorityLangController : MasterDataLangController<ActionPriorityLang>
    {
        # region "members"

        // the attached controller
        ActionPriorityController _ctrlActionPriority;

        #endregion

        # region "constructor"

        public ActionPriorityLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
            // The base controller shares the same context as the translations.
            _ctrlActionPriority = new ActionPriorityController(db);
        }

        #endregion

        #region "public properties"

        /// <summary>
        /// The attached base controller
        /// </summary>
        public ActionPriorityController BaseController
        {
            get
            {
                return _ctrlActionPriority;
            }
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method retrieves the names for all ActionEntry priorities in addition
        /// to the base data.
        /// </summary>
        /// <returns>List of ActionEntry priorities</returns>
        public new List<ActionPriorityLang> GetList()
        {
            // first, get the base data
            List<ActionPriority> iEntities = new ActionPriorityController(_db).GetList(true);

            // second, get the translations
            List<ActionPriorityLang> iEntLanguages = GetList(false);

            // third, update the translations by the base data
            foreach (ActionPriorityLang typL in iEntLanguages)
            {
                ActionPriority? typBase = iEntities
                                               .FirstOrDefault(t => t.ID == typL.ID);

                if (typBase != null)
                {
                    // Short is kept on the base record, and this copies it onto the translation.
                    typL.Short = typBase.Short;
                }
            }

            return iEntLanguages;
        }

        /// <summary>
        /// This method saves the ActionEntry priority translations including their base.
        /// </summary>
        /// <returns>true - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // first save the base
            // second, save the translations
            // same ID needed!

            List<ActionPriority> iEntBase = _ctrlActionPriority.GetList(false);

            // A tracked translation without a base record of the same ID gets a new base built
            // from its ID and Short.
            foreach (var change in _db.ChangeTracker.Entries().ToList())
            {
                if (change.Entity is ActionPriorityLang)
                {
                    ActionPriorityLang entL = (ActionPriorityLang)change.Entity;
                    ActionPriority? entBase = iEntBase
                                                    .FirstOrDefault(t => t.ID == entL.ID);

                    if (entBase == null)
                    {
                        entBase = new ActionPriority()
                        {
                            ID = entL.ID,
                            Short = entL.Short
                        };

                        _db.Add(entBase);
                        iEntBase.Add(entBase);
                    }
                }
            }

            // If the first save fails, the method stops before any base record is removed.
            if (!base.Save())
            {
                return false;
            }

            // delete missed base
            List<ActionPriorityLang> iEntTranslation = GetList(true);

            // A base record left without any translation after the save is deleted by the second
            // save.
            foreach (ActionPriority entBase in iEntBase)
            {
                ActionPriorityLang? entT = iEntTranslation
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
