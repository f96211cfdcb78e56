/*
 * Saves idea relation language entries with the merged relation list, and checks whether any idea
 * still uses a relation.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

public class IdeaRelationLangController(TordeBexContext db) : MasterDataLangController<IdeaRelationLang>(db)
{
    public new bool Save()
    {
        var listBase = new IdeaRelationController(_db).GetList();

        return Save(listBase, typeof(IdeaRelation));
    }

    public bool IsUsed(IdeaRelationLang entry)
    {
        // Used means at least one idea's Relation has the entry's ID.
        if (_db.Idea.Where(i => i.Relation.ID == entry.ID).Select(i => i.Relation).FirstOrDefault() is null)
        {
            return false;
        }

        return true;
    }
}
