/*
 * Defines language-aware master-data entities for features, feature groups and innovation
 * principles, plus two unmapped classes that link pairs of features to principles. A FeatureGroup
 * holds its Features in a list that starts empty. FeatureMatrix pairs a worsening and an improving
 * feature ID under a matrix ID, and FeaturePrinciple ties that matrix ID to an innovation
 * principle ID with a decimal weight.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    public class Feature : MasterDataLangBase
    {
        [Required]
        public int DisplayNo { get; set; }

        [Required]
        public int FeatureGroupID { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }
    }

    public class FeatureGroup : MasterDataLangBase
    {
        [Required]
        public int DisplayNo { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }

        public virtual List<Feature> Features { get; set; } = [];
    }

    public class InnoPrinciple : MasterDataLangBase
    {
        [Required]
        public int DisplayNo { get; set; }

        [Required]
        [StringLength(100)]
        public string Name { get; set; }

        /// <summary>
        /// Not stored in the database; a working value that lives only on the loaded object.
        /// </summary>
        [NotMapped]
        public decimal Weight { get; set; }

        /// <summary>
        /// Neither stored nor written to XML, so it must be filled in memory before use.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public List<IndustrySolution> IndustrySolutions { get; set; }

        /// <summary>
        /// Joins the display number and name with a space, so 3 and Segmentation give "3
        /// Segmentation"; a DisplayNo of 0 yields an empty string instead.
        /// </summary>
        public override string ToString()
        {
            if (DisplayNo != 0)
            {
                return DisplayNo + " " + Name;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    [NotMapped]
    public class FeatureMatrix
    {
        public const string _keyTRIZ2 = "YOUR_TRIZ_KEY";
        public const string _keyXML2 = "YOUR_XML_KEY";

        [Required]
        public int FeatureWorseID { get; set; }

        [Required]
        public int FeatureImproveID { get; set; }

        [Required]
        public int FeatureMatrixID { get; set; }
    }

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
}
