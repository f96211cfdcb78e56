/*
 * Saves staged fulfillment translations through the shared save, passing the merged base list and
 * Fulfillment so missing base rows get created.
 */
using TalriVel.DAL;
using TalriVel.Models;


using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class FulfillmentLangController : MasterDataLangController< FulfillmentLang >
    {
        public FulfillmentLangController( TordeBexContext db ) :
                               base( db )
        {
        }

        public bool Save()
        {
            var lstBase = new FulfillmentController( _db ).GetList();


            return Save( lstBase, typeof( Fulfillment ) );
        }
    }
}
