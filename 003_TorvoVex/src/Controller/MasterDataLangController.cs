/*
 * Serves translation rows that share their ID with a base master-data row. GetList reads the UI
 * language with fallbacks, Add and Delete only stage changes, and the two-argument Save creates
 * missing base rows before its first commit and removes untranslated ones before its second.
 * Subclasses supply the base list and model type.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public abstract class MasterDataLangController< TEntity > where TEntity : MasterDataLangBase
    {
        private const string DEFAULT_LANGUAGEID = "en";
        private const string HOME_LANGUAGEID = "de";

        protected readonly TordeBexContext _db;

        public MasterDataLangController( TordeBexContext db )
        {
            _db = db;
        }

        /// <summary>
        /// Fallback is all-or-nothing: a single row in the UI language stops English and German
        /// from filling gaps. Example: culture fr with no fr rows returns the en rows, and with
        /// none of those the de rows.
        /// </summary>
        public List< TEntity > GetList( bool bAllLanguages = false )
        {
            IQueryable< TEntity > list = _db.Set< TEntity >();

            if( bAllLanguages == false ) 
                list = list.Where( x => x.LanguageID == Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName );

            var lstReturn = list.ToList();

            if( lstReturn.Count == 0 && DEFAULT_LANGUAGEID != Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName ) {
                list = _db.Set< TEntity >();
                list = list.Where( x => x.LanguageID == DEFAULT_LANGUAGEID );
                lstReturn = list.ToList();
            }

            if( lstReturn.Count == 0 && HOME_LANGUAGEID != Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName ) {
                list = _db.Set< TEntity >();
                list = list.Where( x => x.LanguageID == HOME_LANGUAGEID );
                lstReturn = list.ToList();
            }

            return lstReturn;
        }

        public void Add( TEntity entry )
        {
            _db.Set< TEntity >().Add( entry );
        }

        public void Delete( TEntity entry )
        {
            _db.Set< TEntity >().Remove( entry );
        }

        public bool Save()
        {
            _db.SaveChanges();

            return true;
        }

        public bool Save( IEnumerable< MasterDataBase > lstEntities, Type tModel )
        {
            var lstNew = new List< MasterDataBase >();
            // ToList snapshots the tracker, since _db.Add inside the loop changes it; lstNew keeps
            // en and de rows for a new ID 7 from making two base rows.
            foreach( var entLang in _db.ChangeTracker.Entries().ToList() ) {
                if( entLang.Entity is TEntity ) {                    
                    TEntity entityLang = (TEntity)entLang.Entity;
                    var entityBase = lstEntities.FirstOrDefault( t => t.ID == entityLang.ID ) ?? lstNew.FirstOrDefault( t => t.ID == entityLang.ID );

                    if( entityBase == null ) {
                        // tModel needs a public parameterless constructor and a MasterDataBase
                        // base type, or this line throws.
                        entityBase = (MasterDataBase)Activator.CreateInstance(tModel);
                        entityBase.ID = entityLang.ID;
                        _db.Add( entityBase );
                        lstNew.Add( entityBase );
                    }                    
                }
            }

            if( Save() == false ) return false;

            // All languages are read, so deleting the last translation of ID 5 removes base row 5,
            // while any remaining language keeps it.
            var lstLang = GetList( true );
            foreach( var entity in lstEntities ) {
                var entL = lstLang.FirstOrDefault( t => t.ID == entity.ID );
                if( entL == null ) _db.Remove( entity );
            }

            return Save();
        }
    }
}
