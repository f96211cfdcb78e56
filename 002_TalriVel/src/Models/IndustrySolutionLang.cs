/*
 * Holds one language's texts for an industry solution as a versioned row. The language comes from
 * LanguageID, which defaults to the creating thread's UI language, and every text field starts
 * empty so it passes validation that rejects null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

/// <summary>
/// The texts of an industry solution in one language, keyed by (ID, LanguageID).
/// </summary>
public class IndustrySolutionLang : ModelHistory
{
    /// <summary>
    /// Set at construction from the constructing thread's UI culture: an object built under a
    /// German UI gets "de". To store texts for another language, set it explicitly after
    /// construction.
    /// </summary>
    [StringLength(2)]
    [ForeignKey("Language")]
    public string LanguageID { get; set; } = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

    [ForeignKey("LanguageID")]
    [XmlIgnore]
    public virtual Language Language { get; set; }

    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Name { get; set; } = string.Empty;

    [Required(AllowEmptyStrings = true)]
    public string Description { get; set; } = string.Empty;

    [Required(AllowEmptyStrings = true), StringLength(200)]
    public string Keywords { get; set; } = string.Empty;

    /// <summary>
    /// The four category texts allow up to 100 characters each and may be empty but not null.
    /// </summary>
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string CatSystem { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string CatComponent { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string CatMaterial { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string CatProcess { get; set; } = string.Empty;

    [XmlIgnore]
    public virtual IndustrySolution IndustrySolution { get; set; }
}
