/*
 * Base for master-data entities whose locks never depend on the client.
 */
namespace TalriVel.Models;

public class MasterData : ModelBase
{
    public override bool LockClientDependent
    {
        get
        {
            return false;
        }
    }
}
