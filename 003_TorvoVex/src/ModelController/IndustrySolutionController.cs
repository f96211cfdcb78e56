/*
 * Reads, loads, deletes and anonymizes IndustrySolution records, and stores XML as encrypted
 * files. Each read method sets Current_Lang through one IndustrySolutionLangController that shares
 * this context, so solutions come back with the row for the current UI culture or its fallback.
 * LoadAllReferences pulls in the image, links, files and language rows, and can include outdated
 * history rows. DeleteDependencies relies on it to remove links, attachments and language rows
 * before the solution itself is deleted. The encryption methods build a combined key and pass it
 * to InnoController's string encryption.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography;
using System.Xml;

namespace TorvoVex.ModelController
{
    /// <summary>
    /// Contains business logic to work with IndustrySolution in a generic way.
    /// Industry Solution will be always returned with the definitions in the current language (or the defined default)
    /// </summary>
    public class IndustrySolutionController : HistoryController<IndustrySolution>
    {
        /// <summary>
        /// First part of the combined key. SaveEncryptedXML and LoadEncryptedXML both join it with
        /// a second fixed part in front of the caller's key.
        /// </summary>
        private const string _keyTRIZ1 = "<encryption-key-part-1>";
        private IndustrySolutionLangController _ctrlLang;
        /// <summary>
        /// The language controller is created once and uses the same context as this controller.
        /// </summary>
        public IndustrySolutionController(TordeBexContext db) : base(db) { _ctrlLang = new IndustrySolutionLangController(db);}
        #region Read IndustrySolutions

        public new IndustrySolution Get(Guid id)
        {
            IndustrySolution indSol = base.Get(id);
            // Looks up the row for the current UI culture's two-letter name, such as "de" under a
            // German culture. If that row is missing, the language controller may fall back to the
            // default or home language, so Current_Lang can end up null.
            indSol.Current_Lang = _ctrlLang.Get(indSol, System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);

            return indSol;
        }
        public List<IndustrySolution> GetList()
        {
            // Read all IndustrySolutions. The view will handle the filtering and the localizations
            return AppendCurrentLang(GetList(null));
        }
        public List<IndustrySolution> GetSolutions(InnoPrinciple ip)
        {
            
            // Joins solutions to the link table on solution ID and keeps the solutions linked to
            // ip. A solution linked to ip more than once is returned once per link.
            return AppendCurrentLang(_db.IndustrySolution
                .Join(_db.InnoPrincipleIndustrySolution, s => s.ID, l => l.IndustrySolutionID, (s, l) => new { s, l })
                .Where(h => h.l.InnoPrincipleID == ip.ID)
                .Select(h => h.s).ToList());
        }
        public List<IndustrySolution> GetSolutions(string searchTerm)
        {
            // Only the exact empty string returns early with an empty list. A whitespace-only term
            // still runs both searches.
            if(searchTerm == string.Empty)
            {
                return new List<IndustrySolution>();
            }
            // see if IndustrySolution match
            List<IndustrySolution> lstSolutions = _db.IndustrySolution.Where(s => s.CustComment.Contains(searchTerm)).ToList();

            // see if IndustrySolutionLang match and append the related IndustrySolution objects that aren't already in return list
            foreach (IndustrySolutionLang item in _db.IndustrySolutionLang.Include(s=>s.IndustrySolution).Where(s => s.LanguageID == System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName).Where(s=>s.Name.Contains(searchTerm) || s.Description.Contains(searchTerm) || s.Keywords.Contains(searchTerm) || s.CatProcess.Contains(searchTerm) || s.CatMaterial.Contains(searchTerm) || s.CatComponent.Contains(searchTerm) || s.CatSystem.Contains(searchTerm)).ToList())
            {
                // Language matching covers only rows for the current UI culture, with no default
                // or home fallback. A solution matched both by CustComment and by a language row
                // is added once, provided both queries return the same instance for it.
                if (!lstSolutions.Contains(item.IndustrySolution)) { lstSolutions.Add(item.IndustrySolution); }
            }
            // Current_Lang is attached after the search. For a match on CustComment alone, it may
            // show a row that did not contain the term.
            return AppendCurrentLang(lstSolutions);
        }
        /// <summary>
        /// Changes and returns the same list. It makes one language query per solution, plus up to
        /// two more when a fallback is needed.
        /// </summary>
        private List<IndustrySolution> AppendCurrentLang(List<IndustrySolution> lstIS)
        {
            foreach (var indSol in lstIS)
            {
                indSol.Current_Lang = _ctrlLang.Get(indSol, System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            }
            return lstIS;
        }

        #endregion

        #region IndustrySolution

        /// <summary>
        /// Fills Image, the three collections and, for every attachment in Files, its file and
        /// language rows. inclHistory decides whether the collection loads bypass the context's
        /// global query filters.
        /// </summary>
        public void LoadAllReferences(IndustrySolution indSol, bool inclHistory = false)
        {
            // Image
            _db.Entry(indSol).Reference(s => s.Image).Load();

            // Collection Loading
            if(inclHistory)
            {
                _db.Entry(indSol).Collection(s => s.InnoPrincipleIndustrySolutions).Query().IgnoreQueryFilters().Load(); // with query filters false to include outdated History Objects
                _db.Entry(indSol).Collection(s => s.Files).Query().IgnoreQueryFilters().Load(); // with query filters false to include outdated History Objects
                _db.Entry(indSol).Collection(s => s.IndustrySolutions_Lang).Query().IgnoreQueryFilters().Load(); // with query filters false to include outdated History Objects

            }
            else
            {
                _db.Entry(indSol).Collection(s => s.InnoPrincipleIndustrySolutions).Load();
                _db.Entry(indSol).Collection(s => s.Files).Load();
                _db.Entry(indSol).Collection(s => s.IndustrySolutions_Lang).Load();

            }
            // load references of each Attachment
            foreach (var isAtt in indSol.Files)
            {
                // The loop covers whatever Files holds after the load above. With inclHistory
                // true, outdated attachments also get their file and language rows loaded.
                _db.Entry(isAtt).Reference(r => r.AttachedFile).Load();
                if (inclHistory)
                {
                    _db.Entry(isAtt).Collection(f => f.IndustrySolutionAttachments_Lang).Query().IgnoreQueryFilters().Load();
                }
                else
                {
                    _db.Entry(isAtt).Collection(f => f.IndustrySolutionAttachments_Lang).Load();
                }
            }
        }

        /// <summary>
        /// Dependents are removed first, then the solution itself through the history base delete.
        /// </summary>
        public void Delete(IndustrySolution indSol)
        {
            DeleteDependencies(indSol);
            base.Delete(indSol);
        }
        private void DeleteDependencies(IndustrySolution indSol)
        {
            // Because history is included, outdated link, attachment and language rows are also in
            // the collections and are deleted along with current ones.
            LoadAllReferences(indSol, true);


            _db.Entry(indSol).Collection(s => s.InnoPrincipleIndustrySolutions).Load();
            InnoPrincipleIndustrySolutionController ips_ctrl = new InnoPrincipleIndustrySolutionController(_db);
            foreach (var item in indSol.InnoPrincipleIndustrySolutions)
            {
                ips_ctrl.Delete(item);
            }

            _db.Entry(indSol).Collection(s => s.Files).Load();
            IndustrySolutionAttachmentController isAtt_ctrl = new IndustrySolutionAttachmentController(_db);
            foreach (var item in indSol.Files)
            {
                // Each attachment delete removes that attachment's language rows before the
                // attachment itself.
                isAtt_ctrl.Delete(item);
            }
            _db.Entry(indSol).Collection(s => s.IndustrySolutions_Lang).Load();
            IndustrySolutionLangController is_lang_ctrl = new IndustrySolutionLangController(_db);
            foreach (var item in indSol.IndustrySolutions_Lang)
            {
                is_lang_ctrl.Delete(item);
            }
        }

        /// <summary>
        /// Detaches the solution, then sets InsertUser to HALE_USER on it and on each link and
        /// attachment in its collections. Only entries already loaded are changed, and language
        /// rows keep their own InsertUser.
        /// </summary>
        public void DetachAndAnonymize(IndustrySolution industrySolution)
        {
            Detach(industrySolution);
            industrySolution.InsertUser = HALE_USER;
            foreach (var item in industrySolution.InnoPrincipleIndustrySolutions)
            {
                item.InsertUser = HALE_USER;
            }
            foreach (var item in industrySolution.Files)
            {
                item.InsertUser = HALE_USER;
            }
        }

        #region Encryption
        /// <summary>
        /// Overwrites stFileName with the encrypted text. LoadEncryptedXML can read it back only
        /// with the same stKey, since both methods build the combined key the same way.
        /// </summary>
        public void SaveEncryptedXML(string stContent, string stKey, string stFileName)
        {
            string _stCombinedKey = _keyTRIZ1 + "<encryption-key-part-2>" + stKey;
            stContent = InnoController.EncryptString(_stCombinedKey, stContent);
            System.IO.File.WriteAllText(stFileName, stContent);
        }
        public XmlDocument LoadEncryptedXML(string stFileName, string stKey)
        {
            var fileContent = System.IO.File.ReadAllText(stFileName);
            string _stCombinedKey = _keyTRIZ1 + "<encryption-key-part-2>" + stKey;
            fileContent = InnoController.DecryptString(_stCombinedKey, fileContent);
            XmlDocument _doc = new XmlDocument();
            // LoadXml throws if the decrypted text is not well-formed XML.
            _doc.LoadXml(fileContent);
            return _doc;
        }
        #endregion
        #endregion
    }
}
