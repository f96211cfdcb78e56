/*
 * Plain data holder pairing a decimal cost with label, customer and idea-status strings.
 */
namespace TordeBex
{
    public class ChartCostsData
    {
        public string CostLabel { get; set; }
        public string Customer { get; set; }
        public string IdeaStatus { get; set; }
        public decimal Costs { get; set; }
    }
}
