/*
 * Maps the program's entities to SQL Server through Entity Framework Core and adds a save that
 * keeps history. Model building gives composite keys to the language-text and grid-settings tables
 * and auto-includes some master data. It also hides deleted rows and history copies with a query
 * filter on each ModelHistory type, and makes every foreign key a client-side cascade or set-null.
 * SaveChanges(userId) turns an update into an old-value copy plus a restamped row and a delete
 * into a mark. It then calls the base save and detaches the copies.
 */
using System.Configuration;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using TalriVel.Models;
using Action = TalriVel.Models.Action;
using BinaryData = TalriVel.Models.BinaryData;
using Lock = TalriVel.Models.Lock;

namespace TalriVel.DAL;

/// <summary>
/// The program's database: SQL Server with lazy-loading proxies, unless options are handed in.
/// </summary>
public class TordeBexContext : DbContext
{
    /// <summary>
    /// Read only by OnConfiguring, and only when no options were handed in; it stays null with the
    /// options constructor.
    /// </summary>
    private readonly string _connectionString;

    /// <summary>
    /// Uses the connection string TordeBexDB of the application's configuration file.
    /// </summary>
    public TordeBexContext() : this(ConfigurationManager.ConnectionStrings["TordeBexDB"].ConnectionString)
    {
    }

    /// <summary>
    /// The string is only stored; nothing connects until the context is first used.
    /// </summary>
    public TordeBexContext(string connectionString)
    {
        _connectionString = connectionString;
    }

