// Stand-in for the DevExpress WPF report designer (DevExpress.Xpf.Reports.UserDesigner): a bar that
// creates, opens and saves reports through its ReportStorage and edits the open report's display
// name; it has no design surface.
using System.Windows;
using System.Windows.Controls;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner;

/// <summary>Handed to the storage by the designer; the stand-in passes none (null).</summary>
public interface IReportSerializer
{
}

/// <summary>The designer, handed to the storage as the owner of its dialogs.</summary>
public interface IReportDesignerUI
{
}

public interface IReportProvider
{
    XtraReport GetReport();
}

public interface IReportStorage
{
    bool CanCreateNew();
    bool CanOpen();
    XtraReport CreateNew();
    XtraReport Load(string reportID, IReportSerializer serializer);
    /// <summary>The ID of the report to open, or null/empty when cancelled.</summary>
    string Open(IReportDesignerUI designer);
    /// <summary>The ID saved under, or null/empty when cancelled.</summary>
    string Save(string reportID, IReportProvider reportProvider, bool saveAs, string reportTitle, IReportDesignerUI designer);
    string GetErrorMessage(Exception exception);
}

public class ReportDesigner : ContentControl, IReportDesignerUI, IReportProvider
{
    private readonly TextBox txtDisplayName = new() { MinWidth = 250, IsEnabled = false };
    private XtraReport report;
    private string reportID;

    public ReportDesigner()
    {
        var bar = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(4) };
        foreach (var (caption, action) in new (string, Action)[]
        {
            ("New", () => { if (ReportStorage.CanCreateNew()) Show(ReportStorage.CreateNew(), null); }),
            ("Open", () => { if (ReportStorage.CanOpen() && ReportStorage.Open(this) is { Length: > 0 } id) Show(ReportStorage.Load(id, null), id); }),
            ("Save", () => Save(false)),
            ("Save as", () => Save(true)),
        })
        {
            var button = new Button { Content = caption, Margin = new Thickness(0, 0, 4, 0), Padding = new Thickness(8, 2, 8, 2) };
            button.Click += (s, e) => Run(action);
            bar.Children.Add(button);
        }
        bar.Children.Add(new Label { Content = "Display name" });
        bar.Children.Add(txtDisplayName);
        Content = bar;
    }

    public IReportStorage ReportStorage { get; set; }

    public XtraReport GetReport() => report;

    private void Show(XtraReport opened, string id)
    {
        report = opened;
        reportID = id;
        txtDisplayName.Text = opened.DisplayName;
        txtDisplayName.IsEnabled = true;
    }

    private void Save(bool saveAs)
    {
        if (report == null) return;
        report.DisplayName = txtDisplayName.Text;
        if (ReportStorage.Save(reportID, this, saveAs, report.DisplayName, this) is { Length: > 0 } id)
            reportID = id;
    }

    private void Run(Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Window.GetWindow(this), ReportStorage.GetErrorMessage(ex));
        }
    }
}
