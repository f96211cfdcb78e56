/*
 * Declares the client record and the reference and log tables around it: countries, currencies and
 * their rates, languages, stored binary content, the error log and the login journal. Country,
 * currency and language use short string codes as keys, with lengths fixed by their attributes.
 * Client refers to each of them by such a code. Client derives from ModelHistory, so
 * SaveChanges(userId) keeps its history.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

/// <summary>
/// A client (tenant): projects, ideas, tasks, meetings and employees belong to one.
/// </summary>
public class Client : ModelHistory
{
    [Required]
    public string Name { get; set; }

    /// <summary>
    /// Two characters, the length of a Country ID.
    /// </summary>
    [Required, StringLength(2)]
    [ForeignKey("Country")]
    public string CountryID { get; set; }
    [ForeignKey("CountryID")]
    [XmlIgnore]
    public virtual Country Country { get; set; }

    /// <summary>
    /// Three characters, the length of a Currency ID.
    /// </summary>
    [Required, StringLength(3)]
    [ForeignKey("DefaultCurrency")]
    public string DefaultCurrencyID { get; set; }
    [ForeignKey("DefaultCurrencyID")]
    [XmlIgnore]
    public virtual Currency DefaultCurrency { get; set; }

    [Required, StringLength(2)]
    [ForeignKey("DefaultLanguage")]
    public string DefaultLanguageID { get; set; }
    [ForeignKey("DefaultLanguageID")]
    [XmlIgnore]
    public virtual Language DefaultLanguage { get; set; }

    /// <summary>
    /// nchar(3) pads shorter values with spaces in the database, so "kg" is read back as "kg ".
    /// </summary>
    [Required]
    [Column(TypeName = "nchar(3)")]
    public string DefaultWeightUnit { get; set; } = "kg";

    /// <summary>
    /// Unlike the weight unit, this one is optional and of variable length.
    /// </summary>
    [StringLength(3)]
    public string DefaultLengthUnit { get; set; }

    [StringLength(100)]
    public string StreetNo { get; set; }
    [StringLength(10)]
    public string ZipCode { get; set; }
    [StringLength(100)]
    public string City { get; set; }

    /// <summary>
    /// A demo client.
    /// </summary>
    [Required]
    public bool Demo { get; set; }

    /// <summary>
    /// With no key property declared, EF keeps the key as a shadow property, which
    /// SaveChanges(userId) copies into history rows.
    /// </summary>
    public virtual BinaryData CompanyLogo { get; set; }
}

public class Country
{
    /// <summary>
    /// A two-character code entered with the row, not generated.
    /// </summary>
    [Key, StringLength(2)]
    public string ID { get; set; }
    [Required, StringLength(100)]
    public string Name { get; set; }
}

public class Currency
{
    [Key, StringLength(3)]
    public string ID { get; set; }
    [Required, StringLength(100)]
    public string Name { get; set; }
    [StringLength(100)]
    public string Subunit { get; set; }
    public int? SubunitFactor { get; set; }
    /// <summary>
    /// One character, so a symbol of more characters does not fit.
    /// </summary>
    [StringLength(1)]
    public string Symbol { get; set; }
}

/// <summary>
/// Rate to convert an amount in CurrencyIDFrom into CurrencyIDTo, valid from Date on.
/// </summary>
public class CurrencyRate : ModelBase
{
    [Required, StringLength(3)]
    [ForeignKey("CurrencyFrom")]
    public string CurrencyIDFrom { get; set; }
    [ForeignKey("CurrencyIDFrom")]
    public virtual Currency CurrencyFrom { get; set; }
    [Required, StringLength(3)]
    [ForeignKey("CurrencyTo")]
    public string CurrencyIDTo { get; set; }
    [ForeignKey("CurrencyIDTo")]
    public virtual Currency CurrencyTo { get; set; }
    /// <summary>
    /// decimal(10,4) keeps four places after the point and at most six before, so 999999.9999 is
    /// the largest rate that fits.
    /// </summary>
    [Required]
    [Column(TypeName = "decimal(10,4)")]
    public decimal Rate { get; set; }
    /// <summary>
    /// Stored in the column DateFrom.
    /// </summary>
    [Required, Column("DateFrom")]
    public DateTime Date { get; set; }
}

public class Language
{
    [Key, StringLength(2)]
    public string ID { get; set; }
    [Required, StringLength(100)]
    public string Name { get; set; }
}

/// <summary>
/// Stored file or image content.
/// </summary>
public class BinaryData : ModelBase
{
    public byte[] Data { get; set; }
    /// <summary>
    /// A copy of an image made to at most 32000 bytes.
    /// </summary>
    public byte[] ImageMax32K { get; set; }
}

public class ErrorLog : ModelBase
{
    /// <summary>
    /// Set to UTC when the object is created; a value assigned before saving replaces it.
    /// </summary>
    [Required]
    public DateTime InsertDate { get; set; } = DateTime.UtcNow;
    [Required, StringLength(250)]
    public string WindowsUser { get; set; }
    /// <summary>
    /// The machine name of the process that creates the object.
    /// </summary>
    [Required, StringLength(100)]
    public string ComputerName { get; set; } = Environment.MachineName;
    [Required, StringLength(50)]
    public string AppVersion { get; set; }
    [Required, StringLength(10)]
    public string Culture { get; set; }
    [Required]
    public string Message { get; set; }
    [Required]
    public string Source { get; set; }
    [Required]
    public string StackTrace { get; set; }
}

public class LoginJournal : ModelBase
{
    [ForeignKey("Client")]
    public Guid ClientID { get; set; }
    [ForeignKey("ClientID")]
    public virtual Client Client { get; set; }
    [Required, StringLength(250)]
    public string WindowsUser { get; set; }
    [Required, StringLength(100)]
    public string ComputerName { get; set; }
    [Required, StringLength(10)]
    public string Culture { get; set; }
    [Required]
    public DateTime LogInDate { get; set; } = DateTime.UtcNow;
    /// <summary>
    /// Null until a logout is recorded.
    /// </summary>
    public DateTime? LogOutDate { get; set; }
}
