/*
 * Declares the master data lookup types as pairs that share one int ID, such as ActionPriority
 * with ActionPriorityLang and IdeaStatus with IdeaStatusLang. Where a value appears on both sides
 * of a pair, the side that stores it carries Required or a length limit and the other is
 * [NotMapped]. Several base types override ToString to return Name, so a bound list shows whatever
 * text was loaded into that unmapped field.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

// Master data: the base row holds the language-neutral values, the *Lang rows the texts. Texts on
// a base type and base values on a Lang type are not stored there: the controllers fill them from
// the other row.

public class ActionPriority : MasterDataBase
{
    /// <summary>
    /// Stored on the base row, so the one-character code is the same in every language; the Short
    /// on ActionPriorityLang only carries it.
    /// </summary>
    [Required, StringLength(1)]
    public string Short { get; set; } = string.Empty;
    /// <summary>
    /// Stays null until it is filled from a Lang row, and ToString returns it.
    /// </summary>
    [NotMapped]
    public string Name { get; set; }

    public override string ToString() => Name;
}

public class ActionPriorityLang : MasterDataLangBase
{
    /// <summary>
    /// Has no initializer, and Required without AllowEmptyStrings rejects both null and empty, so a
    /// text row needs a real name.
    /// </summary>
    [Required, StringLength(50)]
    public string Name { get; set; }
    [NotMapped]
    public string Short { get; set; } = string.Empty;
}

/// <summary>
/// Like AgendaTemplate, CostPriority, Fulfillment, IdeaRelation, PersonTitle, ProjectPriority,
/// ProcurementType and ProductEntryType, this base row stores nothing but its ID; every other
/// member is unmapped.
/// </summary>
public class ActionStatus : MasterDataBase
{
    [NotMapped]
    public string Name { get; set; }

    public override string ToString() => Name;
}

public class ActionStatusLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
}

public class AgendaTemplate : MasterDataBase
{
    [NotMapped]
    public string Name { get; set; }
    [NotMapped]
    public string TemplateText { get; set; }
}

public class AgendaTemplateLang : MasterDataLangBase
{
    [Required, StringLength(100)]
    public string Name { get; set; }
    /// <summary>
    /// Unlike Name, the template text may be empty, and it has no length limit.
    /// </summary>
    [Required(AllowEmptyStrings = true)]
    public string TemplateText { get; set; } = string.Empty;
}

public class CostPriority : MasterDataBase
{
    [NotMapped]
    public string Name { get; set; }
}

public class CostPriorityLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
}

public class Fulfillment : MasterDataBase
{
    [NotMapped]
    public string Name { get; set; }
}

public class FulfillmentLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
}

public class IdeaRelation : MasterDataBase
{
    [NotMapped]
    public string Name { get; set; }
}

public class IdeaRelationLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
}

public class IdeaRisk : MasterDataBase
{
    [NotMapped]
    public string Name { get; set; }
    /// <summary>
    /// Neither this type nor IdeaRiskLang maps a Foreground, so the colour is not stored in either
    /// table and starts empty.
    /// </summary>
    [NotMapped]
    public string Foreground { get; set; } = string.Empty;
}

public class IdeaRiskLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
}

public class IdeaStatus : MasterDataBase
{
    /// <summary>
    /// Short, IsClosed and ShowInBurnDown are stored here, and IdeaStatusLang only carries copies
    /// of them.
    /// </summary>
    [Required, StringLength(1)]
    public string Short { get; set; } = string.Empty;
    [Required]
    public bool IsClosed { get; set; }
    [Required]
    public bool ShowInBurnDown { get; set; }
    [NotMapped]
    public string Name { get; set; }
    /// <summary>
    /// Colour name; IdeaStatusController fills an empty one from Short.
    /// </summary>
    [NotMapped]
    public string Foreground { get; set; } = string.Empty;
    /// <summary>
    /// Joins the code and the text. For example, Short "X" with Name "Closed" gives "X - Closed";
    /// with Name still null the result is "X - ".
    /// </summary>
    [NotMapped]
    public string FullName => Short + " - " + Name;

    public override string ToString() => Name;
}

public class IdeaStatusLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
    [NotMapped]
    public string Short { get; set; } = string.Empty;
    [NotMapped]
    public bool IsClosed { get; set; }
    [NotMapped]
    public bool ShowInBurnDown { get; set; }
}

public class PersonTitle : MasterDataBase
{
    [NotMapped]
    public string Title { get; set; }
}

public class PersonTitleLang : MasterDataLangBase
{
    [Required, StringLength(30)]
    public string Title { get; set; }
}

public class ProjectPriority : MasterDataBase
{
    [NotMapped]
    public string Name { get; set; }
}

public class ProjectPriorityLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
}

public class ProjectRole : MasterDataBase
{
    /// <summary>
    /// The project-lead flag lives on the base row, and only RoleName is translated.
    /// </summary>
    [Required]
    public bool IsProjectLead { get; set; }
    [NotMapped]
    public string RoleName { get; set; }
}

public class ProjectRoleLang : MasterDataLangBase
{
    [Required, StringLength(100)]
    public string RoleName { get; set; }
    [NotMapped]
    public bool IsProjectLead { get; set; }
}

public class ProjectState : MasterDataBase
{
    /// <summary>
    /// Unlike most types here, ProjectState stores Name on the base row, limited to 20 characters,
    /// and translates only Description.
    /// </summary>
    [Required, StringLength(20)]
    public string Name { get; set; }
    [NotMapped]
    public string Description { get; set; }
    /// <summary>
    /// States from ID 4 on end a project (Project.IsActive counts IDs below 4 as active).
    /// </summary>
    [NotMapped]
    public bool IsFinished => ID >= 4;
}

public class ProjectStateLang : MasterDataLangBase
{
    [Required, StringLength(100)]
    public string Description { get; set; }
    [NotMapped]
    public string Name { get; set; }
}

public class ShiftModel : MasterDataBase
{
    /// <summary>
    /// The three shift figures are stored on the base row; the copies on ShiftModelLang are
    /// unmapped.
    /// </summary>
    [Required]
    public int NoOfShifts { get; set; }
    [Required]
    public int ShiftDurationMin { get; set; }
    [Required]
    public int WorkdaysPerYear { get; set; }
    [NotMapped]
    public string Name { get; set; }
    [NotMapped]
    public string Description { get; set; }
}

public class ShiftModelLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
    [Required(AllowEmptyStrings = true), StringLength(500)]
    public string Description { get; set; } = string.Empty;
    [NotMapped]
    public int NoOfShifts { get; set; }
    [NotMapped]
    public int ShiftDurationMin { get; set; }
    [NotMapped]
    public int WorkdaysPerYear { get; set; }
}

public class TimeType : MasterDataBase
{
    /// <summary>
    /// The short name is stored once for all languages; only Description is translated.
    /// </summary>
    [Required, StringLength(20)]
    public string ShortName { get; set; }
    [NotMapped]
    public string Description { get; set; }
}

public class TimeTypeLang : MasterDataLangBase
{
    [Required, StringLength(100)]
    public string Description { get; set; }
    [NotMapped]
    public string ShortName { get; set; }
}

public class ProcurementType : MasterDataBase
{
    [NotMapped]
    public string Name { get; set; }
}

public class ProcurementTypeLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
}

public class ProductEntryType : MasterDataBase
{
    [NotMapped]
    public string Name { get; set; }
}

public class ProductEntryTypeLang : MasterDataLangBase
{
    [Required, StringLength(50)]
    public string Name { get; set; }
}

public class AIModel : MasterDataBase
{
    /// <summary>
    /// The provider and the model name are stored on the base row, so only Description varies by
    /// language.
    /// </summary>
    [Required]
    public enAIProvider AI_Provider { get; set; }
    [Required, StringLength(80)]
    public string Name { get; set; }
    [NotMapped]
    public string Description { get; set; }
}

public class AIModelLang : MasterDataLangBase
{
    /// <summary>
    /// This is the only Lang text without Required, so it may be null, up to 300 characters.
    /// </summary>
    [StringLength(300)]
    public string Description { get; set; }
}
