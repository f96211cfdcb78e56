using System.Collections.Generic;
using System.Linq;

using TalriVel.Models;

namespace TorvoVex.Controller
{
    /// <summary>
    /// The class representing a controller to access all languages of a Idea status from the 
    /// database.
    /// </summary>
    public class IdeaStatusLangController : MasterDataLangController<IdeaStatusLang>
    {
        # region "members"

        // the attached controller
        IdeaStatusController _ctrlIdeaStatus;

        #endregion

        # region "constructor"

        public IdeaStatusLangController(
                TalriVel.DAL.TordeBexContext db)
            : base(db)
        {
            // The base controller shares the same context, so records it loads are tracked
            // together with the translations.
            _ctrlIdeaStatus = new IdeaStatusController(db);
        }

        #endregion

        #region "public properties"

        /// <summary>
        /// The attached base controller
        /// </summary>
        public IdeaStatusController BaseController
        {
            get
            {
                return _ctrlIdeaStatus;
            }
        }

        #endregion

        #region "public methods"

        /// <summary>
        /// This method retrieves the names for all Idea statuses in addition
        /// to the base data.
        /// </summary>
        /// <returns>List of Idea statuses</returns>
        public new List<IdeaStatusLang> GetList()
        {
            // first, get the base data
            List<IdeaStatus> iEntities = new IdeaStatusController(_db).GetList(true);

            // second, get the translations
            List<IdeaStatusLang> iEntLanguages = GetList(false);

            // third, update the translations by the base data
            foreach (IdeaStatusLang typL in iEntLanguages)
            {
                IdeaStatus? typBase = iEntities
                                               .FirstOrDefault(t => t.ID == typL.ID);

                if (typBase != null)
                {
                    // Short, IsClosed and ShowInBurnDown live on the base record, so they are
                    // copied onto each translation for display and editing.
                    typL.Short = typBase.Short;
                    typL.IsClosed = typBase.IsClosed;
                    typL.ShowInBurnDown = typBase.ShowInBurnDown;
                }
            }

            return iEntLanguages;
        }

        /// <summary>
        /// This method saves the Idea status translations including their base.
        /// </summary>
        /// <returns>true - operation successful. </returns>
        /// <returns>false - operation failed. </returns>
        public bool Save()
        {
            // first save the base
            // second, save the translations
            // same ID needed!

            List<IdeaStatus> iEntBase = _ctrlIdeaStatus.GetList(false);

            // Every tracked translation without a base record of the same ID gets a new base
            // record built from its own fields before the first save.
            foreach (var change in _db.ChangeTracker.Entries().ToList())
            {
                if (change.Entity is IdeaStatusLang)
                {
                    IdeaStatusLang entL = (IdeaStatusLang)change.Entity;
                    IdeaStatus? entBase = iEntBase
                                                    .FirstOrDefault(t => t.ID == entL.ID);

                    if (entBase == null)
                    {
                        entBase = new IdeaStatus()
                                      {
                                          ID = entL.ID,
                                          Short = entL.Short,
                                          IsClosed = entL.IsClosed,
                                          ShowInBurnDown = entL.ShowInBurnDown
                                      };

                        _db.Add(entBase);
                        iEntBase.Add(entBase);
                    }
                }
            }

            // The first save must succeed before orphaned base records are removed, so a failed
            // save leaves the base set untouched.
            if (!base.Save())
            {
                return false;
            }

            // delete missed base
            List<IdeaStatusLang> iEntTranslation = GetList(true);

            // A base record whose ID no longer has any translation is deleted in the second save.
            foreach (IdeaStatus entBase in iEntBase)
            {
                IdeaStatusLang? entT = iEntTranslation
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
