/*
 * Moves a SQL Server schema for TordeBexContext forward by one step, and back again. Up adds an
 * optional SourceItemID link from IdeaItemPost to IdeaItemPre, with its index and constraint. It
 * also adds a SketchFinished blob column to Idea, rewrites one seeded Client timestamp and
 * replaces the body of dbo.spCopyIdea, which duplicates an idea with its live pre and post items.
 * Down drops the link and both columns and sets the timestamp to another fixed value.
 * BuildTargetModel declares the whole entity model as it stands after Up, and EF reads the
 * columns, keys, seed rows and relationships from it as metadata, with no SQL run.
 */
namespace TalriVel.Migrations;
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using TalriVel.DAL;

/// <summary>
/// Ties this migration to TordeBexContext and gives it the identifier that EF records in
/// __EFMigrationsHistory. The timestamp prefix of the identifier sets the order in which migrations
/// are applied. Renaming it makes EF treat the migration as new and try to apply it again.
/// </summary>
[DbContext(typeof(TordeBexContext))]
[Migration("20220920134941_IdeaItemRelation")]
public class IdeaItemRelation : Migration
{
    /// <summary>
    /// Runs its operations in the listed order. The two AddColumn calls must come before the ALTER
    /// PROCEDURE at the end, because the procedure body reads and writes Idea.SketchFinished. SQL
    /// Server rejects a procedure that names a column missing from an existing table, so moving the
    /// Sql call up would make Up fail. The index is created before the foreign key on the same
    /// column, and Down removes them in the opposite order.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Nullable and without a default value, so the column can be added to a table that already
        // holds rows: every existing post gets NULL. That matches the optional SourceItem
        // relationship configured for IdeaItemPost in BuildTargetModel. A post only gains a value
        // when something sets SourceItemID explicitly.
        _ = migrationBuilder.AddColumn<Guid>(
            name: "SourceItemID",
            table: "IdeaItemPost",
            type: "uniqueidentifier",
            nullable: true);

        // varbinary(max) stores the bytes inside the row with no fixed size limit, the same type
        // the model gives SketchPre and SketchPost. Being nullable, existing Idea rows simply have
        // no finished sketch after Up. This column has to exist before the procedure at the end of
        // Up is altered, since that procedure selects and inserts it.
        _ = migrationBuilder.AddColumn<byte[]>(
            name: "SketchFinished",
            table: "Idea",
            type: "varbinary(max)",
            nullable: true);

        // Targets the one seeded Client row by its fixed Guid key and changes only its InsertDate.
        // The value is the same as the InsertDate in the Client HasData call in BuildTargetModel.
        // The seed and this update must carry identical values, or EF sees a difference at the
        // next model comparison and emits another UpdateData. AddTicks(5447) adds 5447 ticks of
        // 100 ns, about 0.54 ms, below the millisecond field, and datetime2 keeps that precision.
        _ = migrationBuilder.UpdateData(
            table: "Client",
            keyColumn: "ID",
            keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
            column: "InsertDate",
            value: new DateTime(2022, 9, 20, 15, 49, 40, 740, DateTimeKind.Local).AddTicks(5447));

        // Non-unique, so many posts may name the same source item. It lets SQL Server find the
        // posts pointing at a given IdeaItemPre row without scanning the table, which also serves
        // the reference check it runs when such a row is deleted. Down drops it by this exact
        // name, and the HasIndex on SourceItemID in the model has to stay in step with it.
        _ = migrationBuilder.CreateIndex(
            name: "IX_IdeaItemPost_SourceItemID",
            table: "IdeaItemPost",
            column: "SourceItemID");

        // Each non-null SourceItemID must equal an existing IdeaItemPre.ID, and NULL passes
        // unchecked. Restrict makes the database refuse to delete an IdeaItemPre row while any
        // post still refers to it. Setting DeleteDate on a row is an update, not a delete, so it
        // never trips this check. Down drops the constraint by this name, so the two strings have
        // to match.
        _ = migrationBuilder.AddForeignKey(
            name: "FK_IdeaItemPost_IdeaItemPre_SourceItemID",
            table: "IdeaItemPost",
            column: "SourceItemID",
            principalTable: "IdeaItemPre",
            principalColumn: "ID",
            onDelete: ReferentialAction.Restrict);

        // Replaces dbo.spCopyIdea, and ALTER fails if no such procedure exists. It copies one Idea
        // and its IdeaItemPre and IdeaItemPost rows whose DeleteDate and OriginalID are both NULL.
        // The idea gets one new Guid, each item its own NEWID(), and all rows share one GETDATE()
        // stamp. With @ProjectID NULL the copy stays in the source's project and takes the
        // IdeaStatus with Short 'V', which is ID 7 in the seed; otherwise StatusID is kept. A
        // postfix longer than one character gains a leading space: 'v2' becomes ' v2', while 'x'
        // and ' v2' stay unchanged. SourceItemID is not carried into copied posts.
        _ = migrationBuilder.Sql(
            @"ALTER PROCEDURE [dbo].[spCopyIdea]
					@IdeaID as uniqueidentifier,
					@ProjectID as uniqueidentifier = null,
					@InsertUser as nvarchar(50),
					@IdeaPostFix as nvarchar(50) = ''
				AS
				BEGIN
					-- SET NOCOUNT ON added to prevent extra result sets from
					-- interfering with SELECT statements.
					SET NOCOUNT ON;

					declare @newIdeaId as uniqueidentifier
					declare @insertDate datetime
					declare @bVariant bit

					-- set copy parameters
					set @newIdeaId = NEWID()
					set @insertDate = GETDATE()

					-- if project id was not supplied, copy to same project
					if @ProjectID is null
					begin
						select @ProjectID = ProjectID
						from Idea
						where ID = @IdeaID
						and DeleteDate is null
						and OriginalID is null
						-- copy as variant
						set @bVariant = 1
					end
					else
					begin
						set @bVariant = 0
					end

					-- check post fix for description
					if not @IdeaPostFix is null
						if len(@IdeaPostFix) > 1
							if left(@IdeaPostFix,1) <> ' '
								set @IdeaPostFix = ' ' + @IdeaPostFix

					-- copy idea
					INSERT Idea (	[ID]
									,[Number]
									,[Description]
									,[Category]
									,[PreCondition]
									,[PostCondition]
									,[Protected]
									,[ImplementYear]
									,[DevSpendHours]
									,[DevInvestCostsEstTotalPart]
									,[DevInvestDirectTotalPart]
									,[ClientID]
									,[ProjectID]
									,[RiskFunctionID]
									,[RiskFunctionLanguageID]
									,[RiskCostID]
									,[RiskCostLanguageID]
									,[RiskTimeID]
									,[RiskTimeLanguageID]
									,[RiskWeightID]
									,[RiskWeightLanguageID]
									,[StatusID]
									,[StatusLanguageID]
									,[InsertUser]
									,[InsertDate]
									,[RelationID]
									,[RelationLanguageID]
									,[DirectCosts]
									,[InvestmentCosts]
									,[Weight]
									,[ProjectStateAtCreationID]
									,[ProjectStateAtCreationLanguageID]
									,[ProjectStateCompleteUntilID]
									,[ProjectStateCompleteUntilLanguageID]
									,[SketchPre]
									,[SketchPost]
									,[SketchFinished])
							select	@newIdeaId
									,[Number]
									,[Description] + @IdeaPostFix
									,[Category]
									,[PreCondition]
									,[PostCondition]
									,[Protected]
									,[ImplementYear]
									,[DevSpendHours]
									,[DevInvestCostsEstTotalPart]
									,[DevInvestDirectTotalPart]
									,[ClientID]
									,@ProjectID
									,[RiskFunctionID]
									,[RiskFunctionLanguageID]
									,[RiskCostID]
									,[RiskCostLanguageID]
									,[RiskTimeID]
									,[RiskTimeLanguageID]
									,[RiskWeightID]
									,[RiskWeightLanguageID]
									,case when @bVariant = 0 then [StatusID] else 
										(select ID from IdeaStatus where Short = 'V') end
									,[StatusLanguageID]
									,@InsertUser
									,@insertDate
									,[RelationID]
									,[RelationLanguageID]
									,[DirectCosts]
									,[InvestmentCosts]
									,[Weight]
									,[ProjectStateAtCreationID]
									,[ProjectStateAtCreationLanguageID]
									,[ProjectStateCompleteUntilID]
									,[ProjectStateCompleteUntilLanguageID]
									,[SketchPre]
									,[SketchPost]
									,[SketchFinished]
							from Idea
							where ID = @IdeaID
							and DeleteDate is null
							and OriginalID is null

					-- copy pre conditions
					INSERT IdeaItemPre(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment)
					select NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment
					from IdeaItemPre
					where IdeaID = @IdeaID
					and DeleteDate is null
					and OriginalID is null

					-- copy post conditions
					INSERT IdeaItemPost(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,NotApplicable)
					select NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,NotApplicable
					from IdeaItemPost
					where IdeaID = @IdeaID
					and DeleteDate is null
					and OriginalID is null

					return 0

				END;");
    }

    /// <summary>
    /// Removes what Up added, in dependency order. The foreign key goes first, because SQL Server
    /// refuses to drop a column that a constraint still references. The index goes next, and only
    /// then the SourceItemID column itself. The two column drops are independent of each other, and
    /// the seed timestamp update touches no schema, so it could run at any point.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Must precede the DropColumn on SourceItemID. The name has to match the one AddForeignKey
        // used in Up, or SQL Server reports that the constraint does not exist and Down stops.
        _ = migrationBuilder.DropForeignKey(
            name: "FK_IdeaItemPost_IdeaItemPre_SourceItemID",
            table: "IdeaItemPost");

        // Dropped before its column, because SQL Server will not drop a column that an index still
        // covers.
        _ = migrationBuilder.DropIndex(
            name: "IX_IdeaItemPost_SourceItemID",
            table: "IdeaItemPost");

        // Any SourceItemID values stored since Up ran are lost here. Running Up again brings the
        // column back with NULL in every row.
        _ = migrationBuilder.DropColumn(
            name: "SourceItemID",
            table: "IdeaItemPost");

