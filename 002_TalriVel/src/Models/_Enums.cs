namespace TalriVel.Models
{
    /// <summary>
    /// Global settings
    /// </summary>
    public static class CurrentSettings
    {
        /// <summary>
        /// Decimal Place for the Value of Ideaitem
        /// </summary>
        public static int IdeaItemDecimalPlaces { set; get; } = 2;
    }

    /// <summary>
    /// Stores the Descriptive Text and the ID
    /// </summary>
    public class TaskSystemItem
    {
        /// <summary>
        /// The value is the enum, and Name holds the text shown for it.
        /// </summary>
        public enTaskSystem ID { set; get; }
        public string Name { set; get; }
    }

}
