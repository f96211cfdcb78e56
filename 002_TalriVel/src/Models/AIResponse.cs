/*
 * Defines a persisted record of a generated text answer, linked to another entity by a type name
 * and Guid and stamped with the model, temperature and UTC creation time.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;
namespace TalriVel.Models;

/// <summary>
/// The composite index on EntityType and EntityId supports finding all responses stored for one
/// entity.
/// </summary>
[Index(nameof(EntityType), nameof(EntityId))]
public class AIResponse : ModelBase
{
    [Required, StringLength(100)]
    public string EntityType { get; set; }

    [Required]
    public Guid EntityId { get; set; }

    [Required]
    public string Content { get; set; } = string.Empty;

    [Required]
    public string Model { get; set; } = string.Empty;

    public double Temperature { get; set; }

    public DateTime CreatedAt { get; set; } = DateTime.UtcNow;
}
