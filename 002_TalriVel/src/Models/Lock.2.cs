/*
 * Lock record naming the client, object and row that a Windows user holds, with an insertion time
 * stored in UTC.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

public class Lock : ModelBase
{
    [Required]
    public Guid ClientID { get; set; }
    [Required, StringLength(200)]
    public string ObjectName { get; set; }
    public Guid RowID { get; set; }
    [Required, StringLength(250)]
    public string WindowsUser { get; set; }
    [Required]
    public DateTime InsertDate { get; set; } = DateTime.UtcNow;
    /// <summary>
    /// Computed on each read, converting the stored UTC InsertDate to the machine's local time
    /// zone; it is neither stored nor serialized to XML.
    /// </summary>
    [XmlIgnore]
    [NotMapped]
    public DateTime InsertDateLocal { get { return TimeZoneInfo.ConvertTimeFromUtc(InsertDate, TimeZoneInfo.Local); } }

    [Required, NotMapped, XmlIgnore]
    public string Discriminator { get; set; } = String.Empty;
}
