/*
 * Generic base for entity controllers, wrapping one TordeBexContext supplied by the caller. Reads
 * use Find or a LINQ predicate on the entity's set. Add and Delete only mark entities in the
 * context, and nothing reaches the database until Save calls SaveChanges with a user name.
 * Controllers built with the same context share its pending changes, so changes made through
 * several controllers persist together.
 */
using TalriVel;
using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace TorvoVex.Controller
{
    public abstract class BaseController<TEntity> where TEntity : class
    {
        /// <summary>
        /// Set only by the constructor that takes a context; the parameterless constructor leaves
        /// it null.
        /// </summary>
        protected readonly TordeBexContext _db;
        protected const string HALE_USER = "DevUser";

        public BaseController()
        {
        }

        public BaseController(TordeBexContext db)
        {
            this._db = db;
        }

        /// <summary>
        /// Builds a new context from UserToken.ConnectionString that is separate from _db and its
        /// tracked changes.
        /// </summary>
        protected TordeBexContext CreateContext()
        {
            return new TordeBexContext(UserToken.ConnectionString);
        }

        public TordeBexContext GetDBContext
        {
            get { return _db; }
        }

        /// <summary>
        /// Find returns an already tracked entity if there is one; otherwise it queries by key and
        /// returns null when nothing matches.
        /// </summary>
        public TEntity Get(int id)
        {
            return _db.Set<TEntity>().Find(id);
        }
        public TEntity Get(Guid id)
        {
            return _db.Set<TEntity>().Find(id);
        }

        /// <summary>
        /// new Guid throws for a null or malformed string; for example, "abc" raises a
        /// FormatException.
        /// </summary>
        public TEntity Get(string guid)
        {
            return Get(new Guid(guid));
        }

        /// <summary>
        /// With no predicate, the whole set is returned; the query runs only at ToList.
        /// </summary>
        public List<TEntity> GetList(Expression<Func<TEntity, bool>> predicate = null)
        {
            IQueryable<TEntity> items = _db.Set<TEntity>();

            if (predicate != null)
            {
                items = items.Where(predicate);
            }

            return items.ToList();
        }
        public void Add(TEntity entry)
        {
            _db.Set<TEntity>().Add(entry);
        }

        public void Delete(TEntity entry)
        {
            _db.Set<TEntity>().Remove(entry);
        }

        /// <summary>
        /// Works on a copy, so removing entities does not disturb the loop even if entries changes
        /// while they are being removed.
        /// </summary>
        public void Delete(List<TEntity> entries)
        {
            List<TEntity> lstWork = new List<TEntity>();
            foreach (TEntity e in entries)
            {
                lstWork.Add(e);
            }
            while (lstWork.Count > 0)
            {
                TEntity e = lstWork[0];
                Delete(e);
                lstWork.RemoveAt(0);
            }
        }
        /// <summary>
        /// Method for deleting a observable collection
        /// </summary>
        /// <param name="entries"></param>
        public void Delete(ObservableCollection<TEntity> entries)
        {
          // Deletes from a snapshot, then clears the passed collection so it no longer holds the
          // removed entities.
          List<TEntity> lstWork = entries.ToList();
          for( int i=0; i < lstWork.Count; i++)
            {
                TEntity e = lstWork[i];
                Delete(e);
            }
          entries.Clear();
        }

        /// <summary>
        /// Saves under the current UserToken user name and returns true whenever SaveChanges does
        /// not throw.
        /// </summary>
        public bool Save()
        {
            Save(UserToken.UserName);
            return true;
        }

        public void Save(string userId)
        {
            _db.SaveChanges(userId);
        }

        public void Detach(Object entry)
        {
            // Stops tracking the entity, so later SaveChanges calls ignore it.
            _db.Entry(entry).State = EntityState.Detached;
        }
    }
}
