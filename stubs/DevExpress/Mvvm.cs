// Stand-in for DevExpress MVVM (DevExpress.Mvvm, .POCO, .Native): UICommand (a message box button),
// ViewModelSource.Create (creates the view model itself; no change-notifying proxy is generated, so a
// view model raises its own PropertyChanged) and the ForEach extension.
namespace DevExpress.Mvvm
{
    public class UICommand
    {
        public object Id { get; set; }
        public object Caption { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCancel { get; set; }
    }
}

namespace DevExpress.Mvvm.POCO
{
    public static class ViewModelSource
    {
        public static T Create<T>(Func<T> constructor) => constructor();
    }
}

namespace DevExpress.Mvvm.Native
{
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }
    }
}
