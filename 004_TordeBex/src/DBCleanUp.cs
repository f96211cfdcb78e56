/*
 * Keeps a TordeBexContext passed in by the caller for cleanup work, and CleanUp returns a new,
 * empty list of ModelBase on every call, whatever stMigration holds.
 */
using TalriVel.DAL;
using TalriVel.Models;

namespace TordeBex
{
    public class DBCleanUp
    {
        protected readonly TordeBexContext _db;

        public DBCleanUp(TordeBexContext db)
        {
            _db = db;
        }

        public List<ModelBase> CleanUp(string stMigration = "")
        {
            List<ModelBase> ModelsChanges = new List<ModelBase>();
            return ModelsChanges;
        }

        private void RecalculateIdeas()
        {
        }

        private void OrphanEmployees()
        {
        }
    }
}
