/*
 * Reads a project's product tree, flags which products ideas change, and imports product trees
 * from XML. The idea queries join each IdeaItemPre to the IdeaItemPost whose SourceItemID equals
 * its ID. A pair counts as a change when any of seven compared fields differ.
 * GetListWithDeltaIdeas and GetRootList fill the cached _productIDs, which LoadTree reads when
 * asked to flag products, so LoadTree with the flag set needs one of them to run first. AddProduct
 * walks an XML component depth-first, shares a sort counter by reference, and adds new products to
 * the project and the context but makes no SaveChanges call.
 */
#region

using TalriVel.DAL;
using TalriVel.Models;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;

#endregion

namespace TorvoVex.Controller;

/// <summary>
/// Contains catalog methods
/// </summary>
public class ProductController : HistoryController<Product>
{
    /// <summary>
    /// Holds a list of all the product IDs this controller is currently caching (for performance sake)
    /// </summary>
    List<Guid>? _productIDs;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="db"></param>
    public ProductController(TordeBexContext db) : base(db)
    {
    }

    /// <summary>
    /// Retrieves a list of products associated with the supplied project and indicates which idea the product is linked to
    /// </summary>
    /// <param name="project"></param>
    /// <returns></returns>
    public List<Product> GetListWithDeltaIdeas(Project project)
    {
        List<Product> lstProducts = GetList(p => p.ProjectID == project.ID);
        // Each call replaces the cached IDs, so a later LoadTree with flagging reads this
        // project's set.
        _productIDs = GetLinkedElements(project.ID);
        foreach (Product product in lstProducts)
        {
            // Products with no changed pair get false, so an earlier flag on the same object is
            // overwritten.
            product.HasDeltaIdeas = _productIDs!.Contains(product.ID);
        }
        return lstProducts;
    }

    /// <summary>
    /// Get's all the root-level product entries for the project supplied (optionally indicating whether products are linked to an idea) 
    /// </summary>
    /// <param name="project"></param>
    /// <param name="bIncludeDeltaIdeas"></param>
    /// <returns></returns>
    public List<Product> GetRootList(Project project, bool bIncludeDeltaIdeas = false)
    {
        // The Include fills only the first level of children, ordered by SortKey, in the same
        // query; LoadTree loads deeper levels. The filters keep top-level, undeleted entries of
        // the current user's client and the given project.
        IQueryable<Product> queryable = _db.Product.Include(p => p.Products.OrderBy(o => o.SortKey))
            .Where(p => p.Client == UserToken.Client)
            .Where(p => p.Project == project)
            .Where(p => p.ParentID == null)
            .Where(p => p.DeleteDate == null)
            .Where(p => p.OriginalID == null); // disallow changes in intermediate baseline

        // Without the flag the cache is left untouched, and LoadTree does not read it.
        if (bIncludeDeltaIdeas)
        {
            _productIDs = GetLinkedElements(project.ID);
        }

        return LoadTree(queryable.OrderBy(o => o.SortKey).ToList(), bIncludeDeltaIdeas);
    }

    /// <summary>
    /// Recursively walks through the supplied list of products and loads all their children so that the entire list is represented
    /// </summary>
    /// <param name="lstProducts"></param>
    /// <param name="bIncludeDeltaIdeas"></param>
    /// <returns></returns>
    public List<Product> LoadTree(List<Product> lstProducts, bool bIncludeDeltaIdeas)
    {
        foreach (Product product in lstProducts)
        {
            //Search recursively
            if (product.Products.Count() == 0)
            {
                // Only products with an empty child collection are loaded explicitly, because the
                // Include already filled the first level; a true leaf costs one query that returns
                // nothing.
                _db.Entry(product)
                    .Collection(p => p.Products)
                    .Load();

                if (product.Products.Count() != 0)
                {
                    // An explicit load gives no order, so the children are replaced by a sorted
                    // collection, e.g. keys 3, 1, 2 become 1, 2, 3.
                    product.Products = new ObservableCollection<Product>(product.Products.OrderBy(o => o.SortKey).ToList());
                }
            }
            // Recursing over a ToList copy lets the call replace a child's collection without
            // touching the list being walked.
            LoadTree(product.Products.ToList(), bIncludeDeltaIdeas);

            if (bIncludeDeltaIdeas)
            {
                // This only ever sets true, so a flag already true on the object stays true even
                // if the ID is no longer cached.
                if (_productIDs!.Contains(product.ID))
                {
                    product.HasDeltaIdeas = true;
                }
            }
        }

        // The result is a new list holding the same product objects.
        return lstProducts.ToList();
    }

