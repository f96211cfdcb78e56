/*
 * Exports a project or a single idea from one in-memory database to an encrypted temporary file.
 * The file is then loaded into a second, separate database. Export builds the whole source graph,
 * saves it and writes the file from a fresh context. The source database is gone once Export
 * returns, so each test can only see what the file carries. The tests check that IDs, the links
 * between items, products and variants, and the tasks survive the trip. They also check that
 * master data missing from the target is reported instead of imported.
 */
using TalriVel.Models;
using TorvoVex;
using TorvoVex.Controller;
using Xunit;
using Action = TalriVel.Models.Action;

namespace BackEnd.Tests;

/// <summary>
/// Export of a project or an idea to an encrypted XML file and its import into another database,
/// as the project window (export, import) and winXMLImport call XMLController.
/// </summary>
public class XmlExchangeTests
{
    // appended to the program's own key part, whose length already is a valid AES key size
    const string Password = "";

    /// <summary>
    /// Seeds the state, status, entry type and time type that the exported objects refer to.
    /// Seeding the target the same way leaves nothing missing on import.
    /// </summary>
    static void MasterData(TestDb t)
    {
        t.Db.ProjectState.Add(new ProjectState { ID = 1, Name = "A" });
        t.Db.IdeaStatus.Add(new IdeaStatus { ID = 1, Short = "A" });
        t.Db.ProductEntryType.Add(new ProductEntryType { ID = 2 });
        t.Db.TimeType.Add(new TimeType { ID = 4, ShortName = "A" });
        t.Db.SaveChanges("u");
    }

    /// <summary>A project with a product, a variant and an idea (pre/post items on the product, a variant restriction and a task) in a database of its own, exported as the window does.</summary>
    static string Export(bool wholeProject, out Guid projectID, out Guid ideaID, out Guid productID, out Guid variantID)
    {
        // Disposing src at the end of Export closes its connection, and with it the in-memory
        // database. Only the written file remains.
        using var src = new TestDb();
        Login.As(src.Db, "author");
        MasterData(src);
        var project = Login.NewProject(src.Db, "Pump");
        project.ProjectState = src.Db.ProjectState.Find(1);
        var idea = new Idea { Number = "12", Description = "one screw less", Project = project, Status = src.Db.IdeaStatus.Find(1) };
        var product = new Product { Name = "screw", SortKey = 1, ProjectID = project.ID, ProductEntryTypeID = 2, TimeTypeID = 4 };
        new ProductController(src.Db).Add(product);
        var variant = new ProductVariant { VariantName = "basic", VariantShare = 1, Project = project };
        src.Db.Add(variant);
        var ideas = new IdeaController(src.Db);
        ideas.Add(idea);
        // The restriction links the idea to the variant, and the test checks that this link is
        // kept by ID after import.
        idea.IdeaRestrictions.Add(new IdeaVariantRestriction { ProductVariant = variant, VariantShare = 1 });
        var pre = new IdeaItemPre { Description = "screw", PartCost = 0.5m, NumberOfParts = 4, ProductID = product.ID };
        idea.IdeaItemsPre.Add(pre);
        // The post item keeps a link to its pre item through SourceItemID, which the import must
        // map back to the same pre item.
        var post = pre.CloneAsPostItem();
        post.NumberOfParts = 3;
        idea.IdeaItemsPost.Add(post);
        var task = new Action { Description = "ask supplier" };
        new ActionController(src.Db).Add(task);
        idea.ActionAssignments.Add(new ActionAssign { Action = task, Idea = idea });
        ideas.Save();
        (projectID, ideaID, productID, variantID) = (project.ID, idea.ID, product.ID, variant.ID);

        // LoadAllReferences loads the object's related data through this fresh context before it
        // is turned into an XML fragment.
        var db = src.NewContext();
        string file = Path.GetTempFileName();
        var xml = new XMLController();
        if (wholeProject)
        {
            var p = new ProjectController(db).Get(project.ID);
            new ProjectController(db).LoadAllReferences(p);
            xml.AppendDocElementChild(xml.CreateDocFragment(p));
        }
        else
        {
            var i = new IdeaController(db).Get(idea.ID);
            new IdeaController(db).LoadAllReferences(i);
            xml.AppendDocElementChild(xml.CreateDocFragment(i));
        }
        xml.Save(file, Password);
        return file;
    }

