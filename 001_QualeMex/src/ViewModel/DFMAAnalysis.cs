/*
 * Holds an analysis name and its XML node; the DFA and DFM analysis types derive from it.
 */
using System.Xml;

namespace QualeMex.ViewModel
{

    public class DFMAAnalysis
    {
        public string Name { get; set; } = string.Empty;

        public XmlNode? xmlAnalysis { get; set; }

        public DFMAAnalysis() { }
    }
}
