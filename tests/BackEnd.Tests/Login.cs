using System.Diagnostics;
using System.Globalization;
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using Xunit;

// UserToken is process-wide session state, so tests that set it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests;

/// <summary>
/// Leaves UserToken as winLogin does after a successful login (behind the license check), on a
/// client, its master data and the settings row that the test database then holds.
/// </summary>
static class Login
{
    public static Client As(TordeBexContext db, string user = "tester")
    {
        db.Language.AddRange(new Language { ID = "en", Name = "English" }, new Language { ID = "de", Name = "Deutsch" });
        db.Country.Add(new Country { ID = "DE", Name = "Germany" });
        db.Currency.AddRange(new Currency { ID = "EUR", Name = "Euro", Symbol = "€" }, new Currency { ID = "USD", Name = "Dollar", Symbol = "$" });
        var client = new Client { Name = "Client", CountryID = "DE", DefaultCurrencyID = "EUR", DefaultLanguageID = "en", DefaultLengthUnit = "mm" };
        db.Client.Add(client);
        db.Settings.Add(new Settings { ID = 0 });
        db.SaveChanges(user);

        SetCulture("en");
        UserToken.UserName = user;
        UserToken.FileVersionInfo = FileVersionInfo.GetVersionInfo(typeof(UserToken).Assembly.Location);
        UserToken.LicenseTerms = new LicenseTerms { ActiveModules = "EPC", NumberOfUsers = 5, LicenseExpiry = DateTime.Today.AddYears(1) };
        UserToken.JiraApi = null;
        UserToken.PlannerApi = null;
        UserToken.Settings = db.Settings.Find(0);
        UserToken.Client = client;
        UserToken.UserRoles = new();
        return client;
    }

    public static void SetCulture(string name) =>
        Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = new CultureInfo(name);

    /// <summary>
    /// A project as the project overview's new line leaves it (winProjectOverview.dgProject_LoadingRow),
    /// with the name and the start of production typed in, added through the project controller.
    /// </summary>
    public static Project NewProject(TordeBexContext db, string name)
    {
        var p = new Project { Name = name };
        p.Description = p.Comment = p.Customer = p.Keywords = p.SpecificGoals = string.Empty;
        p.ShiftModelName = p.ConceptPath = p.DFAFile = p.BD_MeetingTitle = string.Empty;
        p.CreationDate = p.SOP = DateTime.Today;
        p.ProjectCurrency = p.HourlyRateCur = p.HourlyRateDevCur = UserToken.Client.DefaultCurrencyID;
        p.ProjectWeightUnit = UserToken.Client.DefaultWeightUnit;
        p.ProjectLengthUnit = UserToken.Client.DefaultLengthUnit;
        p.YearlyInterestRate = 0;
        p.SOP = new DateTime(2025, 1, 1);
        new ProjectController(db).Add(p);
        return p;
    }
}