    /// <summary>
    /// When these options already set a provider, OnConfiguring leaves them alone, so lazy loading
    /// then depends on what the caller configured.
    /// </summary>
    public TordeBexContext(DbContextOptions<TordeBexContext> options) : base(options)
    {
    }

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        // IsConfigured is true once a provider is set, for example through the options
        // constructor; the stored connection string is then ignored.
        if (!optionsBuilder.IsConfigured)
        {
            // Lazy-loading proxies need virtual navigations, as the models declare them, and load
            // a navigation the first time it is read.
            optionsBuilder.UseSqlServer(_connectionString).UseLazyLoadingProxies();
        }
    }

    /// <summary>
    /// By EF convention each property name becomes the table name, in the dbo schema set in
    /// OnModelCreating.
    /// </summary>
    public DbSet<Action> Action { get; set; }
    public DbSet<ActionAssign> ActionAssign { get; set; }
    public DbSet<ActionFile> ActionFile { get; set; }
    public DbSet<ActionPriority> ActionPriority { get; set; }
    public DbSet<ActionPriorityLang> ActionPriorityLang { get; set; }
    public DbSet<ActionStatus> ActionStatus { get; set; }
    public DbSet<ActionStatusLang> ActionStatusLang { get; set; }
    public DbSet<AgendaTemplate> AgendaTemplate { get; set; }
    public DbSet<AgendaTemplateLang> AgendaTemplateLang { get; set; }
    public DbSet<AIModel> AIModel { get; set; }
    public DbSet<AIModelLang> AIModelLang { get; set; }
    public DbSet<AIResponse> AIResponse { get; set; }
    public DbSet<AuthActivity> AuthActivity { get; set; }
    public DbSet<AuthObject> AuthObject { get; set; }
    public DbSet<AuthRole> AuthRole { get; set; }
    public DbSet<BinaryData> BinaryData { get; set; }
    public DbSet<BurnDown> BurnDown { get; set; }
    public DbSet<Client> Client { get; set; }
    public DbSet<CostPriority> CostPriority { get; set; }
    public DbSet<CostPriorityLang> CostPriorityLang { get; set; }
    public DbSet<Country> Country { get; set; }
    public DbSet<Currency> Currency { get; set; }
    public DbSet<CurrencyRate> CurrencyRate { get; set; }
    public DbSet<Employee> Employee { get; set; }
    public DbSet<ErrorLog> ErrorLog { get; set; }
    public DbSet<Feature> Feature { get; set; }
    public DbSet<FeatureGroup> FeatureGroup { get; set; }
    public DbSet<Fulfillment> Fulfillment { get; set; }
    public DbSet<FulfillmentLang> FulfillmentLang { get; set; }
    public DbSet<Idea> Idea { get; set; }
    public DbSet<IdeaItemPost> IdeaItemPost { get; set; }
    public DbSet<IdeaItemPre> IdeaItemPre { get; set; }
    public DbSet<IdeaPackage> IdeaPackage { get; set; }
    public DbSet<IdeaPackageIdea> IdeaPackageIdea { get; set; }
    public DbSet<IdeaRelation> IdeaRelation { get; set; }
    public DbSet<IdeaRelationLang> IdeaRelationLang { get; set; }
    public DbSet<IdeaRisk> IdeaRisk { get; set; }
    public DbSet<IdeaRiskLang> IdeaRiskLang { get; set; }
    public DbSet<IdeaROI> IdeaROI { get; set; }
    public DbSet<IdeaSecond> IdeaSecond { get; set; }
    public DbSet<IdeaStatus> IdeaStatus { get; set; }
    public DbSet<IdeaStatusLang> IdeaStatusLang { get; set; }
    public DbSet<IdeaVariantRestriction> IdeaVariantRestriction { get; set; }
    public DbSet<IndustrySolution> IndustrySolution { get; set; }
    public DbSet<IndustrySolutionAttachment> IndustrySolutionAttachment { get; set; }
    public DbSet<IndustrySolutionAttachmentLang> IndustrySolutionAttachmentLang { get; set; }
    public DbSet<IndustrySolutionLang> IndustrySolutionLang { get; set; }
    public DbSet<InnoPrinciple> InnoPrinciple { get; set; }
    public DbSet<InnoPrincipleIndustrySolution> InnoPrincipleIndustrySolution { get; set; }
    public DbSet<Language> Language { get; set; }
    public DbSet<Lock> Lock { get; set; }
    public DbSet<LoginJournal> LoginJournal { get; set; }
    public DbSet<MeetingExpectation> MeetingExpectation { get; set; }
    public DbSet<MeetingParticipant> MeetingParticipant { get; set; }
    public DbSet<Organization> Organization { get; set; }
    public DbSet<OrganizationEmployee> OrganizationEmployee { get; set; }
    public DbSet<PersonTitle> PersonTitle { get; set; }
    public DbSet<PersonTitleLang> PersonTitleLang { get; set; }
    public DbSet<ProcurementType> ProcurementType { get; set; }
    public DbSet<ProcurementTypeLang> ProcurementTypeLang { get; set; }
    public DbSet<Product> Product { get; set; }
    public DbSet<ProductEntryType> ProductEntryType { get; set; }
    public DbSet<ProductEntryTypeLang> ProductEntryTypeLang { get; set; }
    public DbSet<ProductManu> ProductManu { get; set; }
    public DbSet<ProductVariant> ProductVariant { get; set; }
    public DbSet<Project> Project { get; set; }
    public DbSet<ProjectEmployee> ProjectEmployee { get; set; }
    public DbSet<ProjectMeeting> ProjectMeeting { get; set; }
    public DbSet<ProjectPriority> ProjectPriority { get; set; }
    public DbSet<ProjectPriorityLang> ProjectPriorityLang { get; set; }
    public DbSet<ProjectRole> ProjectRole { get; set; }
    public DbSet<ProjectRoleLang> ProjectRoleLang { get; set; }
    public DbSet<ProjectState> ProjectState { get; set; }
    public DbSet<ProjectStateLang> ProjectStateLang { get; set; }
    public DbSet<ProjectTimeline> ProjectTimeline { get; set; }
    public DbSet<Settings> Settings { get; set; }
    public DbSet<ShiftModel> ShiftModel { get; set; }
    public DbSet<ShiftModelLang> ShiftModelLang { get; set; }
    public DbSet<TimeType> TimeType { get; set; }
    public DbSet<TimeTypeLang> TimeTypeLang { get; set; }
    /// <summary>
    /// Keyed by user, view, grid and column below, so one row holds one column's setting for one
    /// user's grid.
    /// </summary>
    public DbSet<UserGridColumnSettings> UserGridColumnSettings { get; set; }
    public DbSet<UserRole> UserRole { get; set; }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);
        // Tables with no schema of their own are created and queried under dbo.
        modelBuilder.HasDefaultSchema("dbo");

        // No single ID here; a second row for the same user, view, grid and column is a duplicate
        // key.
        modelBuilder.Entity<UserGridColumnSettings>().HasKey(s => new { s.UserName, s.ViewName, s.GridName, s.ColumnKey });
        // An ID may repeat once per language, so the pair is the key.
        modelBuilder.Entity<IndustrySolutionLang>().HasKey(l => new { l.ID, l.LanguageID });
        modelBuilder.Entity<IndustrySolutionAttachmentLang>().HasKey(l => new { l.ID, l.LanguageID });

        // Navigations with logic in their setters; EF sets the field when it loads them.
        modelBuilder.Entity<Idea>().Navigation(i => i.Status).HasField("_ideaStatus");
        // The field name must match the private field exactly, or model building throws.
        modelBuilder.Entity<Product>().Navigation(p => p.ParentProduct).HasField("_parentNode");

        // Lists and windows read these master data of a project, an idea and a changed item.
        modelBuilder.Entity<Project>().Navigation(p => p.ProjectState).AutoInclude();
        // AutoInclude joins these into every Project query, including ones that never read them; a
        // query can switch it off with IgnoreAutoIncludes.
        modelBuilder.Entity<Project>().Navigation(p => p.Priority).AutoInclude();
        modelBuilder.Entity<Project>().Navigation(p => p.CostPriority).AutoInclude();
        modelBuilder.Entity<Project>().Navigation(p => p.ShiftModel).AutoInclude();
        modelBuilder.Entity<Idea>().Navigation(i => i.Status).AutoInclude();
        // Each IdeaItemPost is loaded with its SourceItem.
        modelBuilder.Entity<IdeaItemPost>().Navigation(i => i.SourceItem).AutoInclude();

        // Texts of master data: one row per ID and language.
        foreach (var entityType in modelBuilder.Model.GetEntityTypes().Where(t => typeof(MasterDataLangBase).IsAssignableFrom(t.ClrType)).ToList())
        {
            // The key is given by property names because the type is only known at run time.
            modelBuilder.Entity(entityType.ClrType).HasKey(nameof(MasterDataLangBase.ID), nameof(MasterDataLangBase.LanguageID));
        }

        // ToList takes a snapshot of the entity types before the loop changes their configuration.
        foreach (var entityType in modelBuilder.Model.GetEntityTypes().ToList())
        {
            // Deleted rows and history copies stay hidden; HistoryController reaches them with
            // IgnoreQueryFilters.
            if (typeof(ModelHistory).IsAssignableFrom(entityType.ClrType))
            {
                // Builds x => x.DeleteDate == null && x.OriginalID == null over the concrete type,
                // as HasQueryFilter needs a lambda on that exact type rather than on ModelHistory.
                ParameterExpression x = Expression.Parameter(entityType.ClrType, "x");
                Expression body = Expression.AndAlso(
                    Expression.Equal(Expression.Property(x, nameof(ModelHistory.DeleteDate)), Expression.Constant(null, typeof(DateTime?))),
                    Expression.Equal(Expression.Property(x, nameof(ModelHistory.OriginalID)), Expression.Constant(null, typeof(Guid?))));
                // A later unnamed HasQueryFilter on the same type would replace this filter rather
                // than add to it.
                modelBuilder.Entity(entityType.ClrType).HasQueryFilter(Expression.Lambda(body, x));
            }

            // A row removed from its parent's list, or whose parent is deleted, is deleted with it
            // when its key is required; an optional key is cleared.
            foreach (var fk in entityType.GetForeignKeys())
            {
                // Both rules act on tracked entities only. With the default immediate timing, a
                // loaded dependent of a deleted parent is already Deleted when SaveChanges(userId)
                // runs its loop, so it too gets a DeleteDate mark instead of being removed.
                fk.DeleteBehavior = fk.IsRequired ? DeleteBehavior.ClientCascade : DeleteBehavior.ClientSetNull;
            }
        }
    }

    /// <summary>
    /// Saves with the history of ModelHistory rows: an added row gets InsertDate and InsertUser;
    /// a changed row first leaves its previous values (shadow keys included) as a copy with a new
    /// ID whose OriginalID is the row's ID, and is stamped anew; a removed row stays, marked with
    /// DeleteDate and DeleteUser. The copies are no longer tracked after the save, so they appear
    /// in no loaded list.
    /// </summary>
    public int SaveChanges(string userId)
    {
        // The States read below must include edits made since the last detection, orphans removed
        // from lists among them.
        ChangeTracker.DetectChanges();
        // One UTC time stamps every row of this save.
        DateTime now = DateTime.UtcNow;
        // Held so the copies can be detached after the base save.
        var copies = new List<ModelHistory>();

        // ToList because Add below adds entries during the loop; the new copies are not in the
        // snapshot, so they are not stamped.
        foreach (var entry in ChangeTracker.Entries<ModelHistory>().ToList())
        {
            switch (entry.State)
            {
                case EntityState.Added:
                    entry.Entity.InsertDate = now;
                    entry.Entity.InsertUser = userId;
                    break;

                case EntityState.Modified:
                    // ToObject builds a new instance from the values loaded from the database, so
                    // the copy keeps the previous version's InsertDate and InsertUser.
                    var copy = (ModelHistory)entry.OriginalValues.ToObject();
                    // The copy is a second row and needs its own key; with OriginalID set, the
                    // query filter hides it.
                    copy.ID = Guid.NewGuid();
                    copy.OriginalID = entry.Entity.ID;
                    var copyEntry = Add(copy);
                    // ToObject has no CLR property to fill for shadow properties, such as foreign
                    // keys declared only by a navigation, so they are copied one by one.
                    foreach (var property in entry.Metadata.GetProperties().Where(p => p.IsShadowProperty()))
                    {
                        copyEntry.Property(property.Name).CurrentValue = entry.OriginalValues[property];
                    }
                    copies.Add(copy);
                    // Restamping makes InsertDate and InsertUser describe the current version of
                    // the live row.
                    entry.Entity.InsertDate = now;
                    entry.Entity.InsertUser = userId;
                    break;

                case EntityState.Deleted:
                    entry.Entity.DeleteDate = now;
                    entry.Entity.DeleteUser = userId;
                    // As Modified, the base save issues an update, so the row stays in the table
                    // with its delete mark and the query filter hides it; no history copy is made
                    // for a delete.
                    entry.State = EntityState.Modified;
                    break;
            }
        }

        // The count includes the inserted copies, so one edited row counts as two and one deleted
        // row as one.
        int count = base.SaveChanges();
        foreach (var copy in copies)
        {
            // Leaving as deleted takes the copy out of its parents' loaded lists.
            Entry(copy).State = EntityState.Deleted;
            // Neither state change reaches the database, since no save follows.
            Entry(copy).State = EntityState.Detached;
        }
        return count;
    }
}
