using System;
using System.IO;
using System.Linq;
using DevExpress.XtraReports.UI;

namespace QualeMex.ViewModel
{
    /// <summary>
    /// The report of winReportViewer: either a standard report by file name (ReportName), whose
    /// ID parameter (matched by name as Reports.SetParameterValue matches, e.g. pIdeaID but not
    /// pLanguageID) takes Param1, or a print form (ReportFileInfo) with the parameter values set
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
                // Param1 is the ID of an idea, meeting or project; it goes into each parameter whose
                // name ends in an alias of a ReportParam, wherever the layout lists it.
                var info = new ReportFileInfo { Parameters = Report.Parameters.Select(p => new ReportParameterInfo { Name = p.Name }).ToList() };
                foreach (var param in Enum.GetValues<Reports.ReportParam>())
                    Reports.SetParameterValue(info, param, Param1);
                for (int i = 0; i < Report.Parameters.Count; i++)
                    Report.Parameters[i].Value = info.Parameters[i].Value ?? Report.Parameters[i].Value;
            }
        }

        public void ExportToPdf(string path)
        {
            Initialize();
            Report.ExportToPdf(path);
        }
    }
}
