/*
 * One year's production figures, filled from timeline rows and bound by chart series.
 */
namespace TordeBex
{
    public class ChartProdRate
    {
        public int Year          { get; set; }
        public int ManuQuant     { get; set; }
        public int Increase      { get; set; }
        public int TotalQuant    { get; set; }

    }
}
