/*
 * A plain estimation level record: an integer ID defaulting to 1 and a name.
 */
namespace TordeBex;

public class EstimationLevel
{
    public int ID { get; set; } = 1;
    public string Name { get; set; } = string.Empty;
}
