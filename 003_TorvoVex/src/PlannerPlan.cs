/*
 * Pairs an ID with a Name, and ToString returns the Name, so string conversion shows the name.
 */
namespace TorvoVex
{
    public class PlannerPlan
    {
        public PlannerPlan(string stID, string stName)
        {
            ID = stID;
            Name = stName;
        }
        public string ID { get; set; }
        public string Name { get; set; }
        public override string ToString()
        {
            return this.Name;
        }
    }
}
