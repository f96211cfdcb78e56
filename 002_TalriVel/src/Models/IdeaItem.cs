using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

/// <summary>
/// Members shared by IdeaItemPre and IdeaItemPost. Not an entity: each of the two keeps its own
/// table.
/// </summary>
public abstract class IdeaItem : ModelHistory
{
    [Required(AllowEmptyStrings = true), StringLength(200)]
    public string Description { get; set; } = string.Empty;

    [Required(AllowEmptyStrings = true), StringLength(50)]
    public string Partnumber { get; set; } = string.Empty;

    [Required]
    [DataType(DataType.Currency)]
    public decimal LaborCost { get; set; }

    [Required]
    [DataType(DataType.Currency)]
    public decimal PartCost { get; set; }

    [Required]
    public int NumberOfParts { get; set; }

    [Required]
    [DataType(DataType.Currency)]
    public decimal ManuInvest { get; set; }

    [Required]
    [DataType(DataType.Currency)]
    public decimal AssemblyInvest { get; set; }

    [Required]
    public float PartWeight { get; set; }

    [Required]
    public float CO2Item { get; set; }

    [Required]
    public float CO2Process { get; set; }

    [Required(AllowEmptyStrings = true)]
    public string Comment { get; set; } = string.Empty;

    [Required]
    public int SortOrder { get; set; }

    [Required, Column(TypeName = "nchar(3)")]
    public string LaborCostCur { get; set; } = "EUR";
    [Required, Column(TypeName = "nchar(3)")]
    public string PartCostCur { get; set; } = "EUR";
    [Required, Column(TypeName = "nchar(3)")]
    public string ManuInvestCur { get; set; } = "EUR";
    [Required, Column(TypeName = "nchar(3)")]
    public string AssemblyInvestCur { get; set; } = "EUR";
    [Required, Column(TypeName = "nchar(3)")]
    public string PartWeightUnit { get; set; } = "kg";
    [Required, Column(TypeName = "nchar(3)")]
    public string CO2ItemUnit { get; set; } = "kg";
    [Required, Column(TypeName = "nchar(3)")]
    public string CO2ProcessUnit { get; set; } = "kg";

    [ForeignKey("Idea")]
    public Guid IdeaID { get; set; }
    [ForeignKey("IdeaID")]
    [XmlIgnore]
    public virtual Idea Idea { get; set; }

    /// <summary>
    /// Investment of the item: manufacturing plus assembly.
    /// </summary>
    [NotMapped]
    public decimal InvestSum => ManuInvest + AssemblyInvest;

    /// <summary>
    /// Weight of all parts of the item.
    /// </summary>
    [NotMapped]
    public float WeightSum => PartWeight * NumberOfParts;
}

/// <summary>
/// A part of an idea in the state before the change.
/// </summary>
public class IdeaItemPre : IdeaItem
{
    /// <summary>
    /// The product tree element the part stands for.
    /// </summary>
    [ForeignKey("Product")]
    public Guid? ProductID { get; set; }
    [ForeignKey("ProductID")]
    [XmlIgnore]
    public virtual Product Product { get; set; }

    /// <summary>
    /// A new post item with this item's values whose SourceItem is this item.
    /// </summary>
    public IdeaItemPost CloneAsPostItem()
    {
        return new IdeaItemPost
        {
            Description = Description,
            Partnumber = Partnumber,
            LaborCost = LaborCost,
            PartCost = PartCost,
            NumberOfParts = NumberOfParts,
            ManuInvest = ManuInvest,
            AssemblyInvest = AssemblyInvest,
            PartWeight = PartWeight,
            CO2Item = CO2Item,
            CO2Process = CO2Process,
            Comment = Comment,
            SortOrder = SortOrder,
            LaborCostCur = LaborCostCur,
            PartCostCur = PartCostCur,
            ManuInvestCur = ManuInvestCur,
            AssemblyInvestCur = AssemblyInvestCur,
            PartWeightUnit = PartWeightUnit,
            CO2ItemUnit = CO2ItemUnit,
            CO2ProcessUnit = CO2ProcessUnit,
            IdeaID = IdeaID,
            Idea = Idea,
            SourceItem = this
        };
    }
}

