/*
 * Adds soft-delete and version history on top of the generic controller for entities derived from
 * ModelHistory. A current row has both DeleteDate and OriginalID null. A deleted row has
 * DeleteDate set. A history version points at its current row through OriginalID. GetList,
 * GetHistory and GetDeleted each pick one of these groups with a query built on the shared
 * context, and Add stamps the client before handing over to the base Add.
 */
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class HistoryController<TEntity> : BaseController<TEntity> where TEntity : ModelHistory
    {
        //#############################################################
        public HistoryController(TordeBexContext db) : base(db)
        {

        }

        //#############################################################
        public bool ExistsRaw(Guid id)
        {
            // IgnoreQueryFilters bypasses any global filters on the context, so this finds a row
            // by ID even if it is soft-deleted or a history version.
            if (_db.Set<TEntity>().IgnoreQueryFilters().FirstOrDefault(i => i.ID == id) == null)
            {
                return false;
            }
            return true;
        }

        //#############################################################
        public new void Add(TEntity entry)
        {
            // Inject Clientinformation
            if (entry.GetType().GetProperty("Client") != null)
            {
                // Reflection handles any entity type that has a Client property. It loads the
                // Client row whose ID equals UserToken.Client.ID, and First throws if that row
                // does not exist. This happens before base.Add, so the entity is stored with the
                // client already set.
                entry.GetType().GetProperty("Client").SetValue(entry, _db.Client.First(c => c.ID == UserToken.Client.ID));

            }
            base.Add(entry);

        }


        //#############################################################
        public new List<TEntity> GetList(Expression<Func<TEntity, bool>> predicate = null)
        {


            // Unlike GetHistory and GetDeleted, this query keeps the context's global filters and
            // auto-includes.
            IQueryable<TEntity> enResult = _db.Set<TEntity>();


            if (predicate != null)
            {
                // Both branches restrict the result to current rows (not deleted, not a history
                // copy). The only difference is whether the caller's predicate is applied first.
                enResult = enResult.Where(predicate).Where(x => x.DeleteDate == null).Where(x => x.OriginalID == null);
            }
            else
            {
                enResult = enResult.Where(x => x.DeleteDate == null).Where(x => x.OriginalID == null);
            }
            return enResult.ToList();
        }

        //#############################################################
        public List<TEntity> GetHistory(Guid originalID, Expression<Func<TEntity, bool>> predicate = null)
        {


            // Global filters are ignored here, and auto-included navigations are not loaded.
            IQueryable<TEntity> enResult = _db.Set<TEntity>().IgnoreQueryFilters().IgnoreAutoIncludes();

            if (predicate != null)
            {
                // Returns the versions stored for the current row originalID that are not deleted.
                enResult = enResult.Where(predicate).Where(x => x.DeleteDate == null).Where(x => x.OriginalID == originalID);
            }
            else
            {
                enResult = enResult.Where(x => x.DeleteDate == null).Where(x => x.OriginalID == originalID);
            }
            return enResult.OrderByDescending(x => x.InsertDate).ToList();
        }
        //#############################################################
        public List<TEntity> GetDeleted(Expression<Func<TEntity, bool>> predicate = null)
        {


            IQueryable<TEntity> enResult = _db.Set<TEntity>().IgnoreQueryFilters().IgnoreAutoIncludes();

            if (predicate != null)
            {
                // Deleted current rows only. History versions of deleted rows are excluded because
                // their OriginalID is set.
                enResult = enResult.Where(predicate).Where(x => x.DeleteDate != null).Where(x => x.OriginalID == null);
            }
            else
            {
                enResult = enResult.Where(x => x.DeleteDate != null).Where(x => x.OriginalID == null);
            }
            // Newest first by InsertDate, as GetHistory does.
            return enResult.OrderByDescending(x => x.InsertDate).ToList();
        }

    }
}
