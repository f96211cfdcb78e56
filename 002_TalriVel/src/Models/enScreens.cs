/*
 * Names the application's screens and gives each a display label; no member has an explicit
 * number, so each takes its list position, HomeScreen being zero.
 */
using System.ComponentModel.DataAnnotations;

namespace TalriVel.Models
{
    /// <summary>
    /// Define named screens
    /// </summary>
    public enum enScreens
    {
        [Display(Name = "Homescreen")]
        HomeScreen,
        [Display(Name = "Organization")]
        Organization,
        /// <summary>
        /// Several labels differ from the member name, so find a screen by its member, not its
        /// shown text.
        /// </summary>
        [Display(Name = "Company Overview")]
        ProjectOverview,
        [Display(Name = "ProdLine/Industry Overview")]
        IdeaList,
        [Display(Name = "Action List")]
        ActionList,
        [Display(Name = "Master Data")]
        MasterData,
        [Display(Name = "Settings")]
        Settings,
        [Display(Name = "Active Users")]
        ActiveUsers,
        [Display(Name = "Reports")]
        Reports,
        [Display(Name = "Log")]
        Log,
        [Display(Name = "Error Log")]
        ErrorLog,
        [Display(Name = "Project Details")]
        ProjectDetails,
        [Display(Name = "Meeting")]
        Meeting,
        [Display(Name = "Details of Prod Line")]
        IdeaDetails,
        /// <summary>
        /// Shares its name with System.Threading.Tasks.Task, so code importing that namespace must
        /// write enScreens.Task.
        /// </summary>
        [Display(Name = "Task")]
        Task,
        [Display(Name = "Companies & Sites")]
        ProductTree,
        [Display(Name = "ProdLine Recalc")]
        IdeaRecalc,
        [Display(Name = "Import InfoViewer")]
        ImportXML,
        [Display(Name = "DorbeTia")]
        LansavexInno,
        [Display(Name = "Innovation Principle")]
        InnovationPrinciple,
        /// <summary>
        /// Last member, implicit value 20; adding screens after it keeps earlier values unchanged.
        /// </summary>
        [Display(Name = "Industry Solution")]
        IndustrySolution
    }
}
