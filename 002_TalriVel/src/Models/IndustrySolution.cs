/*
 * Defines the industry solution entity, which extends ModelHistory with a customer comment,
 * per-language texts, attachments, an image and links to innovation principles. The stored
 * navigation lists start empty, while the unmapped InnoPrinciples, Export and Current_Lang members
 * carry working state that is neither stored nor serialized to XML.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    public class IndustrySolution : ModelHistory
    {
        [Required]
        [XmlIgnore]
        public string CustComment { get; set; } = string.Empty;

        public virtual List<IndustrySolutionLang> IndustrySolutions_Lang { get; set; } = [];

        public virtual List<IndustrySolutionAttachment> Files { get; set; } = [];

        public virtual List<InnoPrincipleIndustrySolution> InnoPrincipleIndustrySolutions { get; set; } = [];

        public virtual BinaryData Image { get; set; }

        [NotMapped]
        [XmlIgnore]
        public List<InnoPrinciple> InnoPrinciples { get; set; }

        [NotMapped]
        [XmlIgnore]
        public bool Export { get; set; } = false;

        [NotMapped]
        [XmlIgnore]
        public IndustrySolutionLang Current_Lang { get; set; }
    }
}
