/*
 * Window hosting a report viewer. Its two constructors differ only in how they seed the view
 * model: either a parameter plus a report name, or a ReportFileInfo. Each creates the view model
 * through DevExpress ViewModelSource, calls Initialize, and then sets it as DataContext, with a
 * wait cursor shown throughout.
 */
using DevExpress.XtraReports.UI;
using System.Windows;
using System.Windows.Controls;
using QualeMex.ViewModel;
using DevExpress.Mvvm.POCO;

namespace QualeMex
{
    /// <summary>
    /// Interaction logic for winReportViewer.xaml
    /// </summary>
    public partial class winReportViewer : Window
    {
        public vmReportViewer ViewModel { get; }

        public winReportViewer(string stParam1, string reportName)
        {
            Common.CursorWait();

            InitializeComponent();
            // ViewModelSource.Create builds a DevExpress POCO view model proxy; the properties are
            // set from the initializer inside the expression.
            ViewModel = ViewModelSource.Create(() => new vmReportViewer
            {
                Param1 = stParam1,
                ReportName = reportName
            });

            // Initialize runs before DataContext is set, so the bindings attach to the already
            // initialized view model.
            ViewModel.Initialize();
            DataContext = ViewModel;

            Common.CursorDefault();
        }

        public winReportViewer(ReportFileInfo report)
        {
            Common.CursorWait();

            InitializeComponent();
            ViewModel = ViewModelSource.Create(() => new vmReportViewer
            {
                ReportFileInfo = report
            });

            ViewModel.Initialize();
            DataContext = ViewModel;

            Common.CursorDefault();
        }
    }
}
