/*
 * Provides data access for actions, their assignments and files, and for authorization roles, on
 * top of a generic controller that wraps one TordeBexContext. Queries read straight from the
 * context. Add and Delete only stage changes, which persist when Save passes a user name to the
 * context's SaveChanges. Several methods read the process-wide UserToken, so its Client and
 * UserName should be set first. Deleting an action first stages removal of its assignments and
 * files through controllers sharing the same context, so everything lands in one save.
 */
using TalriVel.Models;
using TalriVel.DAL;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.ChangeTracking;
namespace TorvoVex.Controller;

using System;
using System.Linq.Expressions;


#pragma warning disable 1591

public class ActionController : HistoryController<TalriVel.Models.Action>
{
    public ActionController(TordeBexContext db) : base(db)
    {
		
	}

    /// <summary>
    /// Loads each navigation explicitly, one query per Load call. PersonTitle is loaded only when a
    /// Responsible exists. Each file's Attached_File is loaded after the Files collection, so the
    /// loop has entries to walk.
    /// </summary>
    public void LoadAllReferences(TalriVel.Models.Action action)
    {
        _db.Entry(action).Reference(a => a.Status).Load();
        _db.Entry(action).Reference(a => a.Priority).Load();
        _db.Entry(action).Reference(a => a.Responsible).Load();
        _db.Entry(action).Collection(a => a.Files).Load();

        if(action.Responsible != null)
        {
            _db.Entry(action.Responsible).Reference(a => a.PersonTitle).Load();
        }

        foreach(ActionFile file in action.Files)
        {
            _db.Entry(file).Reference(a => a.Attached_File).Load();
        }
    }

    public List<TalriVel.Models.Action> GetList()
	{
		// Limits the list to the current UserToken.Client; with no client set, the filter compares
		// against null.
		return GetList(a => a.Client == UserToken.Client);
	}

    public List<TalriVel.Models.Action> GetByIdea(Guid ideaID)
    {
        // Reaches actions through the assignment table and returns them ordered by DueDate,
        // earliest first.
        return _db.ActionAssign.Where(a => a.IdeaID == ideaID)
            .Select(a => a.Action).OrderBy(a => a.DueDate)
            .ToList();
    }

    /// <summary>
    /// Unlike GetList, this and GetByMeeting apply no client filter and no ordering.
    /// </summary>
    public List<TalriVel.Models.Action> GetByEmployee(Guid employeeID)
    {
        return _db.Action.Where(a => a.Responsible.ID == employeeID)
            .ToList();
    }

    public List<TalriVel.Models.Action> GetByProjectEmployee(Guid projectID, Guid employeeID)
    {
        // Returns one entry per matching assignment, so an action assigned to two ideas of the
        // same project appears twice.
        return _db.ActionAssign.Where(a => a.Action.Responsible.ID == employeeID)
            .Where(a => a.Idea.Project.ID == projectID)
            .Select(a => a.Action)
            .ToList();
    }
    
    public List<TalriVel.Models.Action> GetByMeeting(Guid meetingID)
    {
        return _db.Action.Where(a => a.Meeting.ID == meetingID)
            .ToList();
    }

    /// <summary>
    /// Hides the inherited Delete rather than overriding it, so dependencies are staged for removal
    /// only when it is called through an ActionController reference. Nothing reaches the database
    /// until Save.
    /// </summary>
    public void Delete(TalriVel.Models.Action action)
    {
        DeleteDependencies(action);
        base.Delete(action);
    }

    /// <summary>
    /// remove all child objects
    /// </summary>
    private void DeleteDependencies(TalriVel.Models.Action action)
    {
        //----------Assigned to Ideas-------------------------
        EntityEntry<TalriVel.Models.Action> entry = _db.Entry(action);        
        // Loading the collection makes the loop see the assignments stored in the database, not
        // just the ones already tracked.
        entry.Collection(a => a.ActionAssignments).Load();
        // The child controllers reuse this context, so their removals join the same pending save
        // as the action itself.
        ActionAssignController aac = new ActionAssignController(this._db);
        foreach (ActionAssign aa in action.ActionAssignments)
            aac.Delete(aa);
        //----------Files-------------------------------------
        entry.Collection(a => a.Files).Load();
        ActionFileController afc = new ActionFileController(this._db);
        foreach (ActionFile f in action.Files)
            afc.Delete(f);
    }
}

