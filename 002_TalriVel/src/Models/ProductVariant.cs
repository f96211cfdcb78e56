using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    /// <summary>
    /// Stores a named variant and its share within a project, linked by ProjectID.
    /// </summary>
    public class ProductVariant : ModelHistory
    {

        [Required]
        [StringLength(50)]
        public string VariantName { get; set; }

        [Required]
        public float VariantShare { get; set; }


        [ForeignKey("Project")]
        public Guid ProjectID { get; set; }

        [Required]
        [ForeignKey("ProjectID")]
        [XmlIgnore]
        public virtual Project Project { get; set; }

        /// <summary>
        /// Kept only in memory: NotMapped keeps it out of the table and XmlIgnore keeps it out of
        /// XML.
        /// </summary>
        [Required]
        [NotMapped]
        [XmlIgnore]
        public string Discriminator { get; set; } = string.Empty;

    }
}
