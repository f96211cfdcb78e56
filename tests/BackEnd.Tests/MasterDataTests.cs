using System.Security;
using System.Security.Cryptography;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using Xunit;
using Action = TalriVel.Models.Action;

namespace BackEnd.Tests;

/// <summary>
/// Master data with translations, session and administration jobs, as winMasterData, winLogin,
/// winSettings and winUserRoles call them.
/// </summary>
public class MasterDataTests
{
    [Fact]
    public void FirstEntryOfAKindIsSavedAndReadInTheCurrentLanguageOrItsFallback()
    {
        using var t = new TestDb();
        Login.As(t.Db);
        var ctrl = new ActionStatusLangController(t.Db);
        ctrl.Add(new ActionStatusLang { ID = 1, LanguageID = "en", Name = "open" });
        Assert.True(ctrl.Save());
        ctrl.Add(new ActionStatusLang { ID = 1, LanguageID = "de", Name = "offen" });
        Assert.True(ctrl.Save());

        using var db = t.NewContext();
        Assert.Equal(1, Assert.Single(db.ActionStatus.ToList()).ID);
        Login.SetCulture("de");
        Assert.Equal("offen", Assert.Single(new ActionStatusController(db).GetList()).Name);
        Login.SetCulture("fr");
        Assert.Equal("open", Assert.Single(new ActionStatusController(db).GetList()).Name);

        // A base row whose last translation is removed goes with it.
        var ctrl2 = new ActionStatusLangController(db);
        foreach (var l in ctrl2.GetList(true)) ctrl2.Delete(l);
        ctrl2.Save();
        Assert.Empty(t.NewContext().ActionStatus.ToList());

        // Two languages of a new entry saved together make one base row.
        ctrl2.Add(new ActionStatusLang { ID = 2, LanguageID = "en", Name = "done" });
        ctrl2.Add(new ActionStatusLang { ID = 2, LanguageID = "de", Name = "erledigt" });
        Assert.True(ctrl2.Save());
        var roles = new ProjectRoleLangController(db);
        roles.Add(new ProjectRoleLang { ID = 1, LanguageID = "en", RoleName = "lead" });
        roles.Add(new ProjectRoleLang { ID = 1, LanguageID = "de", RoleName = "Leitung" });
        Assert.True(roles.Save());
        Assert.Equal((2, 1), (Assert.Single(t.NewContext().ActionStatus.ToList()).ID, Assert.Single(t.NewContext().ProjectRole.ToList()).ID));
    }

    [Fact]
    public void EntriesInUseAreReported()
    {
        using var t = new TestDb();
        Login.As(t.Db);
        t.Db.IdeaRisk.Add(new IdeaRisk { ID = 2 });
        t.Db.ActionStatus.Add(new ActionStatus { ID = 3 });
        t.Db.AIModel.Add(new AIModel { ID = 1, Name = "m", Description = "" });
        t.Db.Set<AIModelLang>().Add(new AIModelLang { ID = 1, LanguageID = "de" });
        var project = Login.NewProject(t.Db, "P");
        // an idea without a status that uses the risk
        t.Db.Idea.Add(new Idea { Number = "1", ClientID = project.ClientID, Project = project, RiskCost = t.Db.IdeaRisk.Local.Single() });
        t.Db.SaveChanges("u");

        Assert.True(new IdeaRiskLangController(t.Db).IsUsed(new IdeaRiskLang { ID = 2 }));
        Assert.False(new IdeaRiskLangController(t.Db).IsUsed(new IdeaRiskLang { ID = 1 }));
        Assert.False(new ActionStatusLangController(t.Db).IsUsed(new ActionStatusLang { ID = 3 }));
        t.Db.Action.Add(new Action { Description = "a", ClientID = project.ClientID, Status = t.Db.ActionStatus.Find(3) });
        t.Db.SaveChanges("u");
        Assert.True(new ActionStatusLangController(t.Db).IsUsed(new ActionStatusLang { ID = 3 }));
        // "de" is only used by a text of an AI model
        Assert.True(new LanguageController(t.Db).IsUsed(t.Db.Language.Find("de")));
        // an AI model is used when the settings name it
        t.Db.AIModel.Add(new AIModel { ID = 2, Name = "n", Description = "" });
        UserToken.Settings.AI_Model = "n";
        t.Db.SaveChanges("u");
        Assert.Equal((false, true), (new AIModelLangController(t.Db).IsUsed(new AIModelLang { ID = 1 }), new AIModelLangController(t.Db).IsUsed(new AIModelLang { ID = 2 })));
    }

