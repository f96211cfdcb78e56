// Stand-in for DevExpress.Xpf.Editors: BaseEdit, the base of the in-cell editors. The stand-in grid
// shows its cells as text and creates no editors; the type completes callers' type tests.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors;

public class BaseEdit : Control
{
}
