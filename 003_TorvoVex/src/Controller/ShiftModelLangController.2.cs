/*
 * Serves shift model translations and keeps base ShiftModel rows in step with them. GetList copies
 * the shift count, shift duration and workdays per year from each base row onto its translation;
 * Save creates a base row from those values for each tracked translation lacking one, commits,
 * then removes base rows with no translation in any language and commits again.
 */
using TalriVel.DAL;
using TalriVel.Models;

using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class ShiftModelLangController : MasterDataLangController< ShiftModelLang >
    {
        private ShiftModelController _ctrlShiftModel;

        public ShiftModelLangController( TordeBexContext db ) :
                               base( db )
        {
            _ctrlShiftModel = new ShiftModelController( db );
        }

        public ShiftModelController BaseController{ get { return _ctrlShiftModel; } }

        public List< ShiftModelLang > GetList() 
        {
            // baseOnly true avoids calling back into this controller while the numeric fields are
            // read from the base rows.
            var lstBase = new ShiftModelController( _db ).GetList( true );

            var lstLang = GetList( false );

            foreach( var typeL in lstLang ) {
                var typeBase = lstBase.FirstOrDefault( t => t.ID == typeL.ID );
                if( typeBase != null ){ 
                    typeL.NoOfShifts = typeBase.NoOfShifts;
                    typeL.ShiftDurationMin = typeBase.ShiftDurationMin;
                    typeL.WorkdaysPerYear = typeBase.WorkdaysPerYear;
                }
            }

            return lstLang;
        }

        public bool Save()
        {
            var lstBase = _ctrlShiftModel.GetList();        
            // lstNew holds base rows created in this call apart from lstBase, so the removal loop
            // below checks only rows that existed before.
            var lstNew = new List< ShiftModel >();

            foreach( var entL in _db.ChangeTracker.Entries().ToList() ) {
                if( entL.Entity is ShiftModelLang ) {
                
                    ShiftModelLang typeL = (ShiftModelLang)entL.Entity;
                    var typeBase = lstBase.FirstOrDefault( t => t.ID == typeL.ID ) ?? lstNew.FirstOrDefault( t => t.ID == typeL.ID );

                    if( typeBase == null ){ 
                        // The numeric shift fields for a new base row are taken from the
                        // translation, which GetList filled from the base row.
                        typeBase = new ShiftModel() { 
                            ID = typeL.ID, 
                            NoOfShifts = typeL.NoOfShifts, 
                            ShiftDurationMin = typeL.ShiftDurationMin,
                            WorkdaysPerYear = typeL.WorkdaysPerYear
                        }; 
                        _db.Add( typeBase );
                        lstNew.Add( typeBase );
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
    }
}
