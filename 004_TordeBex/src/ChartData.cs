/*
 * Plain mutable holder of a year, a customer that may be null, and two decimal cost amounts.
 */
namespace TordeBex;

public class ChartData
{
	public int Year {  get; set; }
	public string? Customer { get; set; }
	public decimal Costs {  get; set; }
	public decimal TotalCostsAmortByTime { get; set; }
}
