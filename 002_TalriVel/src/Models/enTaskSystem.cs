/*
 * Names the external task systems, with None at zero as the default.
 */
using System.ComponentModel.DataAnnotations;

namespace TalriVel.Models;

public enum enTaskSystem
{
    [Display(Name = "None")]
    None = 0,
    [Display(Name = "Jira")]
    Jira = 1,
    [Display(Name = "Microsoft Planner")]
    Planner = 2
}
