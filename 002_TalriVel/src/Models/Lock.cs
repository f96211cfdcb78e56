/*
 * Records a lock taken on a row of a named object, with the client ID, the Windows user and the
 * UTC time it was taken.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models
{
    public class Lock : ModelBase
    {
        [Required]
        public Guid ClientID { get; set; }

        [Required]
        [StringLength(200)]
        public string ObjectName { get; set; }

        public Guid RowID { get; set; }

        [Required]
        [StringLength(250)]
        public string WindowsUser { get; set; }

        [Required]
        public DateTime InsertDate { get; set; } = DateTime.UtcNow;

        [NotMapped]
        [XmlIgnore]
        public DateTime InsertDateLocal
        {
            get
            {
                // InsertDate is kept in UTC and defaults to the creation time; this converts it to
                // the machine's local time zone for display and is never stored or serialized.
                return TimeZoneInfo.ConvertTimeFromUtc(InsertDate, TimeZoneInfo.Local);
            }
        }
    }
}