    [Fact]
    public void CurrencyRateIsTheLatestOrTheInverseOfTheOtherDirection()
    {
        using var t = new TestDb();
        Login.As(t.Db);
        var ctrl = new CurrencyRateController(t.Db);
        ctrl.Add(new CurrencyRate { CurrencyIDFrom = "EUR", CurrencyIDTo = "USD", Rate = 1.1m, Date = new DateTime(2024, 1, 1) });
        ctrl.Add(new CurrencyRate { CurrencyIDFrom = "EUR", CurrencyIDTo = "USD", Rate = 1.25m, Date = new DateTime(2025, 1, 1) });
        ctrl.Save();

        Assert.Equal(1.25m, ctrl.GetLatestRate("EUR", "USD"));
        Assert.Equal(0.8m, ctrl.GetLatestRate("USD", "EUR"));
        Assert.Equal(1m, ctrl.GetLatestRate("USD", "USD"));
        Assert.Equal(0m, ctrl.GetLatestRate("EUR", "CHF"));
        Assert.Equal(new[] { 1.25m, 1.1m }, ctrl.GetList().Select(r => r.Rate));
    }

    [Fact]
    public void WeightsAreConvertedBetweenUnits()
    {
        Assert.Equal(2.20462, WeightConverter.Dynamic(1, "kg", "Pounds"), 5);
        Assert.Equal(453.592, WeightConverter.Dynamic(1, " lbs", "Grams"), 3);
        Assert.Equal(2, WeightConverter.Dynamic(32, "Ounces", "Pounds"));
        Assert.Equal(7, WeightConverter.Dynamic(7, "g", "g"));
        Assert.Throws<InvalidOperationException>(() => WeightConverter.Dynamic(1, "kg", "oz"));
    }

    [Fact]
    public void AuthorizationFollowsTheRolesOfTheLogin()
    {
        using var t = new TestDb();
        Login.As(t.Db, "jane");
        t.Db.AuthObject.AddRange(new AuthObject { ID = 1, Name = "All" }, new AuthObject { ID = 3, Name = "Idea" }, new AuthObject { ID = 4, Name = "Task" });
        t.Db.AuthActivity.AddRange(new AuthActivity { ID = 1, Name = "All" }, new AuthActivity { ID = 2, Name = "Display" }, new AuthActivity { ID = 3, Name = "Edit" });
        var jane = new Employee { Firstname = "Jane", Lastname = "Doe", WindowsUser = "jane", ClientID = UserToken.Client.ID };
        t.Db.UserRole.Add(new UserRole { Employee = jane, AuthRole = new AuthRole { Name = "idea edit", AuthObjectID = 3, AuthActivityID = 3 } });
        t.Db.UserRole.Add(new UserRole { Employee = jane, AuthRole = new AuthRole { Name = "task all", AuthObjectID = 4, AuthActivityID = 1 } });
        t.Db.SaveChanges("u");

        // as winLogin reads them: no administrator exists yet, so one is appended
        var ctrl = new UserRoleController(t.Db);
        UserToken.UserRoles = ctrl.GetByUser("jane");
        Assert.Equal(2, UserToken.UserRoles.Count);
        Assert.True(UserToken.CheckAuth(enAuthObject.Idea, enAuthActivity.Edit));
        Assert.True(UserToken.CheckAuth(enAuthObject.Idea, enAuthActivity.Display));
        Assert.True(UserToken.CheckAuth(enAuthObject.EffectRule, enAuthActivity.Warning)); // as winIdea asks
        Assert.True(UserToken.CheckAuth(enAuthObject.Task, enAuthActivity.Edit));
        Assert.False(UserToken.CheckAuth(enAuthObject.Project, enAuthActivity.Display));
        Assert.False(UserToken.IsAdmin());

        Assert.True(ctrl.CheckAppendAdmin(UserToken.UserRoles));
        Assert.True(UserToken.CheckAuth(enAuthObject.Project, enAuthActivity.Edit));
        UserToken.UserRoles = null;
        Assert.False(UserToken.CheckAuth(enAuthObject.Idea, enAuthActivity.Display));
    }

