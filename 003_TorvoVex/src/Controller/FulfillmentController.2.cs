/*
 * Loads fulfillment rows and replaces each one's Name with the current-language translation whose
 * ID matches; rows without one keep their stored Name.
 */
using TalriVel.DAL;
using TalriVel.Models;

using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class FulfillmentController : BaseController< Fulfillment >
    {
        public FulfillmentController( TordeBexContext db ) : 
                               base( db )
        {
        }

        public List< Fulfillment > GetList()
        {
            var lstBase = base.GetList( null );

            // This list already falls back to English, then German, when the UI language has no
            // rows at all.
            var lstLang = new FulfillmentLangController( _db ).GetList();

            foreach( var entBase in lstBase ) {
                var entL = lstLang.FirstOrDefault( l => l.ID == entBase.ID );
                if( entL != null ){
                    entBase.Name = entL.Name;
                }
            }

            return lstBase;
        }

    }
}
