/*
 * Declares employees, organisation units, the link between them, and the role tables that let
 * employees perform activities on objects. Organization forms a tree through ParentOrg and its
 * Organizations list. Employees join units through OrganizationEmployee, each membership with its
 * own active flag and dates, and get roles through UserRole. Many text fields are required but may
 * be empty and start as empty strings rather than null. AuthActivity and AuthObject carry integer
 * IDs that the database does not generate.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

public class Employee : ModelHistory
{
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Firstname { get; set; } = string.Empty;

    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Lastname { get; set; } = string.Empty;

    /// <summary>
    /// Nullable, so an employee needs no title.
    /// </summary>
    [ForeignKey("PersonTitle")]
    public int? PersonTitleID { get; set; }
    [ForeignKey("PersonTitleID")]
    public virtual PersonTitle PersonTitle { get; set; }

    /// <summary>
    /// Personnel number.
    /// </summary>
    [Required(AllowEmptyStrings = true), StringLength(20)]
    public string EmployeeID { get; set; } = string.Empty;

    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string StreetNo { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(10)]
    public string ZipCode { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string City { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Phone { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Mobile { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Mail { get; set; } = string.Empty;
    /// <summary>
    /// Action.ResponsibleUser reads this value.
    /// </summary>
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string WindowsUser { get; set; } = string.Empty;

    [StringLength(50)]
    public string OrgUnitShort { get; set; }

    /// <summary>
    /// Nullable, so an employee may belong to no client.
    /// </summary>
    [ForeignKey("Client")]
    public Guid? ClientID { get; set; }
    [ForeignKey("ClientID")]
    [XmlIgnore]
    public virtual Client Client { get; set; }

    [XmlIgnore]
    public virtual List<OrganizationEmployee> Organizations { get; set; } = new();

    /// <summary>
    /// Joins with one space even when a part is empty, so Firstname "A" with an empty Lastname
    /// gives "A ".
    /// </summary>
    public string FullName()
    {
        return Firstname + " " + Lastname;
    }

    /// <summary>
    /// Wherever the object is turned into text, its full name appears.
    /// </summary>
    public override string ToString() => FullName();
}

/// <summary>
/// An organisation unit; units form a tree through ParentOrg.
/// </summary>
public class Organization : ModelHistory
{
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Description { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(50)]
    public string Siglum { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(10)]
    public string CostCenter { get; set; } = string.Empty;
    [Required]
    public bool PM_View { get; set; }
    [Required]
    public bool IsAssemblyLine { get; set; }
    [StringLength(100)]
    public string StreetNo { get; set; }
    [StringLength(10)]
    public string ZipCode { get; set; }
    [StringLength(100)]
    public string City { get; set; }

    public virtual BinaryData Image { get; set; }

    [ForeignKey("Client")]
    public Guid? ClientID { get; set; }
    [ForeignKey("ClientID")]
    [XmlIgnore]
    public virtual Client Client { get; set; }

    /// <summary>
    /// The head of the unit.
    /// </summary>
    [ForeignKey("Employee")]
    public Guid? EmployeeID { get; set; }
    [ForeignKey("EmployeeID")]
    public virtual Employee Employee { get; set; }

    /// <summary>
    /// A null ParentOrgID makes the unit a root of the tree.
    /// </summary>
    [ForeignKey("ParentOrg")]
    public Guid? ParentOrgID { get; set; }
    [ForeignKey("ParentOrgID")]
    [XmlIgnore]
    public virtual Organization ParentOrg { get; set; }

    /// <summary>
    /// The child units, the inverse side of ParentOrg.
    /// </summary>
    public virtual List<Organization> Organizations { get; set; } = new();

    /// <summary>
    /// Memberships rather than employees; each entry leads to one Employee.
    /// </summary>
    public virtual List<OrganizationEmployee> Employees { get; set; } = new();
}

public class OrganizationEmployee : ModelHistory
{
    /// <summary>
    /// A new membership starts active; EntryDate and ExitDate are optional and are not checked
    /// against the flag.
    /// </summary>
    [Required]
    public bool Active { get; set; } = true;
    public DateTime? EntryDate { get; set; }
    public DateTime? ExitDate { get; set; }

    [ForeignKey("Employee")]
    public Guid EmployeeID { get; set; }
    [ForeignKey("EmployeeID")]
    public virtual Employee Employee { get; set; }

    /// <summary>
    /// A required key, so under the ClientCascade rule a membership removed from its unit's
    /// Employees list is deleted, which for this type means marked.
    /// </summary>
    [ForeignKey("ParentOrg")]
    public Guid ParentOrgID { get; set; }
    [ForeignKey("ParentOrgID")]
    [XmlIgnore]
    public virtual Organization ParentOrg { get; set; }
}

/// <summary>
/// Links one employee to one role; an employee with several roles has several rows.
/// </summary>
public class UserRole : ModelHistory
{
    [ForeignKey("AuthRole")]
    public Guid AuthRoleID { get; set; }
    [ForeignKey("AuthRoleID")]
    public virtual AuthRole AuthRole { get; set; }

    [ForeignKey("Employee")]
    public Guid EmployeeID { get; set; }
    [ForeignKey("EmployeeID")]
    public virtual Employee Employee { get; set; }
}

public class AuthActivity
{
    /// <summary>
    /// IDs come with the data, not from the database.
    /// </summary>
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public int ID { get; set; }
    [Required, StringLength(100)]
    public string Name { get; set; }
}

public class AuthObject
{
    [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
    public int ID { get; set; }
    [Required, StringLength(100)]
    public string Name { get; set; }
}

/// <summary>
/// Allows one activity on one object; an administrator role allows everything.
/// </summary>
public class AuthRole : ModelBase
{
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Name { get; set; } = string.Empty;
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Parameter { get; set; } = string.Empty;
    /// <summary>
    /// With this flag set, the role allows everything, whatever activity and object it names.
    /// </summary>
    [Required]
    public bool IsAdministrator { get; set; }

    [ForeignKey("AuthActivity")]
    public int AuthActivityID { get; set; }
    [ForeignKey("AuthActivityID")]
    public virtual AuthActivity AuthActivity { get; set; }

    [ForeignKey("AuthObject")]
    public int AuthObjectID { get; set; }
    [ForeignKey("AuthObjectID")]
    public virtual AuthObject AuthObject { get; set; }
}
