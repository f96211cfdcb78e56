/*
 * Stores one user's layout for one grid column, identified by user, view, grid and column names,
 * with its display position, visibility and width.
 */
using System.ComponentModel.DataAnnotations;

namespace TalriVel.Models
{
    public class UserGridColumnSettings
    {
        [Required]
        [StringLength(100)]
        public string UserName { get; set; }

        [Required]
        [StringLength(100)]
        public string ViewName { get; set; }

        [Required]
        [StringLength(100)]
        public string GridName { get; set; }

        [Required]
        [StringLength(100)]
        public string ColumnKey { get; set; }

        public int DisplayIndex { get; set; }

        /// <summary>
        /// Columns start visible unless a saved setting says otherwise.
        /// </summary>
        [Required]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Nullable, so a width may be left unset; new entries start at 100.
        /// </summary>
        public double? Width { get; set; } = 100;
    }
}
