/*
 * Tracks database record locks for the current user through one shared instance. Lock asks the
 * LockController for a lock and remembers each model it wins, so later calls for that model skip
 * the database. Unlock, Delete and ClearLocks release locks in the database and drop matching
 * local entries only when the release succeeds.
 */
using TalriVel.DAL;
using TalriVel.Models;
using Lock = TalriVel.Models.Lock;
using TorvoVex;
using TorvoVex.Controller;
using QualeMex;

namespace TordeBex
{
    public sealed class Locking
    {
        private readonly TordeBexContext _db;
        private readonly LockController _controller;
        /// <summary>
        /// Models this instance holds locks on; an entry is added only after the controller returns
        /// a lock owned by UserToken.UserName.
        /// </summary>
        private List<ModelBase> _lockModels;

        /// <summary>
        /// Private by default, so the only instance is the one built in Nested;
        /// UserToken.ConnectionString must already be set when Instance is first read, since the
        /// context is created no later than that.
        /// </summary>
        Locking()
        {
            _db = new TordeBexContext(UserToken.ConnectionString);
            _controller = new LockController(_db);
            _lockModels = new List<ModelBase>();
        }

        public static Locking Instance
        {
            get
            {
                return Nested.instance;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public bool Lock (ModelBase model)
        {
            bool bRet = false;
            // Is the model in the Lock list, in which case it is already locked for this user
            if (_lockModels.Contains(model))
            {
                return true;
            }

            // Not in list, so call the controller to lock it
            Lock objLock = _controller.RequestLock(model);
            // A null lock means the request failed, while a lock naming another WindowsUser means
            // someone else holds the row; both cases show a message and return false.
            if (objLock == null )
            {
                CommonMsg.LockSetError();
            }
            else if (objLock.WindowsUser != UserToken.UserName)
            {
                CommonMsg.LockedByAnotherUser(objLock.WindowsUser);
            }
            else
            {
                // Add it to the Locked model list
                _lockModels.Add (model);
                bRet= true;
            }
            return bRet;
        }

        //////////////////////////////////////////////////////////////////////////
        public void Unlock (ModelBase model)
        {
            if (model != null)
            {
                // The local entry is removed only if the database release succeeds, so after a
                // failure Lock still treats the model as held and returns true without asking the
                // controller.
                if (_controller.ReleaseLock(model))
                {
                    if (_lockModels.Contains(model))
                    {
                        _lockModels.Remove(model);
                    }
                }
                else
                {
                    CommonMsg.LockDeleteError();
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public void Delete (Lock objLock)
        {
            if (_controller.DeleteLock(objLock))
            {
                // Iterates over a copy because removing from _lockModels inside a foreach over the
                // list itself would throw; every model whose name and ID match the lock is
                // dropped.
                foreach (ModelBase model in _lockModels.ToList())
                {
                    if (objLock.ObjectName == model.ModelName() && objLock.RowID == model.ID)
                    {
                        _lockModels.Remove(model);
                    }
                }
            }
            else
            {
                CommonMsg.LockDeleteError();
            }
        }

        //////////////////////////////////////////////////////////////////////////
        public List<Lock> GetLocks ()
        {
            return _controller.GetLocks();
        }

        //////////////////////////////////////////////////////////////////////////
        public void ClearLocks (string stUserName)
        {
            // Deletes in the database and drops matching entries from the local list; failures are
            // not reported.
            foreach (Lock objLock in _controller.GetLocks(stUserName))
            {
                if (_controller.DeleteLock(objLock))
                {
                    _lockModels.RemoveAll(model => objLock.ObjectName == model.ModelName() && objLock.RowID == model.ID);
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        private class Nested
        {
            /// <summary>
            /// Built once by the runtime's static initialization of Nested, which completes before
            /// Instance can return it.
            /// </summary>
            internal static readonly Locking instance = new Locking();
        }


    }
}
