/*
 * Holds decimal direct, investment and development costs and a weight, each starting at zero.
 */
namespace TordeBex
{
    public class IdeaValues
    {
        public decimal DirectCosts { get; set; } = 0;
        public decimal InvestCosts { get; set; } = 0;
        public decimal DevCosts { get; set; } = 0;
        public decimal Weight { get; set; } = 0;
    }
}
