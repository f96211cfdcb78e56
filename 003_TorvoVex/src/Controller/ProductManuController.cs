/*
 * Turns a tree of XML cost entries into ProductManu records for one product and reads them back
 * sorted by SortKey. AddProductManu walks the XML recursively, so each entry yields one record and
 * the records of all its descendants. The top-level entry takes life volume, part weight and batch
 * size from the caller; nested entries read them from their own XML. Each record is also added to
 * its parent's SubItems, so the result is both a flat list and a linked tree.
 */
using TalriVel.DAL;
using TalriVel.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using TordeBexLocal;
using System.Windows;

namespace TorvoVex.Controller
{
    public class ProductManuController : HistoryController<ProductManu>
    {
        public ProductManuController(TordeBexContext db) : base(db) { }
        /// <summary>
        /// Keeps only the entries of product p, orders them by SortKey and wraps them in an
        /// ObservableCollection.
        /// </summary>
        public ObservableCollection<ProductManu> GetList(Product p)
        {
            return new ObservableCollection<ProductManu>(GetList(m => m.Product == p).OrderBy(a => a.SortKey));
        }

        /// <summary>
        /// The returned list is in pre-order: this entry first, then each child's whole subtree in
        /// document order.
        /// </summary>
        public List<ProductManu> AddProductManu(XmlNode xnEntry, int iIndent, int iLifeVolume, float fPartWeight, string stWeightUnit, int iProcessDataBatchSize, Product prod, ProductManu parent = null)
        {
            List<ProductManu> list = new List<ProductManu>();
            ProductManu pm = new ProductManu();
            list.Add(pm);
            pm.Product = prod;
            if (iIndent == 0)
                pm.LifeVolume = iLifeVolume;
            // Indents the name by two spaces per level, so a grandchild at iIndent 2 gets four
            // leading spaces.
            pm.Name = string.Concat(Enumerable.Repeat("  ", iIndent)) + xnEntry.SelectSingleNode("Name").InnerText;

            #region ZeitundKosten
            XmlNode xnCurr = xnEntry.SelectSingleNode("Current");
            // Cost fields that are missing fall back to "0"; per-part values are rounded to 6
            // decimals, ToolingInvestment to 2.
            pm.MaterialCostPerPart = Math.Round(Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnCurr, "MaterialCostPerPart", "0")), 6);
            pm.SetupCostPerPart = Math.Round(Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnCurr, "SetupCostPerPart", "0")), 6);
            pm.ProcessCostPerPart = Math.Round(Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnCurr, "ProcessCostPerPart", "0")), 6);
            pm.RejectsCostPerPart = Math.Round(Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnCurr, "RejectsCostPerPart", "0")), 6);
            pm.ToolingCostPerPart = Math.Round(Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnCurr, "ToolingCostPerPart", "0")), 6);
            pm.AdditionalCostPerPart = Math.Round(Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnCurr, "AdditionalCostPerPart", "0")), 6);
            pm.ToolingInvestment = Math.Round(Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnCurr, "ToolingInvestment", "0")), 2);
            pm.ProcessTimePerPart = Math.Round(Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnCurr, "ProcessTimePerPart", "0")), 6);
            #endregion

            #region Gewicht
            if (iIndent == 0)
            {
                pm.WeightPerPart = fPartWeight;
                pm.BatchSize = iProcessDataBatchSize;
            }
            else
            {
                // Nested weights are parsed with the invariant culture, then converted from
                // stWeightUnit to the project's weight unit.
                pm.WeightPerPart = float.Parse(XMLController.GetNodeTextOrDefault(xnCurr, "WeightPerPart", "0"), CultureInfo.InvariantCulture);
                pm.WeightPerPart = (float)WeightConverter.Dynamic(pm.WeightPerPart, stWeightUnit, prod.Project.ProjectWeightUnit);
                XmlNode xnManu = xnEntry.SelectSingleNode("Machine");
                pm.BatchSize = int.Parse(XMLController.GetNodeTextOrDefault(xnManu, "BatchSize", "0"));
            }
            #endregion

            if (parent != null)
                parent.SubItems.Add(pm);

            // Children get iIndent + 1 and this record as parent; the root-only arguments are
            // passed along unchanged.
            XmlNodeList xnlChildEntries = xnEntry.SelectNodes("ChildEntries");
            foreach (XmlNode xnChildEntry in xnlChildEntries)
                list.AddRange(AddProductManu(xnChildEntry, iIndent + 1, iLifeVolume, fPartWeight, stWeightUnit, iProcessDataBatchSize, prod, pm));

            return list;
        }
    }
}
