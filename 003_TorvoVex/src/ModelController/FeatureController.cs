/*
 * Serves Feature records through the shared language-aware master-data controller, adding only a
 * constructor that hands over the database context.
 */
using TalriVel.DAL;
using TalriVel.Models;
using TorvoVex.Controller;


namespace TorvoVex.ModelController
{
    public class FeatureController : MasterDataLangController<Feature>
    {
        public FeatureController(TordeBexContext db) : base(db) { }
    }
}