public class ActionAssignController : HistoryController<ActionAssign>
{
    public ActionAssignController(TordeBexContext db) : base(db)
	{
					
	}
}

public class ActionFileController : HistoryController<ActionFile>
{
    public ActionFileController(TordeBexContext db) : base(db)
	{
					
	}
}

public class AuthActivityController : BaseController<AuthActivity>
{
    public AuthActivityController(TordeBexContext db) : base(db)
	{
					
	}
}

public class AuthObjectController : BaseController<AuthObject>
{
    public AuthObjectController(TordeBexContext db) : base(db)
	{
					
	}
}

public class AuthRoleController : BaseController<AuthRole>
{
    public AuthRoleController(TordeBexContext db) : base(db)
	{
					
	}
}


public class UserRoleController : HistoryController<UserRole>
{
	public UserRoleController(TordeBexContext db): base(db)
	{}
	
	public List<UserRole>? GetByEmployee(Employee e)
	{
		return _db.UserRole
				.Where(r => r.Employee == e)
				.OrderBy(i => i.AuthRole.Name)
				.ToList();
	}

    public List<UserRole> GetByUser(string stWinUser)
    {
		return _db.UserRole
				.Where(r => r.Employee.WindowsUser == stWinUser)
				.Where(r => r.Employee.Client == UserToken.Client)
				.OrderBy(i => i.AuthRole.Name)
				.ToList();
    }

    /// <summary>
    /// protect against missing admin role for personal rights based on employee - windows user<br>
    /// returns true and adds an admin role to the list<br>
    /// when no role with admin rights exists for the client<br>
    /// returns false when such a role exists<br>
    /// </summary>
    public bool CheckAppendAdmin(List<UserRole> lstRoles)
    {
		// Only admin roles whose employee has a non-empty WindowsUser count toward the check.
		List<UserRole> lstAdmins = _db.UserRole
				.Where(r => r.Employee.Client == UserToken.Client)
				.Where(r => r.AuthRole.IsAdministrator == true)
				.Where(r => r.Employee.WindowsUser != "")
				.ToList();
        // ToList does not return null, so in practice only the empty count decides.
        if (lstAdmins == null || lstAdmins.Count == 0)
        {
            // The appended role is built in memory and never added to the context, so it is not
            // saved. Its effect is that IsAdministrator checks over lstRoles succeed when a client
            // has no admin employee with a Windows user.
            lstRoles.Add( 
                new UserRole{AuthRole = new AuthRole{IsAdministrator = true}}
                );
            return true;
        }
        return false;
    }

}

public abstract class BaseController<TEntity> where TEntity : class
{
	protected readonly TordeBexContext _db;
	public BaseController(TordeBexContext db)
	{
		_db = db;
	}

	public TEntity Get(int id)
	{
		// Find returns an already tracked entity without a query, and null when no row has that
		// key.
		return _db.Set<TEntity>().Find(id);
	}
	public TEntity Get(Guid id)
	{
		return _db.Set<TEntity>().Find(id);
	}

	public TEntity Get(string guid)
	{
		// new Guid throws a FormatException for a string that is not a valid GUID.
		return this.Get(new Guid(guid));
	}

    public List<TEntity> GetList(Expression<Func<TEntity, bool>>? predicate = null)
	{
		IQueryable<TEntity> query = _db.Set<TEntity>();
		if (predicate != null) query = query.Where(predicate);
		return query.ToList();
	}
	public void Add(TEntity entry)
	{
		_db.Set<TEntity>().Add(entry);
	}
	public void Delete(TEntity entry)
	{
		_db.Set<TEntity>().Remove(entry);
	}

	public bool Save()
	{
		// Returns true in every case and uses UserToken.UserName as the user id.
		Save(UserToken.UserName);
		return true;
	}

	public void Save(string userId)
	{
		_db.SaveChanges(userId);
	}
	public void Detach(object entry)
	{
		// Once detached, the entity is no longer tracked, so later saves ignore its changes.
		_db.Entry(entry).State = EntityState.Detached;
	}
}
#pragma warning restore 1591
