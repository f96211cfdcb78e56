/*
 * Flat view models for lists. vIdea gathers an idea's text fields, items, status, costs and
 * thumbnail. vIdeaItem holds the before and after texts of one item, and vTask links a project, an
 * idea and an action by ID. Strings and Items start empty, so bindings and loops see no null
 * unless one is assigned.
 */
namespace TorvoVex
{
    using System;
    using System.Collections.Generic;
    using TalriVel.Models;

    public class vIdea
    {
        public Guid ID { get; set; }
        public string Number { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string Category { get; set; } = string.Empty;
        public string Customer { get; set; } = string.Empty;
        public string Project { get; set; } = string.Empty;
        public string PreCondition { get; set; } = string.Empty;
        public string PostCondition { get; set; } = string.Empty;
        public List<vIdeaItem> Items { get; set; } = new List<vIdeaItem>();
        public string Currency { get; set; } = string.Empty;
        public IdeaStatus? Status { get; set; }
        public decimal TotalCostsLifeCycle_Variants { get; set; }
        public byte[]? Thumbnail { get; set; }
        public string FunctionCarrier { get; set; } = string.Empty;
        public bool Protected { get; set; }
        /// <summary>
        /// Three optional principle slots, each null when unset.
        /// </summary>
        public int? InnoPrincipleID1 { get; set; }
        public int? InnoPrincipleID2 { get; set; }
        public int? InnoPrincipleID3 { get; set; }
    }

    public class vIdeaItem
    {
        public string PreDescription { get; set; } = string.Empty;
        public string PreComment { get; set; } = string.Empty;
        public string PostDescription { get; set; } = string.Empty;
        public string PostComment { get; set; } = string.Empty;
    }

    public class vTask
    {
        public Guid ProjectID { get; set; }
        public Guid IdeaID { get; set; }
        public Guid ActionID { get; set; }
        public string ProjectName { get; set; } = string.Empty;
        public string IdeaDescription { get; set; } = string.Empty;
        public string ActionDescriptionShort { get; set; } = string.Empty;
        /// <summary>
        /// Unlike the other strings here, this has no default and may be null.
        /// </summary>
        public string? DueDate_Foreground { get; set; }

    }
}
