/*
 * Holds one category name with a checked flag that starts true.
 */
namespace TordeBex
{
    public class CategoryItem
    {
        public bool IsChecked { get; set; } = true;
        public string Category { get; set; } = string.Empty;
    }
}