    [Fact]
    public void ProjectIsExportedAndImportedIntoAnEmptyDatabase()
    {
        string file = Export(true, out Guid projectID, out Guid ideaID, out Guid productID, out Guid variantID);
        using var dst = new TestDb();
        Login.As(dst.Db, "importer");
        MasterData(dst);

        var xml = new XMLController();
        // Load returns the version stored in the file, which must match the running program's file
        // version.
        Assert.Equal(UserToken.FileVersionInfo.FileVersion, xml.Load(file, Password).ToString());
        var item = Assert.Single(xml.GetContent(typeof(Project)));
        Assert.Equal("Pump", item.ObjectName);
        // A project export lists only the project as content. Its ideas travel inside it instead
        // of as separate items.
        Assert.Empty(xml.GetContent(typeof(Idea)));
        // Guid.Empty is passed because the whole project is imported rather than into a chosen
        // target project. The text "(imported)" is later found after a space on the project's
        // comment and on the idea's description.
        var missing = xml.ImportToDatabase(dst.NewContext(), item.Model, false, "(imported)", "External", Guid.Empty);
        Assert.Empty(missing);

        var db = dst.NewContext();
        var project = Assert.Single(new ProjectController(db).GetList());
        // The project keeps the ID it had in the source database.
        Assert.Equal((projectID, "A", " (imported)"), (project.ID, project.ProjectState.Name, project.Comment));
        var idea = Assert.Single(new IdeaController(db).GetByProject(project.ID, "importer"));
        Assert.Equal((ideaID, "12", "A", 4, 3), (idea.ID, idea.Number, idea.Status.Short, idea.IdeaItemsPre[0].NumberOfParts, idea.IdeaItemsPost[0].NumberOfParts));
        Assert.Equal(idea.IdeaItemsPre[0].ID, idea.IdeaItemsPost[0].SourceItemID);
        // the links to the imported product and variant are kept
        Assert.Equal((productID, variantID), (idea.IdeaItemsPre[0].ProductID, Assert.Single(idea.IdeaRestrictions).ProductVariantID));
        Assert.Equal("ask supplier", Assert.Single(new ActionController(db).GetByIdea(idea.ID)).Description);
        // The imported idea gets the client of the importing login, not that of the author.
        Assert.Equal(UserToken.Client.ID, idea.ClientID);
    }

    [Fact]
    public void IdeaIsImportedIntoAProjectWithMissingMasterDataReported()
    {
        string file = Export(false, out _, out Guid ideaID, out _, out _);
        using var dst = new TestDb();
        Login.As(dst.Db, "importer");
        dst.Db.ProjectState.Add(new ProjectState { ID = 1, Name = "A" });
        var target = Login.NewProject(dst.Db, "Target");
        // The state is taken from the change tracker, since it has been added but not yet saved.
        target.ProjectState = dst.Db.ProjectState.Local.Single();
        dst.Db.SaveChanges("importer");

        var xml = new XMLController();
        xml.Load(file, Password);
        var item = Assert.Single(xml.GetContent(typeof(Idea)));
        Assert.Equal(("12", "one screw less"), (item.ObjectName, item.ObjectDescription));
        // the status "A" is not in this database: it is reported and left empty
        var missing = xml.ImportToDatabase(dst.NewContext(), item.Model, false, "(imported)", "External", target.ID);
        Assert.Equal("A", Assert.Single(missing).ObjectName);

        var idea = Assert.Single(new IdeaController(dst.NewContext()).GetByProject(target.ID, "importer"));
        // The idea keeps its source ID and the suffix on its description. Its status stays null
        // because the status was missing, and its one task assignment is still imported.
        Assert.Equal((ideaID, "one screw less (imported)", null, 1), (idea.ID, idea.Description, idea.Status, idea.ActionAssignments.Count));
    }
}
