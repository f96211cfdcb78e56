/*
 * Entity classes for industry solutions, their links to innovation principles, and their
 * attachments with per-language descriptions. An IndustrySolution holds lists of language rows,
 * attachments and link rows, and each attachment holds its own language rows. Members marked
 * NotMapped and XmlIgnore, such as Export, Current_Lang and Discriminator, live only in memory and
 * are kept out of both the database and XML serialization.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

public class IndustrySolution : ModelHistory
{
    [Required]
    [XmlIgnore]
    public string CustComment { get; set; } = string.Empty;

    [NotMapped]
    [XmlIgnore]
    public List<InnoPrinciple> InnoPrinciples { get; set; }

    public virtual List<IndustrySolutionLang> IndustrySolutions_Lang { get; set; } = new();

    public virtual BinaryData? Image { get; set; }

    public virtual List<IndustrySolutionAttachment> Files { get; set; } = new();

    public virtual List<InnoPrincipleIndustrySolution> InnoPrincipleIndustrySolutions { get; set; } = new();

    [Required, NotMapped, XmlIgnore]
    public string Discriminator { get; set; } = String.Empty;

    [NotMapped, XmlIgnore]
    public bool Export { get; set; }

    [NotMapped, XmlIgnore]
    public IndustrySolutionLang Current_Lang { get; set; }
}

public class InnoPrincipleIndustrySolution : ModelHistory
{
    [Required]
    public int InnoPrincipleID { get; set; }

    /// <summary>
    /// The ForeignKey attributes here and on the navigation below name each other, so this ID and
    /// the IndustrySolution property form one relationship.
    /// </summary>
    [Required]
    [ForeignKey("IndustrySolution")]
    public Guid IndustrySolutionID { get; set; }

    [ForeignKey("IndustrySolutionID")]
    [XmlIgnore]
    public virtual IndustrySolution? IndustrySolution { get; set; }

    /// <summary>
    /// Backing field held only in memory; the getter returns whatever was last assigned, or null
    /// until then, and it is not filled from InnoPrincipleID.
    /// </summary>
    [NotMapped]
    [XmlIgnore]
    private InnoPrinciple _innoPrinciple;

    [NotMapped]
    [XmlIgnore]
    public InnoPrinciple InnoPrinciple
    {
        get { return _innoPrinciple; }
        set
        {
            // A null assignment is ignored, so the cached principle and the ID stay as they were;
            // otherwise the ID follows the object, e.g. assigning a principle with ID 7 sets
            // InnoPrincipleID to 7.
            if (value != null)
            {
                _innoPrinciple = value;
                if (InnoPrincipleID != value.ID)
                {
                    InnoPrincipleID = value.ID;
                }
            }
        }
    }

    [Required, NotMapped, XmlIgnore]
    public string Discriminator { get; set; } = String.Empty;
}

public class IndustrySolutionAttachment : ModelHistory
{
    /// <summary>
    /// Stored in the FileName column; an empty string passes validation, but null does not.
    /// </summary>
    [Required(AllowEmptyStrings = true)]
    [StringLength(200)]
    [Column("FileName")]
    public string OriginalFilename { get; set; } = string.Empty;

    public virtual BinaryData? AttachedFile { get; set; }

    [Required]
    [XmlIgnore]
    public virtual IndustrySolution IndustrySolution { get; set; }

    public virtual List<IndustrySolutionAttachmentLang> IndustrySolutionAttachments_Lang { get; set; } = new();

    [Required, NotMapped, XmlIgnore]
    public string Discriminator { get; set; } = String.Empty;

    [NotMapped, XmlIgnore]
    public IndustrySolutionAttachmentLang Current_Lang { get; set; }
}

/// <summary>
/// The composite key ID plus LanguageID (set in TordeBexContext) allows one description row per
/// language for the same ID.
/// </summary>
public class IndustrySolutionAttachmentLang : ModelHistory
{
    [StringLength(2)]
    [ForeignKey("Language")]
    public string LanguageID { get; set; } = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

    [Required]
    [ForeignKey("LanguageID")]
    [XmlIgnore]
    public virtual Language Language { get; set; }

    [Required(AllowEmptyStrings = true)]
    [StringLength(200)]
    public string Description { get; set; } = string.Empty;

    [XmlIgnore]
    public virtual IndustrySolutionAttachment? IndustrySolutionAttachment { get; set; }

    [Required, NotMapped, XmlIgnore]
    public string Discriminator { get; set; } = String.Empty;
}
