// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.UI, .Parameters): a report holds its
// layout XML, display name and parameters, read from and written to a layout file; it renders nothing.
// Layout: a root element with a DisplayName attribute and a <Parameters> element whose children carry
// Name, Description, Type (a .NET type name), Value, Visible and MultiValue attributes; the rest of the
// layout is kept as it is. ExportToPdf writes a one-page PDF listing the display name and parameters.
using System.ComponentModel;
using System.Xml.Linq;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Type Type { get; set; } = typeof(string);
        public object Value { get; set; }
        public bool Visible { get; set; } = true;
        public bool MultiValue { get; set; }
    }
}

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : Component
    {
        private XElement layout = new("Report");

        public string DisplayName { get; set; }

        public List<Parameter> Parameters { get; } = new();

        public void LoadLayoutFromXml(string fileName)
        {
            layout = XDocument.Load(fileName).Root;
            DisplayName = (string)layout.Attribute("DisplayName");
            Parameters.Clear();
            foreach (var p in layout.Element("Parameters")?.Elements() ?? [])
                Parameters.Add(new Parameter
                {
                    Name = (string)p.Attribute("Name"),
                    Description = (string)p.Attribute("Description"),
                    Type = Type.GetType((string)p.Attribute("Type") ?? "") ?? typeof(string),
                    Value = (string)p.Attribute("Value"),
                    Visible = (bool?)p.Attribute("Visible") ?? true,
                    MultiValue = (bool?)p.Attribute("MultiValue") ?? false
                });
        }

        public void SaveLayoutToXml(string fileName)
        {
            layout.SetAttributeValue("DisplayName", DisplayName);
            layout.Element("Parameters")?.Remove();
            layout.Add(new XElement("Parameters", Parameters.Select(p => new XElement("Item",
                Attr("Name", p.Name), Attr("Description", p.Description), Attr("Type", p.Type?.FullName),
                Attr("Value", p.Value), Attr("Visible", p.Visible), Attr("MultiValue", p.MultiValue)))));
            layout.Save(fileName);
        }

        /// <summary>
        /// Writes a one-page PDF that lists the display name and the parameter values; the
        /// stand-in renders no layout.
        /// </summary>
        public void ExportToPdf(string path)
        {
            static string Esc(string s) => (s ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            var text = "BT /F1 11 Tf 50 800 Td 14 TL " + string.Concat(new[] { DisplayName }
                .Concat(Parameters.Select(p => $"{p.Name}: {p.Value}")).Select(l => $"({Esc(l)}) ' ")) + "ET";
            string[] objects =
            [
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
            ];
            var pdf = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append($"{o:D10} 00000 n \n"));
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            // Latin-1 keeps one byte per character, so the offsets above stay byte offsets.
            System.IO.File.WriteAllText(path, pdf.ToString(), System.Text.Encoding.Latin1);
        }

        private static XAttribute Attr(string name, object value) => value == null ? null : new XAttribute(name, value);
    }
}
