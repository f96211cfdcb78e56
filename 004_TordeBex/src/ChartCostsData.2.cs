/*
 * Plain data record pairing a decimal cost with its label, customer and idea status.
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
