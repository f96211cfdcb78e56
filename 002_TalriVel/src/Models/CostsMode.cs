using System.ComponentModel.DataAnnotations;

namespace TalriVel.Models
{
    /// <summary>
    /// Specifies cost calculation modes.
    /// </summary>
    public enum CostsMode
    {
        /// <summary>
        /// Explicit numbers keep each member's value fixed if members are reordered.
        /// </summary>
        [Display(Name = "Simple")]
        Simple = 0,

        [Display(Name = "Pre")]
        Pre = 1,

        [Display(Name = "Post")]
        Post = 2
    }
}
