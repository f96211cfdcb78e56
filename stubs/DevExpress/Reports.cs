// Stand-in for DevExpress XtraReports (DevExpress.XtraReports.UI, .Parameters): a report holds its
// layout XML, display name and parameters, read from and written to a layout file; it renders nothing.
// Layout: a root element with a DisplayName attribute and a <Parameters> element whose children carry
// Name, Description, Type (a .NET type name), Value, Visible and MultiValue attributes; the rest of the
// layout is kept as it is.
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

        private static XAttribute Attr(string name, object value) => value == null ? null : new XAttribute(name, value);
    }
}
