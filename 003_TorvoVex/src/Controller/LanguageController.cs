/*
 * Reads Language data through the shared context. GetIDList returns only the ID column of every
 * language. IsUsed probes a fixed series of tables that hold a language key and stops at the first
 * table that references the given entry, so at most twenty-three queries run for an unused
 * language.
 */
using TalriVel.DAL;
using TalriVel.Models;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Controller
{
    public class LanguageController : BaseController<Language>
    {
        public LanguageController(TordeBexContext db) : base(db){}

        /// <summary>
        /// Returns the IDs as strings in no specified order, or an empty list when no languages
        /// exist.
        /// </summary>
        public List<string> GetIDList()
        {
            return _db.Language.Select(l => l.ID).ToList();
        }

        /// <summary>
        /// Prüft, ob der entry noch in irgenwelchen Einstellungen gesetzt ist.
        /// Wenn ja, dann können hier keine Mappings mehr verändert werden.
        /// </summary>
        /// <param name="entry"></param>
        /// <returns>true wenn die Sprache genutzt wird, sonst false</returns>
        public bool IsUsed(Language entry)
        {
            // Each check filters one table by its language key and takes the first related
            // Language. A non-null result means at least one row references the entry, so the
            // method returns true without querying the remaining tables.
            if (_db.ActionPriorityLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            // AIModelLang is reached through Set<T>() rather than a named context property, but it
            // is filtered the same way.
            if (_db.Set<AIModelLang>().Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.ActionStatusLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.AgendaTemplateLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            // Client is checked through DefaultLanguageID instead of LanguageID, so a language set
            // as a client's default also counts as used.
            if (_db.Client.Where(l => l.DefaultLanguageID == entry.ID).Select(l => l.DefaultLanguage).FirstOrDefault() != null) return true;
            if (_db.CostPriorityLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            // Feature, FeatureGroup and InnoPrinciple rows carry LanguageID directly and are
            // checked like the Lang tables.
            if (_db.Feature.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.FeatureGroup.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.FulfillmentLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.IdeaRelationLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.IdeaRiskLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.IdeaStatusLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.IndustrySolutionAttachmentLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.IndustrySolutionLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.InnoPrinciple.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.PersonTitleLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.ProcurementTypeLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.ProductEntryTypeLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.ProjectPriorityLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.ProjectRoleLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.ProjectStateLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.ShiftModelLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            if (_db.TimeTypeLang.Where(l => l.LanguageID == entry.ID).Select(l => l.Language).FirstOrDefault() != null) return true;
            // Reached only when no checked table references the entry. A table with a language key
            // that has no check above reports its languages as unused.
            return false;
        }
    }
}
