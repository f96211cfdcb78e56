/*
 * Application settings row with options for idea calculation, actions, meetings, task-system
 * import and export, Jira and Planner connections, reports and per-screen fullscreen mode. Some
 * options are stored once and exposed twice, with a not-mapped property that returns the inverse
 * of the stored flag. All fullscreen choices share one stored string, FullscreenFlags, in which
 * each screen owns the character at its enScreens value. The Fullscreen_ properties read and write
 * that position through GetFullscreen and SetFullscreen, and both of these first pad the string to
 * 50 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

public class Settings
{
    /// <summary>
    /// The database does not generate this key, so the caller must set ID before saving.
    /// </summary>
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None), Column(Order = 0)]
    public int ID { get; set; }

    [Required]
    public bool IdeaVariantCalculationCombined { get; set; } = true;

    /// <summary>
    /// Only the positive flag is stored; this view reads and writes its inverse, so it starts false
    /// because the stored flag defaults to true.
    /// </summary>
    [NotMapped]
    public bool IdeaVariantCalculationNotCombined
    {
        get
        {
            return !IdeaVariantCalculationCombined;
        }
        set
        {
            IdeaVariantCalculationCombined = !value;
        }
    }

    [Required]
    public int IdeaItemDecimalPlaces { get; set; } = 2;

    [Required]
    public bool PotentialChartCostsLC { get; set; }

    /// <summary>
    /// Inverse view of PotentialChartCostsLC, which is the only one stored; because that flag
    /// defaults to false, this one starts true.
    /// </summary>
    [NotMapped]
    public bool PotentialChartCostsAmort
    {
        get
        {
            return !PotentialChartCostsLC;
        }
        set
        {
            PotentialChartCostsLC = !value;
        }
    }

    [Required]
    public bool ActionSetNextMeeting { get; set; }

    [Required]
    public int ActionDueDateDays { get; set; } = 21;

    [Required]
    public bool MeetingMoveTasks { get; set; }

    public enTaskSystem TaskSystem { get; set; }

    [Required]
    public bool TMImportAttachments { get; set; }
    [Required]
    public bool TMImportComments { get; set; }
    [Required]
    public bool TMImportUsers { get; set; }
    [StringLength(200)]
    public string JiraBaseURL { get; set; } = string.Empty;
    [StringLength(100)]
    public string JiraLogin { get; set; } = string.Empty;
    [StringLength(200)]
    public string JiraApiToken { get; set; } = string.Empty;

    /// <summary>
    /// Display form of the token: a null or empty value, or one of up to 20 characters, comes back
    /// unchanged, and a longer one comes back as its first 20 characters plus "...", so a
    /// 30-character token shows as 23 characters. The setter writes its input as the full token.
    /// </summary>
    [XmlIgnore, NotMapped]
    public string JiraApiToken_Secure
    {
        get
        {
            if (string.IsNullOrEmpty(this.JiraApiToken)) return this.JiraApiToken;
            if (this.JiraApiToken.Length <= 20) return this.JiraApiToken;
            return this.JiraApiToken.Substring(0, 20) + "...";
        }
        set
        {
            this.JiraApiToken = value;
        }
    }

    [StringLength(100)]
    public string JiraTaskLabel { get; set; } = string.Empty;
    [Required]
    public bool TMExportAttachments { get; set; } = true;
    [Required]
    public bool TMForceResponsible { get; set; } = true;
    [Required]
    public bool TMCheckDueDate { get; set; } = true;
    [Required]
    public bool TMInclIdeaDetails { get; set; } = true;
    [Required]
    public bool TMInclIdeaSketches { get; set; } = true;

    [StringLength(50)]
    public string PlannerTenantID { get; set; } = string.Empty;
    [StringLength(50)]
    public string PlannerApplicationID { get; set; } = string.Empty;
    [StringLength(50)]
    public string PlannerClientSecret { get; set; } = string.Empty;

    /// <summary>
    /// Same shortening as JiraApiToken_Secure with a limit of 8: a 12-character secret reads as its
    /// first 8 characters followed by "...". Assigning writes straight to PlannerClientSecret.
    /// </summary>
    [XmlIgnore, NotMapped]
    public string PlannerClientSecret_Secure
    {
        get
        {
            if (string.IsNullOrEmpty(this.PlannerClientSecret)) return this.PlannerClientSecret;
            if (this.PlannerClientSecret.Length <= 8) return this.PlannerClientSecret;
            return this.PlannerClientSecret.Substring(0, 8) + "...";
        }
        set
        {
            this.PlannerClientSecret = value;
        }
    }

    [Required]
    public bool UseIntegradedReports { get; set; } = true;
    /// <summary>
    /// One character per screen, indexed by the enScreens value: 'X' means fullscreen and anything
    /// else means not. The string starts empty and is padded to 50 characters by the first write.
    /// </summary>
    [Required, StringLength(50)]
    public string FullscreenFlags { get; set; } = string.Empty;

    /// <summary>
    /// Each Fullscreen_ property below maps to the single position of its enScreens member and
    /// stores nothing of its own.
    /// </summary>
    [NotMapped]
    public bool Fullscreen_HomeScreen
    {
        get
        {
            return GetFullscreen(enScreens.HomeScreen);
        }
        set
        {
            SetFullscreen(enScreens.HomeScreen, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_Organization
    {
        get
        {
            return GetFullscreen(enScreens.Organization);
        }
        set
        {
            SetFullscreen(enScreens.Organization, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_ProjectOverview
    {
        get
        {
            return GetFullscreen(enScreens.ProjectOverview);
        }
        set
        {
            SetFullscreen(enScreens.ProjectOverview, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_IdeaList
    {
        get
        {
            return GetFullscreen(enScreens.IdeaList);
        }
        set
        {
            SetFullscreen(enScreens.IdeaList, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_ActionList
    {
        get
        {
            return GetFullscreen(enScreens.ActionList);
        }
        set
        {
            SetFullscreen(enScreens.ActionList, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_MasterData
    {
        get
        {
            return GetFullscreen(enScreens.MasterData);
        }
        set
        {
            SetFullscreen(enScreens.MasterData, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_Settings
    {
        get
        {
            return GetFullscreen(enScreens.Settings);
        }
        set
        {
            SetFullscreen(enScreens.Settings, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_ActiveUsers
    {
        get
        {
            return GetFullscreen(enScreens.ActiveUsers);
        }
        set
        {
            SetFullscreen(enScreens.ActiveUsers, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_Reports
    {
        get
        {
            return GetFullscreen(enScreens.Reports);
        }
        set
        {
            SetFullscreen(enScreens.Reports, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_Log
    {
        get
        {
            return GetFullscreen(enScreens.Log);
        }
        set
        {
            SetFullscreen(enScreens.Log, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_ErrorLog
    {
        get
        {
            return GetFullscreen(enScreens.ErrorLog);
        }
        set
        {
            SetFullscreen(enScreens.ErrorLog, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_ProjectDetails
    {
        get
        {
            return GetFullscreen(enScreens.ProjectDetails);
        }
        set
        {
            SetFullscreen(enScreens.ProjectDetails, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_Meeting
    {
        get
        {
            return GetFullscreen(enScreens.Meeting);
        }
        set
        {
            SetFullscreen(enScreens.Meeting, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_IdeaDetails
    {
        get
        {
            return GetFullscreen(enScreens.IdeaDetails);
        }
        set
        {
            SetFullscreen(enScreens.IdeaDetails, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_Task
    {
        get
        {
            return GetFullscreen(enScreens.Task);
        }
        set
        {
            SetFullscreen(enScreens.Task, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_ProductTree
    {
        get
        {
            return GetFullscreen(enScreens.ProductTree);
        }
        set
        {
            SetFullscreen(enScreens.ProductTree, value);
        }
    }

    [NotMapped]
    public bool Fullscreen_IdeaRecalc
    {
        get
        {
            return GetFullscreen(enScreens.IdeaRecalc);
        }
        set
        {
            SetFullscreen(enScreens.IdeaRecalc, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_ImportXML
    {
        get
        {
            return GetFullscreen(enScreens.ImportXML);
        }
        set
        {
            SetFullscreen(enScreens.ImportXML, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_LansavexInno
    {
        get
        {
            return GetFullscreen(enScreens.LansavexInno);
        }
        set
        {
            SetFullscreen(enScreens.LansavexInno, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_InnovationPrinciple
    {
        get
        {
            return GetFullscreen(enScreens.InnovationPrinciple);
        }
        set
        {
            SetFullscreen(enScreens.InnovationPrinciple, value);
        }
    }
    [NotMapped]
    public bool Fullscreen_IndustrySolution
    {
        get
        {
            return GetFullscreen(enScreens.IndustrySolution);
        }
        set
        {
            SetFullscreen(enScreens.IndustrySolution, value);
        }
    }

    /// <summary>
    /// Reads from a padded copy, so a short or empty FullscreenFlags counts as all screens off
    /// without being changed; only an exact 'X' counts as on.
    /// </summary>
    private bool GetFullscreen(enScreens screen)
    {
        // The enum value is the character index, so it must lie inside the padded string, which
        // has at least 50 characters; 0 to 49 is always in range.
        int intPosition = (int)screen;

        if (CheckFlagsLength(this.FullscreenFlags)[intPosition] == 'X')
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Writes 'X' to turn a screen on and a space to turn it off, leaving every other position as
    /// it was.
    /// </summary>
    private void SetFullscreen(enScreens screen, bool value)
    {
        int intPosition = (int)screen;
        char newChar = ' ';

        if (value)
        {
            newChar = 'X';
        }

        // The padded string is stored back first so that the slices below never run past its end;
        // after any write, FullscreenFlags holds at least 50 characters.
        this.FullscreenFlags = CheckFlagsLength(this.FullscreenFlags);
        // Rebuilds the string around one changed character: with empty flags and position 3 set to
        // true, the result is three spaces, then 'X', then 46 spaces.
        this.FullscreenFlags = this.FullscreenFlags[..intPosition] + newChar + this.FullscreenFlags[(intPosition + 1)..];
    }

    /// <summary>
    /// Pads with trailing spaces up to 50 characters; longer strings are returned unchanged, not
    /// cut.
    /// </summary>
    private string CheckFlagsLength(string stFlags)
    {
        if (stFlags.Length < 50)
        {
            stFlags = stFlags.PadRight(50);
        }

        return stFlags;
    }
}
