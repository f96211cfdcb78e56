/*
 * Models a project meeting as a versioned row, with its participants and expectations as child
 * rows that point back through ProjectMeetingID. It also records burn-down points per project, day
 * and idea status. Participants and expectations serialize to XML with the meeting. The client,
 * project and meeting back-references and the meeting's Actions are skipped by XmlIgnore.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

/// <summary>
/// A workshop or meeting of a project with its participants, expectations and tasks.
/// </summary>
public class ProjectMeeting : ModelHistory
{
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Name { get; set; } = string.Empty;
    /// <summary>
    /// Agenda and Feedback have neither Required nor a length limit, so they may be null and of any
    /// length.
    /// </summary>
    public string Agenda { get; set; } = string.Empty;
    [Required]
    public DateTime Date { get; set; }
    /// <summary>
    /// A participant has only five day flags, so attendance can be recorded for the first five days
    /// of a meeting at most.
    /// </summary>
    [Required]
    public int DurationDays { get; set; }
    public string Feedback { get; set; } = string.Empty;

    /// <summary>
    /// An int-keyed master data reference with no key property declared here.
    /// </summary>
    public virtual AgendaTemplate AgendaTemplate { get; set; }

    [ForeignKey("Client")]
    public Guid ClientID { get; set; }
    [ForeignKey("ClientID")]
    [XmlIgnore]
    public virtual Client Client { get; set; }

    [ForeignKey("Project")]
    public Guid ProjectID { get; set; }
    [ForeignKey("ProjectID")]
    [XmlIgnore]
    public virtual Project Project { get; set; }

    public virtual List<MeetingParticipant> MeetingParticipants { get; set; } = new();

    public virtual List<MeetingExpectation> MeetingExpectations { get; set; } = new();

    [XmlIgnore]
    public virtual List<Action> Actions { get; set; } = new();

    public override string ToString() => Name;
}

public class MeetingExpectation : ModelHistory
{
    [Required(AllowEmptyStrings = true), StringLength(1000)]
    public string Expectation { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(1000)]
    public string Comment { get; set; } = string.Empty;
    [Required]
    public int SortOrder { get; set; }

    public virtual Fulfillment Fulfillment { get; set; }

    [ForeignKey("ProjectMeeting")]
    public Guid ProjectMeetingID { get; set; }
    [ForeignKey("ProjectMeetingID")]
    [XmlIgnore]
    public virtual ProjectMeeting ProjectMeeting { get; set; }
}

public class MeetingParticipant : ModelHistory
{
    /// <summary>
    /// Nullable, so a participant row may exist without an employee. Employee is not XmlIgnore'd,
    /// so it is serialized with the participant.
    /// </summary>
    [ForeignKey("Employee")]
    public Guid? EmployeeID { get; set; }
    [ForeignKey("EmployeeID")]
    public virtual Employee Employee { get; set; }

    public bool ParticipationDay1 { get; set; }
    public bool ParticipationDay2 { get; set; }
    public bool ParticipationDay3 { get; set; }
    public bool ParticipationDay4 { get; set; }
    public bool ParticipationDay5 { get; set; }

    [ForeignKey("ProjectMeeting")]
    public Guid ProjectMeetingID { get; set; }
    [ForeignKey("ProjectMeetingID")]
    [XmlIgnore]
    public virtual ProjectMeeting ProjectMeeting { get; set; }
}

/// <summary>
/// One point of a project's burn-down: the costs of the ideas in one status on one day.
/// </summary>
public class BurnDown : ModelHistory
{
    [ForeignKey("Project")]
    public Guid ProjectID { get; set; }
    [ForeignKey("ProjectID")]
    [XmlIgnore]
    public virtual Project Project { get; set; }

    [Required]
    public DateTime Date { get; set; }

    /// <summary>
    /// Stored with two decimal places; its currency code defaults to "EUR".
    /// </summary>
    [Required]
    [Column(TypeName = "decimal(18,2)")]
    public decimal Costs { get; set; }

    [Required, Column(TypeName = "nchar(3)")]
    public string CostsCur { get; set; } = "EUR";

    /// <summary>
    /// An int key, because IdeaStatus is master data with a caller-given int ID.
    /// </summary>
    [ForeignKey("Status")]
    public int StatusID { get; set; }
    [ForeignKey("StatusID")]
    public virtual IdeaStatus Status { get; set; }
}
