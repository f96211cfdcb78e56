/*
 * Holds one year of a project's production figures, linked to its Project through ProjectID, with
 * manufactured, increased and total quantities and a cycle time counted in seconds.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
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

        [Required]
        public int Year { get; set; } = 0;

        [Required]
        public int ManuQuant { get; set; } = 0;

        [Required]
        public int Increase { get; set; } = 0;

        [Required]
        public int TotalQuant { get; set; } = 0;

        [Required]
        public int CycleTime { get; set; } = 0;

        [NotMapped]
        public string CycleTime_Hours
        {
            get
            {
                // Adds the cycle time as seconds to DateTime.MinValue and formats hours and
                // minutes, so 5400 gives 01:30; leftover seconds are dropped, a day or more wraps
                // around (90000 shows 01:00), and a negative value makes AddSeconds throw.
                DateTime dt = new();
                dt = dt.AddSeconds(CycleTime);
                return dt.ToString("HH:mm");
            }
        }
    }
}
