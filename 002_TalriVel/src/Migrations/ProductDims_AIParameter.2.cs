/*
 * Schema migration that adds sizing columns to Product and MaterialType, creates named AI
 * parameter sets with per-language and per-model rows, links AI purposes to those sets, and gives
 * AIModel a stream flag, an optional ParameterID and per-language names. Up runs its steps in
 * dependency order: AIParameter is created before the three tables whose foreign keys point at it,
 * and the indexes are built once every table exists. Down undoes Up, dropping the foreign keys
 * first, then the tables, then the AIModel index and columns. The directives above the usings turn
 * off nullable-reference analysis and silence the listed warnings for this file.
 */
#nullable disable
#pragma warning disable CA1062
#pragma warning disable CA1861
#pragma warning disable CS1658

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using TalriVel.DAL;

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20260814153735_ProductDims_AIParameter")]
    public partial class ProductDims_AIParameter : Migration
    {
        /// <summary>
        /// Applies the schema change; it runs as one migration step, and the attributes above tie
        /// it to TordeBexContext.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each new Product and MaterialType column is NOT NULL with a default of 0 or false,
            // so rows that already exist get that value when the column is added instead of making
            // the ALTER fail.
            migrationBuilder.AddColumn<int>(
                name: "PalletAreaReserve",
                schema: "dbo", table: "Product", type: "int", nullable: false, defaultValue: 0);
            migrationBuilder.AddColumn<bool>(
                name: "PalletAlternating",
                schema: "dbo", table: "Product", type: "bit", nullable: false, defaultValue: false);
            migrationBuilder.AddColumn<int>(
                name: "ShelfMoveMaxX",
                schema: "dbo", table: "Product", type: "int", nullable: false, defaultValue: 0);
            migrationBuilder.AddColumn<int>(
                name: "ShelfMoveMaxY",
                schema: "dbo", table: "Product", type: "int", nullable: false, defaultValue: 0);
            // The layer dimensions go on MaterialType, not on Product, and start at 0 for every
            // existing material type.
            migrationBuilder.AddColumn<int>(
                name: "LayerLength",
                schema: "dbo", table: "MaterialType", type: "int", nullable: false, defaultValue: 0);
            migrationBuilder.AddColumn<int>(
                name: "LayerWidth",
                schema: "dbo", table: "MaterialType", type: "int", nullable: false, defaultValue: 0);

            // ---------- AIParameter ----------
            migrationBuilder.CreateTable(
                name: "AIParameter",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Name = table.Column<string>(type: "nvarchar(140)", maxLength: 140, nullable: false),
                    Temperature = table.Column<double>(type: "float", nullable: false),
                    TopP = table.Column<double>(type: "float", nullable: false),
                    MaxTokens = table.Column<int>(type: "int", nullable: false),
                    SystemPrompt = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptAnalyze = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptTranslate = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptSearchText = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptToolCalling = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptDataAnalysis = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table => { table.PrimaryKey("PK_AIParameter", x => x.ID); });

            // Join table between parameter sets and models that holds per-pair overrides for token
            // and request rates; neither override column allows NULL.
            migrationBuilder.CreateTable(
                name: "AIParameterModel",
                schema: "dbo",
                columns: table => new
                {
                    AIParameterID = table.Column<int>(type: "int", nullable: false),
                    AIModelID = table.Column<int>(type: "int", nullable: false),
                    TokensPerMinuteOverride = table.Column<int>(type: "int", nullable: false),
                    RequestsPerMinuteOverride = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key (AIParameterID, AIModelID) allows one override row per
                    // parameter set and model pair, and its leading column is AIParameterID.
                    table.PrimaryKey("PK_AIParameterModel", x => new { x.AIParameterID, x.AIModelID });
                    // Restrict means an AIModel that still has override rows cannot be deleted
                    // until those rows are removed.
                    table.ForeignKey(
                        name: "FK_AIParameterModel_AIModel_AIModelID",
                        column: x => x.AIModelID, principalSchema: "dbo", principalTable: "AIModel",
                        principalColumn: "ID", onDelete: ReferentialAction.Restrict);
                    // Cascade means deleting an AIParameter also deletes its per-model override
                    // rows.
                    table.ForeignKey(
                        name: "FK_AIParameterModel_AIParameter_AIParameterID",
                        column: x => x.AIParameterID, principalSchema: "dbo", principalTable: "AIParameter",
                        principalColumn: "ID", onDelete: ReferentialAction.Cascade);
                });

            // Holds per-language copies of a parameter set's name and prompts, with its own
            // identity key rather than a composite one.
            migrationBuilder.CreateTable(
                name: "AIParameterLang",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AIParameterID = table.Column<int>(type: "int", nullable: false),
                    LanguageID = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(140)", maxLength: 140, nullable: false),
                    SystemPrompt = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptAnalyze = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptTranslate = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptSearchText = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptToolCalling = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PromptDataAnalysis = table.Column<string>(type: "nvarchar(max)", nullable: true)
                },
                constraints: table =>
                {
                    // The surrogate ID is the primary key, so uniqueness per parameter set and
                    // language comes from the UX_AIParameterLang index created further down.
                    table.PrimaryKey("PK_AIParameterLang", x => x.ID);
                    table.ForeignKey(
                        name: "FK_AIParameterLang_AIParameter_AIParameterID",
                        column: x => x.AIParameterID, principalSchema: "dbo", principalTable: "AIParameter",
                        principalColumn: "ID", onDelete: ReferentialAction.Cascade);
                    // Restrict blocks deleting a Language while any parameter translation still
                    // references it; deleting the parent AIParameter cascades instead.
                    table.ForeignKey(
                        name: "FK_AIParameterLang_Language_LanguageID",
                        column: x => x.LanguageID, principalSchema: "dbo", principalTable: "Language",
                        principalColumn: "ID", onDelete: ReferentialAction.Restrict);
                });

            // Maps a purpose and a parameter code to one parameter set, so a purpose can hold
            // several codes, each naming a set.
            migrationBuilder.CreateTable(
                name: "AIPurposeParameter",
                schema: "dbo",
                columns: table => new
                {
                    AIPurposeID = table.Column<int>(type: "int", nullable: false),
                    ParameterCode = table.Column<string>(type: "nvarchar(60)", maxLength: 60, nullable: false),
                    AIParameterID = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key is (AIPurposeID, ParameterCode), so within one purpose each code
                    // maps to exactly one AIParameterID, while the same set may be reused under
                    // many codes and purposes.
                    table.PrimaryKey("PK_AIPurposeParameter", x => new { x.AIPurposeID, x.ParameterCode });
                    // Restrict here means an AIParameter that any purpose still uses cannot be
                    // deleted, even though its Lang and Model rows would cascade.
                    table.ForeignKey(
                        name: "FK_AIPurposeParameter_AIParameter_AIParameterID",
                        column: x => x.AIParameterID, principalSchema: "dbo", principalTable: "AIParameter",
                        principalColumn: "ID", onDelete: ReferentialAction.Restrict);
                    // Deleting an AIPurpose removes all of its code-to-parameter mappings.
                    table.ForeignKey(
                        name: "FK_AIPurposeParameter_AIPurpose_AIPurposeID",
                        column: x => x.AIPurposeID, principalSchema: "dbo", principalTable: "AIPurpose",
                        principalColumn: "ID", onDelete: ReferentialAction.Cascade);
                });

            // ---------- AIModel ----------
            migrationBuilder.AddColumn<bool>(
                name: "StreamSupport",
                schema: "dbo", table: "AIModel", type: "bit", nullable: false, defaultValue: false);
            // ParameterID is nullable, so existing AIModel rows need no value, and it is indexed
            // below.
            migrationBuilder.AddColumn<int>(
                name: "ParameterID",
                schema: "dbo", table: "AIModel", type: "int", nullable: true);

            // Per-language name and description for a model, using the same pattern as
            // AIParameterLang: a surrogate key plus a unique (parent, language) index.
            migrationBuilder.CreateTable(
                name: "AIModelLang",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AIModelID = table.Column<int>(type: "int", nullable: false),
                    LanguageID = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(80)", maxLength: 80, nullable: false),
                    Description = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true)
                },
                constraints: table =>
                {
                    // Uniqueness per model and language comes from the UX_AIModelLang index, not
                    // from this key.
                    table.PrimaryKey("PK_AIModelLang", x => x.ID);
                    table.ForeignKey(
                        name: "FK_AIModelLang_AIModel_AIModelID",
                        column: x => x.AIModelID, principalSchema: "dbo", principalTable: "AIModel",
                        principalColumn: "ID", onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_AIModelLang_Language_LanguageID",
                        column: x => x.LanguageID, principalSchema: "dbo", principalTable: "Language",
                        principalColumn: "ID", onDelete: ReferentialAction.Restrict);
                });

            // ---------- Indizes ----------
            migrationBuilder.CreateIndex("IX_AIModel_ParameterID", schema: "dbo", table: "AIModel", column: "ParameterID");
            // The unique index makes a parameter set's Name an alternate key, so inserting a
            // second set with the same name fails.
            migrationBuilder.CreateIndex("IX_AIParameter_Name", schema: "dbo", table: "AIParameter", column: "Name", unique: true);
            migrationBuilder.CreateIndex("IX_AIParameterLang_LanguageID", schema: "dbo", table: "AIParameterLang", column: "LanguageID");
            // Enforces at most one translation row per parameter set and language; for example, a
            // second row for AIParameterID 3 and LanguageID 2 is rejected.
            migrationBuilder.CreateIndex("UX_AIParameterLang_AIParameterID_LanguageID", schema: "dbo", table: "AIParameterLang", columns: new[] { "AIParameterID", "LanguageID" }, unique: true);
            migrationBuilder.CreateIndex("IX_AIModelLang_LanguageID", schema: "dbo", table: "AIModelLang", column: "LanguageID");
            // Same one-row-per-language rule for model translations.
            migrationBuilder.CreateIndex("UX_AIModelLang_AIModelID_LanguageID", schema: "dbo", table: "AIModelLang", columns: new[] { "AIModelID", "LanguageID" }, unique: true);
            // The composite primary key leads with AIParameterID, so lookups by AIModelID alone,
            // such as the Restrict check when a model is deleted, use this separate index.
            migrationBuilder.CreateIndex("IX_AIParameterModel_AIModelID", schema: "dbo", table: "AIParameterModel", column: "AIModelID");
            // Likewise, AIParameterID is not the leading key column of AIPurposeParameter, so this
            // index serves lookups by parameter set and the Restrict check on AIParameter deletes.
            migrationBuilder.CreateIndex("IX_AIPurposeParameter_AIParameterID", schema: "dbo", table: "AIPurposeParameter", column: "AIParameterID");
        }

        /// <summary>
        /// Reverts Up; dropping the columns and tables discards any data stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The product and material-type columns have no dependants in this migration, so they
            // can be dropped first.
            migrationBuilder.DropColumn(name: "PalletAreaReserve", schema: "dbo", table: "Product");
            migrationBuilder.DropColumn(name: "PalletAlternating", schema: "dbo", table: "Product");
            migrationBuilder.DropColumn(name: "ShelfMoveMaxX", schema: "dbo", table: "Product");
            migrationBuilder.DropColumn(name: "ShelfMoveMaxY", schema: "dbo", table: "Product");
            migrationBuilder.DropColumn(name: "LayerLength", schema: "dbo", table: "MaterialType");
            migrationBuilder.DropColumn(name: "LayerWidth", schema: "dbo", table: "MaterialType");

            // Foreign keys are removed before any table, so no table is dropped while a constraint
            // still references it.
            migrationBuilder.DropForeignKey(name: "FK_AIModelLang_AIModel_AIModelID", schema: "dbo", table: "AIModelLang");
            migrationBuilder.DropForeignKey(name: "FK_AIModelLang_Language_LanguageID", schema: "dbo", table: "AIModelLang");
            migrationBuilder.DropForeignKey(name: "FK_AIParameterLang_AIParameter_AIParameterID", schema: "dbo", table: "AIParameterLang");
            migrationBuilder.DropForeignKey(name: "FK_AIParameterLang_Language_LanguageID", schema: "dbo", table: "AIParameterLang");
            migrationBuilder.DropForeignKey(name: "FK_AIPurposeParameter_AIParameter_AIParameterID", schema: "dbo", table: "AIPurposeParameter");
            migrationBuilder.DropForeignKey(name: "FK_AIPurposeParameter_AIPurpose_AIPurposeID", schema: "dbo", table: "AIPurposeParameter");

            // The dependent tables go first and AIParameter goes last, because it is the principal
            // table for three of them.
            migrationBuilder.DropTable(name: "AIModelLang", schema: "dbo");
            migrationBuilder.DropTable(name: "AIParameterLang", schema: "dbo");
            migrationBuilder.DropTable(name: "AIParameterModel", schema: "dbo");
            migrationBuilder.DropTable(name: "AIPurposeParameter", schema: "dbo");
            migrationBuilder.DropTable(name: "AIParameter", schema: "dbo");

            // SQL Server will not drop a column that an index depends on, so
            // IX_AIModel_ParameterID is dropped before ParameterID; indexes on the dropped tables
            // were removed along with those tables.
            migrationBuilder.DropIndex(name: "IX_AIModel_ParameterID", schema: "dbo", table: "AIModel");
            migrationBuilder.DropColumn(name: "StreamSupport", schema: "dbo", table: "AIModel");
            migrationBuilder.DropColumn(name: "ParameterID", schema: "dbo", table: "AIModel");
        }
    }
}
