/*
 * Finds the language row of an industry-solution attachment. If the requested language is missing,
 * it can fall back to other languages. Get first queries by the given language ID. When
 * readDefaults is true, it then tries the default language ID and after that the home language ID,
 * and it stops at the first row found.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;

using Microsoft.EntityFrameworkCore;
using System.Threading;

namespace TorvoVex.ModelController
{
    public class IndustrySolutionAttachmentLangController : HistoryController<IndustrySolutionAttachmentLang>
    {
        public IndustrySolutionAttachmentLangController(TordeBexContext db) : base(db) { }

        public IndustrySolutionAttachmentLang Get(IndustrySolutionAttachment isAtt, string lang, bool readDefaults = true)
        {
            IndustrySolutionAttachmentLang isAtt_lang = _db.IndustrySolutionAttachmentLang.Where(a => a.IndustrySolutionAttachment == isAtt).Where(a => a.LanguageID == lang).FirstOrDefault();

            // A fallback runs only if nothing has been found yet and its language ID differs from
            // the current UI culture's two-letter name. The check uses the thread culture, not the
            // lang argument.
            if (readDefaults)
            {
                // see if the default language is defined and if that isn't the current culture
                if (isAtt_lang == null && LanguageConstants.DEFAULT_LANGUAGEID != Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    isAtt_lang = _db.IndustrySolutionAttachmentLang.Where(a => a.IndustrySolutionAttachment == isAtt).Where(a => a.LanguageID == LanguageConstants.DEFAULT_LANGUAGEID).FirstOrDefault();
                }
                // see if the home language is defined and if that isn't the current culture
                if (isAtt_lang == null && LanguageConstants.HOME_LANGUAGEID != Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    isAtt_lang = _db.IndustrySolutionAttachmentLang.Where(a => a.IndustrySolutionAttachment == isAtt).Where(a => a.LanguageID == LanguageConstants.HOME_LANGUAGEID).FirstOrDefault();
                }
            }
            // The result is null if no row exists for the requested language or for any fallback
            // that was tried.
            return isAtt_lang;
        }
    }
}
