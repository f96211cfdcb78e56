/*
 * Saves staged agenda template translations through the shared save, passing the merged base list
 * and AgendaTemplate so missing base rows get created.
 */
using TalriVel.DAL;
using TalriVel.Models;


using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class AgendaTemplateLangController : MasterDataLangController< AgendaTemplateLang >
    {
        public AgendaTemplateLangController( TordeBexContext db ) :
                               base( db )
        {
        }

        public bool Save()
        {
            var lstBase = new AgendaTemplateController( _db ).GetList();


            return Save( lstBase, typeof( AgendaTemplate ) );
        }
    }
}
