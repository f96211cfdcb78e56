using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    public class ProjectEmployee : ModelHistory
    {
        [ForeignKey("Project")]
        public Guid ProjectID { get; set; }
        [Required]
        [ForeignKey("ProjectID")]
        [XmlIgnore]
        public virtual Project Project { get; set; }

        /// <summary>
        /// Nullable, so a team entry can exist without a linked employee.
        /// </summary>
        [ForeignKey("Employee")]
        public Guid? EmployeeID { get; set; }
        [ForeignKey("EmployeeID")]
        public virtual Employee Employee { get; set; }
        /// <summary>
        /// Role of the Employee in the Project
        /// </summary>
        public virtual ProjectRole ProjectRole { get; set; }
        /// <summary>
        /// Skill name or Team Name
        /// </summary>
        public string Faculty { get; set; } = string.Empty;
        /// <summary>
        /// Is still in the Team and working
        /// </summary>
        public bool IsActive { get; set; } = true;

        /// <summary>
        /// NotMapped, so this is never stored. The empty-string default lets Required validation
        /// pass.
        /// </summary>
        [Required]
        [NotMapped]
        [XmlIgnore]
        public string Discriminator { get; set; } = string.Empty;
    }
}
