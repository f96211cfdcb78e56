using Microsoft.EntityFrameworkCore;
using TalriVel.Models;
using Xunit;

namespace BackEnd.Tests;

public class DataLayerTests
{
    [Fact]
    public void ChangedThenRemovedRowIsFoundInHistoryAndDeletedRows()
    {
        using var t = new TestDb();
        var emp = new Employee { Firstname = "Ada", Lastname = "Old" };
        t.Db.Employee.Add(emp);
        t.Db.SaveChanges("u1");
        emp.Lastname = "New";
        t.Db.SaveChanges("u2");

        using (var db = t.NewContext())
        {
            // HistoryController.GetHistory: the copy of the previous values points to the row.
            var history = db.Employee.IgnoreQueryFilters().Where(e => e.DeleteDate == null && e.OriginalID == emp.ID).ToList();
            Assert.Equal("Old", Assert.Single(history).Lastname);
            Assert.Equal("u1", history[0].InsertUser);
            Assert.Equal("New", Assert.Single(db.Employee.ToList()).Lastname);
        }

        t.Db.Employee.Remove(emp);
        t.Db.SaveChanges("u3");

        using (var db = t.NewContext())
        {
            Assert.Empty(db.Employee.ToList());
            // HistoryController.GetDeleted: the row itself stays, marked as deleted.
            var deleted = db.Employee.IgnoreQueryFilters().Where(e => e.DeleteDate != null && e.OriginalID == null).ToList();
            Assert.Equal(emp.ID, Assert.Single(deleted).ID);
            Assert.Equal(("New", "u3", "u2"), (deleted[0].Lastname, deleted[0].DeleteUser, deleted[0].InsertUser));
        }
    }

    [Fact]
    public void MasterDataLoadsWithItsTranslations()
    {
        using var t = new TestDb();
        t.Db.Language.AddRange(new Language { ID = "en", Name = "English" }, new Language { ID = "de", Name = "Deutsch" });
        t.Db.IdeaStatus.Add(new IdeaStatus { ID = 4, Short = "D", IsClosed = true });
        t.Db.IdeaStatusLang.AddRange(new IdeaStatusLang { ID = 4, LanguageID = "en", Name = "done" },
                                     new IdeaStatusLang { ID = 4, LanguageID = "de", Name = "erledigt" });
        t.Db.SaveChanges();

        using var db = t.NewContext();
        var status = db.IdeaStatus.Single();
        var texts = db.IdeaStatusLang.Where(l => l.ID == status.ID).OrderBy(l => l.LanguageID).ToList();
        Assert.Equal(new[] { "erledigt", "done" }, texts.Select(l => l.Name));
        Assert.Equal("English", texts[1].Language.Name);
        Assert.True(status.IsClosed);
    }
}
