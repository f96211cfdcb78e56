/*
 * Plain data holders for the project window: checkable filter entries, five decimal idea values,
 * per-group idea totals and an estimation level. They hold no logic; new filter entries start
 * checked with empty text, and values start at zero.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using TalriVel.Models;
using TorvoVex.Controller;
using TordeBexLocal;

namespace TordeBex;

#region 111-1-IdeaValues

public class CategoryItem
{
    public bool IsChecked { get; set; } = true;
    public string Category { get; set; } = string.Empty;
}

public class IdeaStateItem
{
    public int ID { get; set; }
    public bool IsChecked { get; set; } = true;
    public string IdeaState { get; set; } = string.Empty;
}

public class IdeaValues
{
    public decimal DirectCosts { get; set; } = 0;
    public decimal InvestCosts { get; set; } = 0;
    public decimal DevCosts { get; set; } = 0;
    public decimal Weight { get; set; } = 0;
    public decimal CO2 { get; set; } = 0;
}

/// <summary>
/// Groups A to D and All each pair a decimal life-cycle cost total with an int idea count; nothing
/// here keeps All equal to the sum of the parts.
/// </summary>
public class IdeaTotals
{
    public int IdeasTotal { get; set; }
    public int IdeasRated { get; set; }
    public decimal TotalCostsLifeCycleA { get; set; }
    public int IdeasA { get; set; }
    public decimal TotalCostsLifeCycleB { get; set; }
    public int IdeasB { get; set; }
    public decimal TotalCostsLifeCycleC { get; set; }
    public int IdeasC { get; set; }
    public decimal TotalCostsLifeCycleD { get; set; }
    public int IdeasD { get; set; }
    public decimal TotalCostsLifeCycleAll { get; set; }
    public int IdeasAll { get; set; }
}

public class EstimationLevel
{
    /// <summary>
    /// Starts at 1, unlike the ID of IdeaStateItem, which starts at 0.
    /// </summary>
    public int ID { get; set; } = 1;
    public string Name { get; set; } = string.Empty;
}

#endregion

public partial class winProject : Window, INotifyPropertyChanged
{
}
