/*
 * Loads project roles and, unless asked for base rows only, replaces each RoleName with the
 * current-language translation matched by ID; a sorted variant orders the merged list by that
 * name.
 */
using TalriVel.DAL;
using TalriVel.Models;

using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class ProjectRoleController : BaseController< ProjectRole >
    {
        public ProjectRoleController( TordeBexContext db ) : 
                               base( db )
        {
        }

        public List< ProjectRole > GetSortedList()
        {
            return GetList().OrderBy( r => r.RoleName ).ToList();
        }

        /// <summary>
        /// baseOnly true returns stored rows untouched; ProjectRoleLangController.GetList passes it
        /// so the two controllers don't call each other endlessly.
        /// </summary>
        public List< ProjectRole > GetList( bool baseOnly = false )
        {
            var lstBase = base.GetList( null );

            if( baseOnly == false ) {
                var lstLang = new ProjectRoleLangController( _db ).GetList();

                foreach( var typeBase in lstBase ) {
                    var typeL = lstLang.FirstOrDefault( l => l.ID == typeBase.ID );
                    if( typeL != null ) typeBase.RoleName = typeL.RoleName;
                }
            }

            return lstBase;
        }

    }
}
