/*
 * Adds currency lookups to the generic controller. These cover a lookup by ID, a lookup by ID or
 * symbol, and a check of whether any client uses the currency as its default.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    //#############################################################
    public class CurrencyController : BaseController<Currency>
    {
        //#############################################################
        public CurrencyController(TordeBexContext db) : base(db)
        {
        }

        #region "Special Controller Methods"
        //#############################################################
        public Currency GetSingle(string stID)
        {
            // Returns null when no currency has this ID. ToList loads every match before the first
            // one is taken.
            return _db.Currency.Where(c => c.ID == stID).ToList().FirstOrDefault();
        }
        //---------------------------------------------------------------------------
        public bool IsUsed(Currency entry)
        {

            // A currency counts as used once one client has it as DefaultCurrencyID. If no client
            // matches, the result is null and the method returns false.
            if (_db.Client.Where(x => x.DefaultCurrencyID == entry.ID).Select(x => x.DefaultCurrency).FirstOrDefault() == null)
            {
                return false;
            }
            return true;
        }
        public Currency? Find(string IDorSymbol)
        {
            // One string is compared against both ID and Symbol, so the first entry in GetList
            // order that matches either field wins. The method returns null when none does.
            return GetList().FirstOrDefault(c => c.ID == IDorSymbol || c.Symbol == IDorSymbol);
        }
        #endregion
    }
}
