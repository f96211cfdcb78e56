/*
 * Serves project role translations and keeps base ProjectRole rows in step with them. GetList
 * copies IsProjectLead from each base row onto its translation; Save creates a base row carrying
 * that flag for each tracked translation lacking one, commits, then removes base rows with no
 * translation in any language and commits again. The constructor-built ProjectRoleController is
 * exposed as BaseController and used by Save.
 */
using TalriVel.DAL;
using TalriVel.Models;

using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class ProjectRoleLangController : MasterDataLangController< ProjectRoleLang >
    {
        private ProjectRoleController _ctrlProjectRole;

        public ProjectRoleLangController( TordeBexContext db ) :
                               base( db )
        {
            _ctrlProjectRole = new ProjectRoleController( db );
        }

        public ProjectRoleController BaseController{ get { return _ctrlProjectRole; } }

        public List< ProjectRoleLang > GetList() 
        {
            // baseOnly true skips the translation lookup, so this call does not come back into
            // this controller.
            var lstBase = new ProjectRoleController( _db ).GetList( true );

            var lstLang = GetList( false );

            foreach( var typeL in lstLang ) {
                var typeBase = lstBase.FirstOrDefault( t => t.ID == typeL.ID );
                if( typeBase != null ) typeL.IsProjectLead = typeBase.IsProjectLead;
            }

            return lstLang;
        }

        public bool Save()
        {
            var lstBase = _ctrlProjectRole.GetList();        

            foreach( var entL in _db.ChangeTracker.Entries().ToList() ) {
                if( entL.Entity is ProjectRoleLang ) {
                
                    ProjectRoleLang typeL = (ProjectRoleLang)entL.Entity;
                    var typeBase = lstBase.FirstOrDefault( t => t.ID == typeL.ID );

                    if( typeBase == null ) {
                        // IsProjectLead for a new base row comes from the translation. Adding it
                        // to lstBase lets a second language with the same ID find it instead of
                        // creating a duplicate.
                        typeBase = new ProjectRole() { ID = typeL.ID, IsProjectLead = typeL.IsProjectLead };
                        _db.Add( typeBase );
                        lstBase.Add( typeBase );
                    }
                }
            }

            // base.Save is needed here because Save alone names this method and would recurse.
            if( base.Save() == false ) return false;

            var lstLang = GetList( true );
            // Base rows created earlier in this call are in lstBase too; their translations keep
            // them from removal here.
            foreach( var entBase in lstBase ) {
                var entL = lstLang.FirstOrDefault( t => t.ID == entBase.ID );
                if( entL == null ) _db.Remove( entBase );
            }

            return base.Save();
        }

        public bool IsUsed( ProjectRoleLang entry )
        {
            // True as soon as any project member has this role.
            return _db.ProjectEmployee.Where( pe => pe.ProjectRole.ID == entry.ID ).FirstOrDefault() != null;
        }
    }
}
