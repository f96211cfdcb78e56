/*
 * Keeps row locks in the Lock table, found by object name and row ID. RequestLock returns any
 * existing lock, or else creates one stamped with the current user name and, for client-dependent
 * models, the client. ReleaseLock removes a lock only when the current user holds it, while
 * DeleteLock removes whatever lock it is given. GetLocks lists the current client's locks plus
 * client-independent ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TalriVel.DAL;
using TalriVel.Models;

namespace TorvoVex.Controller
{
    public class LockController : BaseController<Lock>
    {
        public LockController(TordeBexContext db) : base(db)
        {
        }

        private string GetModelName(ModelBase model)
        {
            return model.GetType().Name;
        }

        public Lock RequestLock(ModelBase model)
        {
            if (model == null)
            {
                return null;
            }

            // An existing lock is returned unchanged even if another user holds it, so its
            // WindowsUser shows who owns it.
            var lockObj = ReadLock(model.ModelName(), model.ID);

            if (lockObj == null)
            {
                var newLockObj = new Lock()
                {
                    ClientID = model.LockClientDependent ? UserToken.Client.ID : Guid.Empty,
                    ObjectName = model.ModelName(),
                    RowID = model.ID,
                    WindowsUser = UserToken.UserName
                };
                Add(newLockObj);

                if (Save())
                {
                    return newLockObj;
                }
                else
                {
                    // A failed Save yields null, the same result as a null model.
                    return null;
                }
            }
            else
            {
                return lockObj;
            }
        }

        private Lock ReadLock(string stObjectName, System.Guid rowID)
        {
            return _db.Lock.Where(l => l.ObjectName == stObjectName)
                .Where(l => l.RowID == rowID)
                .FirstOrDefault();
        }

        public List<Lock> GetLocks()
        {
            return _db.Lock.Where(l => l.ClientID == UserToken.Client.ID || l.ClientID == Guid.Empty).ToList();
        }

        public List<Lock> GetLocks(string stUserName)
        {
            return _db.Lock.Where(l => l.ClientID == UserToken.Client.ID || l.ClientID == Guid.Empty)
                .Where(l => l.WindowsUser == stUserName).ToList();
        }

        public bool ReleaseLock(ModelBase model)
        {
            if (model != null)
            {
                var lockObj = ReadLock(model.ModelName(), model.ID);

                if (lockObj != null && lockObj.WindowsUser == UserToken.UserName)
                {
                    Delete(lockObj);
                    return Save();
                }
            }

            // True is also returned when there was nothing to release or another user holds the
            // lock, so true does not mean a lock was removed.
            return true;
        }

        public bool DeleteLock(Lock lockObj)
        {
            if (lockObj != null)
            {
                Delete(lockObj);
                return Save();
            }

            return true;
        }
    }
}
