/*
 * Manages shift model language entries and keeps the base ShiftModel rows matching them. GetList
 * fills each language entry with the shift count, shift duration and workdays of its base row.
 * Save adds base rows for new language IDs, saves, then removes base rows left without a language
 * entry and saves again.
 */
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace TorvoVex.Controller;

public class ShiftModelLangController : MasterDataLangController<ShiftModelLang>
{
    ShiftModelController _ctrlShiftModel;
    public ShiftModelLangController(TordeBexContext db) : base(db)
    {
        _ctrlShiftModel = new(db);
    }

    public ShiftModelController BaseController
    {
        get { return _ctrlShiftModel; }
    }

    /// <summary>
    /// loads all shift model language entries from the database
    /// </summary>
    /// <returns>list of entries</returns>
    public List<ShiftModelLang> GetList()
    {
        // baseOnly true avoids the merge in ShiftModelController, which would call back into this
        // method.
        var baseList = new ShiftModelController(_db).GetList(true);
        var list = GetList(false);


        foreach (var typL in list)
        {
            var _tempB = baseList.FirstOrDefault(t => t.ID == typL.ID);

            if (_tempB is not null)
            {
                // Only these three fields come from the base row; the language entry's own texts
                // are kept.
                typL.NoOfShifts = _tempB.NoOfShifts;
                typL.ShiftDurationMin = _tempB.ShiftDurationMin;
                typL.WorkdaysPerYear = _tempB.WorkdaysPerYear;
            }
        }

        return list;
    }

    public new bool Save()
    {
        // Loaded with language data. Rows created below are appended, so later tracked entries
        // with the same ID find them instead of creating duplicates.
        List<ShiftModel> baseShifts = _ctrlShiftModel.GetList();

        foreach(EntityEntry _entry in _db.ChangeTracker.Entries().ToList())
        {
            if (_entry.Entity is ShiftModelLang)
            {
                ShiftModelLang _entL = (ShiftModelLang)_entry.Entity;

                var _base = baseShifts.FirstOrDefault(t => t.ID == _entL.ID);
                // A tracked language entry with a new ID gets a base row built from its own shift
                // values; base rows that already exist are left as loaded.
                if (_base is null)
                {
                    _base = new ShiftModel()
                    {
                        ID = _entL.ID,
                        NoOfShifts = _entL.NoOfShifts,
                        ShiftDurationMin = _entL.ShiftDurationMin,
                        WorkdaysPerYear = _entL.WorkdaysPerYear,
                    };

                    _db.Add(_base);
                    baseShifts.Add(_base);
                }
            }
        }

        // On failure the cleanup is skipped and false is returned.
        if (!base.Save())
        {
            return false;
        }

        var listLang = GetList(true);
        foreach (var entBase in baseShifts)
        {
            if (listLang.FirstOrDefault(t => t.ID == entBase.ID) is null)
            {
                // Example: if language entries remain only for IDs 1 and 2, a base row with ID 3
                // is removed here.
                _db.Remove(entBase);
            }
        }

        return base.Save();
    }

    public bool IsUsed(ShiftModelLang entry)
    {
        // True once any project's ShiftModel has the entry's ID.
        if (_db.Project.Where(x => x.ShiftModel.ID == entry.ID).Select(x => x.ShiftModel).FirstOrDefault() is null)
        {
            return false;
        }

        return true;
    }
}