/// <summary>
/// A part of an idea in the state after the change. SourceItem is the pre item it was copied from;
/// the *_Background colours mark the fields that differ from it.
/// </summary>
public class IdeaItemPost : IdeaItem
{
    [Required]
    public bool NotApplicable { get; set; }

    [ForeignKey("SourceItem")]
    public Guid? SourceItemID { get; set; }
    [ForeignKey("SourceItemID")]
    [XmlIgnore]
    public virtual IdeaItemPre SourceItem { get; set; }

    [NotMapped, XmlIgnore]
    public string LaborCost_Background { get; set; } = string.Empty;
    [NotMapped, XmlIgnore]
    public string PartCost_Background { get; set; } = string.Empty;
    [NotMapped, XmlIgnore]
    public string NumberOfParts_Background { get; set; } = string.Empty;
    [NotMapped, XmlIgnore]
    public string ManuInvest_Background { get; set; } = string.Empty;
    [NotMapped, XmlIgnore]
    public string AssemblyInvest_Background { get; set; } = string.Empty;
    [NotMapped, XmlIgnore]
    public string PartWeight_Background { get; set; } = string.Empty;
    [NotMapped, XmlIgnore]
    public string CO2Item_Background { get; set; } = string.Empty;
    [NotMapped, XmlIgnore]
    public string CO2Process_Background { get; set; } = string.Empty;

    /// <summary>
    /// Clears all field colours.
    /// </summary>
    public void Init_Backgrounds()
    {
        LaborCost_Background = PartCost_Background = NumberOfParts_Background = ManuInvest_Background =
            AssemblyInvest_Background = PartWeight_Background = CO2Item_Background = CO2Process_Background = string.Empty;
    }
}

/// <summary>
/// A second product that takes over the idea, with its own quantity and costs.
/// </summary>
public class IdeaSecond : ModelHistory
{
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Product { get; set; } = string.Empty;
    [Required]
    [DataType(DataType.Currency)]
    public decimal DirectCost { get; set; }
    [Required]
    public int QuantityLC { get; set; }
    [Required]
    public int LCYears { get; set; }
    [Required]
    public bool ToolUsage { get; set; }
    [Required]
    [DataType(DataType.Currency)]
    public decimal AddToolingDirectCost { get; set; }
    [Required]
    public bool EngineerNeed { get; set; }
    [Required]
    [DataType(DataType.Currency)]
    public decimal EngineerAddCost { get; set; }
    [Required, Column(TypeName = "nchar(3)")]
    public string DirectCostCur { get; set; } = "EUR";
    [Required, Column(TypeName = "nchar(3)")]
    public string AddToolingDirectCostCur { get; set; } = "EUR";
    [Required, Column(TypeName = "nchar(3)")]
    public string EngineerAddCostCur { get; set; } = "EUR";

    [ForeignKey("Idea")]
    public Guid IdeaID { get; set; }
    [ForeignKey("IdeaID")]
    [XmlIgnore]
    public virtual Idea Idea { get; set; }
}

/// <summary>
/// Limits an idea to a product variant, with that variant's share in percent.
/// </summary>
public class IdeaVariantRestriction : ModelHistory
{
    [Required(AllowEmptyStrings = true), StringLength(500)]
    public string Comment { get; set; } = string.Empty;
    [Required]
    public float VariantShare { get; set; }

    [ForeignKey("Idea")]
    public Guid IdeaID { get; set; }
    [ForeignKey("IdeaID")]
    [XmlIgnore]
    public virtual Idea Idea { get; set; }

    [ForeignKey("ProductVariant")]
    public Guid? ProductVariantID { get; set; }
    [ForeignKey("ProductVariantID")]
    [XmlIgnore]
    public virtual ProductVariant ProductVariant { get; set; }
}

/// <summary>
/// Cumulated costs of an idea up to one year of the project timeline, in one cost mode.
/// </summary>
public class IdeaROI : ModelBase
{
    [Required]
    public Guid IdeaID { get; set; }
    [Required]
    public int Year { get; set; }
    [Required]
    [Column(TypeName = "decimal(18,2)")]
    public decimal TotalCosts { get; set; }
    [Required]
    public CostsMode CostsMode { get; set; }
    /// <summary>
    /// Changed since read; IdeaROIController.SaveAsync writes only such rows over stored ones.
    /// </summary>
    [NotMapped]
    public bool IsDirty { get; set; }
}
