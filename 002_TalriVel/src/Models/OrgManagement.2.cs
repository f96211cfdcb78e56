/*
 * Empty subclass of ModelBase that adds no members or overrides.
 */
namespace TalriVel.Models;

public class OrgManagement : ModelBase
{

}
