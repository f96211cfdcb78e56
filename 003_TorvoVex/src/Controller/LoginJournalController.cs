using TalriVel.DAL;
using TalriVel.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TorvoVex.Controller
{
    public class LoginJournalController : BaseController<LoginJournal>
    {
        /// <summary>
        /// Logins from other users or machines count as stale after this many hours.
        /// </summary>
        private const int LOGIN_EXPIRATION_HOURS = 8;

        public LoginJournalController(TordeBexContext db) : base(db) { }

        public List<LoginJournal> GetActive()
        {
            // Open means no logout date yet. Only entries of the current client are returned.
            return _db.LoginJournal.Where(j => j.LogOutDate == null).Where(j => j.ClientID == UserToken.Client.ID).ToList();
        }

        /// <summary>
        /// Meldet eine Journaleintrag ab
        /// </summary>
        /// <param name="loginJournal"></param>
        public void LogOut(LoginJournal loginJournal)
        {
            // Only sets the UTC logout time. The change is written when the context is saved.
            loginJournal.LogOutDate = DateTime.UtcNow;
        }

        /// <summary>
        /// Löscht die aktiven Logins, wenn das der aktuelle Rechner ist und der Benutzer identisch mit dem eröffnen ist.
        /// Andernfalls wird das Logout des Logins geschrieben, wenn mehr als 8 Stunden verstrichen sind
        /// </summary>
        public void ClearActiveLogins()
        {
            List<LoginJournal> lstActiveLogins = GetActive();
            foreach (LoginJournal loginJournal in lstActiveLogins)
            {
                // The user's own login on this machine is closed at once, whatever its age.
                if (loginJournal.WindowsUser == UserToken.UserName && loginJournal.ComputerName == Environment.MachineName)
                {
                    LogOut(loginJournal);
                }
                else
                {
                    // Prüfen, ob das jemals getätigte Login-Datum älter als 8 Stunden ist -> dann aber!
                    DateTime dtLogInDate = loginJournal.LogInDate;
                    // LogInDate is compared with UtcNow, so it must be stored in UTC. A login at
                    // 08:00 counts as stale after 16:00.
                    if (dtLogInDate.AddHours(LOGIN_EXPIRATION_HOURS) < DateTime.UtcNow)
                    {
                        LogOut(loginJournal);
                    }
                }
            }
        }

        /// <summary>
        /// Liefert alle aktiven Windowsbenutzer zurück
        /// </summary>
        /// <param name="lstActiveLogins"></param>
        /// <returns></returns>
        public string GetActiveUsers(List<LoginJournal> lstActiveLogins = null)
        {
            string stUsers = string.Empty;
            // Wenn die Liste der aktiv angemeldeten Benutzer nicht übergeben wurde, dann wird diese erstellt
            if (lstActiveLogins == null) lstActiveLogins = GetActive();
            foreach (LoginJournal loginJournal in lstActiveLogins)
            {
                // Each name is preceded by a line break, so a non-empty result starts with one. No
                // logins give an empty string.
                stUsers = stUsers + Environment.NewLine + loginJournal.WindowsUser;
            }
            return stUsers;
        }
    }
}
