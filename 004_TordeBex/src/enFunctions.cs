/*
 * Lists the program's functional areas as named enum values, from Organisation through MasterData.
 */
namespace TordeBex
{
    internal enum enFunctions
    {
        Organisation,
        Projects,
        Ideas,
        Actions,
        Settings,
        MasterData
    }
}
