/*
 * Defines enumerations for a costs mode, the screens and a task system.
 */
namespace TalriVel.Models
{
	public enum CostsMode
	{
		Simple = 0,
		Pre = 1,
		Post = 2
	}

	public enum enScreens
	{
		HomeScreen,
		Organization,
		ProjectOverview,
		IdeaList,
		ActionList,
		MasterData,
		Settings,
		ActiveUsers,
		Reports,
		Log,
		ErrorLog,
		ProjectDetails,
		Meeting,
		IdeaDetails,
		Task,
		ProductTree,
		IdeaRecalc,
		ImportXML,
		LansavexInno,
		InnovationPrinciple,
		IndustrySolution
	}

	public enum enTaskSystem
	{
		/// <summary>
		/// Zero here makes an unset enTaskSystem default to None.
		/// </summary>
		None = 0,
		JIRA = 1,
		Planner = 2
	}
}
