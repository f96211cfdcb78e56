/*
 * Builds a project in an in-memory database and checks the product controllers against it. The
 * first test builds a product tree and ideas that change its products, then reads them back
 * through a fresh context. It checks the sort order, the change flags, the cost roll-up, the
 * linked ideas and the conflicts. The other two tests feed DFA and DFM XML fragments to the import
 * methods, save the result and read it back. They check unit conversion, rounding and the
 * parent-child structure.
 */
using System.Xml;
using TalriVel.Models;
using TorvoVex.Controller;
using Xunit;

namespace BackEnd.Tests;

/// <summary>
/// Product tree, the ideas that change it, and the DFA/DFM imports, as vmProductTree,
/// vmProductManu and the project window call them.
/// </summary>
public class ProductTests
{
    /// <summary>
    /// Seeds the lookup rows the imports and products point to: entry types 1 to 6, procurement
    /// types 2 and 3, and time type 4. It logs in before creating the project and saves once, so
    /// every test starts from a stored project.
    /// </summary>
    static Project Setup(TestDb t)
    {
        Login.As(t.Db);
        for (int i = 1; i <= 6; i++) t.Db.ProductEntryType.Add(new ProductEntryType { ID = i });
        t.Db.ProcurementType.AddRange(new ProcurementType { ID = 2 }, new ProcurementType { ID = 3 });
        t.Db.TimeType.Add(new TimeType { ID = 4, ShortName = "A" });
        var p = Login.NewProject(t.Db, "P");
        t.Db.SaveChanges("u");
        return p;
    }

    /// <summary>
    /// The import methods take an XmlNode, so the root element is handed over instead of the
    /// document.
    /// </summary>
    static XmlNode Xml(string xml)
    {
        var doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }

    [Fact]
    public void TreeMarksTheProductsIdeasChangeAndIdeasChangingTheSameProductConflict()
    {
        using var t = new TestDb();
        var project = Setup(t);
        // Every product gets entry type 2 and time type 4, both seeded by Setup, so the saves can
        // resolve their references.
        Product New(string name, int sort, Product parent = null) =>
            new() { Name = name, SortKey = sort, ParentProduct = parent, ProjectID = project.ID, ProductEntryTypeID = 2, TimeTypeID = 4 };
        var root = New("pump", 1);
        // The housing has SortKey 3 and the shaft SortKey 2, so the shaft is listed first although
        // it is added later.
        var housing = New("housing", 3, root);
        var shaft = New("shaft", 2, root);
        (root.PartsRequired, housing.PartsRequired, housing.PartCosts, housing.ToolInvestCosts) = (2, 3, 2, 10000);
        // Spreads the housing's 10000 tool investment over 5000 units, which the cost assertion
        // below relies on.
        project.LifeCycleManuQuant_Timeline = 5000;
        var ctrl = new ProductController(t.Db);
        foreach (var p in new[] { root, housing, shaft }) ctrl.Add(p);
        ctrl.Save();

        var ideas = new IdeaController(t.Db);
        // Each idea holds one pre item at cost 10 for one part, and a post item cloned from it
        // with the new cost. A product counts as changed only when the post cost differs from 10.
        Idea Change(string number, Product p, decimal partCost, string comment = "")
        {
            var idea = new Idea { Number = number, Project = project };
            ideas.Add(idea);
            var pre = new IdeaItemPre { Product = p, PartCost = 10, NumberOfParts = 1 };
            idea.IdeaItemsPre.Add(pre);
            var post = pre.CloneAsPostItem();
            (post.PartCost, post.Comment) = (partCost, comment);
            idea.IdeaItemsPost.Add(post);
            return idea;
        }
        Change("1", housing, 8, "cast instead of milled");
        Change("2", housing, 9);
        // Ideas 1 and 2 both change the housing, and idea 4 changes the root. So the root and the
        // housing are flagged and the shaft is not, which gives the count of 2 below.
        Change("3", shaft, 10); // unchanged item: no change of the shaft
        Change("4", root, 5);
        ideas.Save();

        // A second context reads from the database rather than from the objects still tracked by
        // t.Db.
        var db = t.NewContext();
        ctrl = new ProductController(db);
        var tree = Assert.Single(ctrl.GetRootList(project, true));
        Assert.Equal(new[] { "shaft", "housing" }, tree.Products.Select(p => p.Name));
        Assert.Equal((true, false, true), (tree.HasDeltaIdeas, tree.Products[0].HasDeltaIdeas, tree.Products[1].HasDeltaIdeas));
        Assert.Equal(2, ctrl.GetListWithDeltaIdeas(project).Count(p => p.HasDeltaIdeas));
        // 6 housings per pump: parts 6 x 2 plus the tool spread over 5000 pumps, 6 x 2
        Assert.Equal(24m, tree.Products[1].TotalCostsWithMfgTool);

        // Only ideas 1 and 2 have items on the housing. The comment set on idea 1's post item
        // comes back as PostItemComment.
        var linked = ctrl.GetLinkedIdeas(housing.ID);
        Assert.Equal(new[] { "1", "2" }, linked.Select(i => i.Number));
        Assert.Equal("cast instead of milled", linked[0].PostItemComment);

        var all = new IdeaController(db).GetByProject(project.ID, "u");
        ctrl.GetConflictIdeas(project.ID, all);
        // Ideas 1 and 2 change the same product, so each names the other as its conflict. Idea 3
        // changes nothing and idea 4 changes the root alone, so both stay empty.
        Assert.Equal(new[] { "2", "1", "", "" }, all.Select(i => i.ProductElementConflict));
    }