    /// <summary>
    /// Gets a list of ideas tied to a particular product
    /// </summary>
    /// <param name="productID"></param>
    /// <returns></returns>
    public List<Idea> GetLinkedIdeas(Guid productID)
    {
        List<Idea> lstIdeas = new();

        // The inner join drops pre items with no post item. A pair is a change when labor cost,
        // part cost, manufacturing investment, comment, assembly investment, number of parts or
        // part weight differ.
        var differences = _db.IdeaItemPre.IgnoreAutoIncludes()
            .Join(_db.IdeaItemPost.IgnoreAutoIncludes(), pre => pre.ID, post => post.SourceItemID, (pre, post) => new { pre, post })
            .Where(h => h.pre.ProductID == productID)
            .Where(h => h.pre.LaborCost != h.post.LaborCost || h.pre.PartCost != h.post.PartCost
            || h.pre.ManuInvest != h.post.ManuInvest || h.pre.Comment != h.post.Comment || h.pre.AssemblyInvest != h.post.AssemblyInvest
            || h.pre.NumberOfParts != h.post.NumberOfParts || h.pre.PartWeight != h.post.PartWeight);

        // Distinct runs over idea plus comment, so an idea whose changed pairs carry two different
        // post comments is added twice, and its PostItemComment ends as the last comment handled.
        foreach (var product in differences.Select(c => new { c.post.Idea, Comment = c.post.Comment }).Distinct().ToList())
        {
            product.Idea.PostItemComment = product.Comment;
            lstIdeas.Add(product.Idea);
        }

        // Ideas come back ordered by Number.
        return lstIdeas.OrderBy(i => i.Number).ToList();
    }

    /// <summary>
    /// Gets the IDs of the project's products that an idea changes (same rule as GetLinkedIdeas)
    /// </summary>
    /// <param name="projectID"></param>
    /// <returns></returns>
    public List<Guid> GetLinkedElements(Guid projectID)
    {
        // This applies the same join and seven-field rule as GetLinkedIdeas. It scopes pairs to
        // the project through the pre item's product and returns each changed product ID once.
        return _db.IdeaItemPre.IgnoreAutoIncludes()
            .Join(_db.IdeaItemPost.IgnoreAutoIncludes(), pre => pre.ID, post => post.SourceItemID, (pre, post) => new { pre, post })
            .Where(h => h.pre.Product.ProjectID == projectID)
            .Where(h => h.pre.LaborCost != h.post.LaborCost || h.pre.PartCost != h.post.PartCost
            || h.pre.ManuInvest != h.post.ManuInvest || h.pre.Comment != h.post.Comment || h.pre.AssemblyInvest != h.post.AssemblyInvest
            || h.pre.NumberOfParts != h.post.NumberOfParts || h.pre.PartWeight != h.post.PartWeight)
            .Select(h => h.pre.ProductID.Value).Distinct().ToList();
    }

    /// <summary>
    /// Marks the ideas that change a product element another idea of the project changes too:
    /// ProductElementConflict lists the numbers of those other ideas
    /// </summary>
    /// <param name="projectID"></param>
    /// <param name="ideas"></param>
    public void GetConflictIdeas(Guid projectID, IEnumerable<Idea> ideas)
    {
        // One query fetches all changing pairs of the project as distinct idea, product and number
        // triples; matching then runs in memory per idea.
        var changes = _db.IdeaItemPre.IgnoreAutoIncludes()
            .Join(_db.IdeaItemPost.IgnoreAutoIncludes(), pre => pre.ID, post => post.SourceItemID, (pre, post) => new { pre, post })
            .Where(h => h.pre.Product.ProjectID == projectID)
            .Where(h => h.pre.LaborCost != h.post.LaborCost || h.pre.PartCost != h.post.PartCost
            || h.pre.ManuInvest != h.post.ManuInvest || h.pre.Comment != h.post.Comment || h.pre.AssemblyInvest != h.post.AssemblyInvest
            || h.pre.NumberOfParts != h.post.NumberOfParts || h.pre.PartWeight != h.post.PartWeight)
            .Select(h => new { h.post.IdeaID, h.pre.ProductID, h.post.Idea.Number }).Distinct().ToList();

        foreach (Idea idea in ideas)
        {
            // These are the products this idea changes.
            var lstProducts = changes.Where(c => c.IdeaID == idea.ID).Select(c => c.ProductID).ToList();
            // Example: ideas numbered 1 and 2 both change product P, and idea 3 changes Q. Idea 1
            // gets "2", idea 2 gets "1" and idea 3 gets an empty string. Ideas absent from the
            // changes also get an empty string.
            idea.ProductElementConflict = string.Join(", ", changes.Where(c => c.IdeaID != idea.ID && lstProducts.Contains(c.ProductID))
                .Select(c => c.Number).Distinct().OrderBy(n => n));
        }
    }

