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
        Post = 2,

        /// <summary>
        /// The whole idea over the product life: its total investment plus the direct cost
        /// difference per unit. Combined and All name the same curve.
        /// </summary>
        [Display(Name = "Life")]
        Life = 3,
        Combined = Life,
        All = Life
    }
}
