/*
 * Holds counts of all and rated ideas, plus decimal cost totals for life cycles A to D and
 * overall, each starting at zero.
 */
namespace TordeBex
{
    public class IdeaTotals
    {
        public int IdeasTotal { get; set; } = 0;
        public int IdeasRated { get; set; } = 0;
        public decimal TotalCostsLifeCycleA { get; set; } = 0;
        public decimal TotalCostsLifeCycleB { get; set; } = 0;
        public decimal TotalCostsLifeCycleC { get; set; } = 0;
        public decimal TotalCostsLifeCycleD { get; set; } = 0;
        public decimal TotalCostsLifeCycleAll { get; set; } = 0;
    }
}
