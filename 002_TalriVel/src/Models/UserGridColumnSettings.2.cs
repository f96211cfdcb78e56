/*
 * Per-user layout of one grid column in a view: its display position, visibility and width, with
 * new entries visible and 100 wide by default.
 */
using System.ComponentModel.DataAnnotations;

namespace TalriVel.Models;

public class UserGridColumnSettings
{
    [Required, StringLength(100)]
    public string UserName { get; set; }
    [Required, StringLength(100)]
    public string ViewName { get; set; }
    [Required, StringLength(100)]
    public string GridName { get; set; }
    [Required, StringLength(100)]
    public string ColumnKey { get; set; }
    public int DisplayIndex { get; set; }
    [Required]
    public bool IsVisible { get; set; } = true;
    /// <summary>
    /// Nullable, so a stored row may carry no width even though new objects start at 100.
    /// </summary>
    public double? Width { get; set; } = 100;
}