    [Fact]
    public void DfaAnalysisIsImportedAsProductTree()
    {
        using var t = new TestDb();
        var project = Setup(t);
        var xml = Xml(@"<MainAssemblyEntry><EntryType>MainAssembly</EntryType><Name>Pump</Name><PartNumber>P-1</PartNumber>
            <Operation><Variable><ShowToUser>Always</ShowToUser><Name>Assembly_labor_rate</Name><VariableValue>42.5</VariableValue></Variable></Operation>
            <ComponentEntry><EntryType>Part</EntryType><Name>Housing</Name><PartNumber>H-1</PartNumber><RepeatCount>2</RepeatCount>
              <ProcessTimePerEntry>1.5E1</ProcessTimePerEntry><PiecePartCostPerItem>3.25</PiecePartCostPerItem><WeightPerItem>2</WeightPerItem></ComponentEntry>
            <ComponentEntry><EntryType>Operation</EntryType><Name>Screw</Name><PartNumber /></ComponentEntry></MainAssemblyEntry>");
        // as the product tree window has it: the project loaded from the database
        var ctrl = new ProductController(t.NewContext());
        int sortKey = 0;
        // The project is found through the controller's own context, so the new products attach to
        // an entity that this context tracks. The arguments are 30 as the hourly rate for parts,
        // 85 as efficiency, and pounds and minutes as units.
        ctrl.AddProduct(xml, 30m, 85f, ref sortKey, "lbs", "Minutes", ctrl.GetDBContext.Project.Find(project.ID));
        ctrl.Save();

        var root = Assert.Single(new ProductController(t.NewContext()).GetRootList(project));
        // The root's hourly rate of 42.5 comes from the Assembly_labor_rate variable, not from the
        // rate of 30 passed in.
        Assert.Equal(("Pump", 1, 1, 42.5m, 2, 85f), (root.Name, root.ProductEntryTypeID, root.PartsRequired, root.HourlyRate, root.ProcurementTypeID, root.Efficiency));
        Assert.Equal(new[] { "Housing", "Screw" }, root.Products.Select(p => p.Name));
        var housing = root.Products[0];
        // The process time 1.5E1 is read as 15 minutes and stored as 900, a factor of 60.
        // RepeatCount 2 becomes PartsRequired.
        Assert.Equal((2, 2, 900m, 3.25m, 2, 30m, 3), (housing.ProductEntryTypeID, housing.PartsRequired, housing.ManualWorkTime, housing.PartCosts, housing.SortKey, housing.HourlyRate, housing.ProcurementTypeID ?? 0));
        // 2 lbs times 0.4536 gives about 0.907 kg.
        Assert.Equal(0.907, housing.WeightPart, 3);
        // The Operation entry becomes entry type 3 with procurement type 3, like the part.
        Assert.Equal((3, 3), (root.Products[1].ProductEntryTypeID, root.Products[1].ProcurementTypeID ?? 0));
        Assert.Equal(4, housing.TimeTypeID);
    }

    [Fact]
    public void DfmAnalysisIsImportedAsManufacturingSteps()
    {
        using var t = new TestDb();
        var project = Setup(t);
        // The product is added but not saved. The manufacturing-step controller shares t.Db, so
        // its Save stores the product together with the steps.
        var product = new Product { Name = "housing", ProjectID = project.ID, Project = project, ProductEntryTypeID = 2, TimeTypeID = 4 };
        new ProductController(t.Db).Add(product);
        var xml = Xml(@"<TopLevelEntry><Name>Housing</Name>
            <Current><MaterialCostPerPart>1.2345678</MaterialCostPerPart><ToolingInvestment>1000.555</ToolingInvestment><ProcessTimePerPart>2E-1</ProcessTimePerPart></Current>
            <ChildEntries><Name>Milling</Name><Current><WeightPerPart>2</WeightPerPart><ProcessCostPerPart>0.5</ProcessCostPerPart></Current>
              <Machine><BatchSize>50</BatchSize></Machine></ChildEntries></TopLevelEntry>");
        var ctrl = new ProductManuController(t.Db);
        // AddProductManu returns the steps as a flat list, parent first. The caller gives them
        // sort keys before adding them.
        var steps = ctrl.AddProductManu(xml, 0, 5000, 1.5f, "lbs", 10, product);
        for (int i = 0; i < steps.Count; i++)
        {
            steps[i].SortKey = i;
            ctrl.Add(steps[i]);
        }
        ctrl.Save();

        var read = new ProductManuController(t.NewContext()).GetList(product);
        Assert.Equal(new[] { "Housing", "  Milling" }, read.Select(s => s.Name));
        // The volume 5000, batch size 10 and weight 1.5 passed in apply to the top entry. Its
        // material cost is rounded to six decimals (1.2345678 to 1.234568) and its tooling to two
        // (1000.555 to 1000.56).
        Assert.Equal((5000, 10, 1.5f, 1.234568m, 1000.56m, 0.2m), (read[0].LifeVolume, read[0].BatchSize, read[0].WeightPerPart,
            read[0].MaterialCostPerPart, read[0].ToolingInvestment, read[0].ProcessTimePerPart));
        // The child gets its batch size of 50 from its Machine element, and its name is indented
        // by two spaces.
        Assert.Equal((0, 50, 0.5m), (read[1].LifeVolume, read[1].BatchSize, read[1].ProcessCostPerPart));
        Assert.Equal(0.907, read[1].WeightPerPart, 3);
        Assert.Same(steps[1], Assert.Single(steps[0].SubItems));
    }
}
