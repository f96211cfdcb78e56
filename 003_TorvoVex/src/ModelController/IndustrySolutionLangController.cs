/*
 * Returns an industry solution's language row; IndustrySolutionController uses it to fill
 * Current_Lang. Get first tries the requested language. When readDefaults is true and nothing is
 * found, it tries the default language ID and then the home language ID, keeping the first match.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using Microsoft.EntityFrameworkCore;
using System.Threading;

namespace TorvoVex.ModelController
{
    public class IndustrySolutionLangController : HistoryController<IndustrySolutionLang>
    {
        public IndustrySolutionLangController(TordeBexContext db) : base(db) { }
        public IndustrySolutionLang Get(IndustrySolution indSol, string lang, bool readDefaults = true)
        {
            IndustrySolutionLang indSol_lang = _db.IndustrySolutionLang.Where(s => s.IndustrySolution == indSol).Where(s => s.LanguageID == lang).FirstOrDefault();

            // Each fallback is skipped when its ID equals the current UI culture's two-letter
            // name. Example: with lang "en", a "de" culture and "de" as the default, the default
            // lookup does not run.
            if (readDefaults)
            {
                // see if the default language is defined and if that isn't the current culture
                if (indSol_lang == null && LanguageConstants.DEFAULT_LANGUAGEID != Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    indSol_lang = _db.IndustrySolutionLang.Where(s => s.IndustrySolution == indSol).Where(s => s.LanguageID == LanguageConstants.DEFAULT_LANGUAGEID).FirstOrDefault();
                }
                // see if the home language is defined and if that isn't the current culture
                if (indSol_lang == null && LanguageConstants.HOME_LANGUAGEID != Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    indSol_lang = _db.IndustrySolutionLang.Where(s => s.IndustrySolution == indSol).Where(s => s.LanguageID == LanguageConstants.HOME_LANGUAGEID).FirstOrDefault();
                }
            }
            // Null if readDefaults is false and the requested row is missing, or if no row exists
            // for the requested language or any fallback that was tried.
            return indSol_lang;
        }
    }
}
