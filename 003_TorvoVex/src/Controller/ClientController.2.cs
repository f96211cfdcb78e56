/*
 * Entity controllers that share one TordeBexContext, each built on BaseController or
 * HistoryController and adding its own queries. Deleting a client first deletes its projects,
 * employees and organizations through their own controllers on the same context. Currency rates
 * are found as a direct pair or as the inverse of the reverse pair. The login journal finds the
 * open sessions of the current UserToken client, closes the ones that are stale or belong to this
 * user and machine, and lists their user names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    //**********************************************************************
    public class ClientController : HistoryController<Client>
    //**********************************************************************
    {
        /// <summary>
        /// The context goes to the base, and every controller created in this class reuses the same
        /// _db.
        /// </summary>
        public ClientController(TordeBexContext db) : base(db) { }

        /// <summary>
        /// Dependent rows are deleted before the client, so none of them is left pointing at a
        /// deleted client.
        /// </summary>
        public void Delete(Client client)
        {
            DeleteDependencies(client);

            base.Delete(client);
        }

        //*****************************************************
        private void DeleteDependencies(Client client)
        //*****************************************************
        {
            _db.Entry(client);

            ProjectController projectController = new ProjectController(_db);

            // Each project is removed through the project controller's own Delete rather than
            // directly on the context.
            foreach (Project project in projectController.GetList(p => p.Client == client))
            {
                projectController.Delete(project);
            }

            EmployeeController employeeController = new EmployeeController(_db);

            foreach (Employee employee in employeeController.GetList(p => p.Client == client))
            {
                employeeController.Delete(employee);
            }

            OrganizationController organizationController = new OrganizationController(_db);

            foreach (Organization organization in organizationController.GetList(p => p.Client == client))
            {
                organizationController.Delete(organization);
            }
        }
    }

    //**********************************************************************
    public class CountryController : BaseController<Country>
    //**********************************************************************
    {
        public CountryController(TordeBexContext db) : base(db) { }
    }

    //**********************************************************************
    public class CurrencyController : BaseController<Currency>
    //**********************************************************************
    {
        public CurrencyController(TordeBexContext db) : base(db) { }

        /// <summary>
        /// Matches are loaded into memory and the first is taken, so this returns null when no
        /// currency has that ID.
        /// </summary>
        public Currency GetSingle(string stID)
        {
            return _db.Currency.Where(c => c.ID == stID).ToList().FirstOrDefault();
        }
    }

    //**********************************************************************
    public class CurrencyRateController : BaseController<CurrencyRate>
    //**********************************************************************
    {
        public CurrencyRateController(TordeBexContext db) : base(db) { }

        /// <summary>
        /// Rows are grouped by source currency, then by target currency, with the newest rate first
        /// within each pair.
        /// </summary>
        public List<CurrencyRate> GetList()
        {
            return _db.CurrencyRate
                    .OrderBy(r => r.CurrencyIDFrom)
                    .ThenBy(r => r.CurrencyIDTo)
                    .ThenByDescending(r => r.Date)
                    .ToList();
        }

        /// <summary>
        /// Lookup order: same currency gives 1, then the latest direct rate, then the inverse of
        /// the latest reverse rate. For example, with only B→A at 0.8 stored, A→B gives 1/0.8 =
        /// 1.25. If no rate exists either way, the result is 0, so callers must treat 0 as "not
        /// found".
        /// </summary>
        public decimal GetLatestRate(string stCurrencyFrom, string stCurrencyTo)
        {
            if (stCurrencyFrom == stCurrencyTo)
                return 1;

            // Check for rate with from -> to
            CurrencyRate rate = _db.CurrencyRate.Where(r => r.CurrencyIDFrom == stCurrencyFrom).Where(r => r.CurrencyIDTo == stCurrencyTo).ToList()
                                           .OrderByDescending(r => r.Date).FirstOrDefault();

            if (rate == null)
            {
                // Check for rate with to -> form
                rate = _db.CurrencyRate.Where(r => r.CurrencyIDFrom == stCurrencyTo).Where(r => r.CurrencyIDTo == stCurrencyFrom).ToList()
                                              .OrderByDescending(r => r.Date).FirstOrDefault();

                if (rate == null)
                    return 0; // no rate found

                return Convert.ToDecimal(1) / rate.Rate;
            }

            return rate.Rate;
        }
    }

    //**********************************************************************
    public class LanguageController : BaseController<Language>
    //**********************************************************************
    {
        public LanguageController(TordeBexContext db) : base(db) { }
    }

    //**********************************************************************
    public class BinaryDataController : BaseController<BinaryData>
    //**********************************************************************
    {
        public BinaryDataController(TordeBexContext db) : base(db) { }

        /// <summary>
        /// Returns the first record whose Data matches the given array, or null if there is none.
        /// </summary>
        public BinaryData GetByContent(byte[] Data)
        {
            return _db.BinaryData.Where(b => b.Data == Data).ToList().FirstOrDefault();
        }
    }

    //**********************************************************************
    public class LoginJournalController : BaseController<LoginJournal>
    //**********************************************************************
    {
        /// <summary>
        /// Hours after login after which an open session from another user or machine counts as
        /// stale.
        /// </summary>
        const int LOGIN_EXPIRATION_HOURS = 8;

        public LoginJournalController(TordeBexContext db) : base(db) { }

        /// <summary>
        /// A session is active while its LogOutDate is null, and only the current UserToken
        /// client's sessions are returned.
        /// </summary>
        public List<LoginJournal> GetActive()
        {
            return _db.LoginJournal.Where(j => j.LogOutDate == null).Where(j => j.Client == UserToken.Client).ToList();
        }

        public void LogOut(LoginJournal loginJournal)
        {
            // This only sets the date on the entity and does not save the context.
            loginJournal.LogOutDate = DateTime.UtcNow;
        }

        /// <summary>
        /// The current Windows user's sessions on this machine are closed whatever their age, and
        /// any other session is closed once it is stale. For example, a login at 01:00 UTC expires
        /// at 09:00, so at 09:30 it is logged out. Saving is left to the caller.
        /// </summary>
        public void ClearActiveLogins()
        {
            foreach (LoginJournal loginJournal in GetActive())
            {
                if (loginJournal.WindowsUser == UserToken.UserName && loginJournal.ComputerName == Environment.MachineName)
                {
                    LogOut(loginJournal);
                }
                else if (loginJournal.LogInDate.AddHours(LOGIN_EXPIRATION_HOURS) < DateTime.UtcNow)
                {
                    LogOut(loginJournal);
                }
            }
        }

        /// <summary>
        /// Each user name is preceded by a newline, so a non-empty result starts with one, and no
        /// sessions gives an empty string. Passing a list that is already loaded avoids a second
        /// query.
        /// </summary>
        public string GetActiveUsers(List<LoginJournal> lstActiveLogins = null)
        {
            string stUsers = string.Empty;

            if (lstActiveLogins == null)
                lstActiveLogins = GetActive();

            foreach (LoginJournal loginJournal in lstActiveLogins)
            {
                stUsers += Environment.NewLine + loginJournal.WindowsUser;
            }

            return stUsers;
        }
    }

    //**********************************************************************
    public class ErrorLogController : BaseController<ErrorLog>
    //**********************************************************************
    {
        public ErrorLogController(TordeBexContext db) : base(db) { }
    }
}
