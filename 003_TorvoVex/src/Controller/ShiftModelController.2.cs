/*
 * Loads shift models and, unless asked for base rows only, replaces each one's Name and
 * Description with the current-language translation matched by ID.
 */
using TalriVel.DAL;
using TalriVel.Models;

using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class ShiftModelController : BaseController< ShiftModel >
    {
        public ShiftModelController( TordeBexContext db ) : 
                               base( db )
        {
        }

        public List< ShiftModel > GetList( bool baseOnly = false )
        {
            var lstBase = base.GetList( null );

            if( baseOnly == false ) {
                var lstLang = new ShiftModelLangController( _db ).GetList();

                foreach( var typeBase in lstBase ) {
                    var typeL = lstLang.FirstOrDefault( l => l.ID == typeBase.ID );
                    // Both text fields come from the translation; the numeric shift fields stay as
                    // stored on the base row.
                    if( typeL != null ){ 
                        typeBase.Name = typeL.Name;
                        typeBase.Description = typeL.Description;
                    }
                }
            }

            return lstBase;
        }

    }
}
