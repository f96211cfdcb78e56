/*
 * Flat view models carry an idea's display text, status, cost total and thumbnail, plus a list of
 * before-and-after item descriptions. String fields start empty and Items starts as an empty list,
 * so readers need no null checks on them. Thumbnail may be null.
 */
using TalriVel.Models;
namespace TorvoVex.ViewModels;

public class vIdea
{
    public Guid ID { get; set; }

    public string Number { get; set; } = String.Empty ;
    public string Description { get; set; } = String.Empty ;
    public string Category { get; set; } = String.Empty ;
    public string Customer { get; set; } = String.Empty ;
    public string Project { get; set; } = String.Empty ;

    public string PreCondition { get; set; } = String.Empty ;
    public string PostCondition { get; set; } = String.Empty ;

    public IdeaStatus Status { get; set; } 

    public List<vIdeaItem> Items { get; set; } = new List<vIdeaItem>();

    public decimal TotalCostsLifeCycle_Variants { get; set; }
    public string Currency { get; set; } = String.Empty ;

    public byte[]? Thumbnail { get; set; } 
}

public class vIdeaItem
{
    public string PreDescription { get; set; } = String.Empty ;
    public string PreComment { get; set; } = String.Empty ;
    public string PostDescription { get; set; } = String.Empty ;
    public string PostComment { get; set; } = String.Empty ;
}
