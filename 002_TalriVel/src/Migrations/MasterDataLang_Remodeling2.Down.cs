/*
 * Reverses the master-data remodeling. The lookup tables go back to one row per ID and language,
 * keyed on ID plus a two-letter LanguageID, and every table that points at them goes back to a
 * two-column reference. The steps run in a fixed order. First the foreign keys into the lookup
 * tables are dropped, then those tables' primary keys and the single-column indexes on the
 * referencing side. Next the language, text and flag columns are added and the composite keys are
 * built. Then "de" rows are seeded, and the composite indexes and foreign keys are created last.
 * Each phase needs objects that the phase before it created or removed, so moving a call across
 * phases makes the generated SQL fail.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class MasterDataLang_Remodeling2 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys come off before any primary key, because the database will not drop a
            // key that a foreign key still references. Both Action constraints are removed here,
            // ahead of PK_ActionPriority and PK_ActionStatus further down. They come back near the
            // end as two-column constraints under new names, so nothing later refers to these
            // names again.
            migrationBuilder.DropForeignKey(
                name: "FK_Action_ActionPriority_PriorityID",
                table: "Action");

            migrationBuilder.DropForeignKey(
                name: "FK_Action_ActionStatus_StatusID",
                table: "Action");

            // IdeaStatus is referenced from two tables: BurnDown here and Idea a few calls on.
            // Both constraints must be gone before PK_IdeaStatus is dropped; if either one stays,
            // that drop is refused.
            migrationBuilder.DropForeignKey(
                name: "FK_BurnDown_IdeaStatus_StatusID",
                table: "BurnDown");

            // Four Idea columns point at IdeaRisk: RiskCostID, RiskFunctionID, RiskTimeID and
            // RiskWeightID. All four constraints must be removed before PK_IdeaRisk goes, and
            // leaving any one in place blocks that drop.
            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaRisk_RiskCostID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaRisk_RiskFunctionID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaRisk_RiskTimeID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaRisk_RiskWeightID",
                table: "Idea");

            // This is the second IdeaStatus reference. With it and the BurnDown one gone,
            // IdeaStatus has no shown constraint pointing at its key.
            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaStatus_StatusID",
                table: "Idea");

            // Three shown constraints target ProjectState: these two from Idea and one from
            // Project. PK_ProjectState is dropped only after the third of them, which comes with
            // the Project group below.
            migrationBuilder.DropForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateAtCreationID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateCompleteUntilID",
                table: "Idea");

            // Fulfillment's shown referencing constraint comes from MeetingExpectation. Dropping
            // it frees PK_Fulfillment for the key drop further down.
            migrationBuilder.DropForeignKey(
                name: "FK_MeetingExpectation_Fulfillment_FulfillmentID",
                table: "MeetingExpectation");

            // Project holds four lookup references: CostPriority, ProjectPriority, ProjectState
            // and ShiftModel. Each is cut here and rebuilt later against the composite keys, each
            // paired with its own new language column.
            migrationBuilder.DropForeignKey(
                name: "FK_Project_CostPriority_CostPriorityID",
                table: "Project");

            migrationBuilder.DropForeignKey(
                name: "FK_Project_ProjectPriority_PriorityID",
                table: "Project");

            migrationBuilder.DropForeignKey(
                name: "FK_Project_ProjectState_ProjectStateID",
                table: "Project");

            migrationBuilder.DropForeignKey(
                name: "FK_Project_ShiftModel_ShiftModelID",
                table: "Project");

            // The ProjectEmployee drop and the ProjectMeeting drop after it free ProjectRole and
            // AgendaTemplate. After these, none of the shown constraints points at a lookup
            // table's primary key, so the key drops that follow can run in any order among
            // themselves.
            migrationBuilder.DropForeignKey(
                name: "FK_ProjectEmployee_ProjectRole_ProjectRoleID",
                table: "ProjectEmployee");

            migrationBuilder.DropForeignKey(
                name: "FK_ProjectMeeting_AgendaTemplate_AgendaTemplateID",
                table: "ProjectMeeting");

            // The lookup tables' primary keys are dropped so they can be recreated on ID plus
            // LanguageID once that column exists. ShiftModel's key can go at this point because
            // FK_Project_ShiftModel_ShiftModelID was removed above.
            migrationBuilder.DropPrimaryKey(
                name: "PK_ShiftModel",
                table: "ShiftModel");

            // ProjectState's key is dropped before its ID column is altered further down, so the
            // alteration does not run on a column inside an active primary key.
            migrationBuilder.DropPrimaryKey(
                name: "PK_ProjectState",
                table: "ProjectState");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ProjectRole",
                table: "ProjectRole");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ProjectPriority",
                table: "ProjectPriority");

            // The single-column indexes on the referencing side are removed here. Near the end,
            // each is replaced by an index on the same ID column paired with its new language
            // column, in the column order the rebuilt foreign key uses.
            migrationBuilder.DropIndex(
                name: "IX_ProjectMeeting_AgendaTemplateID",
                table: "ProjectMeeting");

            migrationBuilder.DropIndex(
                name: "IX_ProjectEmployee_ProjectRoleID",
                table: "ProjectEmployee");

            // Project loses four single-column indexes, one for each reference cut at the top.
            // Each returns later as a two-column index named after both columns.
            migrationBuilder.DropIndex(
                name: "IX_Project_CostPriorityID",
                table: "Project");

            migrationBuilder.DropIndex(
                name: "IX_Project_PriorityID",
                table: "Project");

            migrationBuilder.DropIndex(
                name: "IX_Project_ProjectStateID",
                table: "Project");

            migrationBuilder.DropIndex(
                name: "IX_Project_ShiftModelID",
                table: "Project");

            // No constraint into PersonTitle is dropped above and none is added below. Its key is
            // rebuilt only so the table can hold one row per ID and language and can link to
            // Language.
            migrationBuilder.DropPrimaryKey(
                name: "PK_PersonTitle",
                table: "PersonTitle");

            migrationBuilder.DropIndex(
                name: "IX_MeetingExpectation_FulfillmentID",
                table: "MeetingExpectation");

            // This drop succeeds only because both IdeaStatus references, from Idea and from
            // BurnDown, were removed at the start of the method.
            migrationBuilder.DropPrimaryKey(
                name: "PK_IdeaStatus",
                table: "IdeaStatus");

            migrationBuilder.DropPrimaryKey(
                name: "PK_IdeaRisk",
                table: "IdeaRisk");

            // The Idea index drops follow the same pattern: one per reference, seven in all,
            // matching the seven Idea foreign keys dropped above and the seven language columns
            // added later.
            migrationBuilder.DropIndex(
                name: "IX_Idea_ProjectStateAtCreationID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_ProjectStateCompleteUntilID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_RiskCostID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_RiskFunctionID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_RiskTimeID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_RiskWeightID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_StatusID",
                table: "Idea");

            // The Fulfillment and CostPriority keys can go now that the shown references to them,
            // from MeetingExpectation and Project, were dropped at the top.
            migrationBuilder.DropPrimaryKey(
                name: "PK_Fulfillment",
                table: "Fulfillment");

            migrationBuilder.DropPrimaryKey(
                name: "PK_CostPriority",
                table: "CostPriority");

            // BurnDown's status index is replaced later by one on StatusID plus StatusLanguageID,
            // which mirrors the Idea status index.
            migrationBuilder.DropIndex(
                name: "IX_BurnDown_StatusID",
                table: "BurnDown");

            // AgendaTemplate's key is free because
            // FK_ProjectMeeting_AgendaTemplate_AgendaTemplateID was dropped first.
            migrationBuilder.DropPrimaryKey(
                name: "PK_AgendaTemplate",
                table: "AgendaTemplate");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ActionStatus",
                table: "ActionStatus");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ActionPriority",
                table: "ActionPriority");

            // These are the last removals. After these two Action index drops the method stops
            // tearing down objects and starts adding columns.
            migrationBuilder.DropIndex(
                name: "IX_Action_PriorityID",
                table: "Action");

            migrationBuilder.DropIndex(
                name: "IX_Action_StatusID",
                table: "Action");

            // ShiftModelLang gets three required integer columns. Rows already in that table
            // receive the default 0 in each. So any value derived from them, such as shifts times
            // shift minutes, comes out as 0 until real numbers are written.
            migrationBuilder.AddColumn<int>(
                name: "NoOfShifts",
                table: "ShiftModelLang",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "ShiftDurationMin",
                table: "ShiftModelLang",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "WorkdaysPerYear",
                table: "ShiftModelLang",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // LanguageID is added as required nvarchar(2), long enough for a code like "de". All
            // existing ShiftModel rows receive the same declared default. The composite key built
            // later is therefore unique for them only if their IDs already are; duplicate IDs make
            // that key creation fail.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "ShiftModel",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            // Description and Name return as required text. The seeded ShiftModel rows further
            // down fill both, and their texts fit within the 500 and 50 character limits.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "ShiftModel",
                type: "nvarchar(500)",
                maxLength: 500,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "ShiftModel",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                defaultValue: "");

            // ProjectState's ID loses its SQL Server identity setting (seed 1, increment 1) and
            // becomes a plain int. The seed rows below supply every ID themselves, including 0 and
            // 9. An identity column accepts explicit values only while IDENTITY_INSERT is switched
            // on. This is the only ID column altered in this method; the other lookup tables keep
            // their ID definitions.
            migrationBuilder.AlterColumn<int>(
                name: "ID",
                table: "ProjectState",
                type: "int",
                nullable: false,
                oldClrType: typeof(int),
                oldType: "int")
                .OldAnnotation("SqlServer:Identity", "1, 1");

            // ProjectState gains its language column like the other lookup tables. Together with
            // the plain ID above, it forms the pair PK_ProjectState is rebuilt on.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "ProjectState",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "ProjectState",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValue: "");

            // Name is capped at 20 characters. The seeded names are single characters such as "1",
            // "P" and "X", while the longer wording goes into Description, which allows up to 100.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "ProjectState",
                type: "nvarchar(20)",
                maxLength: 20,
                nullable: false,
                defaultValue: "");

            // IsProjectLead is added to ProjectRoleLang, not to ProjectRole, as a required bit.
            // Rows already there read false until updated.
            migrationBuilder.AddColumn<bool>(
                name: "IsProjectLead",
                table: "ProjectRoleLang",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // ProjectRole gets the same required two-character language column as the other lookup
            // tables. It is the second half of its rebuilt key.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "ProjectRole",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            // RoleName allows 100 characters and is required. Each of the seventeen seeded role
            // names fits well inside that.
            migrationBuilder.AddColumn<string>(
                name: "RoleName",
                table: "ProjectRole",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValue: "");

            // ProjectPriority gets its language column and a 50-character Name. These are the
            // columns its seed rows fill.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "ProjectPriority",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "ProjectPriority",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                defaultValue: "");

            // Each referencing table gets a nullable nvarchar(2) beside each lookup ID. Existing
            // rows hold NULL there. SQL Server does not check a multi-column foreign key while any
            // of its columns is NULL, so old rows pass the composite constraints added at the end.
            // Example: a ProjectMeeting row with AgendaTemplateID 3 and a NULL language is not
            // checked, but once its language is set to "de", AgendaTemplate must hold (3, "de").
            migrationBuilder.AddColumn<string>(
                name: "AgendaTemplateLanguageID",
                table: "ProjectMeeting",
                type: "nvarchar(2)",
                nullable: true);

            // ProjectEmployee follows the same nullable pattern. ProjectRoleID plus this column
            // later becomes its reference to ProjectRole.
            migrationBuilder.AddColumn<string>(
                name: "ProjectRoleLanguageID",
                table: "ProjectEmployee",
                type: "nvarchar(2)",
                nullable: true);

            // Project receives four language columns, one per lookup reference. A project can
            // therefore point at each lookup in a different language; nothing in this method makes
            // the four agree.
            migrationBuilder.AddColumn<string>(
                name: "CostPriorityLanguageID",
                table: "Project",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "PriorityLanguageID",
                table: "Project",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProjectStateLanguageID",
                table: "Project",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ShiftModelLanguageID",
                table: "Project",
                type: "nvarchar(2)",
                nullable: true);

            // PersonTitle gets its language column and, below it, a required Title of up to 30
            // characters for the three seeded titles.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "PersonTitle",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Title",
                table: "PersonTitle",
                type: "nvarchar(30)",
                maxLength: 30,
                nullable: false,
                defaultValue: "");

            // MeetingExpectation's FulfillmentID is paired with this nullable column. Rows keep
            // NULL and go unchecked by the new constraint until a language is written.
            migrationBuilder.AddColumn<string>(
                name: "FulfillmentLanguageID",
                table: "MeetingExpectation",
                type: "nvarchar(2)",
                nullable: true);

            // IdeaStatusLang gets two required flags and a one-letter code. Existing rows read
            // false, false and the column default until they are updated.
            migrationBuilder.AddColumn<bool>(
                name: "IsClosed",
                table: "IdeaStatusLang",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Short is limited to one character, so each status code is a single letter.
            migrationBuilder.AddColumn<string>(
                name: "Short",
                table: "IdeaStatusLang",
                type: "nvarchar(1)",
                maxLength: 1,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<bool>(
                name: "ShowInBurnDown",
                table: "IdeaStatusLang",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // IdeaStatus gets its language column and a 50-character Name. The seeded status
            // names, the longest being "Variante (nicht umgesetzt)", fit.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "IdeaStatus",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "IdeaStatus",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                defaultValue: "");

            // A single IdeaRisk table serves four reference pairs on Idea. One (ID, LanguageID)
            // row can be the target of all four at once.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "IdeaRisk",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "IdeaRisk",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                defaultValue: "");

            // Seven nullable language columns are added to Idea, one per lookup ID it holds. Each
            // is paired with the ID column that shares its name prefix in the matching index and
            // foreign key.
            migrationBuilder.AddColumn<string>(
                name: "ProjectStateAtCreationLanguageID",
                table: "Idea",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProjectStateCompleteUntilLanguageID",
                table: "Idea",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RiskCostLanguageID",
                table: "Idea",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RiskFunctionLanguageID",
                table: "Idea",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RiskTimeLanguageID",
                table: "Idea",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "RiskWeightLanguageID",
                table: "Idea",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "StatusLanguageID",
                table: "Idea",
                type: "nvarchar(2)",
                nullable: true);

            // Fulfillment gets its language column and, below it, a required Name of up to 30
            // characters.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "Fulfillment",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "Fulfillment",
                type: "nvarchar(30)",
                maxLength: 30,
                nullable: false,
                defaultValue: "");

            // CostPriority gets its language column and a required Name of up to 50 characters. It
            // mirrors ProjectPriority.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "CostPriority",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "CostPriority",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                defaultValue: "");

            // BurnDown pairs its StatusID with this column to point at IdeaStatus, the same table
            // that Idea's status pair points at.
            migrationBuilder.AddColumn<string>(
                name: "StatusLanguageID",
                table: "BurnDown",
                type: "nvarchar(2)",
                nullable: true);

            // AgendaTemplate gets its language column, then a 100-character Name and the template
            // body.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "AgendaTemplate",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "AgendaTemplate",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValue: "");

            // TemplateText is required and typed nvarchar(max), so it has no length cap, unlike
            // the other text columns added here. It is sized for the multi-line agenda texts
            // seeded below.
            migrationBuilder.AddColumn<string>(
                name: "TemplateText",
                table: "AgendaTemplate",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // ActionStatus gets its language column and a 50-character Name for its three seed
            // rows.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "ActionStatus",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "ActionStatus",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                defaultValue: "");

            // The one-letter Short code is added to ActionPriorityLang as a required nvarchar(1).
            migrationBuilder.AddColumn<string>(
                name: "Short",
                table: "ActionPriorityLang",
                type: "nvarchar(1)",
                maxLength: 1,
                nullable: false,
                defaultValue: "");

            // ActionPriority gets its language column and a 50-character Name.
            migrationBuilder.AddColumn<string>(
                name: "LanguageID",
                table: "ActionPriority",
                type: "nvarchar(2)",
                maxLength: 2,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "ActionPriority",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: false,
                defaultValue: "");

            // Each of Action's two references gains a nullable language column. These are the last
            // columns added; the composite keys follow.
            migrationBuilder.AddColumn<string>(
                name: "PriorityLanguageID",
                table: "Action",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "StatusLanguageID",
                table: "Action",
                type: "nvarchar(2)",
                nullable: true);

            // The composite primary keys list ID first and LanguageID second. The foreign keys at
            // the end map their columns positionally onto { "ID", "LanguageID" }. Creating a key
            // fails if two existing rows share both values.
            migrationBuilder.AddPrimaryKey(
                name: "PK_ShiftModel",
                table: "ShiftModel",
                columns: new[] { "ID", "LanguageID" });

            // ProjectState's key is built on the ID column whose identity setting was removed
            // above, so both halves of the key are plain values.
            migrationBuilder.AddPrimaryKey(
                name: "PK_ProjectState",
                table: "ProjectState",
                columns: new[] { "ID", "LanguageID" });

            migrationBuilder.AddPrimaryKey(
                name: "PK_ProjectRole",
                table: "ProjectRole",
                columns: new[] { "ID", "LanguageID" });

            migrationBuilder.AddPrimaryKey(
                name: "PK_ProjectPriority",
                table: "ProjectPriority",
                columns: new[] { "ID", "LanguageID" });

            // PersonTitle's rebuilt key is not the target of any shown composite foreign key. It
            // only lets several languages share one ID.
            migrationBuilder.AddPrimaryKey(
                name: "PK_PersonTitle",
                table: "PersonTitle",
                columns: new[] { "ID", "LanguageID" });

            migrationBuilder.AddPrimaryKey(
                name: "PK_IdeaStatus",
                table: "IdeaStatus",
                columns: new[] { "ID", "LanguageID" });

            migrationBuilder.AddPrimaryKey(
                name: "PK_IdeaRisk",
                table: "IdeaRisk",
                columns: new[] { "ID", "LanguageID" });

            migrationBuilder.AddPrimaryKey(
                name: "PK_Fulfillment",
                table: "Fulfillment",
                columns: new[] { "ID", "LanguageID" });

            migrationBuilder.AddPrimaryKey(
                name: "PK_CostPriority",
                table: "CostPriority",
                columns: new[] { "ID", "LanguageID" });

            migrationBuilder.AddPrimaryKey(
                name: "PK_AgendaTemplate",
                table: "AgendaTemplate",
                columns: new[] { "ID", "LanguageID" });

            migrationBuilder.AddPrimaryKey(
                name: "PK_ActionStatus",
                table: "ActionStatus",
                columns: new[] { "ID", "LanguageID" });

            // This is the twelfth and last composite key. With all twelve in place, each lookup
            // table can take its seed rows and be the target of the two-column foreign keys
            // created afterwards.
            migrationBuilder.AddPrimaryKey(
                name: "PK_ActionPriority",
                table: "ActionPriority",
                columns: new[] { "ID", "LanguageID" });

            // Seeding runs after the keys exist, so each row is checked against its (ID,
            // LanguageID) pair, and inserting a pair that is already present fails. All seed rows
            // here use "de". The Short letters A, B and C follow IDs 1, 2 and 3, with ID 1 named
            // "hoch".
            migrationBuilder.InsertData(
                table: "ActionPriority",
                columns: new[] { "ID", "LanguageID", "Name", "Short" },
                values: new object[,]
                {
                    { 1, "de", "hoch", "A" },
                    { 2, "de", "mittel", "B" },
                    { 3, "de", "niedrig", "C" }
                });

            // ActionStatus gets three rows, IDs 1 to 3, all in "de". Actions that reference them
            // need StatusLanguageID "de" once that column is filled.
            migrationBuilder.InsertData(
                table: "ActionStatus",
                columns: new[] { "ID", "LanguageID", "Name" },
                values: new object[,]
                {
                    { 1, "de", "offen" },
                    { 2, "de", "in Arbeit" },
                    { 3, "de", "erledigt" }
                });

            // There are six agenda templates, IDs 1 to 6. Each TemplateText is a numbered list
            // whose items are separated by \r\n, so splitting on line breaks gives one item per
            // line; template 1 has eight items and template 6 has four.
            migrationBuilder.InsertData(
                table: "AgendaTemplate",
                columns: new[] { "ID", "LanguageID", "Name", "TemplateText" },
                values: new object[,]
                {
                    { 1, "de", "Konkurrenz Analyse", "1) Eröffnung und Einleitung, gegenseitige Vorstellung, Übersicht DFMA\r\n2) Analyseumfang, Vorstellung der Konkurrenz Produkte, Stand der Entwicklung der eigenen Produkten\r\n3) Zieldefinition und erwünschte Resultate, Abstimmung zum Vorgehen\r\n4) Zerlegung der verschiedenen Produkten mit DFA-Grob - Analyse und Ideenaufnahme(...)\r\n5) Vertiefung der Analysen mit DFA Detailfragen(evtl.)\r\n6) Klassifizierung der Befunden und Brainstorming zur Produktoptimierung\r\n7) Entwicklung neue Entwürfen(evtl.), Konkretisierung der Ideen\r\n8) Bewertung der Entwürfe / Ideen hinsichtlich Einsparungspotentialen und Risiken" },
                    { 2, "de", "Setup/ Architektur", "1) Eröffnung und Einleitung, gegenseitige Vorstellung, Übersicht DFMA\r\n2) Zieldefinition und erwünschte Resultate, Abstimmung zum Vorgehen\r\n3) Analyseumfang, Stand der Entwicklung\r\n4) Konzept - Analyse und Bearbeitung der Detailfragen zur Konzeptanalyse\r\n5) Knackpunkte, Brainstorming zu Produktoptimierung\r\n6) Konkretisierung neuer Ideen und Bewertung hinsichtlic Kundennutzen, Produktkosten und Risiken\r\n7) Umsetzungsentscheidungen, weiteres Vorgehe" },
                    { 3, "de", "PickUp / DFA (Groboptimierung)", "1) Eröffnung und Einleitung, gegenseitige Vorstellung, Übersicht DFMA\r\n2) Zieldefinition und erwünschte Resultate, Abstimmung zum Vorgehen\r\n3) Analyseumfang, Stand der Entwicklung\r\n4) DFA IST Analyse und Bearbeitung der Detailfragen zur DFA IST Analyse\r\n5) Knackpunkte, Brainstorming zu Produktoptimierung\r\n6) Konkretisierung neuer Ideen und Bewertung hinsichtlich Einsparungspotentialen und Risiken\r\n7) Umsetzungsentscheidungen, weiteres Vorgehen" },
                    { 4, "de", "CheckUp / DFA (Feinoptimierung)", "1) Eröffnung und Einleitung\r\n2) Neuer Stand der Entwicklung\r\n3) Aktualisierung Stand der Entwicklung in Delta - Bewertung / Bericht / DFA\r\n4) Brainstorming zur weitere Produktoptimierung\r\n5) Konkretisierung neuer Ideen, Bewertung hinsichtlich Einsparungspotentialen und Risiken\r\n6) Umsetzungsentscheidungen, weiteres Vorgehen" },
                    { 5, "de", "DFM Concurrent Costing (ZSB/ Teileoptimierung)", "1) Eröffnung und Einleitung\r\n2) Neuer Stand der Entwicklun / Anforderungen\r\n3) Herstellmöglichkeiten der Teile\r\n4) Brainstorming für Optimierung auf Teile / ZSB Ebene\r\n5) Technologie - Vergleich bzgl.Kosten und Risiken\r\n6) Konkretisieren und Entscheidung weiteres Vorgehen" },
                    { 6, "de", "Feedback", "1) Eröffnung und Einleitung\r\n2) Stand der Entwicklung / Übergabe an der Serie\r\n3) Aktualisierung der Delta - Bewertung / Bericht / DFA\r\n4) Bilanz, „lessons learned" }
                });

            // Sets InsertDate on the Client row whose ID matches this Guid to a fixed local
            // timestamp. AddTicks(1043) adds 1043 ticks, or 104.3 microseconds, which is finer
            // precision than the millisecond argument can carry.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 2, 10, 12, 8, 55, 882, DateTimeKind.Local).AddTicks(1043));

            // The order of rows inside values does not matter. (2, 3, 1) is stored the same as (1,
            // 2, 3), because rows are identified by key, not position. As in ActionPriority and
            // ProjectPriority, ID 1 here is "hoch".
            migrationBuilder.InsertData(
                table: "CostPriority",
                columns: new[] { "ID", "LanguageID", "Name" },
                values: new object[,]
                {
                    { 2, "de", "mittel" },
                    { 3, "de", "niedrig" },
                    { 1, "de", "hoch" }
                });

            // Fulfillment gets three rows, IDs 1 to 3, running from "voll" to "nicht".
            // MeetingExpectation can point at them through FulfillmentID plus
            // FulfillmentLanguageID.
            migrationBuilder.InsertData(
                table: "Fulfillment",
                columns: new[] { "ID", "LanguageID", "Name" },
                values: new object[,]
                {
                    { 1, "de", "voll" },
                    { 2, "de", "teilweise" },
                    { 3, "de", "nicht" }
                });

            // IdeaRisk runs the other way round: ID 1 is "gering" and ID 3 is "hoch". Comparing a
            // risk ID with a priority ID by number therefore means opposite things.
            migrationBuilder.InsertData(
                table: "IdeaRisk",
                columns: new[] { "ID", "LanguageID", "Name" },
                values: new object[,]
                {
                    { 1, "de", "gering" },
                    { 2, "de", "mittel" },
                    { 3, "de", "hoch" }
                });

            // There are eight statuses with their flags. IsClosed is true only for IDs 4 and 6.
            // ShowInBurnDown is false for IDs 5, 6 and 8 and true for the other five. Each Short
            // letter (A, B, C, D, M, R, V, Z) appears exactly once.
            migrationBuilder.InsertData(
                table: "IdeaStatus",
                columns: new[] { "ID", "LanguageID", "IsClosed", "Name", "Short", "ShowInBurnDown" },
                values: new object[,]
                {
                    { 1, "de", false, "Umsetzen", "A", true },
                    { 2, "de", false, "Bedingt umsetzen", "B", true },
                    { 3, "de", false, "Nicht umsetzen", "C", true },
                    { 4, "de", true, "Umgesetzt", "D", true },
                    { 5, "de", false, "Zusatzfunktion", "M", false },
                    { 6, "de", true, "zurückgewiesen", "R", false },
                    { 7, "de", false, "Variante (nicht umgesetzt)", "V", true },
                    { 8, "de", false, "Baseline", "Z", false }
                });

            // PersonTitle gets three titles, IDs 1 to 3, inserted in descending order, which has
            // no effect on how they are stored.
            migrationBuilder.InsertData(
                table: "PersonTitle",
                columns: new[] { "ID", "LanguageID", "Title" },
                values: new object[,]
                {
                    { 3, "de", "Divers" },
                    { 2, "de", "Frau" },
                    { 1, "de", "Herr" }
                });

            // ProjectPriority follows the same 1-high to 3-low layout as ActionPriority and
            // CostPriority.
            migrationBuilder.InsertData(
                table: "ProjectPriority",
                columns: new[] { "ID", "LanguageID", "Name" },
                values: new object[,]
                {
                    { 1, "de", "hoch" },
                    { 2, "de", "mittel" },
                    { 3, "de", "niedrig" }
                });

            // ProjectRole is seeded in two InsertData calls with identical columns. Together they
            // cover IDs 1 to 17 exactly once each: six rows here and eleven in the next call.
            // Every row has IsProjectLead set to false.
            migrationBuilder.InsertData(
                table: "ProjectRole",
                columns: new[] { "ID", "LanguageID", "IsProjectLead", "RoleName" },
                values: new object[,]
                {
                    { 17, "de", false, "Projektleiter" },
                    { 16, "de", false, "Fertigungsspezialist" },
                    { 15, "de", false, "Qualitätssicherung" },
                    { 14, "de", false, "Einkaufsexperte" },
                    { 13, "de", false, "Marketing" },
                    { 11, "de", false, "Lieferantenentwicklung" }
                });

            // This second batch supplies the remaining eleven IDs. A duplicate across the two
            // calls would fail on the composite key built above.
            migrationBuilder.InsertData(
                table: "ProjectRole",
                columns: new[] { "ID", "LanguageID", "IsProjectLead", "RoleName" },
                values: new object[,]
                {
                    { 10, "de", false, "Prozessentwicklung" },
                    { 12, "de", false, "Anderer Spezialist" },
                    { 8, "de", false, "Werkzeug -/ Musterbau" },
                    { 9, "de", false, "Konstruktion" },
                    { 1, "de", false, "Systementwicklung" },
                    { 2, "de", false, "Design" },
                    { 4, "de", false, "Montage / Assembly" },
                    { 3, "de", false, "Elektronik / Hardware" },
                    { 6, "de", false, "Vorentwicklung" },
                    { 7, "de", false, "Software" },
                    { 5, "de", false, "Controlling" }
                });

            // ProjectState gets six rows with IDs 0, 1, 2, 3, 4 and 9, leaving 5 to 8 unused.
            // Explicit values like these depend on ID no longer being an identity column.
            migrationBuilder.InsertData(
                table: "ProjectState",
                columns: new[] { "ID", "LanguageID", "Description", "Name" },
                values: new object[,]
                {
                    { 1, "de", "Reifegrad 1", "1" },
                    { 2, "de", "Reifegrad 2", "2" },
                    { 3, "de", "Reifegrad 3", "3" },
                    { 4, "de", "Produktiv - Aktiv", "P" },
                    { 9, "de", "Beendet - ohne Produkt", "X" },
                    { 0, "de", "Initialisiert", "I" }
                });

            // ShiftDurationMin is in minutes. 420 is 7 hours × 60 and 480 is 8 hours × 60. For
            // example, the three-shift row gives 3 × 420 = 1260 shift minutes per workday, over
            // 250 workdays per year; the one-shift row has 220, as its name says.
            migrationBuilder.InsertData(
                table: "ShiftModel",
                columns: new[] { "ID", "LanguageID", "Description", "Name", "NoOfShifts", "ShiftDurationMin", "WorkdaysPerYear" },
                values: new object[,]
                {
                    { 3, "de", "Dies ist das Standard -Drei-Schichtmodell mit 250AT im Jahr, im Drei -Schichtbetrieb mit jeweils 7 Arbeitsstunden pro Schicht.", "Dreischicht - 250 - 3 - 7", 3, 420, 250 },
                    { 1, "de", "Dies ist das Standard - Ein-Schichtmodell mit 220AT im Jahr, im Ein-Schichtbetrieb mit jeweils 8 Arbeitsstunden pro Schicht.", "Einschicht  - 220 - 1 - 8", 1, 480, 220 },
                    { 2, "de", "Dies ist das Standard - Zwei-Schichtmodell mit 250AT im Jahr, im Zwei-Schichtbetrieb mit jeweils 7 Arbeitsstunden pro Schicht.", "Zweischicht - 250 - 2 - 7", 2, 420, 250 }
                });

            // Each lookup table gets a plain index on LanguageID, the column its cascading foreign
            // key to Language uses.
            migrationBuilder.CreateIndex(
                name: "IX_ShiftModel_LanguageID",
                table: "ShiftModel",
                column: "LanguageID");

            migrationBuilder.CreateIndex(
                name: "IX_ProjectState_LanguageID",
                table: "ProjectState",
                column: "LanguageID");

            migrationBuilder.CreateIndex(
                name: "IX_ProjectRole_LanguageID",
                table: "ProjectRole",
                column: "LanguageID");

            migrationBuilder.CreateIndex(
                name: "IX_ProjectPriority_LanguageID",
                table: "ProjectPriority",
                column: "LanguageID");

            // The composite indexes on the referencing side list the ID column first and the
            // language column second, in the same order as the foreign keys built on those
            // columns.
            migrationBuilder.CreateIndex(
                name: "IX_ProjectMeeting_AgendaTemplateID_AgendaTemplateLanguageID",
                table: "ProjectMeeting",
                columns: new[] { "AgendaTemplateID", "AgendaTemplateLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_ProjectEmployee_ProjectRoleID_ProjectRoleLanguageID",
                table: "ProjectEmployee",
                columns: new[] { "ProjectRoleID", "ProjectRoleLanguageID" });

            // Project gets four two-column indexes, one for each reference pair added earlier.
            migrationBuilder.CreateIndex(
                name: "IX_Project_CostPriorityID_CostPriorityLanguageID",
                table: "Project",
                columns: new[] { "CostPriorityID", "CostPriorityLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Project_PriorityID_PriorityLanguageID",
                table: "Project",
                columns: new[] { "PriorityID", "PriorityLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Project_ProjectStateID_ProjectStateLanguageID",
                table: "Project",
                columns: new[] { "ProjectStateID", "ProjectStateLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Project_ShiftModelID_ShiftModelLanguageID",
                table: "Project",
                columns: new[] { "ShiftModelID", "ShiftModelLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_PersonTitle_LanguageID",
                table: "PersonTitle",
                column: "LanguageID");

            migrationBuilder.CreateIndex(
                name: "IX_MeetingExpectation_FulfillmentID_FulfillmentLanguageID",
                table: "MeetingExpectation",
                columns: new[] { "FulfillmentID", "FulfillmentLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_IdeaStatus_LanguageID",
                table: "IdeaStatus",
                column: "LanguageID");

            migrationBuilder.CreateIndex(
                name: "IX_IdeaRisk_LanguageID",
                table: "IdeaRisk",
                column: "LanguageID");

            // Idea gets seven two-column indexes, one for each reference pair, matching the seven
            // single-column indexes dropped at the start.
            migrationBuilder.CreateIndex(
                name: "IX_Idea_ProjectStateAtCreationID_ProjectStateAtCreationLanguageID",
                table: "Idea",
                columns: new[] { "ProjectStateAtCreationID", "ProjectStateAtCreationLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Idea_ProjectStateCompleteUntilID_ProjectStateCompleteUntilLanguageID",
                table: "Idea",
                columns: new[] { "ProjectStateCompleteUntilID", "ProjectStateCompleteUntilLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskCostID_RiskCostLanguageID",
                table: "Idea",
                columns: new[] { "RiskCostID", "RiskCostLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskFunctionID_RiskFunctionLanguageID",
                table: "Idea",
                columns: new[] { "RiskFunctionID", "RiskFunctionLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskTimeID_RiskTimeLanguageID",
                table: "Idea",
                columns: new[] { "RiskTimeID", "RiskTimeLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskWeightID_RiskWeightLanguageID",
                table: "Idea",
                columns: new[] { "RiskWeightID", "RiskWeightLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Idea_StatusID_StatusLanguageID",
                table: "Idea",
                columns: new[] { "StatusID", "StatusLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Fulfillment_LanguageID",
                table: "Fulfillment",
                column: "LanguageID");

            migrationBuilder.CreateIndex(
                name: "IX_CostPriority_LanguageID",
                table: "CostPriority",
                column: "LanguageID");

            // BurnDown's status index pairs StatusID with StatusLanguageID, the same shape as
            // Idea's status index.
            migrationBuilder.CreateIndex(
                name: "IX_BurnDown_StatusID_StatusLanguageID",
                table: "BurnDown",
                columns: new[] { "StatusID", "StatusLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_AgendaTemplate_LanguageID",
                table: "AgendaTemplate",
                column: "LanguageID");

            migrationBuilder.CreateIndex(
                name: "IX_ActionStatus_LanguageID",
                table: "ActionStatus",
                column: "LanguageID");

            migrationBuilder.CreateIndex(
                name: "IX_ActionPriority_LanguageID",
                table: "ActionPriority",
                column: "LanguageID");

            // Action gets the last two indexes before the constraints start.
            migrationBuilder.CreateIndex(
                name: "IX_Action_PriorityID_PriorityLanguageID",
                table: "Action",
                columns: new[] { "PriorityID", "PriorityLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Action_StatusID_StatusLanguageID",
                table: "Action",
                columns: new[] { "StatusID", "StatusLanguageID" });

            // Foreign keys are added last, after the principal keys and seed rows exist. Lookup
            // references use Restrict on delete and NoAction on update: a lookup row can be
            // neither deleted nor have its key changed while a row points at it.
            migrationBuilder.AddForeignKey(
                name: "FK_Action_ActionPriority_PriorityID_PriorityLanguageID",
                table: "Action",
                columns: new[] { "PriorityID", "PriorityLanguageID" },
                principalTable: "ActionPriority",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Action_ActionStatus_StatusID_StatusLanguageID",
                table: "Action",
                columns: new[] { "StatusID", "StatusLanguageID" },
                principalTable: "ActionStatus",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // Lookup-to-Language links cascade on delete, so deleting a Language row removes its
            // lookup rows. The Restrict references still apply, though. If a Project row holds
            // ProjectStateID 4 with language "de", the cascade that would remove ProjectState (4,
            // "de") is refused, and the whole Language delete fails.
            migrationBuilder.AddForeignKey(
                name: "FK_ActionPriority_Language_LanguageID",
                table: "ActionPriority",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_ActionStatus_Language_LanguageID",
                table: "ActionStatus",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_AgendaTemplate_Language_LanguageID",
                table: "AgendaTemplate",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            // BurnDown's reference to IdeaStatus is Restrict. A status row in use by a burn-down
            // row cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_BurnDown_IdeaStatus_StatusID_StatusLanguageID",
                table: "BurnDown",
                columns: new[] { "StatusID", "StatusLanguageID" },
                principalTable: "IdeaStatus",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // Adding this constraint checks the existing rows. Language must already hold an ID of
            // "de" for the seeded CostPriority rows to pass.
            migrationBuilder.AddForeignKey(
                name: "FK_CostPriority_Language_LanguageID",
                table: "CostPriority",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_Fulfillment_Language_LanguageID",
                table: "Fulfillment",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            // Idea's four IdeaRisk references are created one by one. A single IdeaRisk row can be
            // targeted by all four, and deleting it is refused while any one of them points at it.
            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskCostID_RiskCostLanguageID",
                table: "Idea",
                columns: new[] { "RiskCostID", "RiskCostLanguageID" },
                principalTable: "IdeaRisk",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskFunctionID_RiskFunctionLanguageID",
                table: "Idea",
                columns: new[] { "RiskFunctionID", "RiskFunctionLanguageID" },
                principalTable: "IdeaRisk",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskTimeID_RiskTimeLanguageID",
                table: "Idea",
                columns: new[] { "RiskTimeID", "RiskTimeLanguageID" },
                principalTable: "IdeaRisk",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskWeightID_RiskWeightLanguageID",
                table: "Idea",
                columns: new[] { "RiskWeightID", "RiskWeightLanguageID" },
                principalTable: "IdeaRisk",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // Idea's status reference targets the same IdeaStatus rows as BurnDown's, under the
            // same Restrict and NoAction rules.
            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaStatus_StatusID_StatusLanguageID",
                table: "Idea",
                columns: new[] { "StatusID", "StatusLanguageID" },
                principalTable: "IdeaStatus",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // Idea refers to ProjectState twice, through the AtCreation and CompleteUntil pairs.
            // Each has its own language column, so the two can name states in different languages.
            migrationBuilder.AddForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateAtCreationID_ProjectStateAtCreationLanguageID",
                table: "Idea",
                columns: new[] { "ProjectStateAtCreationID", "ProjectStateAtCreationLanguageID" },
                principalTable: "ProjectState",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateCompleteUntilID_ProjectStateCompleteUntilLanguageID",
                table: "Idea",
                columns: new[] { "ProjectStateCompleteUntilID", "ProjectStateCompleteUntilLanguageID" },
                principalTable: "ProjectState",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_IdeaRisk_Language_LanguageID",
                table: "IdeaRisk",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_IdeaStatus_Language_LanguageID",
                table: "IdeaStatus",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            // MeetingExpectation's reference to Fulfillment is enforced only for rows whose
            // FulfillmentLanguageID is not NULL.
            migrationBuilder.AddForeignKey(
                name: "FK_MeetingExpectation_Fulfillment_FulfillmentID_FulfillmentLanguageID",
                table: "MeetingExpectation",
                columns: new[] { "FulfillmentID", "FulfillmentLanguageID" },
                principalTable: "Fulfillment",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // PersonTitle is linked only to Language. No composite reference into it is created in
            // this method.
            migrationBuilder.AddForeignKey(
                name: "FK_PersonTitle_Language_LanguageID",
                table: "PersonTitle",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            // Project's four references are rebuilt here and in the next three calls, each on its
            // ID column paired with the language column added for it.
            migrationBuilder.AddForeignKey(
                name: "FK_Project_CostPriority_CostPriorityID_CostPriorityLanguageID",
                table: "Project",
                columns: new[] { "CostPriorityID", "CostPriorityLanguageID" },
                principalTable: "CostPriority",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Project_ProjectPriority_PriorityID_PriorityLanguageID",
                table: "Project",
                columns: new[] { "PriorityID", "PriorityLanguageID" },
                principalTable: "ProjectPriority",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_Project_ProjectState_ProjectStateID_ProjectStateLanguageID",
                table: "Project",
                columns: new[] { "ProjectStateID", "ProjectStateLanguageID" },
                principalTable: "ProjectState",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // ShiftModel rows used by a project cannot be deleted while the project's
            // ShiftModelLanguageID is set.
            migrationBuilder.AddForeignKey(
                name: "FK_Project_ShiftModel_ShiftModelID_ShiftModelLanguageID",
                table: "Project",
                columns: new[] { "ShiftModelID", "ShiftModelLanguageID" },
                principalTable: "ShiftModel",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // ProjectEmployee's role reference is enforced once ProjectRoleLanguageID holds a
            // value.
            migrationBuilder.AddForeignKey(
                name: "FK_ProjectEmployee_ProjectRole_ProjectRoleID_ProjectRoleLanguageID",
                table: "ProjectEmployee",
                columns: new[] { "ProjectRoleID", "ProjectRoleLanguageID" },
                principalTable: "ProjectRole",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // ProjectMeeting's template reference binds to AgendaTemplate's (ID, LanguageID) key
            // built above.
            migrationBuilder.AddForeignKey(
                name: "FK_ProjectMeeting_AgendaTemplate_AgendaTemplateID_AgendaTemplateLanguageID",
                table: "ProjectMeeting",
                columns: new[] { "AgendaTemplateID", "AgendaTemplateLanguageID" },
                principalTable: "AgendaTemplate",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict,
                onUpdate: ReferentialAction.NoAction);

            // The remaining Language links follow, each requiring Language to contain the codes
            // used by that table's rows.
            migrationBuilder.AddForeignKey(
                name: "FK_ProjectPriority_Language_LanguageID",
                table: "ProjectPriority",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_ProjectRole_Language_LanguageID",
                table: "ProjectRole",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            migrationBuilder.AddForeignKey(
                name: "FK_ProjectState_Language_LanguageID",
                table: "ProjectState",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            // This is the last constraint. After it, every lookup table is tied to Language, and
            // every reference carries an ID and a language together.
            migrationBuilder.AddForeignKey(
                name: "FK_ShiftModel_Language_LanguageID",
                table: "ShiftModel",
                column: "LanguageID",
                principalTable: "Language",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
