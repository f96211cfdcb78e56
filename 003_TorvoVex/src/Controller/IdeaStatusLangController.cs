/*
 * Manages idea status language entries and keeps the base IdeaStatus rows in step with them.
 * GetList copies the base fields onto each language entry. Save first creates base rows for new
 * language IDs and saves. It then removes base rows that no language entry refers to and saves
 * again.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace TorvoVex.Controller;

public class IdeaStatusLangController : MasterDataLangController<IdeaStatusLang>
{
    /// <summary>
    /// Built on the same context, so the base rows it loads are tracked by the change tracker that
    /// Save commits.
    /// </summary>
    IdeaStatusController _ctrlIdeaStatus;
    public IdeaStatusLangController(TordeBexContext db) : base(db)
    {
        _ctrlIdeaStatus = new(db);
    }

    public IdeaStatusController BaseController
    {
        get { return _ctrlIdeaStatus; }
    }

    public List<IdeaStatusLang> GetList()
    {
        // Base rows only, because the base controller's full GetList calls back into this method.
        var baseList = new IdeaStatusController(_db).GetList(true);
        var list = GetList(false);


        foreach (var typL in list)
        {
            var _tempB = baseList.FirstOrDefault(t => t.ID == typL.ID);

            if (_tempB is not null)
            {
                typL.Short = _tempB.Short;
                typL.IsClosed = _tempB.IsClosed;
                typL.ShowInBurnDown = _tempB.ShowInBurnDown;
            }
        }

        return list;
    }

    public new bool Save()
    {
        List<IdeaStatus> baseStatus = _ctrlIdeaStatus.GetList();

        // ToList takes a snapshot of the tracked entries, so adding base rows inside the loop
        // doesn't change the sequence being enumerated.
        foreach(EntityEntry _entry in _db.ChangeTracker.Entries().ToList())
        {
            if (_entry.Entity is IdeaStatusLang)
            {
                IdeaStatusLang _entL = (IdeaStatusLang)_entry.Entity;

                var _base = baseStatus.FirstOrDefault(t => t.ID == _entL.ID);
                if (_base is null)
                {
                    _base = new IdeaStatus()
                    {
                        ID = _entL.ID,
                        Short = _entL.Short,
                        IsClosed = _entL.IsClosed,
                        ShowInBurnDown = _entL.ShowInBurnDown,
                    };

                    _db.Add(_base);
                    // Also added to the local list, so a later tracked entry with the same ID
                    // reuses this row instead of adding a second one. Base rows that already exist
                    // are not updated from the language entry here.
                    baseStatus.Add(_base);
                }
            }
        }

        // If the first save fails, no cleanup runs and false is returned.
        if (!base.Save())
        {
            return false;
        }

        // Reloaded after the first save. Example: once no language entry with ID 5 is left, base
        // status 5 is removed by the second save.
        var listLang = GetList(true);
        foreach (var entBase in baseStatus)
        {
            if (listLang.FirstOrDefault(t => t.ID == entBase.ID) is null)
            {
                _db.Remove(entBase);
            }
        }

        return base.Save();
    }

    public bool IsUsed(IdeaStatusLang entry)
    {
        if (_db.Idea.Where(i => i.Status.ID == entry.ID).Select(i => i.Status).FirstOrDefault() is null)
        {
            return false;
        }

        return true;
    }
}
