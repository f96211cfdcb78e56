/*
 * Reports whether any client still refers to a country, by querying clients on the shared context.
 */
using TordeBexLocal;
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
    public class CountryController : BaseController<Country>
    {
        //#############################################################
        public CountryController(TordeBexContext db) : base(db)
        {

        }
        #region "Special Controller Methods"
        //---------------------------------------------------------------------------
        public bool IsUsed(Country entry)
        {

            // True only when a client with this CountryID exists and its projected Country is
            // non-null. With no matching clients, FirstOrDefault yields null and the method
            // returns false.
            if (_db.Client.Where(x => x.CountryID == entry.ID).Select(x => x.Country).FirstOrDefault() == null)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
