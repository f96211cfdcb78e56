/*
 * Adds two things to the language-aware master-data controller for InnoPrinciple: a list that can
 * start with a blank entry, and a lookup of the principles linked to a given industry solution.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using Microsoft.EntityFrameworkCore;

namespace TorvoVex.ModelController
{
    public class InnoPrincipleController : MasterDataLangController<InnoPrinciple>
    {
        public InnoPrincipleController(TordeBexContext db) : base(db) { }

        public new List<InnoPrinciple> GetList(bool bIncludeEmptyRow = false)
        {
            var lst = base.GetList(false);
            // The blank entry is a new, unsaved object with ID 0 and an empty Name, inserted at
            // index 0 so it precedes every item from the base list.
            if (bIncludeEmptyRow) { lst.Insert(0,new InnoPrinciple() { ID = 0, Name = string.Empty }); }
            return lst;
        }

        public List<InnoPrinciple> GetInnoPrinciples(IndustrySolution indSol)
        {
            // One row per link, so a principle linked to indSol twice appears twice; results are
            // ordered by principle ID.
            return _db.InnoPrinciple
                .Join(_db.InnoPrincipleIndustrySolution, p => p.ID, l => l.InnoPrincipleID, (p, l) => new { p, l })
                .Where(h => h.l.IndustrySolutionID == indSol.ID)
                .OrderBy(h=>h.p.ID)
                .Select(h => h.p).ToList();
        }
    }
}
