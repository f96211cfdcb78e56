/*
 * Base for master-data entities that overrides LockClientDependent to report false.
 */
namespace TalriVel.Models
{
    public class MasterData : ModelBase
    {
        public override bool LockClientDependent { get { return false; } }
    }
}
