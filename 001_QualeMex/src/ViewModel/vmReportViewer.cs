using System.IO;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace QualeMex.ViewModel
{
    /// <summary>
    /// The report of winReportViewer: either a standard report by file name (ReportName), whose
    /// first parameter takes Param1, or a print form (ReportFileInfo) with the parameter values set
    /// on it. Initialize loads it; ExportToPdf loads it and writes it as PDF.
    /// </summary>
    public class vmReportViewer
    {
        public string Param1 { get; set; }
        public string ReportName { get; set; }
        public ReportFileInfo ReportFileInfo { get; set; }
        public XtraReport Report { get; private set; }

        public void Initialize()
        {
            Report = new XtraReport();
            if (ReportFileInfo != null)
            {
                Report.LoadLayoutFromXml(ReportFileInfo.FullPath);
                foreach (var p in Report.Parameters)
                    p.Value = ReportFileInfo.Parameters?.FirstOrDefault(i => i.Name == p.Name)?.Value ?? p.Value;
            }
            else
            {
                Report.LoadLayoutFromXml(Path.Combine(Reports.StandardReportDir, ReportName));
                if (Report.Parameters.Count > 0)
                    Report.Parameters[0].Value = Param1;
            }
        }

        public void ExportToPdf(string path)
        {
            Initialize();
            Report.ExportToPdf(path);
        }
    }
}
