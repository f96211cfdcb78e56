using TalriVel.DAL;
using TalriVel.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Lock = TalriVel.Models.Lock;

namespace TorvoVex.Controller
{
    public class LockController : BaseController<Lock>
    {
        public LockController(TordeBexContext db) : base(db){}

        private string GetModelName(ModelBase model)
        {
            return model.GetType().Name;
        }

        /// <summary>
        /// Versucht einen Lock vom derzeitigen Model anzufordern. 
        /// Liefert null, wenn es nicht geklappt hat
        /// </summary>
        /// <param name="model"></param>
        public Lock RequestLock(ModelBase model)
        {
            if (model == null)
                return null;

            // Locks are matched by object name and row ID only, not by client.
            Lock objLock = ReadLock(model.ModelName(), model.ID);

            // Wenn es noch keinen Lock gibt, dann eintragen
            if (objLock == null)
            {
                // Guid.Empty marks a lock valid for all clients. GetLocks includes such rows for
                // every client.
                objLock = new Lock
                {
                    // Falls Anforderung client dependent ist, ID des Kunden eintragen, andernfalls leer für alle Kunde
                    ClientID = model.LockClientDependent ? UserToken.Client.ID : Guid.Empty,
                    ObjectName = model.ModelName(),
                    RowID = model.ID,
                    WindowsUser = UserToken.UserName
                };

                Add(objLock);

                // A failed save yields null, the same result as a missing model.
                if (Save())
                    return objLock;
                else
                    return null;
            }

            // An existing lock is returned unchanged, even when another Windows user set it.
            // WindowsUser shows who holds it.
            return objLock;
        }

        /// <summary>
        /// Liest einen in der DB hinterlegten Lock aus
        /// </summary>
        /// <param name="stObjectName"></param>
        /// <param name="rowID"></param>
        /// <returns></returns>
        private Lock ReadLock(string stObjectName, Guid rowID)
        {
            return _db.Lock.Where(l => l.ObjectName == stObjectName).Where(l => l.RowID == rowID).FirstOrDefault();
        }

        /// <summary>
        /// Liefert alle Lockeinträge zurück
        /// </summary>
        /// <returns></returns>
        public List<Lock> GetLocks()
        {
            return _db.Lock.Where(l => l.ClientID == UserToken.Client.ID || l.ClientID == Guid.Empty).ToList();
        }

        /// <summary>
        /// Liefert die Lockeinträge des angegebenen Users zurück
        /// </summary>
        /// <returns></returns>
        public List<Lock> GetLocks(string stUserName)
        {
            return _db.Lock.Where(l => l.ClientID == UserToken.Client.ID || l.ClientID == Guid.Empty).Where(l => l.WindowsUser == stUserName).ToList();
        }

        /// <summary>
        /// Entfernt einen Lock (zum Beispiel wenn das Objekt final gesichert ist)
        /// </summary>
        /// <param name="model"></param>
        public bool ReleaseLock(ModelBase model)
        {
            if (model != null)
            {
                Lock objLock = ReadLock(model.ModelName(), model.ID);
                // Unbedingt darauf achten, dass der Lock von dem Windowsbenutzer gesetzt wurde, der ihn wieder löschen will!
                if (objLock != null && objLock.WindowsUser == UserToken.UserName)
                {
                    Delete(objLock);
                    return Save();
                }
            }
            // Returns true also when there was no model, no lock, or a lock held by someone else,
            // so true does not prove a deletion.
            return true;
        }

        /// <summary>
        /// Löscht den angegebenen Locks unabhängig vom aktuellen Windowsuser und Objektname
        /// </summary>
        /// <param name="lockObj"></param>
        public bool DeleteLock(Lock lockObj)
        {
            if (lockObj != null)
            {
                // Deletes the lock whoever holds it, unlike ReleaseLock.
                Delete(lockObj);
                return Save();
            }
            // A null lock counts as success.
            return true;
        }
    }
}
