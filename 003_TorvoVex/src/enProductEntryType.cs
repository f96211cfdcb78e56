/*
 * Product entry kinds, with distinct values one through six and no aliases.
 */
namespace TorvoVex;

public enum enProductEntryType
{
    Head=1,
    Part=2,
    Process=3,
    Assembly=4,
    Check=5,
    AssemblyExcl=6
}
