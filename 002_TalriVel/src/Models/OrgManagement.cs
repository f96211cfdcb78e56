/*
 * Subclass of ModelBase that adds no members of its own.
 */
namespace TalriVel.Models
{
    public class OrgManagement : ModelBase
    {
    }
}
