/*
 * Holds an estimation level's numeric ID, which defaults to 1, and its display name.
 */
namespace TalriVel.Models
{
    public class EstimationLevel
    {
        public int ID { get; set; } = 1;
        public string Name { get; set; } = string.Empty;
    }
}
