/*
 * Loads person titles and replaces each one's Title with the current-language translation matched
 * by ID, using English or German rows when the UI language has none.
 */
using TalriVel.DAL;
using TalriVel.Models;

using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class PersonTitleController : BaseController< PersonTitle >
    {
        public PersonTitleController( TordeBexContext db ) : 
                               base( db )
        {
        }

        public List< PersonTitle > GetList()
        {
            var lstBase = base.GetList( null );

            var lstLang = new PersonTitleLangController( _db ).GetList();

            foreach( var entBase in lstBase ) {
                var entL = lstLang.FirstOrDefault( l => l.ID == entBase.ID );
                // Titles without a matching translation keep their stored value.
                if( entL != null ) entBase.Title = entL.Title;
            }

            return lstBase;
        }

    }
}
