/*
 * Names six functional areas as enum constants.
 */
using System.Net.Mime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace TordeBex
{
    enum enFunctions
    {
        /// <summary>
        /// Implicit values start at zero, so Organisation is 0 and MasterData is 5.
        /// </summary>
        Organisation,
        Projects,
        Ideas,
        Actions,
        Settings,
        MasterData
    }
}
