/*
 * Names the AI provider options with their display labels.
 */
using System.ComponentModel.DataAnnotations;

namespace TalriVel.Models
{
    /// <summary>
    /// Specifies the AI provider
    /// </summary>
    public enum enAIProvider
    {
        /// <summary>
        /// Zero, so a default-initialized value means no provider.
        /// </summary>
        [Display(Name = "None")]
        None = 0,
        [Display(Name = "OpenAI")]
        OpenAI = 1,
        [Display(Name = "Other")]
        Other = 2
    }
}
