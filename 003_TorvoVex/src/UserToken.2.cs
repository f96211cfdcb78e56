/*
 * Holds the session's user, client, license and roles as static properties shared by the whole
 * process. It answers permission checks from the loaded roles. CheckAuth and IsAdmin need
 * UserRoles with each AuthRole loaded; when UserRoles is null, both return false.
 */
using TalriVel.Models;
namespace TorvoVex;
using System.Diagnostics;
using System.Collections.Generic;

public static class UserToken
{
	public static Client? Client { get; set; }
	public static string ConnectionString { get; set;}
	public static string UserName { get; set; }
	public static string DomainName { get; set; }
	public static string EmployeeName {get; set;} = string.Empty;
	public static string AdminName {get; set;} = string.Empty;
	public static FileVersionInfo? FileVersionInfo { get; set; }
	public static LicenseTerms? LicenseTerms { get; set; }
	public static List<UserRole>? UserRoles { get; set; }	
	public static LoginJournal? LoginJournal { get; set; }
	public static DefaultValues Defaults { get; set; } = new DefaultValues();	

	/// <summary>
	/// Any administrator role grants access at once. Otherwise a role matches when its object ID is
	/// 1 or equals the requested object, and its activity ID is 1 or equals the requested activity.
	/// A Display request is also granted by activity 3: a role with object 5 and activity 3 passes
	/// CheckAuth for object 5 with Display.
	/// </summary>
	public static bool CheckAuth(enAuthObject aObj, enAuthActivity aAct)
	{
		if (UserRoles != null)
		{
			foreach (UserRole role in UserRoles)
			{
				if (role.AuthRole.IsAdministrator)	return true;

				if ((role.AuthRole.AuthObjectID == 1) || 
					(role.AuthRole.AuthObjectID == (int)aObj))
				{
					if ((role.AuthRole.AuthActivityID == 1) || 
						(role.AuthRole.AuthActivityID == (int)aAct))
					{
						return true;
					}
					else if ((aAct == enAuthActivity.Display) && //ggf. reicht schon das Recht zum ändern für die Ansicht
						(role.AuthRole.AuthActivityID == 3))
					{
						return true;
					}


				}


			}
		}

		return false;
	}

	public static bool IsAdmin()
	{
		if (UserRoles != null)
		{
			foreach (UserRole role in UserRoles)
			{
				if (role.AuthRole.IsAdministrator)	return true;
			}
		}
		return false;
	}

}

/// <summary>
/// UserToken.Defaults starts from a fresh instance, so these field values apply until something
/// overwrites them.
/// </summary>
public class DefaultValues
{
	/// <summary>
	/// default due date for measure list entries: in days from today
	/// </summary>
	public int Action_DueDate_Days = 21;

    public int Action_Status_ID = 1;
    public int Action_Priority_ID = 2;
    public int Idea_Status_ID = 1;
    public int Product_Entry_Type_ID = 2; // procurement
    public int Procurement_Type_ID = 3; // product runout parts
    public int Time_Type_ID = 4; //Administration
}
