/*
 * Saves staged person title translations through the shared save, which creates missing
 * PersonTitle rows, and reports whether an employee uses a title.
 */
using TalriVel.DAL;
using TalriVel.Models;


using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class PersonTitleLangController : MasterDataLangController< PersonTitleLang >
    {
        public PersonTitleLangController( TordeBexContext db ) :
                               base( db )
        {
        }

        public bool Save()
        {
            var lstBase = new PersonTitleController( _db ).GetList();


            return Save( lstBase, typeof( PersonTitle ) );
        }

        /// <summary>
        /// Employee.PersonTitleID is compared with the translation's ID, which equals the base
        /// title's ID.
        /// </summary>
        public bool IsUsed( PersonTitleLang entry )
        {
            // True as soon as any employee has this title.
            return _db.Employee.Where( e => e.PersonTitleID == entry.ID ).FirstOrDefault() != null;
        }
    }
}
