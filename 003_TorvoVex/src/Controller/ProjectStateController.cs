/*
 * Loads project states and, unless asked for base rows only, replaces each Description with the
 * current-language translation matched by ID.
 */
using TalriVel.DAL;
using TalriVel.Models;

using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class ProjectStateController : BaseController< ProjectState >
    {
        public ProjectStateController( TordeBexContext db ) : 
                               base( db )
        {
        }

        public List< ProjectState > GetList( bool baseOnly = false )
        {
            var lstBase = base.GetList( null );

            if( baseOnly == false ) {
                var lstLang = new ProjectStateLangController( _db ).GetList();

                foreach( var typeBase in lstBase ) {
                    var typeL = lstLang.FirstOrDefault( l => l.ID == typeBase.ID );
                    // Only Description is translated; Name stays as stored on the base row.
                    if( typeL != null ) typeBase.Description = typeL.Description;
                }
            }

            return lstBase;
        }

    }
}
