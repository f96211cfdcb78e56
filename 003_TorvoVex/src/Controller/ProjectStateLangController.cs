/*
 * Serves project state translations and keeps base ProjectState rows in step with them. GetList
 * copies each base row's Name onto its translation; Save creates a base row for each tracked
 * translation lacking one, commits, removes base rows with no translation in any language and
 * commits again. IsUsed checks projects and ideas for references to a state.
 */
using TalriVel.DAL;
using TalriVel.Models;

using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class ProjectStateLangController : MasterDataLangController< ProjectStateLang >
    {
        private ProjectStateController _ctrlProjectState;

        public ProjectStateLangController( TordeBexContext db ) :
                               base( db )
        {
            _ctrlProjectState = new ProjectStateController( db );
        }

        public ProjectStateController BaseController{ get { return _ctrlProjectState; } }

        public List< ProjectStateLang > GetList() 
        {
            // baseOnly true avoids calling back into this controller; Name lives on the base row
            // and is copied onto each translation.
            var lstBase = new ProjectStateController( _db ).GetList( true );

            var lstLang = GetList( false );

            foreach( var typeL in lstLang ) {
                var typeBase = lstBase.FirstOrDefault( t => t.ID == typeL.ID );
                if( typeBase != null ) typeL.Name = typeBase.Name;
            }

            return lstLang;
        }

        public bool Save()
        {
            // This list is built before the save; base rows created below are added to it.
            var lstBase = _ctrlProjectState.GetList();        

            foreach( var entL in _db.ChangeTracker.Entries().ToList() ) {
                if( entL.Entity is ProjectStateLang ) {
                
                    ProjectStateLang typeL = (ProjectStateLang)entL.Entity;
                    var typeBase = lstBase.FirstOrDefault( t => t.ID == typeL.ID );

                    if( typeBase == null ){ 
                        // A new base row takes its Name from the translation; adding it to lstBase
                        // means a second language of the same ID finds it.
                        typeBase = new ProjectState() { ID = typeL.ID, Name = typeL.Name }; 
                        _db.Add( typeBase );
                        lstBase.Add( typeBase );
                    } 
                }
            }

            // base.Save is needed here because Save alone names this method and would recurse.
            if( base.Save() == false ) return false;

            var lstLang = GetList( true );
            foreach( var entBase in lstBase ) {
                var entL = lstLang.FirstOrDefault( t => t.ID == entBase.ID );
                if( entL == null ) _db.Remove( entBase );
            }

            return base.Save();
        }

        public bool IsUsed( ProjectStateLang entry )
        {
            // True as soon as a project is in this state or an idea refers to it.
            if( _db.Project.Where( p => p.ProjectState.ID == entry.ID ).FirstOrDefault() != null ) return true;
            // Reached only when no project is in the state; an idea counts whether it refers to
            // the state at creation or as its complete-until state.
            return _db.Idea.Where( i => i.ProjectStateAtCreation.ID == entry.ID || i.ProjectStateCompleteUntil.ID == entry.ID ).FirstOrDefault() != null;
        }
    }
}
