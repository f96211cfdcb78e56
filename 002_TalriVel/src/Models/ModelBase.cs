using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace TalriVel.Models;

/// <summary>
/// Base of every entity with a Guid key. EF fills an empty ID when the row is added.
/// </summary>
public abstract class ModelBase : INotifyPropertyChanged
{
    [Key]
    public Guid ID { get; set; }

    /// <summary>
    /// Locks of client-dependent types are kept per client; master data overrides this with false.
    /// </summary>
    public virtual bool LockClientDependent { get { return true; } }

    /// <summary>
    /// The entity's type name, also for a lazy-loading proxy (LockController keys locks by it).
    /// </summary>
    public string ModelName()
    {
        Type t = GetType();
        if (t.Namespace == "Castle.Proxies") t = t.BaseType;
        return t.Name;
    }

    public static string CurrentUserName()
    {
        return Environment.UserName;
    }

    /// <summary>
    /// A new T with its own ID, set up by init.
    /// </summary>
    public static T Create<T>(Action<T> init) where T : ModelBase, new()
    {
        T item = new T { ID = Guid.NewGuid() };
        init?.Invoke(item);
        return item;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}

/// <summary>
/// Versioned entity. A current row has OriginalID null; TordeBexContext.SaveChanges(userId) keeps
/// the previous values of a changed row as a copy whose OriginalID is the row's ID, and marks a
/// removed row with DeleteDate and DeleteUser instead of deleting it.
/// </summary>
public abstract class ModelHistory : ModelBase
{
    [Required]
    public DateTime InsertDate { get; set; }

    [Required(AllowEmptyStrings = true)]
    [StringLength(50)]
    public string InsertUser { get; set; } = string.Empty;

    [XmlIgnore]
    public DateTime? DeleteDate { get; set; }

    [StringLength(50)]
    [XmlIgnore]
    public string DeleteUser { get; set; }

    [XmlIgnore]
    public Guid? OriginalID { get; set; }
}

/// <summary>
/// Property-change notification for plain view rows.
/// </summary>
public abstract class SimpleModelBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

/// <summary>
/// Master data base row with an int key given by the caller; its texts are in the *Lang rows.
/// </summary>
public abstract class MasterDataBase
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public int ID { get; set; }
}

/// <summary>
/// A master data text in one language, keyed by (ID, LanguageID).
/// </summary>
public abstract class MasterDataLangBase
{
    [DatabaseGenerated(DatabaseGeneratedOption.None)]
    public int ID { get; set; }

    [StringLength(2)]
    [ForeignKey("Language")]
    public string LanguageID { get; set; } = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

    [ForeignKey("LanguageID")]
    [XmlIgnore]
    public virtual Language Language { get; set; }
}

/// <summary>
/// A master data reference that the XML import could not resolve.
/// </summary>
public class MasterDataListItem
{
    public MasterDataBase MasterData { get; set; }
    public string ObjectName { get; set; }
    public string ObjectDescription { get; set; }
    public bool CreateAtImport { get; set; }
    public string TypeNameAlternative { get; set; }
}

/// <summary>
/// A model found in an XML file.
/// </summary>
public class ModelListItem
{
    public ModelBase Model { get; set; }
    public string ObjectName { get; set; }
    public string ObjectDescription { get; set; }
}

/// <summary>
/// Names a referenced row of any kind for the import report; has no table.
/// </summary>
public class MasterDataDefault : MasterDataBase
{
    public string Name { get; set; }
    public string Description { get; set; }
}
