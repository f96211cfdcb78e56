/*
 * Master-data entity for innovation principles, plus two classes kept out of the database that
 * describe a feature matrix entry and a weighted principle tied to such an entry.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

public class InnoPrinciple : MasterDataLangBase
{
    [Required]
    public int DisplayNo { get; set; }
    [Required, StringLength(100)]
    public string Name { get; set; }
    [NotMapped]
    public decimal Weight { get; set; }
    [XmlIgnore]
    [NotMapped]
    public List<IndustrySolution> IndustrySolutions { get; set; }

    /// <summary>
    /// Yields the number and then the name, e.g. DisplayNo 3 and Name "Alpha" give "3 Alpha"; a
    /// DisplayNo of 0 yields an empty string whatever the name.
    /// </summary>
    public override string ToString()
    {
        if (this.DisplayNo != 0)
        {
            return this.DisplayNo.ToString() + " " + this.Name;
        }
        return String.Empty;
    }
}

[NotMapped]
public class FeatureMatrix
{
    public const string _keyTRIZ2 = "REPLACE_WITH_TRIZ_KEY";
    public const string _keyXML2 = "REPLACE_WITH_XML_KEY";

    [Required]
    public int FeatureWorseID { get; set; }
    [Required]
    public int FeatureImproveID { get; set; }
    [Required]
    public int FeatureMatrixID { get; set; }
}

/// <summary>
/// Held only in memory: pairs a feature matrix entry with a principle and a weight.
/// </summary>
[NotMapped]
public class FeaturePrinciple
{
    [Required]
    public int FeatureMatrixID { get; set; }
    [Required]
    public int InnoPrincipleID { get; set; }
    [Required]
    public decimal Weight { get; set; }
}
