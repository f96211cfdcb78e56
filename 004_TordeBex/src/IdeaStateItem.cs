/*
 * Pairs an ID and idea state with a checked flag starting true.
 */
namespace TordeBex
{
    public class IdeaStateItem
    {
        public int ID { get; set; }
        public bool IsChecked   { get; set; } = true;
        public string IdeaState { get; set; } = string.Empty;
    }
}
