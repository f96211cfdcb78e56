/*
 * Authorization activity levels, where alias names reuse values: Read and Warning equal Display,
 * Write equals Edit.
 */
namespace TorvoVex;

public enum enAuthActivity
{
    All=1,
    Display=2,
    Edit=3,
    Warning=Display,
    Read=Display,
    ReadOnly=Display,
    Anzeigen=Display,
    Write=Edit,
    Modify=Edit
}