        // Discards every finished sketch stored since Up. SketchPre and SketchPost stay in place.
        _ = migrationBuilder.DropColumn(
            name: "SketchFinished",
            table: "Idea");

        // Uses the same key Guid as the update in Up, so only the one seeded Client row changes,
        // now to a different fixed timestamp. AddTicks(7378) adds 7378 × 100 ns, about 0.74 ms,
        // below the millisecond field.
        _ = migrationBuilder.UpdateData(
            table: "Client",
            keyColumn: "ID",
            keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
            column: "InsertDate",
            value: new DateTime(2022, 9, 16, 8, 45, 39, 123, DateTimeKind.Local).AddTicks(7378));
    }

    /// <summary>
    /// Declares the full entity model as it stands once Up has run. EF reads it as metadata for
    /// this step and never executes it against the database, so editing it alters no table.
    /// Entities are named by string rather than CLR type, so the block does not depend on the
    /// current shape of the model classes. Property, key, index and seed blocks come first for
    /// every entity, then relationship blocks, then the collection navigations of principals.
    /// </summary>
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
        // MaxIdentifierLength 128 is SQL Server's limit on identifier length, and EF shortens the
        // constraint and index names it builds to fit it. IdentityColumn is the default strategy
        // for integer keys that generate their own values. Every int key below lacks
        // ValueGeneratedOnAdd, so those IDs come from seed data or from the code that inserts the
        // row, not from IDENTITY.
        _ = modelBuilder
            .HasAnnotation("Relational:MaxIdentifierLength", 128)
            .HasAnnotation("ProductVersion", "5.0.9")
            .HasAnnotation("SqlServer:ValueGenerationStrategy", SqlServerValueGenerationStrategy.IdentityColumn);

        // An Action belongs to a required Client and may name an Employee through ResponsibleID.
        // Its priority and status each point at a per-language lookup row through a two-column
        // pair: an int ID plus a two-character language code.
        _ = modelBuilder.Entity("TalriVel.Models.Action", b =>
            {
                // ValueGeneratedOnAdd on a Guid key means EF creates the value when an Action is
                // added without one. The database itself has no default for the column, so rows
                // inserted by raw SQL must supply their own Guid, as spCopyIdea does with NEWID().
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<int>("Capacity")
                    .HasColumnType("int");

                _ = b.Property<Guid>("ClientID")
                    .HasColumnType("uniqueidentifier");

                // IsRequired maps to NOT NULL. nvarchar(200) counts UTF-16 code units, so 200 is
                // the limit in characters for most text. The matching HasMaxLength gives EF the
                // same number.
                _ = b.Property<string>("Course")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                // DeleteDate and DeleteUser are nullable, while InsertDate and InsertUser are
                // required. Every row therefore records its creation, and deletion data appears
                // only once someone sets it. The same four columns plus OriginalID recur on most
                // business tables in this model.
                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<DateTime?>("DueDate")
                    .HasColumnType("datetime2");

                _ = b.Property<DateTime?>("FeedbackDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("FeedbackText")
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                // datetime2 rather than datetime gives a wider range and 100 ns precision. The
                // seeded Client InsertDate depends on that precision, since it carries
                // sub-millisecond ticks.
                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // A nullable Guid with no relationship configured anywhere in the model. The
                // database does not check that it matches any row.
                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                // Together with PriorityLanguageID this forms the foreign key to ActionPriority's
                // (ID, LanguageID) key. When either column is NULL, SQL Server skips the check and
                // the Action simply has no priority.
                _ = b.Property<int?>("PriorityID")
                    .HasColumnType("int");

                _ = b.Property<string>("PriorityLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<Guid?>("ResponsibleID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Sprint")
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<int?>("StatusID")
                    .HasColumnType("int");

                _ = b.Property<string>("StatusLanguageID")
                    .HasColumnType("nvarchar(2)");

                // A single Guid primary key. SQL Server makes a primary key clustered unless told
                // otherwise.
                _ = b.HasKey("ID");

                _ = b.HasIndex("ClientID");

                _ = b.HasIndex("ResponsibleID");

                // Two-column index ordered like the composite foreign key it serves, ID first and
                // language second. This lets lookups on the full pair, or on PriorityID alone, use
                // it.
                _ = b.HasIndex("PriorityID", "PriorityLanguageID");

                _ = b.HasIndex("StatusID", "StatusLanguageID");

                _ = b.ToTable("Action");
            });

        // Link rows between Actions and Ideas. Each row carries one required ActionID and one
        // required IdeaID, so one Action can be tied to many Ideas and one Idea to many Actions.
        // Both indexes are non-unique, so the schema itself allows the same pair to appear more
        // than once.
        _ = modelBuilder.Entity("TalriVel.Models.ActionAssign", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                // Required and non-cascading. An Action that still has ActionAssign rows cannot be
                // removed from the database until those rows are gone.
                _ = b.Property<Guid>("ActionID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid>("IdeaID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.HasKey("ID");

                // One index per foreign key column, so the assignments of one Action or of one
                // Idea can be found without a scan.
                _ = b.HasIndex("ActionID");

                _ = b.HasIndex("IdeaID");

                _ = b.ToTable("ActionAssign");
            });

        // A file attached to an Action, together with a required description and OriginalFilename,
        // both limited to 200 characters.
        _ = modelBuilder.Entity("TalriVel.Models.ActionFile", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid>("ActionID")
                    .HasColumnType("uniqueidentifier");

                // The file bytes live in the row itself as varbinary(max). Any query that loads
                // whole ActionFile entities also reads those bytes unless it projects the column
                // away.
                _ = b.Property<byte[]>("AttachedFile")
                    .HasColumnType("varbinary(max)");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // Required, so a file row cannot be saved without a name. Names longer than 200
                // characters do not fit the column.
                _ = b.Property<string>("OriginalFilename")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ActionID");

                _ = b.ToTable("ActionFile");
            });

        // A per-language lookup table. The composite key (ID, LanguageID) lets one ID carry a
        // separate Name for each language, and every table that points here has to store both
        // parts.
        _ = modelBuilder.Entity("TalriVel.Models.ActionPriority", b =>
            {
                // No ValueGeneratedOnAdd, so IDs are not IDENTITY values. They come from the seed
                // data, which makes them the same in every database built from this model.
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                // Part of the primary key and also a required foreign key to Language.ID. As a key
                // column it is never NULL, even without IsRequired.
                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // One-character code per row. The seed assigns A, B and C to IDs 1, 2 and 3.
                _ = b.Property<string>("Short")
                    .IsRequired()
                    .HasMaxLength(1)
                    .HasColumnType("nvarchar(1)");

                // Composite primary key in the order ID, then LanguageID. The clustered index
                // sorts rows that way, so all languages of one ID sit together.
                _ = b.HasKey("ID", "LanguageID");

                // A separate index on the second key column, because the primary key index cannot
                // serve a search by LanguageID alone. It also supports the foreign key to
                // Language.
                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("ActionPriority");

                // EF inserts these rows as part of migrations. Adding, changing or removing one
                // here becomes InsertData, UpdateData or DeleteData in the next migration. Every
                // row is seeded for LanguageID 'de' only.
                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Name = "hoch",
                        Short = "A"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Name = "mittel",
                        Short = "B"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Name = "niedrig",
                        Short = "C"
                    });
            });

        // The same per-language shape as ActionPriority but without a Short code. Three statuses
        // are seeded with IDs 1 to 3.
        _ = modelBuilder.Entity("TalriVel.Models.ActionStatus", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // Composite key matching the StatusID and StatusLanguageID pair stored on Action.
                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("ActionStatus");

                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Name = "offen"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Name = "in Arbeit"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Name = "erledigt"
                    });
            });

        // Per-language agenda texts. A ProjectMeeting can refer to one of them through its
        // AgendaTemplateID and AgendaTemplateLanguageID pair.
        _ = modelBuilder.Entity("TalriVel.Models.AgendaTemplate", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                // Required nvarchar(max), so a template may be of any length but never NULL.
                _ = b.Property<string>("TemplateText")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("AgendaTemplate");

                // The texts are C# verbatim strings, so each numbered item keeps its own line. The
                // stored line breaks are whichever ones the source file uses. Editing any
                // character of a template makes EF emit an UpdateData for that row in the next
                // migration.
                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Name = "Konkurrenz Analyse",
                        TemplateText = @"1) Eröffnung und Einleitung, gegenseitige Vorstellung, Übersicht DFMA
2) Analyseumfang, Vorstellung der Konkurrenz Produkte, Stand der Entwicklung der eigenen Produkten
3) Zieldefinition und erwünschte Resultate, Abstimmung zum Vorgehen
4) Zerlegung der verschiedenen Produkten mit DFA-Grob - Analyse und Ideenaufnahme(...)
5) Vertiefung der Analysen mit DFA Detailfragen(evtl.)
6) Klassifizierung der Befunden und Brainstorming zur Produktoptimierung
7) Entwicklung neue Entwürfen(evtl.), Konkretisierung der Ideen
8) Bewertung der Entwürfe / Ideen hinsichtlich Einsparungspotentialen und Risiken"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Name = "Setup/ Architektur",
                        TemplateText = @"1) Eröffnung und Einleitung, gegenseitige Vorstellung, Übersicht DFMA
2) Zieldefinition und erwünschte Resultate, Abstimmung zum Vorgehen
3) Analyseumfang, Stand der Entwicklung
4) Konzept - Analyse und Bearbeitung der Detailfragen zur Konzeptanalyse
5) Knackpunkte, Brainstorming zu Produktoptimierung
6) Konkretisierung neuer Ideen und Bewertung hinsichtlic Kundennutzen, Produktkosten und Risiken
7) Umsetzungsentscheidungen, weiteres Vorgehe"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Name = "PickUp / DFA (Groboptimierung)",
                        TemplateText = @"1) Eröffnung und Einleitung, gegenseitige Vorstellung, Übersicht DFMA
