/*
 * Reshapes a set of master-data tables so that every reference to them uses the single ID column
 * instead of a pair of ID and language-ID columns. It works in a fixed order. First it drops all
 * foreign keys that depend on the old keys, then the old primary keys and the indexes that served
 * them, then the language columns and the text columns kept on the base tables. After that it
 * rebuilds primary keys on ID, indexes each remaining reference column, and re-adds the foreign
 * keys with Restrict on delete. Each step needs the one before it to have finished, because a
 * constraint or index still using a column blocks its removal.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20230211103927_MasterDataLang_Remodeling2")]
    public partial class MasterDataLang_Remodeling2 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first. A primary key cannot be dropped while a foreign key still
            // refers to it, so the DropPrimaryKey calls further down would fail if any of these
            // remained. The name shows this key spans PriorityID plus PriorityLanguageID on
            // Action.
            migrationBuilder.DropForeignKey(
                name: "FK_Action_ActionPriority_PriorityID_PriorityLanguageID",
                table: "Action");

            // Action holds a second two-column reference, this one into ActionStatus. It is
            // removed for the same reason as the previous one.
            migrationBuilder.DropForeignKey(
                name: "FK_Action_ActionStatus_StatusID_StatusLanguageID",
                table: "Action");

            // Each master table also carried its own foreign key to Language through LanguageID.
            // These keys must be gone before that column is dropped in the column phase below.
            migrationBuilder.DropForeignKey(
                name: "FK_ActionPriority_Language_LanguageID",
                table: "ActionPriority");

            migrationBuilder.DropForeignKey(
                name: "FK_ActionStatus_Language_LanguageID",
                table: "ActionStatus");

            migrationBuilder.DropForeignKey(
                name: "FK_AgendaTemplate_Language_LanguageID",
                table: "AgendaTemplate");

            // BurnDown and Idea both refer to IdeaStatus through StatusID plus StatusLanguageID.
            // Both references must be dropped before PK_IdeaStatus can go.
            migrationBuilder.DropForeignKey(
                name: "FK_BurnDown_IdeaStatus_StatusID_StatusLanguageID",
                table: "BurnDown");

            migrationBuilder.DropForeignKey(
                name: "FK_CostPriority_Language_LanguageID",
                table: "CostPriority");

            migrationBuilder.DropForeignKey(
                name: "FK_Fulfillment_Language_LanguageID",
                table: "Fulfillment");

            // Idea points into IdeaRisk four separate times (cost, function, time, weight), and
            // each pointer has its own pair of columns. All four are removed here and rebuilt
            // later as single-column keys on the same principal.
            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaRisk_RiskCostID_RiskCostLanguageID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaRisk_RiskFunctionID_RiskFunctionLanguageID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaRisk_RiskTimeID_RiskTimeLanguageID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaRisk_RiskWeightID_RiskWeightLanguageID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_IdeaStatus_StatusID_StatusLanguageID",
                table: "Idea");

            // ProjectState has three incoming references: two from Idea here and one from Project.
            // All three must be dropped before PK_ProjectState is.
            migrationBuilder.DropForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateAtCreationID_ProjectStateAtCreationLanguageID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateCompleteUntilID_ProjectStateCompleteUntilLanguageID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_IdeaRisk_Language_LanguageID",
                table: "IdeaRisk");

            migrationBuilder.DropForeignKey(
                name: "FK_IdeaStatus_Language_LanguageID",
                table: "IdeaStatus");

            // MeetingExpectation is the only dependent of Fulfillment that is touched here.
            migrationBuilder.DropForeignKey(
                name: "FK_MeetingExpectation_Fulfillment_FulfillmentID_FulfillmentLanguageID",
                table: "MeetingExpectation");

            migrationBuilder.DropForeignKey(
                name: "FK_PersonTitle_Language_LanguageID",
                table: "PersonTitle");

            // Project refers to four different master tables. Each of those references is dropped
            // here and later rebuilt on its ID column alone.
            migrationBuilder.DropForeignKey(
                name: "FK_Project_CostPriority_CostPriorityID_CostPriorityLanguageID",
                table: "Project");

            migrationBuilder.DropForeignKey(
                name: "FK_Project_ProjectPriority_PriorityID_PriorityLanguageID",
                table: "Project");

            migrationBuilder.DropForeignKey(
                name: "FK_Project_ProjectState_ProjectStateID_ProjectStateLanguageID",
                table: "Project");

            migrationBuilder.DropForeignKey(
                name: "FK_Project_ShiftModel_ShiftModelID_ShiftModelLanguageID",
                table: "Project");

            // ProjectEmployee into ProjectRole and ProjectMeeting into AgendaTemplate are the last
            // two-column dependents. After them, only the master tables' own links to Language
            // remain.
            migrationBuilder.DropForeignKey(
                name: "FK_ProjectEmployee_ProjectRole_ProjectRoleID_ProjectRoleLanguageID",
                table: "ProjectEmployee");

            migrationBuilder.DropForeignKey(
                name: "FK_ProjectMeeting_AgendaTemplate_AgendaTemplateID_AgendaTemplateLanguageID",
                table: "ProjectMeeting");

            // These are the remaining Language links. After this call, no foreign key in this set
            // still uses a LanguageID column.
            migrationBuilder.DropForeignKey(
                name: "FK_ProjectPriority_Language_LanguageID",
                table: "ProjectPriority");

            migrationBuilder.DropForeignKey(
                name: "FK_ProjectRole_Language_LanguageID",
                table: "ProjectRole");

            migrationBuilder.DropForeignKey(
                name: "FK_ProjectState_Language_LanguageID",
                table: "ProjectState");

            migrationBuilder.DropForeignKey(
                name: "FK_ShiftModel_Language_LanguageID",
                table: "ShiftModel");

            // From here each master table loses its old primary key and its LanguageID index. The
            // key is rebuilt on ID alone further down, after the language column it spanned has
            // been removed.
            migrationBuilder.DropPrimaryKey(
                name: "PK_ShiftModel",
                table: "ShiftModel");

            // The index on LanguageID belonged to the dropped Language foreign key. It is removed
            // so that no index still includes the column when DropColumn runs on it.
            migrationBuilder.DropIndex(
                name: "IX_ShiftModel_LanguageID",
                table: "ShiftModel");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ProjectState",
                table: "ProjectState");

            migrationBuilder.DropIndex(
                name: "IX_ProjectState_LanguageID",
                table: "ProjectState");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ProjectRole",
                table: "ProjectRole");

            migrationBuilder.DropIndex(
                name: "IX_ProjectRole_LanguageID",
                table: "ProjectRole");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ProjectPriority",
                table: "ProjectPriority");

            migrationBuilder.DropIndex(
                name: "IX_ProjectPriority_LanguageID",
                table: "ProjectPriority");

            // Dependent-side indexes over the old column pairs belonged to the dropped foreign
            // keys. They are removed here and replaced by single-column indexes after the primary
            // keys are rebuilt.
            migrationBuilder.DropIndex(
                name: "IX_ProjectMeeting_AgendaTemplateID_AgendaTemplateLanguageID",
                table: "ProjectMeeting");

            migrationBuilder.DropIndex(
                name: "IX_ProjectEmployee_ProjectRoleID_ProjectRoleLanguageID",
                table: "ProjectEmployee");

            // Project's four pair indexes match its four dropped references, and each has a
            // single-column counterpart created later.
            migrationBuilder.DropIndex(
                name: "IX_Project_CostPriorityID_CostPriorityLanguageID",
                table: "Project");

            migrationBuilder.DropIndex(
                name: "IX_Project_PriorityID_PriorityLanguageID",
                table: "Project");

            migrationBuilder.DropIndex(
                name: "IX_Project_ProjectStateID_ProjectStateLanguageID",
                table: "Project");

            migrationBuilder.DropIndex(
                name: "IX_Project_ShiftModelID_ShiftModelLanguageID",
                table: "Project");

            // PersonTitle has no dependents in this method, so only its own key, its LanguageID
            // index and its columns are reshaped.
            migrationBuilder.DropPrimaryKey(
                name: "PK_PersonTitle",
                table: "PersonTitle");

            migrationBuilder.DropIndex(
                name: "IX_PersonTitle_LanguageID",
                table: "PersonTitle");

            migrationBuilder.DropIndex(
                name: "IX_MeetingExpectation_FulfillmentID_FulfillmentLanguageID",
                table: "MeetingExpectation");

            migrationBuilder.DropPrimaryKey(
                name: "PK_IdeaStatus",
                table: "IdeaStatus");

            migrationBuilder.DropIndex(
                name: "IX_IdeaStatus_LanguageID",
                table: "IdeaStatus");

            migrationBuilder.DropPrimaryKey(
                name: "PK_IdeaRisk",
                table: "IdeaRisk");

            migrationBuilder.DropIndex(
                name: "IX_IdeaRisk_LanguageID",
                table: "IdeaRisk");

            // Idea has seven pair indexes, one per dropped reference. All seven must go before the
            // seven language-ID columns below can be dropped.
            migrationBuilder.DropIndex(
                name: "IX_Idea_ProjectStateAtCreationID_ProjectStateAtCreationLanguageID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_ProjectStateCompleteUntilID_ProjectStateCompleteUntilLanguageID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_RiskCostID_RiskCostLanguageID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_RiskFunctionID_RiskFunctionLanguageID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_RiskTimeID_RiskTimeLanguageID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_RiskWeightID_RiskWeightLanguageID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_StatusID_StatusLanguageID",
                table: "Idea");

            migrationBuilder.DropPrimaryKey(
                name: "PK_Fulfillment",
                table: "Fulfillment");

            migrationBuilder.DropIndex(
                name: "IX_Fulfillment_LanguageID",
                table: "Fulfillment");

            migrationBuilder.DropPrimaryKey(
                name: "PK_CostPriority",
                table: "CostPriority");

            migrationBuilder.DropIndex(
                name: "IX_CostPriority_LanguageID",
                table: "CostPriority");

            // BurnDown's pair index on StatusID plus StatusLanguageID is removed along with its
            // dropped reference to IdeaStatus.
            migrationBuilder.DropIndex(
                name: "IX_BurnDown_StatusID_StatusLanguageID",
                table: "BurnDown");

            migrationBuilder.DropPrimaryKey(
                name: "PK_AgendaTemplate",
                table: "AgendaTemplate");

            migrationBuilder.DropIndex(
                name: "IX_AgendaTemplate_LanguageID",
                table: "AgendaTemplate");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ActionStatus",
                table: "ActionStatus");

            migrationBuilder.DropIndex(
                name: "IX_ActionStatus_LanguageID",
                table: "ActionStatus");

            migrationBuilder.DropPrimaryKey(
                name: "PK_ActionPriority",
                table: "ActionPriority");

            migrationBuilder.DropIndex(
                name: "IX_ActionPriority_LanguageID",
                table: "ActionPriority");

            // The Action indexes are the last to go. After them no index or constraint covers any
            // column that the following DropColumn calls remove.
            migrationBuilder.DropIndex(
                name: "IX_Action_PriorityID_PriorityLanguageID",
                table: "Action");

            migrationBuilder.DropIndex(
                name: "IX_Action_StatusID_StatusLanguageID",
                table: "Action");

            // The column phase starts here. DropColumn discards the stored values, and nothing in
            // this method copies them elsewhere first. ShiftModelLang loses NoOfShifts,
            // ShiftDurationMin and WorkdaysPerYear.
            migrationBuilder.DropColumn(
                name: "NoOfShifts",
                table: "ShiftModelLang");

            migrationBuilder.DropColumn(
                name: "ShiftDurationMin",
                table: "ShiftModelLang");

            migrationBuilder.DropColumn(
                name: "WorkdaysPerYear",
                table: "ShiftModelLang");

            // The base ShiftModel table loses LanguageID, Description and Name. ID and any columns
            // not named here stay.
            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "ShiftModel");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "ShiftModel");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "ShiftModel");

            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "ProjectState");

            migrationBuilder.DropColumn(
                name: "Description",
                table: "ProjectState");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "ProjectState");

            // IsProjectLead is removed from ProjectRoleLang. The next calls strip LanguageID and
            // RoleName from ProjectRole.
            migrationBuilder.DropColumn(
                name: "IsProjectLead",
                table: "ProjectRoleLang");

            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "ProjectRole");

            migrationBuilder.DropColumn(
                name: "RoleName",
                table: "ProjectRole");

            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "ProjectPriority");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "ProjectPriority");

            // On the dependent side only the language half of each old pair is dropped. The
            // matching ID column, here AgendaTemplateID, keeps its values and becomes the sole
            // reference. It can be dropped only now because its foreign key and index are already
            // gone.
            migrationBuilder.DropColumn(
                name: "AgendaTemplateLanguageID",
                table: "ProjectMeeting");

            migrationBuilder.DropColumn(
                name: "ProjectRoleLanguageID",
                table: "ProjectEmployee");

            // Project loses all four language-ID columns. CostPriorityID, PriorityID,
            // ProjectStateID and ShiftModelID remain for the new keys.
            migrationBuilder.DropColumn(
                name: "CostPriorityLanguageID",
                table: "Project");

            migrationBuilder.DropColumn(
                name: "PriorityLanguageID",
                table: "Project");

            migrationBuilder.DropColumn(
                name: "ProjectStateLanguageID",
                table: "Project");

            migrationBuilder.DropColumn(
                name: "ShiftModelLanguageID",
                table: "Project");

            // PersonTitle keeps only what is not named here. Its LanguageID and Title columns are
            // removed.
            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "PersonTitle");

            migrationBuilder.DropColumn(
                name: "Title",
                table: "PersonTitle");

            migrationBuilder.DropColumn(
                name: "FulfillmentLanguageID",
                table: "MeetingExpectation");

            // IdeaStatusLang loses IsClosed, Short and ShowInBurnDown. Their values are discarded
            // along with the columns.
            migrationBuilder.DropColumn(
                name: "IsClosed",
                table: "IdeaStatusLang");

            migrationBuilder.DropColumn(
                name: "Short",
                table: "IdeaStatusLang");

            migrationBuilder.DropColumn(
                name: "ShowInBurnDown",
                table: "IdeaStatusLang");

            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "IdeaStatus");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "IdeaStatus");

            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "IdeaRisk");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "IdeaRisk");

            // Idea's seven language-ID columns are removed one by one. The paired ID columns stay
            // and are indexed and constrained again further down.
            migrationBuilder.DropColumn(
                name: "ProjectStateAtCreationLanguageID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "ProjectStateCompleteUntilLanguageID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "RiskCostLanguageID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "RiskFunctionLanguageID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "RiskTimeLanguageID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "RiskWeightLanguageID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "StatusLanguageID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "Fulfillment");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "Fulfillment");

            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "CostPriority");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "CostPriority");

            // BurnDown keeps StatusID, which later gets its own index and foreign key to
            // IdeaStatus.
            migrationBuilder.DropColumn(
                name: "StatusLanguageID",
                table: "BurnDown");

            // AgendaTemplate loses LanguageID, Name and TemplateText.
            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "AgendaTemplate");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "AgendaTemplate");

            migrationBuilder.DropColumn(
                name: "TemplateText",
                table: "AgendaTemplate");

            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "ActionStatus");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "ActionStatus");

            // ActionPriorityLang drops Short. ActionPriority then loses LanguageID and Name.
            migrationBuilder.DropColumn(
                name: "Short",
                table: "ActionPriorityLang");

            migrationBuilder.DropColumn(
                name: "LanguageID",
                table: "ActionPriority");

            migrationBuilder.DropColumn(
                name: "Name",
                table: "ActionPriority");

            // Action keeps PriorityID and StatusID. These are the last columns removed before the
            // keys are rebuilt.
            migrationBuilder.DropColumn(
                name: "PriorityLanguageID",
                table: "Action");

            migrationBuilder.DropColumn(
                name: "StatusLanguageID",
                table: "Action");

            // Primary keys are rebuilt on ID alone, and this must happen before any AddForeignKey
            // that names these tables as principal. Every row's ID must be non-null and unique.
            // For example, rows (ID 1, language A) and (ID 1, language B) leave two rows with ID 1
            // once LanguageID is gone, and this call then fails.
            migrationBuilder.AddPrimaryKey(
                name: "PK_ShiftModel",
                table: "ShiftModel",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ProjectState",
                table: "ProjectState",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ProjectRole",
                table: "ProjectRole",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ProjectPriority",
                table: "ProjectPriority",
                column: "ID");

            // PersonTitle gets its single-column key too, even though nothing in this method
            // refers to it.
            migrationBuilder.AddPrimaryKey(
                name: "PK_PersonTitle",
                table: "PersonTitle",
                column: "ID");

            // IdeaStatus and IdeaRisk keys must exist before the Idea and BurnDown foreign keys
            // are added below.
            migrationBuilder.AddPrimaryKey(
                name: "PK_IdeaStatus",
                table: "IdeaStatus",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_IdeaRisk",
                table: "IdeaRisk",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_Fulfillment",
                table: "Fulfillment",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_CostPriority",
                table: "CostPriority",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_AgendaTemplate",
                table: "AgendaTemplate",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ActionStatus",
                table: "ActionStatus",
                column: "ID");

            migrationBuilder.AddPrimaryKey(
                name: "PK_ActionPriority",
                table: "ActionPriority",
                column: "ID");

            // This sets InsertDate on one Client row, matched by its Guid primary key. The value
            // is a local-kind DateTime built from literals plus extra ticks, so every run writes
            // the same value.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 2, 11, 11, 39, 26, 494, DateTimeKind.Local).AddTicks(7972));

            // Single-column indexes replace the dropped pair indexes, one per reference column.
            // They are created before the foreign keys that use those columns.
            migrationBuilder.CreateIndex(
                name: "IX_ProjectMeeting_AgendaTemplateID",
                table: "ProjectMeeting",
                column: "AgendaTemplateID");

            migrationBuilder.CreateIndex(
                name: "IX_ProjectEmployee_ProjectRoleID",
                table: "ProjectEmployee",
                column: "ProjectRoleID");

            // Project gets four indexes, one for each reference it keeps.
            migrationBuilder.CreateIndex(
                name: "IX_Project_CostPriorityID",
                table: "Project",
                column: "CostPriorityID");

            migrationBuilder.CreateIndex(
                name: "IX_Project_PriorityID",
                table: "Project",
                column: "PriorityID");

            migrationBuilder.CreateIndex(
                name: "IX_Project_ProjectStateID",
                table: "Project",
                column: "ProjectStateID");

            migrationBuilder.CreateIndex(
                name: "IX_Project_ShiftModelID",
                table: "Project",
                column: "ShiftModelID");

            migrationBuilder.CreateIndex(
                name: "IX_MeetingExpectation_FulfillmentID",
                table: "MeetingExpectation",
                column: "FulfillmentID");

            // Idea gets seven indexes matching its seven remaining reference columns. These are
            // two ProjectState references, four IdeaRisk references and one IdeaStatus reference.
            migrationBuilder.CreateIndex(
                name: "IX_Idea_ProjectStateAtCreationID",
                table: "Idea",
                column: "ProjectStateAtCreationID");

            migrationBuilder.CreateIndex(
                name: "IX_Idea_ProjectStateCompleteUntilID",
                table: "Idea",
                column: "ProjectStateCompleteUntilID");

            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskCostID",
                table: "Idea",
                column: "RiskCostID");

            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskFunctionID",
                table: "Idea",
                column: "RiskFunctionID");

            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskTimeID",
                table: "Idea",
                column: "RiskTimeID");

            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskWeightID",
                table: "Idea",
                column: "RiskWeightID");

            migrationBuilder.CreateIndex(
                name: "IX_Idea_StatusID",
                table: "Idea",
                column: "StatusID");

            // BurnDown and Action are indexed last, which completes the set of columns that the
            // foreign keys below rely on.
            migrationBuilder.CreateIndex(
                name: "IX_BurnDown_StatusID",
                table: "BurnDown",
                column: "StatusID");

            migrationBuilder.CreateIndex(
                name: "IX_Action_PriorityID",
                table: "Action",
                column: "PriorityID");

            migrationBuilder.CreateIndex(
                name: "IX_Action_StatusID",
                table: "Action",
                column: "StatusID");

            // Foreign keys are re-added on ID only, with Restrict. Deleting an ActionPriority row
            // that an Action still refers to is refused. Creation fails if any non-null PriorityID
            // has no matching ID; for example, PriorityID 7 with no ActionPriority row 7 makes
            // this call fail.
            migrationBuilder.AddForeignKey(
                name: "FK_Action_ActionPriority_PriorityID",
                table: "Action",
                column: "PriorityID",
                principalTable: "ActionPriority",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Action_ActionStatus_StatusID",
                table: "Action",
                column: "StatusID",
                principalTable: "ActionStatus",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            // BurnDown and Idea both target IdeaStatus again, now through StatusID alone.
            migrationBuilder.AddForeignKey(
                name: "FK_BurnDown_IdeaStatus_StatusID",
                table: "BurnDown",
                column: "StatusID",
                principalTable: "IdeaStatus",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            // All four IdeaRisk references from Idea share the same principal column. An IdeaRisk
            // row used by any one of them cannot be deleted while that use remains.
            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskCostID",
                table: "Idea",
                column: "RiskCostID",
                principalTable: "IdeaRisk",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskFunctionID",
                table: "Idea",
                column: "RiskFunctionID",
                principalTable: "IdeaRisk",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskTimeID",
                table: "Idea",
                column: "RiskTimeID",
                principalTable: "IdeaRisk",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskWeightID",
                table: "Idea",
                column: "RiskWeightID",
                principalTable: "IdeaRisk",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaStatus_StatusID",
                table: "Idea",
                column: "StatusID",
                principalTable: "IdeaStatus",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            // ProjectState regains its three incoming keys, two from Idea and one from Project.
            // Restrict blocks deleting a state that any of them still uses.
            migrationBuilder.AddForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateAtCreationID",
                table: "Idea",
                column: "ProjectStateAtCreationID",
                principalTable: "ProjectState",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateCompleteUntilID",
                table: "Idea",
                column: "ProjectStateCompleteUntilID",
                principalTable: "ProjectState",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            // MeetingExpectation's FulfillmentID must match an existing Fulfillment ID or be null
            // for this constraint to be created.
            migrationBuilder.AddForeignKey(
                name: "FK_MeetingExpectation_Fulfillment_FulfillmentID",
                table: "MeetingExpectation",
                column: "FulfillmentID",
                principalTable: "Fulfillment",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            // Project's four references are restored one by one, each to its own master table's
            // ID.
            migrationBuilder.AddForeignKey(
                name: "FK_Project_CostPriority_CostPriorityID",
                table: "Project",
                column: "CostPriorityID",
                principalTable: "CostPriority",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Project_ProjectPriority_PriorityID",
                table: "Project",
                column: "PriorityID",
                principalTable: "ProjectPriority",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Project_ProjectState_ProjectStateID",
                table: "Project",
                column: "ProjectStateID",
                principalTable: "ProjectState",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_Project_ShiftModel_ShiftModelID",
                table: "Project",
                column: "ShiftModelID",
                principalTable: "ShiftModel",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            migrationBuilder.AddForeignKey(
                name: "FK_ProjectEmployee_ProjectRole_ProjectRoleID",
                table: "ProjectEmployee",
                column: "ProjectRoleID",
                principalTable: "ProjectRole",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            // This is the last reference restored. The Language foreign keys are not re-added,
            // because their LanguageID columns were dropped. No key is created here between the
            // Lang tables and the base tables.
            migrationBuilder.AddForeignKey(
                name: "FK_ProjectMeeting_AgendaTemplate_AgendaTemplateID",
                table: "ProjectMeeting",
                column: "AgendaTemplateID",
                principalTable: "AgendaTemplate",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
