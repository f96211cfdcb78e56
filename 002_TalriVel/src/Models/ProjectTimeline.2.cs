using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    public class ProjectTimeline : ModelBase
    {
        [Required]
        [ForeignKey("Project")]
        public Guid ProjectID { get; set; }
        [Required]
        [ForeignKey("ProjectID")]
        [XmlIgnore]
        public virtual Project Project { get; set; }
        /// <summary>
        /// Year of the Manufacturing Plan
        /// </summary>
        [Required]
        public int Year { get; set; }
        /// <summary>
        /// Manufactured Quantity in the Year of the Project
        /// </summary>
        [Required]
        public int ManuQuant { get; set; }
        /// <summary>
        /// Year increase in percent (already included in manufactured Quantity)
        /// </summary>
        [Required]
        public int Increase { get; set; }
        /// <summary>
        /// Total Quantity with Starter-serie (already included in manufactured Quantity)
        /// </summary>
        [Required]
        public int TotalQuant { get; set; }
        /// <summary>
        /// Cycle time in Seconds
        /// </summary>
        [Required]
        public int CycleTime { get; set; }
        [NotMapped()]
        public string CycleTime_Hours
        {
            get
            {
                // Seconds are added to DateTime.MinValue, so "HH:mm" wraps at 24 hours. Example:
                // 3900 s shows 01:05, and 90000 s shows 01:00.
                DateTime cycletime = new();
                cycletime = cycletime.AddSeconds(CycleTime);
                return cycletime.ToString("HH:mm");
            }
        }

        /// <summary>
        /// Defaults to empty so Required passes, and it is never stored.
        /// </summary>
        [Required]
        [NotMapped]
        [XmlIgnore]
        public string Discriminator { get; set; } = string.Empty;
    }
}