2) Zieldefinition und erwünschte Resultate, Abstimmung zum Vorgehen
3) Analyseumfang, Stand der Entwicklung
4) DFA IST Analyse und Bearbeitung der Detailfragen zur DFA IST Analyse
5) Knackpunkte, Brainstorming zu Produktoptimierung
6) Konkretisierung neuer Ideen und Bewertung hinsichtlich Einsparungspotentialen und Risiken
7) Umsetzungsentscheidungen, weiteres Vorgehen"
                    },
                    new
                    {
                        ID = 4,
                        LanguageID = "de",
                        Name = "CheckUp / DFA (Feinoptimierung)",
                        TemplateText = @"1) Eröffnung und Einleitung
2) Neuer Stand der Entwicklung
3) Aktualisierung Stand der Entwicklung in Delta - Bewertung / Bericht / DFA
4) Brainstorming zur weitere Produktoptimierung
5) Konkretisierung neuer Ideen, Bewertung hinsichtlich Einsparungspotentialen und Risiken
6) Umsetzungsentscheidungen, weiteres Vorgehen"
                    },
                    new
                    {
                        ID = 5,
                        LanguageID = "de",
                        Name = "DFM Concurrent Costing (ZSB/ Teileoptimierung)",
                        TemplateText = @"1) Eröffnung und Einleitung
2) Neuer Stand der Entwicklun / Anforderungen
3) Herstellmöglichkeiten der Teile
4) Brainstorming für Optimierung auf Teile / ZSB Ebene
5) Technologie - Vergleich bzgl.Kosten und Risiken
6) Konkretisieren und Entscheidung weiteres Vorgehen"
                    },
                    new
                    {
                        ID = 6,
                        LanguageID = "de",
                        Name = "Feedback",
                        TemplateText = @"1) Eröffnung und Einleitung
2) Stand der Entwicklung / Übergabe an der Serie
3) Aktualisierung der Delta - Bewertung / Bericht / DFA
4) Bilanz, „lessons learned"
                    });
            });

        // An int key and a name, with no seed rows and no generated values, so whoever inserts a
        // row must supply its ID. AuthRole refers to this table through AuthActivityID.
        _ = modelBuilder.Entity("TalriVel.Models.AuthActivity", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.HasKey("ID");

                _ = b.ToTable("AuthActivity");
            });

        // The same shape as AuthActivity, with IDs supplied on insert. AuthRole refers to it
        // through AuthObjectID.
        _ = modelBuilder.Entity("TalriVel.Models.AuthObject", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.HasKey("ID");

                _ = b.ToTable("AuthObject");
            });

        // Combines one AuthActivity and one AuthObject with a required Parameter string and an
        // IsAdministrator flag. UserRole grants these rows to Employees.
        _ = modelBuilder.Entity("TalriVel.Models.AuthRole", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                // A required int matching AuthActivity's int key. It has its own index, and the
                // relationship below does not cascade.
                _ = b.Property<int>("AuthActivityID")
                    .HasColumnType("int");

                _ = b.Property<int>("AuthObjectID")
                    .HasColumnType("int");

                // bit NOT NULL, so each role stores true or false and never NULL.
                _ = b.Property<bool>("IsAdministrator")
                    .HasColumnType("bit");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<string>("Parameter")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.HasKey("ID");

                _ = b.HasIndex("AuthActivityID");

                _ = b.HasIndex("AuthObjectID");

                _ = b.ToTable("AuthRole");
            });

        // Several tables point here. Action, Idea, LoginJournal and ProjectMeeting require a
        // ClientID, while Employee, Organization and Project hold an optional one.
        _ = modelBuilder.Entity("TalriVel.Models.Client", b =>
            {
                // A generated Guid key, except for the seeded row, whose Guid is fixed in HasData
                // and used as the key in both UpdateData calls.
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                // A required foreign key to Country. Its length of two matches Country.ID.
                _ = b.Property<string>("CountryID")
                    .IsRequired()
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                // Three characters wide, matching Currency.ID. It is required, so every Client
                // names a default currency that must exist in Currency.
                _ = b.Property<string>("DefaultCurrencyID")
                    .IsRequired()
                    .HasMaxLength(3)
                    .HasColumnType("nvarchar(3)");

                // A required foreign key to Language, with a two-character code like the
                // LanguageID columns of the lookup tables.
                _ = b.Property<string>("DefaultLanguageID")
                    .IsRequired()
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // An optional image stored in the row as varbinary(max).
                _ = b.Property<byte[]>("Logo")
                    .HasColumnType("varbinary(max)");

                // Required but unbounded nvarchar(max). Unlike most names in this model, it has no
                // HasMaxLength.
                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.HasKey("ID");

                _ = b.HasIndex("CountryID");

                _ = b.HasIndex("DefaultCurrencyID");

                _ = b.HasIndex("DefaultLanguageID");

                _ = b.ToTable("Client");

                // The single seeded Client. Every column value is spelled out as a constant,
                // because EF can only seed values it knows when the model is built. Its CountryID,
                // DefaultCurrencyID and DefaultLanguageID use keys that are themselves seeded
                // below, as the required foreign keys demand.
                _ = b.HasData(
                    new
                    {
                        ID = new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                        CountryID = "DE",
                        DefaultCurrencyID = "EUR",
                        DefaultLanguageID = "de",
                        InsertDate = new DateTime(2022, 9, 20, 15, 49, 40, 740, DateTimeKind.Local).AddTicks(5447),
                        InsertUser = "Max",
                        Name = "Beispiel AG"
                    });
            });

        // A three-level per-language scale that Project uses through CostPriorityID and
        // CostPriorityLanguageID.
        _ = modelBuilder.Entity("TalriVel.Models.CostPriority", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("CostPriority");

                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Name = "hoch"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Name = "mittel"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Name = "niedrig"
                    });
            });

        // Keyed by a two-character string with no LanguageID part, so each country has exactly one
        // Name.
        _ = modelBuilder.Entity("TalriVel.Models.Country", b =>
            {
                // A string key with no value generation: the seed or the caller supplies it.
                _ = b.Property<string>("ID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.HasKey("ID");

                _ = b.ToTable("Country");

                _ = b.HasData(
                    new
                    {
                        ID = "DE",
                        Name = "Deutschland"
                    });
            });

        // Keyed by a three-character string. SubunitFactor gives how many subunits make one unit,
        // 100 for each seeded currency, so 12.34 in the main unit is 1234 subunits.
        _ = modelBuilder.Entity("TalriVel.Models.Currency", b =>
            {
                // Three characters, the width every CurrencyID and DefaultCurrencyID column in the
                // model uses.
                _ = b.Property<string>("ID")
                    .HasMaxLength(3)
                    .HasColumnType("nvarchar(3)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<string>("Subunit")
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                // Nullable together with Subunit, so a currency may have no subunit at all.
                _ = b.Property<int?>("SubunitFactor")
                    .HasColumnType("int");

                // At most one character, which each seeded symbol fits.
                _ = b.Property<string>("Symbol")
                    .HasMaxLength(1)
                    .HasColumnType("nvarchar(1)");

                _ = b.HasKey("ID");

                _ = b.ToTable("Currency");

                // Three seeded currencies keyed by three-letter codes. The seeded Client refers to
                // one of them as its default.
                _ = b.HasData(
                    new
                    {
                        ID = "EUR",
                        Name = "Europäischer Euro",
                        Subunit = "Cents",
                        SubunitFactor = 100,
                        Symbol = "€"
                    },
                    new
                    {
                        ID = "JPY",
                        Name = "Japanische Yen",
                        Subunit = "Sen",
                        SubunitFactor = 100,
                        Symbol = "¥"
                    },
                    new
                    {
                        ID = "USD",
                        Name = "US Amerikanische Dollar",
                        Subunit = "Cents",
                        SubunitFactor = 100,
                        Symbol = "$"
                    });
            });

        // A person record whose address and contact fields are all required strings. ClientID and
        // Title are the only optional columns apart from the soft-delete fields.
        _ = modelBuilder.Entity("TalriVel.Models.Employee", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("AdressLine1")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<string>("AdressLine2")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<string>("City")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<Guid?>("ClientID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // A required 20-character string, separate from the Guid key ID. The EmployeeID
                // columns in other tables are Guids that point at ID, not at this value.
                _ = b.Property<string>("EmployeeID")
                    .IsRequired()
                    .HasMaxLength(20)
                    .HasColumnType("nvarchar(20)");

                _ = b.Property<string>("Firstname")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Lastname")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<string>("Mail")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<string>("Mobile")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Phone")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                // A nullable int with no relationship configured, so the database accepts any int
                // here without checking PersonTitle.
                _ = b.Property<int?>("Title")
                    .HasColumnType("int");

                _ = b.Property<string>("WindowsUser")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                // Required and at most five characters wide.
                _ = b.Property<string>("ZipCode")
                    .IsRequired()
                    .HasMaxLength(5)
                    .HasColumnType("nvarchar(5)");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ClientID");

                _ = b.ToTable("Employee");
            });

        // Has no foreign keys and no soft-delete columns.
        _ = modelBuilder.Entity("TalriVel.Models.ErrorLog", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("AppVersion")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("ComputerName")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<string>("Culture")
                    .IsRequired()
                    .HasMaxLength(10)
                    .HasColumnType("nvarchar(10)");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                // Message, Source and StackTrace are required and unbounded, so a row cannot be
                // saved with any of them NULL.
                _ = b.Property<string>("Message")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                _ = b.Property<string>("Source")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                _ = b.Property<string>("StackTrace")
                    .IsRequired()
                    .HasColumnType("nvarchar(max)");

                // 250 characters, wider than the 100 allowed for Employee.WindowsUser;
                // LoginJournal uses the same width.
                _ = b.Property<string>("WindowsUser")
                    .IsRequired()
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                _ = b.HasKey("ID");

                _ = b.ToTable("ErrorLog");
            });

        // A three-step per-language scale used by MeetingExpectation. Its Name is limited to 30
        // characters.
        _ = modelBuilder.Entity("TalriVel.Models.Fulfillment", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(30)
                    .HasColumnType("nvarchar(30)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("Fulfillment");

                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Name = "voll"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Name = "teilweise"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Name = "nicht"
                    });
            });

        // The central record. An Idea belongs to one Project and one Client and may point at eight
        // optional lookup rows: a status, a relation, four risks and two project states. It owns
        // ActionAssign, IdeaItemPre, IdeaItemPost, IdeaVariantRestriction and IdeaSecond rows.
        _ = modelBuilder.Entity("TalriVel.Models.Idea", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Category")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid>("ClientID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // spCopyIdea appends @IdeaPostFix to this value, so the text plus postfix has to
                // fit into these 200 characters.
                _ = b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                // decimal(18,2) keeps two digits after the point and up to 16 before it, so the
                // largest storable value is 9999999999999999.99.
                _ = b.Property<decimal>("DevInvestCostsEstTotalPart")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<decimal>("DevInvestDirectTotalPart")
                    .HasColumnType("decimal(18,2)");

                // Hours are stored as decimal(18,2), not as an integer, so fractions down to 0.01
                // h, which is 36 seconds, are kept.
                _ = b.Property<decimal>("DevSpendHours")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<decimal>("DirectCosts")
                    .HasColumnType("decimal(18,2)");

                // Nullable, so an idea need not have a year. The schema puts no range on the
                // value.
                _ = b.Property<int?>("ImplementYear")
                    .HasColumnType("int");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<decimal>("InvestmentCosts")
                    .HasColumnType("decimal(18,2)");

                // spCopyIdea takes Number over unchanged, so an idea and its copies share the same
                // Number. Only Description gets the postfix.
                _ = b.Property<string>("Number")
                    .IsRequired()
                    .HasMaxLength(20)
                    .HasColumnType("nvarchar(20)");

                // spCopyIdea copies only ideas whose OriginalID is NULL and leaves this column out
                // of its insert list. Copies therefore start with it unset.
                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("PostCondition")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<string>("PreCondition")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                // Required. spCopyIdea writes either the caller's @ProjectID or the source idea's
                // own ProjectID here.
                _ = b.Property<Guid>("ProjectID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<int?>("ProjectStateAtCreationID")
                    .HasColumnType("int");

                _ = b.Property<string>("ProjectStateAtCreationLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<int?>("ProjectStateCompleteUntilID")
                    .HasColumnType("int");

                _ = b.Property<string>("ProjectStateCompleteUntilLanguageID")
                    .HasColumnType("nvarchar(2)");

                // A bit NOT NULL flag that spCopyIdea copies as it is.
                _ = b.Property<bool>("Protected")
                    .HasColumnType("bit");

                _ = b.Property<int?>("RelationID")
                    .HasColumnType("int");

                _ = b.Property<string>("RelationLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<int?>("RiskCostID")
                    .HasColumnType("int");

                _ = b.Property<string>("RiskCostLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<int?>("RiskFunctionID")
                    .HasColumnType("int");

                _ = b.Property<string>("RiskFunctionLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<int?>("RiskTimeID")
                    .HasColumnType("int");

                _ = b.Property<string>("RiskTimeLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<int?>("RiskWeightID")
                    .HasColumnType("int");

                _ = b.Property<string>("RiskWeightLanguageID")
                    .HasColumnType("nvarchar(2)");

                // Added by Up. Together with SketchPre and SketchPost it is copied byte for byte
                // by spCopyIdea.
                _ = b.Property<byte[]>("SketchFinished")
                    .HasColumnType("varbinary(max)");

                _ = b.Property<byte[]>("SketchPost")
                    .HasColumnType("varbinary(max)");

                _ = b.Property<byte[]>("SketchPre")
                    .HasColumnType("varbinary(max)");

                // spCopyIdea may replace StatusID, but it always copies StatusLanguageID from the
                // source row. A variant copy therefore holds the 'V' status ID paired with the
                // source row's language code.
                _ = b.Property<int?>("StatusID")
                    .HasColumnType("int");

                _ = b.Property<string>("StatusLanguageID")
                    .HasColumnType("nvarchar(2)");

                // real is a four-byte floating-point type, matching the C# float property, and
                // holds about seven significant digits.
                _ = b.Property<float>("Weight")
                    .HasColumnType("real");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ClientID");

                _ = b.HasIndex("ProjectID");

                // Each two-part index matches one composite foreign key in the relationship block
                // for Idea, with ID first and language second, as in the lookup's primary key.
                _ = b.HasIndex("ProjectStateAtCreationID", "ProjectStateAtCreationLanguageID");

                _ = b.HasIndex("ProjectStateCompleteUntilID", "ProjectStateCompleteUntilLanguageID");

                _ = b.HasIndex("RelationID", "RelationLanguageID");

                _ = b.HasIndex("RiskCostID", "RiskCostLanguageID");

                _ = b.HasIndex("RiskFunctionID", "RiskFunctionLanguageID");

                _ = b.HasIndex("RiskTimeID", "RiskTimeLanguageID");

                _ = b.HasIndex("RiskWeightID", "RiskWeightLanguageID");

                _ = b.HasIndex("StatusID", "StatusLanguageID");

                _ = b.ToTable("Idea");
            });

        // A cost line on the post side of an Idea. It has the same columns as IdeaItemPre plus
        // NotApplicable and the optional SourceItemID link that Up adds.
        _ = modelBuilder.Entity("TalriVel.Models.IdeaItemPost", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<decimal>("AssemblyInvest")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<string>("Comment")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<Guid>("IdeaID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<decimal>("LaborCost")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<decimal>("ManuInvest")
                    .HasColumnType("decimal(18,2)");

                // Exists only on the post side. spCopyIdea copies it with the other post columns.
                _ = b.Property<bool>("NotApplicable")
                    .HasColumnType("bit");

                _ = b.Property<int>("NumberOfParts")
                    .HasColumnType("int");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<decimal>("PartCost")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<float>("PartWeight")
                    .HasColumnType("real");

                _ = b.Property<string>("Partnumber")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // Nullable and linked to IdeaItemPre. In the database, the Restrict constraint
                // created in Up guards it. In EF, an optional link without OnDelete clears this
                // value on tracked posts when their source item is deleted.
                _ = b.Property<Guid?>("SourceItemID")
                    .HasColumnType("uniqueidentifier");

                _ = b.HasKey("ID");

                _ = b.HasIndex("IdeaID");

                // The model side of the index that CreateIndex adds in Up. If the two drift apart,
                // the next migration would add or drop the index again.
                _ = b.HasIndex("SourceItemID");

                _ = b.ToTable("IdeaItemPost");
            });

        // A cost line on the pre side of an Idea. spCopyIdea gives each live row a new Guid when
        // copying, and IdeaItemPost rows may refer to it through SourceItemID.
        _ = modelBuilder.Entity("TalriVel.Models.IdeaItemPre", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<decimal>("AssemblyInvest")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<string>("Comment")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<Guid>("IdeaID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<decimal>("LaborCost")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<decimal>("ManuInvest")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<int>("NumberOfParts")
                    .HasColumnType("int");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<decimal>("PartCost")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<float>("PartWeight")
                    .HasColumnType("real");

                _ = b.Property<string>("Partnumber")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.HasKey("ID");

                _ = b.HasIndex("IdeaID");

                _ = b.ToTable("IdeaItemPre");
            });

        // A two-entry per-language lookup that Idea references through RelationID and
        // RelationLanguageID.
        _ = modelBuilder.Entity("TalriVel.Models.IdeaRelation", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("IdeaRelation");

                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Name = "Chance"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Name = "Risiko"
                    });
            });

        // A shared three-level scale. Idea points at it four times, once for each risk column
        // pair, each with its own navigation.
        _ = modelBuilder.Entity("TalriVel.Models.IdeaRisk", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("IdeaRisk");

                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Name = "gering"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Name = "mittel"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Name = "hoch"
                    });
            });

        // A child of Idea with its own cost and quantity figures. EngineerNeed and ToolUsage are
        // non-nullable bits, so each row stores true or false and never NULL.
        _ = modelBuilder.Entity("TalriVel.Models.IdeaSecond", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                // decimal(18,2) amounts like those on Idea. IdeaSecond rows are not among the
                // tables spCopyIdea inserts into.
                _ = b.Property<decimal>("AddToolingDirectCost")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<decimal>("DirectCost")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<decimal>("EngineerAddCost")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<bool>("EngineerNeed")
                    .HasColumnType("bit");

                _ = b.Property<Guid>("IdeaID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<int>("LCYears")
                    .HasColumnType("int");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Product")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<int>("QuantityLC")
                    .HasColumnType("int");

                _ = b.Property<bool>("ToolUsage")
                    .HasColumnType("bit");

                _ = b.HasKey("ID");

                _ = b.HasIndex("IdeaID");

                _ = b.ToTable("IdeaSecond");
            });

        // A per-language status list with a one-letter Short code and an IsClosed flag.
        _ = modelBuilder.Entity("TalriVel.Models.IdeaStatus", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<bool>("IsClosed")
                    .HasColumnType("bit");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // spCopyIdea finds the variant status through a scalar subquery with Short = 'V'.
                // That subquery must return at most one row, so a second 'V' row in any language
                // would make the copy fail.
                _ = b.Property<string>("Short")
                    .IsRequired()
                    .HasMaxLength(1)
                    .HasColumnType("nvarchar(1)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("IdeaStatus");

                // Eight seeded statuses. IsClosed is true only for IDs 4 and 6, and ID 7 carries
                // Short 'V', the row spCopyIdea picks for variants.
                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        IsClosed = false,
                        Name = "Umsetzen",
                        Short = "A"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        IsClosed = false,
                        Name = "Bedingt umsetzen",
                        Short = "B"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        IsClosed = false,
                        Name = "Nicht umsetzen",
                        Short = "C"
                    },
                    new
                    {
                        ID = 4,
                        LanguageID = "de",
                        IsClosed = true,
                        Name = "Umgesetzt",
                        Short = "D"
                    },
                    new
                    {
                        ID = 5,
                        LanguageID = "de",
                        IsClosed = false,
                        Name = "Zusatzfunktion",
                        Short = "M"
                    },
                    new
                    {
                        ID = 6,
                        LanguageID = "de",
                        IsClosed = true,
                        Name = "zurückgewiesen",
                        Short = "R"
                    },
                    new
                    {
                        ID = 7,
                        LanguageID = "de",
                        IsClosed = false,
                        Name = "Variante (nicht umgesetzt)",
                        Short = "V"
                    },
                    new
                    {
                        ID = 8,
                        LanguageID = "de",
                        IsClosed = false,
                        Name = "Baseline",
                        Short = "Z"
                    });
            });

        // Ties an Idea to an optional ProductVariant with a VariantShare value and a required
        // 500-character Comment.
        _ = modelBuilder.Entity("TalriVel.Models.IdeaVariantRestriction", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Comment")
                    .IsRequired()
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid>("IdeaID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid?>("ProductVariantID")
                    .HasColumnType("uniqueidentifier");

                // A real value, the same type as ProductVariant.VariantShare. The schema sets no
                // range on it.
                _ = b.Property<float>("VariantShare")
                    .HasColumnType("real");

                _ = b.HasKey("ID");

                _ = b.HasIndex("IdeaID");

                _ = b.HasIndex("ProductVariantID");

                _ = b.ToTable("IdeaVariantRestriction");
            });

        // The root of every per-language lookup: each LanguageID column there is a required
        // foreign key to this two-character ID.
        _ = modelBuilder.Entity("TalriVel.Models.Language", b =>
            {
                _ = b.Property<string>("ID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.HasKey("ID");

                _ = b.ToTable("Language");

                // Two rows with lower-case codes. The lookup seeds in this model use only 'de'.
                _ = b.HasData(
                    new
                    {
                        ID = "en",
                        Name = "Englisch"
                    },
                    new
                    {
                        ID = "de",
                        Name = "Deutsch"
                    });
            });

        // ClientID is the only foreign key here, and it is required. WindowsUser and ComputerName
        // are plain strings.
        _ = modelBuilder.Entity("TalriVel.Models.LoginJournal", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid>("ClientID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("ComputerName")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<string>("Culture")
                    .IsRequired()
                    .HasMaxLength(10)
                    .HasColumnType("nvarchar(10)");

                _ = b.Property<DateTime>("LogInDate")
                    .HasColumnType("datetime2");

                // Nullable, so a row can hold a login time without a logout time.
                _ = b.Property<DateTime?>("LogOutDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("WindowsUser")
                    .IsRequired()
                    .HasMaxLength(250)
                    .HasColumnType("nvarchar(250)");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ClientID");

                _ = b.ToTable("LoginJournal");
            });

        // Expectation and Comment are required nvarchar(1000). Each row belongs to one required
        // ProjectMeeting.
        _ = modelBuilder.Entity("TalriVel.Models.MeetingExpectation", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Comment")
                    .IsRequired()
                    .HasMaxLength(1000)
                    .HasColumnType("nvarchar(1000)");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Expectation")
                    .IsRequired()
                    .HasMaxLength(1000)
                    .HasColumnType("nvarchar(1000)");

                // Together with FulfillmentLanguageID this forms an optional composite link to
                // Fulfillment. Leaving either column NULL skips the database check.
                _ = b.Property<int?>("FulfillmentID")
                    .HasColumnType("int");

                _ = b.Property<string>("FulfillmentLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid>("ProjectMeetingID")
                    .HasColumnType("uniqueidentifier");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ProjectMeetingID");

                _ = b.HasIndex("FulfillmentID", "FulfillmentLanguageID");

                _ = b.ToTable("MeetingExpectation");
            });

        // Links a required ProjectMeeting to an optional Employee.
        _ = modelBuilder.Entity("TalriVel.Models.MeetingParticipant", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("EmployeeID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                // Five separate non-null flags, one per day number. The schema can therefore
                // record attendance for at most five days of a meeting.
                _ = b.Property<bool>("ParticipationDay1")
                    .HasColumnType("bit");

                _ = b.Property<bool>("ParticipationDay2")
                    .HasColumnType("bit");

                _ = b.Property<bool>("ParticipationDay3")
                    .HasColumnType("bit");

                _ = b.Property<bool>("ParticipationDay4")
                    .HasColumnType("bit");

                _ = b.Property<bool>("ParticipationDay5")
                    .HasColumnType("bit");

                _ = b.Property<Guid>("ProjectMeetingID")
                    .HasColumnType("uniqueidentifier");

                _ = b.HasKey("ID");

                _ = b.HasIndex("EmployeeID");

                _ = b.HasIndex("ProjectMeetingID");

                _ = b.ToTable("MeetingParticipant");
            });

        // A tree of organisational units. ParentOrgID points at another Organization, EmployeeID
        // optionally names one Employee, and membership of several employees is stored in
        // OrganizationEmployee.
        _ = modelBuilder.Entity("TalriVel.Models.Organization", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid?>("ClientID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("CostCenter")
                    .IsRequired()
                    .HasMaxLength(10)
                    .HasColumnType("nvarchar(10)");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<bool>("Display_CC")
                    .HasColumnType("bit");

                _ = b.Property<Guid?>("EmployeeID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<bool>("IsAssemblyLine")
                    .HasColumnType("bit");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                // Rows with NULL here have no parent. The relationship block below exposes the
                // children of each unit as Organizations.
                _ = b.Property<Guid?>("ParentOrgID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Siglum")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ClientID");

                _ = b.HasIndex("EmployeeID");

                _ = b.HasIndex("ParentOrgID");

                _ = b.ToTable("Organization");
            });

        // A join row between Employee and Organization with its own Active flag and optional
        // EntryDate and ExitDate. Both foreign keys are required.
        _ = modelBuilder.Entity("TalriVel.Models.OrganizationEmployee", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<bool>("Active")
                    .HasColumnType("bit");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid>("EmployeeID")
                    .HasColumnType("uniqueidentifier");

                // Both dates are nullable, and the schema does not require ExitDate to come after
                // EntryDate.
                _ = b.Property<DateTime?>("EntryDate")
                    .HasColumnType("datetime2");

                _ = b.Property<DateTime?>("ExitDate")
                    .HasColumnType("datetime2");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid>("ParentOrgID")
                    .HasColumnType("uniqueidentifier");

                _ = b.HasKey("ID");

                _ = b.HasIndex("EmployeeID");

                _ = b.HasIndex("ParentOrgID");

                _ = b.ToTable("OrganizationEmployee");
            });

        // The same per-language shape as the other lookups, but the text column is called Title
        // instead of Name.
        _ = modelBuilder.Entity("TalriVel.Models.PersonTitle", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Title")
                    .IsRequired()
                    .HasMaxLength(30)
                    .HasColumnType("nvarchar(30)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("PersonTitle");

                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Title = "Herr"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Title = "Frau"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Title = "Divers"
                    });
            });

        // A variant of a required Project, with a name and a VariantShare real.
        // IdeaVariantRestriction may point at it.
        _ = modelBuilder.Entity("TalriVel.Models.ProductVariant", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid>("ProjectID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("VariantName")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<float>("VariantShare")
                    .HasColumnType("real");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ProjectID");

                _ = b.ToTable("ProductVariant");
            });

        // Project settings. Cost priority, priority, state and shift model are composite
        // per-language links, the currency is a three-character key, and Client is optional.
        // NoOfShifts, ShiftDurationMin and WorkdaysPerYear have the same names and types as the
        // ShiftModel columns but are stored in Project's own row.
        _ = modelBuilder.Entity("TalriVel.Models.Project", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<int>("AmortIdeas")
                    .HasColumnType("int");

                _ = b.Property<int>("AmortManuQuant_Timeline")
                    .HasColumnType("int");

                _ = b.Property<int>("AmortYears")
                    .HasColumnType("int");

                _ = b.Property<Guid?>("ClientID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("ConceptPath")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                _ = b.Property<int?>("CostPriorityID")
                    .HasColumnType("int");

                _ = b.Property<string>("CostPriorityLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<DateTime>("CreationDate")
                    .HasColumnType("datetime2");

                // An optional foreign key to Currency's three-character key.
                _ = b.Property<string>("CurrencyID")
                    .HasColumnType("nvarchar(3)");

                _ = b.Property<string>("Customer")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                // A non-nullable real, like Rework and Scrap, so every Project row stores a number
                // for it.
                _ = b.Property<float>("Efficiency")
                    .HasColumnType("real");

                _ = b.Property<decimal>("HourlyRate")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<decimal>("HourlyRateDev")
                    .HasColumnType("decimal(18,2)");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Keywords")
                    .IsRequired()
                    .HasMaxLength(200)
                    .HasColumnType("nvarchar(200)");

                _ = b.Property<int>("LifeCycleDuration")
                    .HasColumnType("int");

                _ = b.Property<int>("LifeCycleManuQuant_Timeline")
                    .HasColumnType("int");

                _ = b.Property<string>("LogoPathClient")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                _ = b.Property<string>("LogoPathCustomer")
                    .IsRequired()
                    .HasMaxLength(255)
                    .HasColumnType("nvarchar(255)");

                _ = b.Property<int?>("MainAssemblyLine")
                    .HasColumnType("int");

                _ = b.Property<int>("ManuQuantYears")
                    .HasColumnType("int");

                _ = b.Property<int>("ManuRateCharacteristic")
                    .HasColumnType("int");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // A nullable bit, like NewTechnology and Released, so it can be true, false or
                // NULL.
                _ = b.Property<bool?>("NewProduct")
                    .HasColumnType("bit");

                _ = b.Property<bool?>("NewTechnology")
                    .HasColumnType("bit");

                _ = b.Property<int?>("NoOfPartsConstr")
                    .HasColumnType("int");

                _ = b.Property<int?>("NoOfPartsOther")
                    .HasColumnType("int");

                _ = b.Property<int?>("NoOfPartsProcure")
                    .HasColumnType("int");

                _ = b.Property<int>("NoOfShifts")
                    .HasColumnType("int");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<int?>("PriorityID")
                    .HasColumnType("int");

                _ = b.Property<string>("PriorityLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<int?>("ProdMaturity")
                    .HasColumnType("int");

                _ = b.Property<byte[]>("ProjectImage")
                    .HasColumnType("varbinary(max)");

                _ = b.Property<int?>("ProjectStateID")
                    .HasColumnType("int");

                _ = b.Property<string>("ProjectStateLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<float?>("RampUpSkale1")
                    .HasColumnType("real");

                _ = b.Property<float?>("RampUpSkale2")
                    .HasColumnType("real");

                _ = b.Property<bool>("RatioProject")
                    .HasColumnType("bit");

                _ = b.Property<bool?>("Released")
                    .HasColumnType("bit");

                _ = b.Property<float>("Rework")
                    .HasColumnType("real");

                // A required datetime2 with no default, so a Project cannot be saved without this
                // date.
                _ = b.Property<DateTime>("SOP")
                    .HasColumnType("datetime2");

                _ = b.Property<float>("Scrap")
                    .HasColumnType("real");

                _ = b.Property<int>("ShiftDurationMin")
                    .HasColumnType("int");

                _ = b.Property<int?>("ShiftModelID")
                    .HasColumnType("int");

                _ = b.Property<string>("ShiftModelLanguageID")
                    .HasColumnType("nvarchar(2)");

                // A required string stored next to the ShiftModelID pair. The model sets no link
                // between its text and the ShiftModel name.
                _ = b.Property<string>("ShiftModelName")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("SpecificGoals")
                    .IsRequired()
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)");

                _ = b.Property<int?>("TaktTime")
                    .HasColumnType("int");

                _ = b.Property<float>("TargetRTY")
                    .HasColumnType("real");

                _ = b.Property<float>("TargetRework")
                    .HasColumnType("real");

                _ = b.Property<float>("TargetScrap")
                    .HasColumnType("real");

                _ = b.Property<int>("WorkdaysPerYear")
                    .HasColumnType("int");

                // The property type allows null, but IsRequired makes the column NOT NULL, so a
                // value has to be set before a Project is saved.
                _ = b.Property<float?>("YearlyInterestRate")
                    .IsRequired()
                    .HasColumnType("real");

                _ = b.Property<float?>("YieldFirstTime")
                    .HasColumnType("real");

                _ = b.Property<float>("YieldRolledThrough")
                    .HasColumnType("real");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ClientID");

                _ = b.HasIndex("CurrencyID");

                _ = b.HasIndex("CostPriorityID", "CostPriorityLanguageID");

                _ = b.HasIndex("PriorityID", "PriorityLanguageID");

                _ = b.HasIndex("ProjectStateID", "ProjectStateLanguageID");

                _ = b.HasIndex("ShiftModelID", "ShiftModelLanguageID");

                _ = b.ToTable("Project");
            });

        // Assigns an optional Employee to a required Project, with an optional ProjectRole pair
        // for the role.
        _ = modelBuilder.Entity("TalriVel.Models.ProjectEmployee", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("EmployeeID")
                    .HasColumnType("uniqueidentifier");

                // Optional and unbounded nvarchar(max), with no length limit.
                _ = b.Property<string>("Faculty")
                    .HasColumnType("nvarchar(max)");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid>("ProjectID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<int?>("ProjectRoleID")
                    .HasColumnType("int");

                _ = b.Property<string>("ProjectRoleLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.HasKey("ID");

                _ = b.HasIndex("EmployeeID");

                _ = b.HasIndex("ProjectID");

                _ = b.HasIndex("ProjectRoleID", "ProjectRoleLanguageID");

                _ = b.ToTable("ProjectEmployee");
            });

        // A meeting of a required Project for a required Client. Agenda and Feedback are free
        // nvarchar(max) texts, and AgendaTemplate is an optional per-language link.
        _ = modelBuilder.Entity("TalriVel.Models.ProjectMeeting", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<string>("Agenda")
                    .HasColumnType("nvarchar(max)");

                _ = b.Property<int?>("AgendaTemplateID")
                    .HasColumnType("int");

                _ = b.Property<string>("AgendaTemplateLanguageID")
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<Guid>("ClientID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime>("Date")
                    .HasColumnType("datetime2");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                // A plain int. The model ties it neither to Date nor to the five ParticipationDay
                // flags on MeetingParticipant.
                _ = b.Property<int>("DurationDays")
                    .HasColumnType("int");

                _ = b.Property<string>("Feedback")
                    .HasColumnType("nvarchar(max)");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid>("ProjectID")
                    .HasColumnType("uniqueidentifier");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ClientID");

                _ = b.HasIndex("ProjectID");

                _ = b.HasIndex("AgendaTemplateID", "AgendaTemplateLanguageID");

                _ = b.ToTable("ProjectMeeting");
            });

        // A three-level per-language scale that Project uses through PriorityID and
        // PriorityLanguageID.
        _ = modelBuilder.Entity("TalriVel.Models.ProjectPriority", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("ProjectPriority");

                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Name = "hoch"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Name = "mittel"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Name = "niedrig"
                    });
            });

        // Per-language role names with an IsProjectLead flag. ProjectEmployee refers to them
        // through ProjectRoleID and ProjectRoleLanguageID.
        _ = modelBuilder.Entity("TalriVel.Models.ProjectRole", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<bool>("IsProjectLead")
                    .HasColumnType("bit");

                _ = b.Property<string>("RoleName")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("ProjectRole");

                // Seventeen roles with IDs 1 to 17. IsProjectLead is false on every seeded row.
                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Systementwicklung"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Design"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Elektronik / Hardware"
                    },
                    new
                    {
                        ID = 4,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Montage / Assembly"
                    },
                    new
                    {
                        ID = 5,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Controlling"
                    },
                    new
                    {
                        ID = 6,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Vorentwicklung"
                    },
                    new
                    {
                        ID = 7,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Software"
                    },
                    new
                    {
                        ID = 8,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Werkzeug -/ Musterbau"
                    },
                    new
                    {
                        ID = 9,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Konstruktion"
                    },
                    new
                    {
                        ID = 10,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Prozessentwicklung"
                    },
                    new
                    {
                        ID = 11,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Lieferantenentwicklung"
                    },
                    new
                    {
                        ID = 12,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Anderer Spezialist"
                    },
                    new
                    {
                        ID = 13,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Marketing"
                    },
                    new
                    {
                        ID = 14,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Einkaufsexperte"
                    },
                    new
                    {
                        ID = 15,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Qualitätssicherung"
                    },
                    new
                    {
                        ID = 16,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Fertigungsspezialist"
                    },
                    new
                    {
                        ID = 17,
                        LanguageID = "de",
                        IsProjectLead = false,
                        RoleName = "Projektleiter"
                    });
            });

        // Description holds the long text, while Name is a short code of up to 20 characters.
        _ = modelBuilder.Entity("TalriVel.Models.ProjectState", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(100)
                    .HasColumnType("nvarchar(100)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(20)
                    .HasColumnType("nvarchar(20)");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("ProjectState");

                // The seeded IDs are 0 to 4 and then 9, so they do not run without gaps. The seeds
                // use the one-character codes I, 1, 2, 3, P and X as Name.
                _ = b.HasData(
                    new
                    {
                        ID = 0,
                        LanguageID = "de",
                        Description = "Initialisiert",
                        Name = "I"
                    },
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Description = "Reifegrad 1",
                        Name = "1"
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Description = "Reifegrad 2",
                        Name = "2"
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Description = "Reifegrad 3",
                        Name = "3"
                    },
                    new
                    {
                        ID = 4,
                        LanguageID = "de",
                        Description = "Produktiv - Aktiv",
                        Name = "P"
                    },
                    new
                    {
                        ID = 9,
                        LanguageID = "de",
                        Description = "Beendet - ohne Produkt",
                        Name = "X"
                    });
            });

        // Per-year figures of a Project as plain ints. ProjectID is nullable, so a timeline row
        // may exist without a project.
        _ = modelBuilder.Entity("TalriVel.Models.ProjectTimeline", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<int>("CycleTime")
                    .HasColumnType("int");

                _ = b.Property<int>("Increase")
                    .HasColumnType("int");

                _ = b.Property<int>("ManuQuant")
                    .HasColumnType("int");

                _ = b.Property<Guid?>("ProjectID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<int>("TotalQuant")
                    .HasColumnType("int");

                _ = b.Property<int>("Year")
                    .HasColumnType("int");

                _ = b.HasKey("ID");

                _ = b.HasIndex("ProjectID");

                _ = b.ToTable("ProjectTimeline");
            });

        // A per-language shift model. NoOfShifts, ShiftDurationMin and WorkdaysPerYear are
        // required ints.
        _ = modelBuilder.Entity("TalriVel.Models.ShiftModel", b =>
            {
                _ = b.Property<int>("ID")
                    .HasColumnType("int");

                _ = b.Property<string>("LanguageID")
                    .HasMaxLength(2)
                    .HasColumnType("nvarchar(2)");

                _ = b.Property<string>("Description")
                    .IsRequired()
                    .HasMaxLength(500)
                    .HasColumnType("nvarchar(500)");

                _ = b.Property<string>("Name")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<int>("NoOfShifts")
                    .HasColumnType("int");

                _ = b.Property<int>("ShiftDurationMin")
                    .HasColumnType("int");

                _ = b.Property<int>("WorkdaysPerYear")
                    .HasColumnType("int");

                _ = b.HasKey("ID", "LanguageID");

                _ = b.HasIndex("LanguageID");

                _ = b.ToTable("ShiftModel");

                // Three seeded models. ShiftDurationMin is in minutes: 480 = 8 × 60 and 420 = 7 ×
                // 60 match the hour count in each Name, and 220 or 250 in the Name equals
                // WorkdaysPerYear.
                _ = b.HasData(
                    new
                    {
                        ID = 1,
                        LanguageID = "de",
                        Description = "Dies ist das Standard - Ein-Schichtmodell mit 220AT im Jahr, im Ein-Schichtbetrieb mit jeweils 8 Arbeitsstunden pro Schicht.",
                        Name = "Einschicht  - 220 - 1 - 8",
                        NoOfShifts = 1,
                        ShiftDurationMin = 480,
                        WorkdaysPerYear = 220
                    },
                    new
                    {
                        ID = 2,
                        LanguageID = "de",
                        Description = "Dies ist das Standard - Zwei-Schichtmodell mit 250AT im Jahr, im Zwei-Schichtbetrieb mit jeweils 7 Arbeitsstunden pro Schicht.",
                        Name = "Zweischicht - 250 - 2 - 7",
                        NoOfShifts = 2,
                        ShiftDurationMin = 420,
                        WorkdaysPerYear = 250
                    },
                    new
                    {
                        ID = 3,
                        LanguageID = "de",
                        Description = "Dies ist das Standard -Drei-Schichtmodell mit 250AT im Jahr, im Drei -Schichtbetrieb mit jeweils 7 Arbeitsstunden pro Schicht.",
                        Name = "Dreischicht - 250 - 3 - 7",
                        NoOfShifts = 3,
                        ShiftDurationMin = 420,
                        WorkdaysPerYear = 250
                    });
            });

        // Grants an AuthRole to an Employee. Both foreign keys are required, and the row carries
        // the same soft-delete columns as other tables.
        _ = modelBuilder.Entity("TalriVel.Models.UserRole", b =>
            {
                _ = b.Property<Guid>("ID")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<Guid>("AuthRoleID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime?>("DeleteDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("DeleteUser")
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid>("EmployeeID")
                    .HasColumnType("uniqueidentifier");

                _ = b.Property<DateTime>("InsertDate")
                    .HasColumnType("datetime2");

                _ = b.Property<string>("InsertUser")
                    .IsRequired()
                    .HasMaxLength(50)
                    .HasColumnType("nvarchar(50)");

                _ = b.Property<Guid?>("OriginalID")
                    .HasColumnType("uniqueidentifier");

                _ = b.HasKey("ID");

                _ = b.HasIndex("AuthRoleID");

                _ = b.HasIndex("EmployeeID");

                _ = b.ToTable("UserRole");
            });

        // Relationship blocks begin here. HasOne with an empty WithMany() creates a one-way link
        // with no collection on the principal side, and a string in WithMany names the inverse
        // collection.
        _ = modelBuilder.Entity("TalriVel.Models.Action", b =>
            {
                // ClientSetNull with IsRequired means the constraint takes no action on delete.
                // Deleting a Client that Actions still reference is refused by the database, and
                // neither EF nor SQL Server cascades the delete.
                _ = b.HasOne("TalriVel.Models.Client", "Client")
                    .WithMany()
                    .HasForeignKey("ClientID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                // The navigation is named Responsible and the column ResponsibleID, not
                // EmployeeID. Without OnDelete, EF uses ClientSetNull for this optional link and
                // clears ResponsibleID on tracked Actions whose Employee is deleted.
                _ = b.HasOne("TalriVel.Models.Employee", "Responsible")
                    .WithMany()
                    .HasForeignKey("ResponsibleID");

                // The pair (PriorityID, PriorityLanguageID) must match an ActionPriority key. SQL
                // Server skips the check when either column is NULL.
                _ = b.HasOne("TalriVel.Models.ActionPriority", "Priority")
                    .WithMany()
                    .HasForeignKey("PriorityID", "PriorityLanguageID");

                _ = b.HasOne("TalriVel.Models.ActionStatus", "Status")
                    .WithMany()
                    .HasForeignKey("StatusID", "StatusLanguageID");

                // Navigation registers the reference property by name. It adds no columns or
                // constraints of its own.
                _ = b.Navigation("Client");

                _ = b.Navigation("Priority");

                _ = b.Navigation("Responsible");

                _ = b.Navigation("Status");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ActionAssign", b =>
            {
                // A two-way link: Action exposes its ActionAssign rows as ActionAssignments, and
                // Idea exposes a collection of the same name further below.
                _ = b.HasOne("TalriVel.Models.Action", "Action")
                    .WithMany("ActionAssignments")
                    .HasForeignKey("ActionID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.HasOne("TalriVel.Models.Idea", "Idea")
                    .WithMany("ActionAssignments")
                    .HasForeignKey("IdeaID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Action");

                _ = b.Navigation("Idea");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ActionFile", b =>
            {
                // Action exposes its files as Files. A file row blocks deletion of its Action at
                // the database.
                _ = b.HasOne("TalriVel.Models.Action", "Action")
                    .WithMany("Files")
                    .HasForeignKey("ActionID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Action");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ActionPriority", b =>
            {
                // Each per-language lookup gets this same required, non-cascading link to
                // Language. A Language row still used by any lookup row cannot be deleted.
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ActionStatus", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.AgendaTemplate", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.AuthRole", b =>
            {
                // Both links are required and non-cascading, so neither an AuthActivity nor an
                // AuthObject can be deleted while an AuthRole uses it.
                _ = b.HasOne("TalriVel.Models.AuthActivity", "AuthActivity")
                    .WithMany()
                    .HasForeignKey("AuthActivityID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.HasOne("TalriVel.Models.AuthObject", "AuthObject")
                    .WithMany()
                    .HasForeignKey("AuthObjectID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("AuthActivity");

                _ = b.Navigation("AuthObject");
            });

        _ = modelBuilder.Entity("TalriVel.Models.Client", b =>
            {
                // All three links are required and non-cascading. The Country, Currency and
                // Language rows a Client names must exist when it is saved and cannot be deleted
                // while it does.
                _ = b.HasOne("TalriVel.Models.Country", "Country")
                    .WithMany()
                    .HasForeignKey("CountryID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.HasOne("TalriVel.Models.Currency", "DefaultCurrency")
                    .WithMany()
                    .HasForeignKey("DefaultCurrencyID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.HasOne("TalriVel.Models.Language", "DefaultLanguage")
                    .WithMany()
                    .HasForeignKey("DefaultLanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Country");

                _ = b.Navigation("DefaultCurrency");

                _ = b.Navigation("DefaultLanguage");
            });

        _ = modelBuilder.Entity("TalriVel.Models.CostPriority", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.Employee", b =>
            {
                // Optional, so an Employee may exist without a Client.
                _ = b.HasOne("TalriVel.Models.Client", "Client")
                    .WithMany()
                    .HasForeignKey("ClientID");

                _ = b.Navigation("Client");
            });

        _ = modelBuilder.Entity("TalriVel.Models.Fulfillment", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.Idea", b =>
            {
                _ = b.HasOne("TalriVel.Models.Client", "Client")
                    .WithMany()
                    .HasForeignKey("ClientID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                // Project exposes Ideas. Deleting a Project that still has Ideas is refused rather
                // than cascaded.
                _ = b.HasOne("TalriVel.Models.Project", "Project")
                    .WithMany("Ideas")
                    .HasForeignKey("ProjectID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                // ProjectState is referenced twice by Idea, so each reference needs its own column
                // pair and navigation name. EF cannot tell two links to one type apart by type
                // alone.
                _ = b.HasOne("TalriVel.Models.ProjectState", "ProjectStateAtCreation")
                    .WithMany()
                    .HasForeignKey("ProjectStateAtCreationID", "ProjectStateAtCreationLanguageID");

                _ = b.HasOne("TalriVel.Models.ProjectState", "ProjectStateCompleteUntil")
                    .WithMany()
                    .HasForeignKey("ProjectStateCompleteUntilID", "ProjectStateCompleteUntilLanguageID");

                _ = b.HasOne("TalriVel.Models.IdeaRelation", "Relation")
                    .WithMany()
                    .HasForeignKey("RelationID", "RelationLanguageID");

                // One of four links to IdeaRisk, each through its own ID and LanguageID column
                // pair.
                _ = b.HasOne("TalriVel.Models.IdeaRisk", "RiskCost")
                    .WithMany()
                    .HasForeignKey("RiskCostID", "RiskCostLanguageID");

                _ = b.HasOne("TalriVel.Models.IdeaRisk", "RiskFunction")
                    .WithMany()
                    .HasForeignKey("RiskFunctionID", "RiskFunctionLanguageID");

                _ = b.HasOne("TalriVel.Models.IdeaRisk", "RiskTime")
                    .WithMany()
                    .HasForeignKey("RiskTimeID", "RiskTimeLanguageID");

                _ = b.HasOne("TalriVel.Models.IdeaRisk", "RiskWeight")
                    .WithMany()
                    .HasForeignKey("RiskWeightID", "RiskWeightLanguageID");

                // The composite link that spCopyIdea fills either from the source idea or with the
                // 'V' status.
                _ = b.HasOne("TalriVel.Models.IdeaStatus", "Status")
                    .WithMany()
                    .HasForeignKey("StatusID", "StatusLanguageID");

                _ = b.Navigation("Client");

                _ = b.Navigation("Project");

                _ = b.Navigation("ProjectStateAtCreation");

                _ = b.Navigation("ProjectStateCompleteUntil");

                _ = b.Navigation("Relation");

                _ = b.Navigation("RiskCost");

                _ = b.Navigation("RiskFunction");

                _ = b.Navigation("RiskTime");

                _ = b.Navigation("RiskWeight");

                _ = b.Navigation("Status");
            });

        _ = modelBuilder.Entity("TalriVel.Models.IdeaItemPost", b =>
            {
                // IdeaItemsPost and IdeaItemsPre are separate collections on Idea, and each child
                // table has its own IdeaID column.
                _ = b.HasOne("TalriVel.Models.Idea", "Idea")
                    .WithMany("IdeaItemsPost")
                    .HasForeignKey("IdeaID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                // One-way: IdeaItemPre gets no collection of posts. This is the model side of the
                // constraint Up adds, and its database name follows EF's
                // FK_Dependent_Principal_Column pattern.
                _ = b.HasOne("TalriVel.Models.IdeaItemPre", "SourceItem")
                    .WithMany()
                    .HasForeignKey("SourceItemID");

                _ = b.Navigation("Idea");

                _ = b.Navigation("SourceItem");
            });

        _ = modelBuilder.Entity("TalriVel.Models.IdeaItemPre", b =>
            {
                _ = b.HasOne("TalriVel.Models.Idea", "Idea")
                    .WithMany("IdeaItemsPre")
                    .HasForeignKey("IdeaID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Idea");
            });

        _ = modelBuilder.Entity("TalriVel.Models.IdeaRelation", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.IdeaRisk", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.IdeaSecond", b =>
            {
                // Idea exposes these rows as IdeaSeconds, and the required link does not cascade.
                _ = b.HasOne("TalriVel.Models.Idea", "Idea")
                    .WithMany("IdeaSeconds")
                    .HasForeignKey("IdeaID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Idea");
            });

        _ = modelBuilder.Entity("TalriVel.Models.IdeaStatus", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.IdeaVariantRestriction", b =>
            {
                // Idea exposes these rows as IdeaRestrictions, a name that differs from the entity
                // name.
                _ = b.HasOne("TalriVel.Models.Idea", "Idea")
                    .WithMany("IdeaRestrictions")
                    .HasForeignKey("IdeaID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                // Optional: a restriction can exist without a ProductVariant, and ProductVariant
                // has no inverse collection.
                _ = b.HasOne("TalriVel.Models.ProductVariant", "ProductVariant")
                    .WithMany()
                    .HasForeignKey("ProductVariantID");

                _ = b.Navigation("Idea");

                _ = b.Navigation("ProductVariant");
            });

        _ = modelBuilder.Entity("TalriVel.Models.LoginJournal", b =>
            {
                _ = b.HasOne("TalriVel.Models.Client", "Client")
                    .WithMany()
                    .HasForeignKey("ClientID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Client");
            });

        _ = modelBuilder.Entity("TalriVel.Models.MeetingExpectation", b =>
            {
                // ProjectMeeting exposes these rows as MeetingExpectations.
                _ = b.HasOne("TalriVel.Models.ProjectMeeting", "ProjectMeeting")
                    .WithMany("MeetingExpectations")
                    .HasForeignKey("ProjectMeetingID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                // An optional composite link. A NULL in either column leaves the expectation
                // without a fulfillment level.
                _ = b.HasOne("TalriVel.Models.Fulfillment", "Fulfillment")
                    .WithMany()
                    .HasForeignKey("FulfillmentID", "FulfillmentLanguageID");

                _ = b.Navigation("Fulfillment");

                _ = b.Navigation("ProjectMeeting");
            });

        _ = modelBuilder.Entity("TalriVel.Models.MeetingParticipant", b =>
            {
                _ = b.HasOne("TalriVel.Models.Employee", "Employee")
                    .WithMany()
                    .HasForeignKey("EmployeeID");

                // The collection on ProjectMeeting is named MeetingParticipant in the singular,
                // and queries and includes must use that exact name.
                _ = b.HasOne("TalriVel.Models.ProjectMeeting", "ProjectMeeting")
                    .WithMany("MeetingParticipant")
                    .HasForeignKey("ProjectMeetingID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Employee");

                _ = b.Navigation("ProjectMeeting");
            });

        _ = modelBuilder.Entity("TalriVel.Models.Organization", b =>
            {
                _ = b.HasOne("TalriVel.Models.Client", "Client")
                    .WithMany()
                    .HasForeignKey("ClientID");

                _ = b.HasOne("TalriVel.Models.Employee", "Employee")
                    .WithMany()
                    .HasForeignKey("EmployeeID");

                // A self-reference: ParentOrg and the Organizations collection are the two ends of
                // one link, so Organizations lists the direct children of a unit.
                _ = b.HasOne("TalriVel.Models.Organization", "ParentOrg")
                    .WithMany("Organizations")
                    .HasForeignKey("ParentOrgID");

                _ = b.Navigation("Client");

                _ = b.Navigation("Employee");

                _ = b.Navigation("ParentOrg");
            });

        _ = modelBuilder.Entity("TalriVel.Models.OrganizationEmployee", b =>
            {
                // Employee.Organizations and Organization.Employees both hold OrganizationEmployee
                // rows rather than the other entity, so moving between them goes through the join
                // row.
                _ = b.HasOne("TalriVel.Models.Employee", "Employee")
                    .WithMany("Organizations")
                    .HasForeignKey("EmployeeID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.HasOne("TalriVel.Models.Organization", "ParentOrg")
                    .WithMany("Employees")
                    .HasForeignKey("ParentOrgID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Employee");

                _ = b.Navigation("ParentOrg");
            });

        _ = modelBuilder.Entity("TalriVel.Models.PersonTitle", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ProductVariant", b =>
            {
                // Project exposes these rows as ProductVariants. The required link does not
                // cascade.
                _ = b.HasOne("TalriVel.Models.Project", "Project")
                    .WithMany("ProductVariants")
                    .HasForeignKey("ProjectID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Project");
            });

        _ = modelBuilder.Entity("TalriVel.Models.Project", b =>
            {
                // Optional, so a Project may exist without a Client.
                _ = b.HasOne("TalriVel.Models.Client", "Client")
                    .WithMany()
                    .HasForeignKey("ClientID");

                // A single-column link to Currency's string key. A NULL CurrencyID leaves the
                // Project without a currency.
                _ = b.HasOne("TalriVel.Models.Currency", "Currency")
                    .WithMany()
                    .HasForeignKey("CurrencyID");

                _ = b.HasOne("TalriVel.Models.CostPriority", "CostPriority")
                    .WithMany()
                    .HasForeignKey("CostPriorityID", "CostPriorityLanguageID");

                _ = b.HasOne("TalriVel.Models.ProjectPriority", "Priority")
                    .WithMany()
                    .HasForeignKey("PriorityID", "PriorityLanguageID");

                _ = b.HasOne("TalriVel.Models.ProjectState", "ProjectState")
                    .WithMany()
                    .HasForeignKey("ProjectStateID", "ProjectStateLanguageID");

                // Project's own NoOfShifts, ShiftDurationMin and WorkdaysPerYear columns are
                // separate from this link, so editing a ShiftModel row does not change them.
                _ = b.HasOne("TalriVel.Models.ShiftModel", "ShiftModel")
                    .WithMany()
                    .HasForeignKey("ShiftModelID", "ShiftModelLanguageID");

                _ = b.Navigation("Client");

                _ = b.Navigation("CostPriority");

                _ = b.Navigation("Currency");

                _ = b.Navigation("Priority");

                _ = b.Navigation("ProjectState");

                _ = b.Navigation("ShiftModel");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ProjectEmployee", b =>
            {
                _ = b.HasOne("TalriVel.Models.Employee", "Employee")
                    .WithMany()
                    .HasForeignKey("EmployeeID");

                // Project exposes these rows as ProjectEmployees. The required link does not
                // cascade.
                _ = b.HasOne("TalriVel.Models.Project", "Project")
                    .WithMany("ProjectEmployees")
                    .HasForeignKey("ProjectID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                // An optional composite link to ProjectRole. Either column may be NULL.
                _ = b.HasOne("TalriVel.Models.ProjectRole", "ProjectRole")
                    .WithMany()
                    .HasForeignKey("ProjectRoleID", "ProjectRoleLanguageID");

                _ = b.Navigation("Employee");

                _ = b.Navigation("Project");

                _ = b.Navigation("ProjectRole");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ProjectMeeting", b =>
            {
                _ = b.HasOne("TalriVel.Models.Client", "Client")
                    .WithMany()
                    .HasForeignKey("ClientID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.HasOne("TalriVel.Models.Project", "Project")
                    .WithMany("ProjectMeetings")
                    .HasForeignKey("ProjectID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                // Optional: meetings without a template keep both columns NULL, and the meeting's
                // own Agenda text is stored separately.
                _ = b.HasOne("TalriVel.Models.AgendaTemplate", "AgendaTemplate")
                    .WithMany()
                    .HasForeignKey("AgendaTemplateID", "AgendaTemplateLanguageID");

                _ = b.Navigation("AgendaTemplate");

                _ = b.Navigation("Client");

                _ = b.Navigation("Project");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ProjectPriority", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ProjectRole", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ProjectState", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ProjectTimeline", b =>
            {
                // An optional one-way link with no collection on Project, unlike Ideas or
                // ProductVariants.
                _ = b.HasOne("TalriVel.Models.Project", "Project")
                    .WithMany()
                    .HasForeignKey("ProjectID");

                _ = b.Navigation("Project");
            });

        _ = modelBuilder.Entity("TalriVel.Models.ShiftModel", b =>
            {
                _ = b.HasOne("TalriVel.Models.Language", "Language")
                    .WithMany()
                    .HasForeignKey("LanguageID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("Language");
            });

        _ = modelBuilder.Entity("TalriVel.Models.UserRole", b =>
            {
                // Both links are required and non-cascading, so an AuthRole or Employee still
                // named in UserRole cannot be deleted at the database.
                _ = b.HasOne("TalriVel.Models.AuthRole", "AuthRole")
                    .WithMany()
                    .HasForeignKey("AuthRoleID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.HasOne("TalriVel.Models.Employee", "Employee")
                    .WithMany()
                    .HasForeignKey("EmployeeID")
                    .OnDelete(DeleteBehavior.ClientSetNull)
                    .IsRequired();

                _ = b.Navigation("AuthRole");

                _ = b.Navigation("Employee");
            });

        // These final blocks list collection navigations that the relationship blocks above
        // already named as inverses. They add no columns or constraints.
        _ = modelBuilder.Entity("TalriVel.Models.Action", b =>
            {
                _ = b.Navigation("ActionAssignments");

                _ = b.Navigation("Files");
            });

        _ = modelBuilder.Entity("TalriVel.Models.Employee", b =>
            {
                _ = b.Navigation("Organizations");
            });

        // Five child collections, none of them cascading. Physically removing an Idea row first
        // requires removing its ActionAssign, IdeaItemPost, IdeaItemPre, IdeaVariantRestriction
        // and IdeaSecond rows.
        _ = modelBuilder.Entity("TalriVel.Models.Idea", b =>
            {
                _ = b.Navigation("ActionAssignments");

                _ = b.Navigation("IdeaItemsPost");

                _ = b.Navigation("IdeaItemsPre");

                _ = b.Navigation("IdeaRestrictions");

                _ = b.Navigation("IdeaSeconds");
            });

        // Employees holds OrganizationEmployee join rows, and Organizations holds the child units.
        _ = modelBuilder.Entity("TalriVel.Models.Organization", b =>
            {
                _ = b.Navigation("Employees");

                _ = b.Navigation("Organizations");
            });

        // Four collections, each backed by a required, non-cascading foreign key in the child
        // table.
        _ = modelBuilder.Entity("TalriVel.Models.Project", b =>
            {
                _ = b.Navigation("Ideas");

                _ = b.Navigation("ProductVariants");

                _ = b.Navigation("ProjectEmployees");

                _ = b.Navigation("ProjectMeetings");
            });

        // Both collections are backed by a required ProjectMeetingID in the child table.
        _ = modelBuilder.Entity("TalriVel.Models.ProjectMeeting", b =>
            {
                _ = b.Navigation("MeetingExpectations");

                _ = b.Navigation("MeetingParticipant");
            });
#pragma warning restore 612, 618
    }
}