    /// <summary>
    /// Adds a product with all of its children to the system (also imports master data as required)
    /// </summary>
    /// <param name="xnComponent"></param>
    /// <param name="dLaborRate"></param>
    /// <param name="fEfficiency"></param>
    /// <param name="iSortKey"></param>
    /// <param name="weightUnit"></param>
    /// <param name="timeUnit"></param>
    /// <param name="project"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public Product AddProduct(XmlNode xnComponent, decimal dLaborRate, float fEfficiency, ref int iSortKey, string weightUnit, string timeUnit, Project project, Product? parent = null)
    {
        // The entry-type and procurement-type lists are read again on every recursive call.
        ProductEntryTypeController controllerEntryType = new(_db);
        List<ProductEntryType> lstEntryTypes = controllerEntryType.GetList();

        ProcurementTypeController controllerProcType = new(_db);
        List<ProcurementType> lstProcTypes = controllerProcType.GetList();

        Product product = new();
        product.ClientID = project.ClientID;
        product.ParentProduct = parent;

        // MainAssembly maps to Head at the root and to Assembly below it. Part and
        // ExcludedSubassembly get no procurement type, and any other text falls back to Assembly.
        // Find yields null when no ID matches.
        switch (xnComponent.SelectSingleNode("EntryType")!.InnerText)
        {
            case "MainAssembly":
                if (parent == null)
                {
                    product.ProductEntryType = lstEntryTypes.Find(t => t.ID == (int)enProductEntryType.Head);
                    product.ProcurementType = lstProcTypes.Find(t => t.ID == UserToken.Defaults.Procurement_Type_ID);
                }
                else
                {
                    product.ProductEntryType = lstEntryTypes.Find(t => t.ID == (int)enProductEntryType.Assembly);
                    product.ProcurementType = lstProcTypes.Find(t => t.ID == UserToken.Defaults.Procurement_Type_ID);
                }
                break;
            case "Part":
                product.ProductEntryType = lstEntryTypes.Find(t => t.ID == (int)enProductEntryType.Part);
                product.ProcurementType = null;
                break;
            case "ExcludedSubassembly":
                product.ProductEntryType = lstEntryTypes.Find(t => t.ID == (int)enProductEntryType.AssemblyExcl);
                product.ProcurementType = null;
                break;
            case "Operation":
                product.ProductEntryType = lstEntryTypes.Find(t => t.ID == (int)enProductEntryType.Process);
                product.ProcurementType = lstProcTypes.Find(t => t.ID == UserToken.Defaults.Procurement_Type_ID);
                break;
            default:
                product.ProductEntryType = lstEntryTypes.Find(t => t.ID == (int)enProductEntryType.Assembly);
                product.ProcurementType = lstProcTypes.Find(t => t.ID == UserToken.Defaults.Procurement_Type_ID);
                break;
        }

        product.Name = xnComponent.SelectSingleNode("Name")!.InnerText;
        product.PartNumber = xnComponent.SelectSingleNode("PartNumber")!.InnerText;
        if (parent == null)
        {
            // The root always needs one piece; children take RepeatCount, or 0 when it is absent.
            product.PartsRequired = 1;
        }
        else
        {
            product.PartsRequired = Convert.ToInt32(XMLController.GetNodeTextOrDefault(xnComponent, "RepeatCount", "0"));
        }
        // The time is kept in seconds: 0.5 with "Hours" becomes 1800, 2 with "Minutes" becomes
        // 120, and any other unit is kept as read.
        product.ManualWorkTime = Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnComponent, "ProcessTimePerEntry", "0"));
        //default on importang is seconds
        if (timeUnit == "Hours") product.ManualWorkTime = (product.ManualWorkTime * 3600);
        if (timeUnit == "Minutes") product.ManualWorkTime = (product.ManualWorkTime * 60);

        product.PartCosts = Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnComponent, "PiecePartCostPerItem", "0"));
        product.AssemblyToolCosts = Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnComponent, "AssemblyToolOrFixtureCost", "0"));
        product.ToolInvestCosts = Common.ParseDecimalSciFi(XMLController.GetNodeTextOrDefault(xnComponent, "ManufacturingToolingInvestment", "0"));
        // The weight is parsed with the invariant culture, then converted from the file's unit to
        // the project's weight unit.
        product.WeightPart = float.Parse(XMLController.GetNodeTextOrDefault(xnComponent, "WeightPerItem", "0"), CultureInfo.InvariantCulture);
        product.WeightPart = (float)WeightConverter.Dynamic(product.WeightPart, weightUnit, project.ProjectWeightUnit);
        product.Memo = XMLController.GetNodeTextOrDefault(xnComponent, "Notes", "");
        product.FunctionGroup = XMLController.GetNodeTextOrDefault(xnComponent, "FunctionGroup", "");
        product.HourlyRate = dLaborRate;
        product.Efficiency = fEfficiency;

        // The ID starts at 3 and becomes 2 when an always-shown operation variable overrides the
        // labor rate or efficiency.
        product.ProcurementTypeID = 3;

        // The counter is incremented before use and shared through ref. Starting from 0, the root
        // gets 1, its first child 2 and that child's first child 3.
        iSortKey++;
        product.SortKey = iSortKey;
        XmlNode? xmlOperation = xnComponent.SelectSingleNode("Operation");

        if (xmlOperation != null)
        {
            XmlNodeList nodelistVars = xmlOperation.SelectNodes("Variable")!;

            foreach (XmlNode xmlVar in nodelistVars)
            {
                // Only variables shown "Always" are read; the two named ones replace the rate and
                // efficiency passed in.
                if (XMLController.GetNodeTextOrDefault(xmlVar, "ShowToUser", "") == "Always")
                {
                    String strVariableName = XMLController.GetNodeTextOrDefault(xmlVar, "Name", "");
                    if (strVariableName == "Assembly_labor_rate") //Global Labor rate/Hourly rate
                    {
                        product.HourlyRate = decimal.Parse(XMLController.GetNodeTextOrDefault(xmlVar, "VariableValue", "0"), CultureInfo.InvariantCulture);
                        product.ProcurementTypeID = 2;
                    }
                    else if (strVariableName == "Plant_efficiency") //Plant efficiency
                    {
                        product.Efficiency = float.Parse(XMLController.GetNodeTextOrDefault(xmlVar, "VariableValue", "0"), CultureInfo.InvariantCulture);
                        product.ProcurementTypeID = 2;
                    }
                }
            }
        }

        TimeTypeController controllerTimeType = new TimeTypeController(_db);
        // The time types are fetched for each product; the default time type comes from the user's
        // defaults.
        List<TimeType> lstTimeTypes = controllerTimeType.GetList(false);

        product.TimeType = lstTimeTypes.Find(t => t.ID == UserToken.Defaults.Time_Type_ID);

        // A MainAssemblyEntry below a parent is not stored. Its computed fields are dropped,
        // though its sort key is still used, and its ComponentEntry children attach directly to
        // the parent.
        if (parent != null && xnComponent.Name == "MainAssemblyEntry")
        {
            product = parent;
        }
        else
        {
            // The ID set above is kept aside and written back after the product is added to the
            // project and the context.
            int? iProcurementTypeID = product.ProcurementTypeID;
            project.Products.Add(product);
            _db.Add(product);
            //bad workaround fix b
            product.ProcurementTypeID = iProcurementTypeID;
        }

        foreach (XmlNode componentEntry in xnComponent.SelectNodes("ComponentEntry")!)
        {
            // Children are imported depth-first under this product, continuing the shared sort
            // counter.
            AddProduct(componentEntry, dLaborRate, fEfficiency, ref iSortKey, weightUnit, timeUnit, project, product);
        }
        // The caller gets the new product or, for a nested MainAssemblyEntry, the parent.
        return product;
    }
}
