/*
 * Saves action status language entries together with the merged action status list, and reports
 * whether any action still references a given status.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller;

/// <summary>
/// controller class for Action status language entries
/// </summary>
/// <param name="db">database context</param>
public class ActionStatusLangController(TordeBexContext db) : MasterDataLangController<ActionStatusLang>(db)
{
    public new bool Save()
    {
        var listBase = new ActionStatusController(_db).GetList();

        return Save(listBase, typeof(ActionStatus));
    }

    public bool IsUsed(ActionStatusLang entry)
    {
        // True once one action's Status has the entry's ID; the status is fetched only to test it
        // for null.
        if (_db.Action.Where(x => x.Status.ID == entry.ID).Select(x => x.Status).FirstOrDefault() is null)
        {
            return false;
        }

        return true;
    }
}