    [Fact]
    public void LoginJournalClosesOwnAndStaleLoginsAndListsActiveUsers()
    {
        using var t = new TestDb();
        var client = Login.As(t.Db, "me");
        var ctrl = new LoginJournalController(t.Db);
        // as winLogin writes them: the login date is not set
        LoginJournal Entry(string user, string pc) =>
            new() { ClientID = client.ID, WindowsUser = user, ComputerName = pc, Culture = "en" };
        ctrl.Add(Entry("me", Environment.MachineName));
        var old = Entry("old", "pc2");
        old.LogInDate = DateTime.UtcNow.AddHours(-9);
        ctrl.Add(old);
        ctrl.Add(Entry("bob", "pc3"));
        ctrl.Save();

        ctrl.ClearActiveLogins();
        ctrl.Save();

        var active = new LoginJournalController(t.NewContext()).GetActive();
        Assert.Equal("bob", Assert.Single(active).WindowsUser);
        Assert.Equal(Environment.NewLine + "bob", ctrl.GetActiveUsers());
    }

    [Fact]
    public void ErrorIsLoggedAsTheErrorHandlerLogsIt()
    {
        using var t = new TestDb();
        Login.As(t.Db);
        Exception ex;
        try { throw new InvalidOperationException("failed"); } catch (Exception e) { ex = e; }

        // the members QualeMex.Common.ShowException sets
        var ctrl = new ErrorLogController(t.Db);
        ctrl.Add(new ErrorLog { Message = ex.Message, Source = ex.Source, StackTrace = string.Empty, WindowsUser = UserToken.UserName, Culture = "en", AppVersion = "" });
        ctrl.Save();
        Assert.Equal(Environment.MachineName, Assert.Single(t.NewContext().ErrorLog.ToList()).ComputerName);
    }

    [Fact]
    public void RecordLockIsRequestedRefusedToAnotherUserAndReleased()
    {
        using var t = new TestDb();
        var client = Login.As(t.Db, "anna");
        var project = Login.NewProject(t.Db, "P");
        t.Db.SaveChanges("anna");

        var lockAnna = new LockController(t.Db).RequestLock(project);
        Assert.Equal(("anna", "Project", client.ID), (lockAnna.WindowsUser, lockAnna.ObjectName, lockAnna.ClientID));

        UserToken.UserName = "ben";
        var ctrlBen = new LockController(t.NewContext());
        Assert.Equal("anna", ctrlBen.RequestLock(project).WindowsUser);
        Assert.True(ctrlBen.ReleaseLock(project));
        Assert.Single(ctrlBen.GetLocks());

        UserToken.UserName = "anna";
        var ctrlAnna = new LockController(t.NewContext());
        Assert.Single(ctrlAnna.GetLocks("anna"));
        Assert.True(ctrlAnna.ReleaseLock(project));
        Assert.Empty(new LockController(t.NewContext()).GetLocks());
    }

    [Fact]
    public void LicenseThatIsNotSignedByTheKeyOrIsNoLicenseIsRefused()
    {
        string dir = Directory.CreateTempSubdirectory().FullName;
        string key = Path.Combine(dir, "key.xml"), file = Path.Combine(dir, "license.xml");
        // a public key only; nothing is signed with it
        File.WriteAllText(key, DSA.Create(1024).ToXmlString(false));
        string terms = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("{\"NumberOfUsers\":99}"));
        File.WriteAllText(file, $"<License><LicenseTerms>{terms}</LicenseTerms><Signature>{Convert.ToBase64String(new byte[40])}</Signature></License>");

        var ex = Assert.Throws<SecurityException>(() => License.GetLicenseTerms(file, key));
        Assert.Equal("Signature Not Verified!", ex.Message);

        File.WriteAllText(file, "<Settings><NumberOfUsers>99</NumberOfUsers></Settings>");
        Assert.Throws<InvalidOperationException>(() => License.GetLicenseTerms(file, key));
    }
}
