using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace TalriVel.Models;

/// <summary>
/// A package of ideas of one project, valued together.
/// </summary>
public class IdeaPackage : ModelHistory
{
    [Required(AllowEmptyStrings = true), StringLength(100)]
    public string Name { get; set; } = string.Empty;

    [Required(AllowEmptyStrings = true)]
    public string Comment { get; set; } = string.Empty;

    /// <summary>
    /// Extra development hours the package needs besides its ideas.
    /// </summary>
    [Required]
    public decimal ExtraEffortHours { get; set; }

    [Required]
    [DataType(DataType.Currency)]
    public decimal AdditionalCosts { get; set; }

    private int? _roiMonths;
    /// <summary>
    /// Months from the first timeline year until the package has paid for itself.
    /// </summary>
    public int? ROIMonths { get => _roiMonths; set => SetProperty(ref _roiMonths, value); }

    [ForeignKey("Project")]
    public Guid ProjectID { get; set; }
    [ForeignKey("ProjectID")]
    [XmlIgnore]
    public virtual Project Project { get; set; }

    public virtual ObservableCollection<IdeaPackageIdea> IdeaPackageIdea { get; set; } = new();

    private bool _isSelected;
    [NotMapped, XmlIgnore]
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }

    private bool _isEnabled;
    [NotMapped, XmlIgnore]
    public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }

    private bool _containsIdea;
    /// <summary>
    /// The package holds the idea selected in the view.
    /// </summary>
    [NotMapped, XmlIgnore]
    public bool ContainsIdea { get => _containsIdea; set => SetProperty(ref _containsIdea, value); }

    /// <summary>
    /// Recomputes the values that depend on the package's ideas after ideas were added or removed.
    /// </summary>
    public void RefreshCalcValues()
    {
        CalcROI();
        OnPropertyChanged(nameof(IdeaPackageIdea));
    }

    /// <summary>
    /// Sets ROIMonths the way the project window does for one idea: the package's investment (its
    /// ideas' investment and development costs, the extra hours at the developer rate and the
    /// additional costs) plus the ideas' direct cost difference times each timeline year's
    /// quantity, summed year by year; the payback is where that sum crosses zero. Without a
    /// project timeline ROIMonths stays as it is.
    /// </summary>
    public void CalcROI()
    {
        var timeline = Project?.ProjectTimelines?.OrderBy(t => t.Year).ToList();
        if (timeline == null || timeline.Count == 0) return;

        var ideas = IdeaPackageIdea.Where(l => l.Idea != null).Select(l => l.Idea).ToList();
        decimal total = ideas.Sum(i => i.InvestmentCosts_Total) + ExtraEffortHours * Project.HourlyRateDev + AdditionalCosts;
        decimal direct = ideas.Sum(i => i.DirectCosts_Variants);
        var points = new List<IdeaROI>();
        foreach (var t in timeline)
        {
            total += t.ManuQuant * direct;
            points.Add(new IdeaROI { Year = t.Year, TotalCosts = total });
        }
        ROIMonths = Idea.YearToMonthsFromStart(Idea.FindZeroCrossingYear(points), timeline[0].Year);
    }

    public override string ToString() => Name;
}

/// <summary>
/// Links an idea to a package.
/// </summary>
public class IdeaPackageIdea : ModelHistory
{
    [ForeignKey("IdeaPackage")]
    public Guid IdeaPackageID { get; set; }
    [ForeignKey("IdeaPackageID")]
    [XmlIgnore]
    public virtual IdeaPackage IdeaPackage { get; set; }

    [ForeignKey("Idea")]
    public Guid IdeaID { get; set; }
    [ForeignKey("IdeaID")]
    [XmlIgnore]
    public virtual Idea Idea { get; set; }
}
