/*
 * Lists stored exchange rates and resolves the newest rate between two currencies. GetLatestRate
 * tries the direct pair first. It then falls back to inverting the reverse pair.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    //#############################################################
    public class CurrencyRateController : BaseController<CurrencyRate>
    {
        //#############################################################
        public CurrencyRateController(TordeBexContext db) : base(db)
        {
        }

        #region "Special Controller Methods"
        //#############################################################
        public List<CurrencyRate> GetList()
        {
            // Groups rates by source and then target currency, with the newest date first within
            // each pair.
            return _db.CurrencyRate.OrderBy(r => r.CurrencyIDFrom).ThenBy(r => r.CurrencyIDTo).ThenByDescending(r => r.Date).ToList();
        }
        //#############################################################
        public decimal GetLatestRate(string stCurrencyFrom, string stCurrencyTo)
        {
            // The same currency on both sides always gives 1 without touching the database.
            if (stCurrencyFrom == stCurrencyTo)
            {
                return 1;
            }
            // The newest direct rate is found by sorting all stored rows for the pair in memory
            // after ToList and taking the first.
            CurrencyRate crData = _db.CurrencyRate.Where(r => r.CurrencyIDFrom == stCurrencyFrom).Where(r => r.CurrencyIDTo == stCurrencyTo).ToList().OrderByDescending(r => r.Date).FirstOrDefault();
            if (crData == null)
            {
                crData = _db.CurrencyRate.Where(r => r.CurrencyIDFrom == stCurrencyTo).Where(r => r.CurrencyIDTo == stCurrencyFrom).ToList().OrderByDescending(r => r.Date).FirstOrDefault();
                if (crData == null)
                {
                    // Neither direction is stored, so callers receive 0 rather than null and must
                    // treat 0 as "no rate".
                    return 0;
                }
                // The reverse rate is inverted. For example, a stored EUR→USD rate of 0.8 answers
                // a USD→EUR request with 1 / 0.8 = 1.25.
                return Convert.ToDecimal(1) / crData.Rate;
            }
            return crData.Rate;
        }
        #endregion
    }
}
