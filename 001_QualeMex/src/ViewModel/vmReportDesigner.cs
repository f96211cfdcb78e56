namespace QualeMex.ViewModel
{
    /// <summary>
    /// Data context of winReportDesigner. The designer keeps its state itself; the window only
    /// needs a view model made through ViewModelSource.
    /// </summary>
    public class vmReportDesigner
    {
    }
}
