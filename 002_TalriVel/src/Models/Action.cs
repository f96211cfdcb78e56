using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

/// <summary>
/// A task. It is assigned to ideas through ActionAssign and may come from a meeting.
/// </summary>
public class Action : ModelHistory
{
    [Required, StringLength(200)]
    public string Description { get; set; } = string.Empty;

    public string DetailedDescription { get; set; } = string.Empty;

    public DateTime? DueDate { get; set; }

    [Required]
    public int Capacity { get; set; }

    [StringLength(200)]
    public string Sprint { get; set; }

    public DateTime? FeedbackDate { get; set; }

    [StringLength(200)]
    public string FeedbackText { get; set; }

    [StringLength(50)]
    public string FeedbackUser { get; set; }

    /// <summary>
    /// Key of the task in the connected task system (Jira issue key or Planner task ID).
    /// </summary>
    public string ExtTaskKey { get; set; }

    [ForeignKey("Client")]
    public Guid ClientID { get; set; }
    [Required]
    [ForeignKey("ClientID")]
    [XmlIgnore]
    public virtual Client Client { get; set; }

    [ForeignKey("Responsible")]
    public Guid? ResponsibleID { get; set; }
    [ForeignKey("ResponsibleID")]
    public virtual Employee Responsible { get; set; }

    public virtual ActionPriority Priority { get; set; }

    public virtual ActionStatus Status { get; set; }

    [ForeignKey("Meeting")]
    public Guid? MeetingID { get; set; }
    [ForeignKey("MeetingID")]
    [XmlIgnore]
    public virtual ProjectMeeting Meeting { get; set; }

    [XmlIgnore]
    public virtual List<ActionAssign> ActionAssignments { get; set; } = new();

    public virtual List<ActionFile> Files { get; set; } = new();

    /// <summary>
    /// Not yet done (status 3 is done).
    /// </summary>
    [NotMapped, XmlIgnore]
    public bool IsOpen => Status == null || Status.ID != 3;

    /// <summary>
    /// Priority A.
    /// </summary>
    [NotMapped, XmlIgnore]
    public bool IsPrioHigh => Priority != null && Priority.Short == "A";

    /// <summary>
    /// Windows user of the responsible employee, null without one.
    /// </summary>
    [NotMapped, XmlIgnore]
    public string ResponsibleUser => Responsible?.WindowsUser;

    /// <summary>
    /// The description cut to 50 characters for lists and trees.
    /// </summary>
    [NotMapped, XmlIgnore]
    public string DescriptionShort => Description == null || Description.Length <= 50 ? Description : Description[..50] + "...";

    /// <summary>
    /// "Red" for an open task past its due date, else empty.
    /// </summary>
    [NotMapped, XmlIgnore]
    public string DueDate_Foreground => IsOpen && DueDate != null && DueDate.Value.Date < DateTime.Today ? "Red" : string.Empty;

    /// <summary>
    /// Mail address of the responsible employee, null without one.
    /// </summary>
    [NotMapped, XmlIgnore]
    public string ResponsibleMail => Responsible?.Mail;

    /// <summary>
    /// The idea the task is assigned to (the first assignment), or null.
    /// </summary>
    public Idea GetIdea()
    {
        return ActionAssignments.FirstOrDefault()?.Idea;
    }

    /// <summary>
    /// Task-system targets taken from the project when the task is sent (ActionController.SetTMFields).
    /// </summary>
    [NotMapped, XmlIgnore]
    public string JiraProjektKey { get; set; }
    [NotMapped, XmlIgnore]
    public string JiraTaskLabel { get; set; }
    [NotMapped, XmlIgnore]
    public string PlannerTeamID { get; set; }
    [NotMapped, XmlIgnore]
    public string PlannerPlanID { get; set; }
}

public class ActionAssign : ModelHistory
{
    [ForeignKey("Action")]
    public Guid ActionID { get; set; }
    [Required]
    [ForeignKey("ActionID")]
    public virtual Action Action { get; set; }

    [ForeignKey("Idea")]
    public Guid IdeaID { get; set; }
    [Required]
    [ForeignKey("IdeaID")]
    [XmlIgnore]
    public virtual Idea Idea { get; set; }
}

public class ActionFile : ModelHistory
{
    [Required(AllowEmptyStrings = true), StringLength(200)]
    public string Description { get; set; } = string.Empty;

    [Required(AllowEmptyStrings = true), StringLength(200)]
    public string OriginalFilename { get; set; } = string.Empty;

    public virtual BinaryData Attached_File { get; set; }

    [ForeignKey("Action")]
    public Guid ActionID { get; set; }
    [Required]
    [ForeignKey("ActionID")]
    [XmlIgnore]
    public virtual Action Action { get; set; }
}
