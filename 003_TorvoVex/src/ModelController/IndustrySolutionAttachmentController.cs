/*
 * Deletes an industry-solution attachment together with its per-language rows. Delete loads the
 * attachment's language collection, removes each row through an
 * IndustrySolutionAttachmentLangController built on the same context, and then passes the
 * attachment itself to the history base delete.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using Microsoft.EntityFrameworkCore;
using System.Security.Cryptography;

namespace TorvoVex.ModelController
{
    public class IndustrySolutionAttachmentController : HistoryController<IndustrySolutionAttachment>
    {        
        public IndustrySolutionAttachmentController(TordeBexContext db) : base(db) { }

        public void Delete(IndustrySolutionAttachment att)
        {
            // The language rows are removed first, before the attachment they belong to.
            DeleteDependencies(att);
            base.Delete(att);
        }
        private void DeleteDependencies(IndustrySolutionAttachment att)
        {
            // Load Lang 
            _db.Entry(att).Collection(a => a.IndustrySolutionAttachments_Lang).Load();
            IndustrySolutionAttachmentLangController isAttLang_ctrl = new IndustrySolutionAttachmentLangController(_db);
            foreach (var item in att.IndustrySolutionAttachments_Lang)
            {
                isAttLang_ctrl.Delete(item);
            }
        }
    }
}
