using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class IdeaRelationLangController(TordeBexContext db) : MasterDataLangController<IdeaRelationLang>(db)
{
    public new bool Save()
    {
        var listBase = new IdeaRelationController(_db).GetList();

        // Needs at least one base entry: First throws on an empty list, and its runtime type
        // selects the base type.
        return Save(listBase, listBase.First().GetType());
    }

    public bool IsUsed(IdeaRelationLang entry)
    {
        if (_db.Idea.Where(i => i.Relation.ID == entry.ID).Select(i => i.Relation).FirstOrDefault() is null)
        {
            return false;
        }

        return true;
    }
}
