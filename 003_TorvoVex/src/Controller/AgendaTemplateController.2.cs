/*
 * Loads agenda templates and replaces each one's Name and TemplateText with the current-language
 * translation that has the same ID.
 */
using TalriVel.DAL;
using TalriVel.Models;

using System.Collections.Generic;
using System.Linq;

using Microsoft.EntityFrameworkCore;

namespace TorvoVex.Controller
{
    public class AgendaTemplateController : BaseController< AgendaTemplate >
    {
        public AgendaTemplateController( TordeBexContext db ) : 
                               base( db )
        {
        }

        public List< AgendaTemplate > GetList()
        {
            var lstBase = base.GetList( null );

            var lstLang = new AgendaTemplateLangController( _db ).GetList();

            foreach( var entBase in lstBase ) {
                // A linear search per base row; rows with no matching translation keep their
                // stored Name and TemplateText.
                var entL = lstLang.FirstOrDefault( l => l.ID == entBase.ID );
                if( entL != null ){
                    entBase.Name = entL.Name;
                    entBase.TemplateText = entL.TemplateText;
                }
            }

            return lstBase;
        }

    }
}
