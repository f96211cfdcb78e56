/*
 * Gives history-controller access to InnoPrincipleIndustrySolution link rows;
 * IndustrySolutionController deletes these one by one when it removes a solution.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace TorvoVex.ModelController
{
    public class InnoPrincipleIndustrySolutionController : HistoryController<InnoPrincipleIndustrySolution>
    {
        public InnoPrincipleIndustrySolutionController(TordeBexContext db) : base(db) { }
    }
}
