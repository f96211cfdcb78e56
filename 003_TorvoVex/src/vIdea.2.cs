/*
 * Plain data holders for an idea as shown to the user. vIdea carries its text fields, status, a
 * cost total, currency, an optional thumbnail and three optional principle IDs, and lists its
 * details as vIdeaItem entries.
 */
using TalriVel.Models;

namespace TorvoVex
{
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
        public IdeaStatus Status { get; set; }
        public decimal TotalCostsLifeCycle_Variants { get; set; }
        /// <summary>
        /// Starts as an empty list, so callers can add items without creating it first.
        /// </summary>
        public List<vIdeaItem> Items { get; set; } = [];
        public byte[]? Thumbnail { get; set; }
        public string Currency { get; set; } = string.Empty;
        public bool Protected { get; set; }
        public string FunctionCarrier { get; set; } = string.Empty;
        /// <summary>
        /// Nullable, so each of the three slots can stay unset.
        /// </summary>
        public int? InnoPrincipleID1 { get; set; }
        public int? InnoPrincipleID2 { get; set; }
        public int? InnoPrincipleID3 { get; set; }

        public vIdea()
        {
        }
    }

    public class vIdeaItem
    {
        /// <summary>
        /// Each item pairs a description and comment before with the matching description and
        /// comment after. All four default to empty strings.
        /// </summary>
        public string PreDescription { get; set; } = string.Empty;
        public string PreComment { get; set; } = string.Empty;
        public string PostDescription { get; set; } = string.Empty;
        public string PostComment { get; set; } = string.Empty;

        public vIdeaItem()
        {
        }
    }
}
