/*
 * Moves the database between two model states: Up backfills missing Action responsibles, drops
 * four foreign keys, one index and four columns, moves every listed table into the dbo schema,
 * makes three foreign-key columns required, re-adds those keys with cascade delete, rewrites one
 * seeded Client value and redefines the vIdeaVariants view. Down runs the opposite path. It
 * releases the keys, moves the tables back out of dbo, relaxes the columns to nullable, re-adds
 * the dropped columns, recreates the index and re-adds all four keys with restrict delete. The
 * order within each method matters: data must be filled before a column becomes required, and keys
 * and indexes must be gone before the columns they cover are altered or dropped.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20230325070545_UnusedFields")]
    public partial class UnusedFields : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Gives every Action without a responsible the ResponsibleID that occurs most often
            // among non-null rows of vExt_Task. The inner query counts rows per ResponsibleID as
            // Anzahl, and top 1 by Anzahl descending picks the largest group. For example, if
            // vExt_Task holds 5 rows for A and 3 for B, every null ResponsibleID becomes A. Ties
            // have no further ordering, so any of the tied ids may be chosen. If vExt_Task has no
            // non-null ResponsibleID, the subquery yields null and the rows stay null. This must
            // run before ResponsibleID is made non-null further down.
            migrationBuilder.Sql(@"update Action
            set ResponsibleID = (select top 1 ResponsibleID from ( select ResponsibleID, count(*) as Anzahl from vExt_Task where ResponsibleID is not null group by ResponsibleID) as R order by R.Anzahl desc)
            where ResponsibleID is null");

            // SQL Server will not alter the nullability of a column that a foreign key constraint
            // depends on, so this key is released first. It is re-added later in Up,
            // schema-qualified and with cascade delete.
            migrationBuilder.DropForeignKey(
                name: "FK_Action_Employee_ResponsibleID",
                table: "Action");

            // Released for the same reason as the Action key, so that BurnDown.StatusID can become
            // required. It is re-added with cascade delete after the table has moved to dbo.
            migrationBuilder.DropForeignKey(
                name: "FK_BurnDown_IdeaStatus_StatusID",
                table: "BurnDown");

            // Must go before CurrencyID is dropped, because SQL Server refuses to drop a column
            // that a constraint still references. Unlike the other three keys, Up does not re-add
            // this one; only Down recreates it.
            migrationBuilder.DropForeignKey(
                name: "FK_Project_Currency_CurrencyID",
                table: "Project");

            // Released so that ProjectTimeline.ProjectID can be made required, and re-added near
            // the end of Up.
            migrationBuilder.DropForeignKey(
                name: "FK_ProjectTimeline_Project_ProjectID",
                table: "ProjectTimeline");

            // The index covers CurrencyID, and SQL Server will not drop a column that an index
            // depends on, so the index is dropped first. Down recreates it only after the column
            // exists again.
            migrationBuilder.DropIndex(
                name: "IX_Project_CurrencyID",
                table: "Project");

            // Drops the column together with its values. Down re-adds CurrencyID as nullable, so
            // after a round trip every row holds null there.
            migrationBuilder.DropColumn(
                name: "CurrencyID",
                table: "Project");

            // This column and LogoPathCustomer are dropped with their contents, while Project
            // still has its unqualified name. Down restores both as required columns that take the
            // default given there.
            migrationBuilder.DropColumn(
                name: "LogoPathClient",
                table: "Project");

            migrationBuilder.DropColumn(
                name: "LogoPathCustomer",
                table: "Project");

            // Drops Course from Action; its contents are not kept anywhere. Down re-adds it as a
            // required nvarchar(200) filled with its default.
            migrationBuilder.DropColumn(
                name: "Course",
                table: "Action");

            // Creates the dbo schema if it does not exist yet, so that the schema moves below have
            // a target.
            migrationBuilder.EnsureSchema(
                name: "dbo");

            // The name is unchanged and only newSchema is given, so each of these calls moves the
            // table into dbo without renaming it. Every operation after the moves passes schema
            // "dbo" explicitly, which is why the column drops above had to happen first.
            migrationBuilder.RenameTable(
                name: "UserRole",
                newName: "UserRole",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "TimeTypeLang",
                newName: "TimeTypeLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "TimeType",
                newName: "TimeType",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ShiftModelLang",
                newName: "ShiftModelLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ShiftModel",
                newName: "ShiftModel",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProjectTimeline",
                newName: "ProjectTimeline",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProjectStateLang",
                newName: "ProjectStateLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProjectState",
                newName: "ProjectState",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProjectRoleLang",
                newName: "ProjectRoleLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProjectRole",
                newName: "ProjectRole",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProjectPriorityLang",
                newName: "ProjectPriorityLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProjectPriority",
                newName: "ProjectPriority",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProjectMeeting",
                newName: "ProjectMeeting",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProjectEmployee",
                newName: "ProjectEmployee",
                newSchema: "dbo");

            // Project moves only after its foreign key, index and three columns were removed under
            // the unqualified name. This keeps those earlier operations addressed the same way as
            // in the previous model.
            migrationBuilder.RenameTable(
                name: "Project",
                newName: "Project",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProductVariant",
                newName: "ProductVariant",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProductEntryTypeLang",
                newName: "ProductEntryTypeLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProductEntryType",
                newName: "ProductEntryType",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "Product",
                newName: "Product",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProcurementTypeLang",
                newName: "ProcurementTypeLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ProcurementType",
                newName: "ProcurementType",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "PersonTitleLang",
                newName: "PersonTitleLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "PersonTitle",
                newName: "PersonTitle",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "OrganizationEmployee",
                newName: "OrganizationEmployee",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "Organization",
                newName: "Organization",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "MeetingParticipant",
                newName: "MeetingParticipant",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "MeetingExpectation",
                newName: "MeetingExpectation",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "LoginJournal",
                newName: "LoginJournal",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "Language",
                newName: "Language",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaVariantRestriction",
                newName: "IdeaVariantRestriction",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaStatusLang",
                newName: "IdeaStatusLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaStatus",
                newName: "IdeaStatus",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaSecond",
                newName: "IdeaSecond",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaRiskLang",
                newName: "IdeaRiskLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaRisk",
                newName: "IdeaRisk",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaRelationLang",
                newName: "IdeaRelationLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaRelation",
                newName: "IdeaRelation",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaItemPre",
                newName: "IdeaItemPre",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "IdeaItemPost",
                newName: "IdeaItemPost",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "Idea",
                newName: "Idea",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "FulfillmentLang",
                newName: "FulfillmentLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "Fulfillment",
                newName: "Fulfillment",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ErrorLog",
                newName: "ErrorLog",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "Employee",
                newName: "Employee",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "Currency",
                newName: "Currency",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "Country",
                newName: "Country",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "CostPriorityLang",
                newName: "CostPriorityLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "CostPriority",
                newName: "CostPriority",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "Client",
                newName: "Client",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "BurnDown",
                newName: "BurnDown",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "BinaryData",
                newName: "BinaryData",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "AuthRole",
                newName: "AuthRole",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "AuthObject",
                newName: "AuthObject",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "AuthActivity",
                newName: "AuthActivity",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "AgendaTemplateLang",
                newName: "AgendaTemplateLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "AgendaTemplate",
                newName: "AgendaTemplate",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ActionStatusLang",
                newName: "ActionStatusLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ActionStatus",
                newName: "ActionStatus",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ActionPriorityLang",
                newName: "ActionPriorityLang",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ActionPriority",
                newName: "ActionPriority",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ActionFile",
                newName: "ActionFile",
                newSchema: "dbo");

            migrationBuilder.RenameTable(
                name: "ActionAssign",
                newName: "ActionAssign",
                newSchema: "dbo");

            // Action is the last table moved. The backfill SQL at the top of Up and the drop of
            // Course both ran earlier against the unqualified name.
            migrationBuilder.RenameTable(
                name: "Action",
                newName: "Action",
                newSchema: "dbo");

            // Only the nullability changes; the type stays uniqueidentifier, as the old* arguments
            // record. The foreign key on this column was dropped earlier so that this alteration
            // is allowed, and the key is re-added right afterwards.
            migrationBuilder.AlterColumn<Guid>(
                name: "ProjectID",
                schema: "dbo",
                table: "ProjectTimeline",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);

            // StatusID keeps its int type and becomes required, with a default used for the
            // column. This alteration is possible because FK_BurnDown_IdeaStatus_StatusID was
            // released at the start of Up.
            migrationBuilder.AlterColumn<int>(
                name: "StatusID",
                schema: "dbo",
                table: "BurnDown",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Rows that the backfill SQL could fill already carry a real employee id at this
            // point. The nullability change needs FK_Action_Employee_ResponsibleID to be absent,
            // which is why that key was dropped before the table moves.
            migrationBuilder.AlterColumn<Guid>(
                name: "ResponsibleID",
                schema: "dbo",
                table: "Action",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);

            // Rewrites InsertDate of the single seeded Client row with the given key so that the
            // stored seed matches the model. The value is built as a local DateTime with extra
            // ticks. Down writes back the earlier value. The dbo schema is given because Client
            // has already moved.
            migrationBuilder.UpdateData(
                schema: "dbo",
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 3, 25, 8, 5, 44, 812, DateTimeKind.Local).AddTicks(2290));

            // With cascade delete, deleting an Employee now also deletes every Action whose
            // ResponsibleID points to that employee. Down restores Restrict, under which such a
            // delete fails while actions still reference the employee.
            migrationBuilder.AddForeignKey(
                name: "FK_Action_Employee_ResponsibleID",
                schema: "dbo",
                table: "Action",
                column: "ResponsibleID",
                principalSchema: "dbo",
                principalTable: "Employee",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            // Deleting an IdeaStatus now also deletes the BurnDown rows that reference it through
            // StatusID. The key is created in dbo for both tables because they were moved above.
            migrationBuilder.AddForeignKey(
                name: "FK_BurnDown_IdeaStatus_StatusID",
                schema: "dbo",
                table: "BurnDown",
                column: "StatusID",
                principalSchema: "dbo",
                principalTable: "IdeaStatus",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);

            // Deleting a Project now also deletes its ProjectTimeline rows. This works only
            // because ProjectID is required now, so every timeline row belongs to exactly one
            // project.
            migrationBuilder.AddForeignKey(
                name: "FK_ProjectTimeline_Project_ProjectID",
                schema: "dbo",
                table: "ProjectTimeline",
                column: "ProjectID",
                principalSchema: "dbo",
                principalTable: "Project",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);



            // Redefines the view as vIdeaList left-joined to variant restrictions and product
            // variants. A missing variant share counts as 100, so each cost is scaled by share /
            // 100. For example, DirectCosts 2000 with VariantShare 25 gives DirectCostsShare 500,
            // and with no variant it stays 2000. Ideas without any restriction still appear,
            // because the joined OriginalID and DeleteUser columns are then null and pass the
            // where clause. A restriction or variant row whose OriginalID or DeleteUser is set
            // removes that joined row from the result.
            migrationBuilder.Sql(@"ALTER view [dbo].[vIdeaVariants] as
				select I.LanguageID, IsNull(V.VariantName, '') as VariantName, IsNull(V.VariantShare,100) as VariantShare, 
						IsNull(R.Comment,'') as Comment, 
						I.Short,
						I.Number, I.Description, 
						I.DirectCosts * IsNull(V.VariantShare,100) / 100 as DirectCostsShare,
						I.InvestmentCosts * IsNull(V.VariantShare,100) / 100 as InvestmentCostsShare,
						I.DevCostsEst * IsNull(V.VariantShare,100) / 100 as DevCostsEstShare,
						I.Weight,
						I.IdeaID, 
						I.ProjectID,
						R.ID as IdeaVariantRestrictionID,
						R.ProductVariantID
				from vIdeaList as I
				left join IdeaVariantRestriction as R on I.IdeaID = R.IdeaID
				left join ProductVariant as V on R.ProductVariantID = V.ID
				where R.OriginalID IS NULL
				and R.DeleteUser IS NULL
				and V.OriginalID IS NULL
				and V.DeleteUser IS NULL");

            }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down releases the three keys first, addressed in dbo where Up left them, so that the
            // tables can move and the columns can become nullable. Each key is then re-added under
            // its unqualified name with Restrict.
            migrationBuilder.DropForeignKey(
                name: "FK_Action_Employee_ResponsibleID",
                schema: "dbo",
                table: "Action");

            migrationBuilder.DropForeignKey(
                name: "FK_BurnDown_IdeaStatus_StatusID",
                schema: "dbo",
                table: "BurnDown");

            migrationBuilder.DropForeignKey(
                name: "FK_ProjectTimeline_Project_ProjectID",
                schema: "dbo",
                table: "ProjectTimeline");

            // With schema "dbo" and no newSchema, each call moves the table out of the explicit
            // dbo schema without renaming it. Every Down step after the moves uses unqualified
            // table names to match.
            migrationBuilder.RenameTable(
                name: "UserRole",
                schema: "dbo",
                newName: "UserRole");

            migrationBuilder.RenameTable(
                name: "TimeTypeLang",
                schema: "dbo",
                newName: "TimeTypeLang");

            migrationBuilder.RenameTable(
                name: "TimeType",
                schema: "dbo",
                newName: "TimeType");

            migrationBuilder.RenameTable(
                name: "ShiftModelLang",
                schema: "dbo",
                newName: "ShiftModelLang");

            migrationBuilder.RenameTable(
                name: "ShiftModel",
                schema: "dbo",
                newName: "ShiftModel");

            migrationBuilder.RenameTable(
                name: "ProjectTimeline",
                schema: "dbo",
                newName: "ProjectTimeline");

            migrationBuilder.RenameTable(
                name: "ProjectStateLang",
                schema: "dbo",
                newName: "ProjectStateLang");

            migrationBuilder.RenameTable(
                name: "ProjectState",
                schema: "dbo",
                newName: "ProjectState");

            migrationBuilder.RenameTable(
                name: "ProjectRoleLang",
                schema: "dbo",
                newName: "ProjectRoleLang");

            migrationBuilder.RenameTable(
                name: "ProjectRole",
                schema: "dbo",
                newName: "ProjectRole");

            migrationBuilder.RenameTable(
                name: "ProjectPriorityLang",
                schema: "dbo",
                newName: "ProjectPriorityLang");

            migrationBuilder.RenameTable(
                name: "ProjectPriority",
                schema: "dbo",
                newName: "ProjectPriority");

            migrationBuilder.RenameTable(
                name: "ProjectMeeting",
                schema: "dbo",
                newName: "ProjectMeeting");

            migrationBuilder.RenameTable(
                name: "ProjectEmployee",
                schema: "dbo",
                newName: "ProjectEmployee");

            migrationBuilder.RenameTable(
                name: "Project",
                schema: "dbo",
                newName: "Project");

            migrationBuilder.RenameTable(
                name: "ProductVariant",
                schema: "dbo",
                newName: "ProductVariant");

            migrationBuilder.RenameTable(
                name: "ProductEntryTypeLang",
                schema: "dbo",
                newName: "ProductEntryTypeLang");

            migrationBuilder.RenameTable(
                name: "ProductEntryType",
                schema: "dbo",
                newName: "ProductEntryType");

            migrationBuilder.RenameTable(
                name: "Product",
                schema: "dbo",
                newName: "Product");

            migrationBuilder.RenameTable(
                name: "ProcurementTypeLang",
                schema: "dbo",
                newName: "ProcurementTypeLang");

            migrationBuilder.RenameTable(
                name: "ProcurementType",
                schema: "dbo",
                newName: "ProcurementType");

            migrationBuilder.RenameTable(
                name: "PersonTitleLang",
                schema: "dbo",
                newName: "PersonTitleLang");

            migrationBuilder.RenameTable(
                name: "PersonTitle",
                schema: "dbo",
                newName: "PersonTitle");

            migrationBuilder.RenameTable(
                name: "OrganizationEmployee",
                schema: "dbo",
                newName: "OrganizationEmployee");

            migrationBuilder.RenameTable(
                name: "Organization",
                schema: "dbo",
                newName: "Organization");

            migrationBuilder.RenameTable(
                name: "MeetingParticipant",
                schema: "dbo",
                newName: "MeetingParticipant");

            migrationBuilder.RenameTable(
                name: "MeetingExpectation",
                schema: "dbo",
                newName: "MeetingExpectation");

            migrationBuilder.RenameTable(
                name: "LoginJournal",
                schema: "dbo",
                newName: "LoginJournal");

            migrationBuilder.RenameTable(
                name: "Language",
                schema: "dbo",
                newName: "Language");

            migrationBuilder.RenameTable(
                name: "IdeaVariantRestriction",
                schema: "dbo",
                newName: "IdeaVariantRestriction");

            migrationBuilder.RenameTable(
                name: "IdeaStatusLang",
                schema: "dbo",
                newName: "IdeaStatusLang");

            migrationBuilder.RenameTable(
                name: "IdeaStatus",
                schema: "dbo",
                newName: "IdeaStatus");

            migrationBuilder.RenameTable(
                name: "IdeaSecond",
                schema: "dbo",
                newName: "IdeaSecond");

            migrationBuilder.RenameTable(
                name: "IdeaRiskLang",
                schema: "dbo",
                newName: "IdeaRiskLang");

            migrationBuilder.RenameTable(
                name: "IdeaRisk",
                schema: "dbo",
                newName: "IdeaRisk");

            migrationBuilder.RenameTable(
                name: "IdeaRelationLang",
                schema: "dbo",
                newName: "IdeaRelationLang");

            migrationBuilder.RenameTable(
                name: "IdeaRelation",
                schema: "dbo",
                newName: "IdeaRelation");

            migrationBuilder.RenameTable(
                name: "IdeaItemPre",
                schema: "dbo",
                newName: "IdeaItemPre");

            migrationBuilder.RenameTable(
                name: "IdeaItemPost",
                schema: "dbo",
                newName: "IdeaItemPost");

            migrationBuilder.RenameTable(
                name: "Idea",
                schema: "dbo",
                newName: "Idea");

            migrationBuilder.RenameTable(
                name: "FulfillmentLang",
                schema: "dbo",
                newName: "FulfillmentLang");

            migrationBuilder.RenameTable(
                name: "Fulfillment",
                schema: "dbo",
                newName: "Fulfillment");

            migrationBuilder.RenameTable(
                name: "ErrorLog",
                schema: "dbo",
                newName: "ErrorLog");

            migrationBuilder.RenameTable(
                name: "Employee",
                schema: "dbo",
                newName: "Employee");

            migrationBuilder.RenameTable(
                name: "Currency",
                schema: "dbo",
                newName: "Currency");

            migrationBuilder.RenameTable(
                name: "Country",
                schema: "dbo",
                newName: "Country");

            migrationBuilder.RenameTable(
                name: "CostPriorityLang",
                schema: "dbo",
                newName: "CostPriorityLang");

            migrationBuilder.RenameTable(
                name: "CostPriority",
                schema: "dbo",
                newName: "CostPriority");

            migrationBuilder.RenameTable(
                name: "Client",
                schema: "dbo",
                newName: "Client");

            migrationBuilder.RenameTable(
                name: "BurnDown",
                schema: "dbo",
                newName: "BurnDown");

            migrationBuilder.RenameTable(
                name: "BinaryData",
                schema: "dbo",
                newName: "BinaryData");

            migrationBuilder.RenameTable(
                name: "AuthRole",
                schema: "dbo",
                newName: "AuthRole");

            migrationBuilder.RenameTable(
                name: "AuthObject",
                schema: "dbo",
                newName: "AuthObject");

            migrationBuilder.RenameTable(
                name: "AuthActivity",
                schema: "dbo",
                newName: "AuthActivity");

            migrationBuilder.RenameTable(
                name: "AgendaTemplateLang",
                schema: "dbo",
                newName: "AgendaTemplateLang");

            migrationBuilder.RenameTable(
                name: "AgendaTemplate",
                schema: "dbo",
                newName: "AgendaTemplate");

            migrationBuilder.RenameTable(
                name: "ActionStatusLang",
                schema: "dbo",
                newName: "ActionStatusLang");

            migrationBuilder.RenameTable(
                name: "ActionStatus",
                schema: "dbo",
                newName: "ActionStatus");

            migrationBuilder.RenameTable(
                name: "ActionPriorityLang",
                schema: "dbo",
                newName: "ActionPriorityLang");

            migrationBuilder.RenameTable(
                name: "ActionPriority",
                schema: "dbo",
                newName: "ActionPriority");

            migrationBuilder.RenameTable(
                name: "ActionFile",
                schema: "dbo",
                newName: "ActionFile");

            migrationBuilder.RenameTable(
                name: "ActionAssign",
                schema: "dbo",
                newName: "ActionAssign");

            // Action is moved back last, mirroring Up. The ResponsibleID and Course changes that
            // follow expect the table under its unqualified name.
            migrationBuilder.RenameTable(
                name: "Action",
                schema: "dbo",
                newName: "Action");

            // Only the nullability returns to optional; existing values are left as they are.
            migrationBuilder.AlterColumn<Guid>(
                name: "ProjectID",
                table: "ProjectTimeline",
                type: "uniqueidentifier",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // Re-adds CurrencyID as a nullable nvarchar(3), so every existing Project gets null.
            // It has to exist before IX_Project_CurrencyID and FK_Project_Currency_CurrencyID are
            // recreated below.
            migrationBuilder.AddColumn<string>(
                name: "CurrencyID",
                table: "Project",
                type: "nvarchar(3)",
                nullable: true);

            // Re-added as required, so existing rows receive the given default rather than their
            // earlier logo paths, which Up did not keep. LogoPathCustomer below follows the same
            // rule.
            migrationBuilder.AddColumn<string>(
                name: "LogoPathClient",
                table: "Project",
                type: "nvarchar(255)",
                maxLength: 255,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "LogoPathCustomer",
                table: "Project",
                type: "nvarchar(255)",
                maxLength: 255,
                nullable: false,
                defaultValue: "");

            // StatusID becomes nullable again; values set while it was required remain.
            migrationBuilder.AlterColumn<int>(
                name: "StatusID",
                table: "BurnDown",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // Makes ResponsibleID optional again. The values that the backfill SQL wrote in Up
            // stay in place, because Down does not undo that update.
            migrationBuilder.AlterColumn<Guid>(
                name: "ResponsibleID",
                table: "Action",
                type: "uniqueidentifier",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // Course returns as a required nvarchar(200) with the given default, since its earlier
            // contents were dropped in Up.
            migrationBuilder.AddColumn<string>(
                name: "Course",
                table: "Action",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: false,
                defaultValue: "");

            // Writes back the previous InsertDate of the seeded Client row. No schema is passed
            // because Client has already moved back out of dbo.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 2, 17, 9, 58, 10, 990, DateTimeKind.Local).AddTicks(3208));

            // The index can only be recreated after CurrencyID exists again. It is recreated
            // before the foreign key that uses the same column.
            migrationBuilder.CreateIndex(
                name: "IX_Project_CurrencyID",
                table: "Project",
                column: "CurrencyID");

            // Restrict blocks deleting an Employee that is still referenced by any Action, instead
            // of cascading as in Up.
            migrationBuilder.AddForeignKey(
                name: "FK_Action_Employee_ResponsibleID",
                table: "Action",
                column: "ResponsibleID",
                principalTable: "Employee",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            // Restrict blocks deleting an IdeaStatus that BurnDown rows still reference.
            migrationBuilder.AddForeignKey(
                name: "FK_BurnDown_IdeaStatus_StatusID",
                table: "BurnDown",
                column: "StatusID",
                principalTable: "IdeaStatus",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            // This key exists only on the Down side, because Up drops it without re-adding it. It
            // ties the re-added CurrencyID to Currency.ID, and null values are allowed because the
            // column is nullable.
            migrationBuilder.AddForeignKey(
                name: "FK_Project_Currency_CurrencyID",
                table: "Project",
                column: "CurrencyID",
                principalTable: "Currency",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);

            // Restrict blocks deleting a Project that still has ProjectTimeline rows. Since
            // ProjectID is nullable again, timeline rows without a project are also allowed.
            migrationBuilder.AddForeignKey(
                name: "FK_ProjectTimeline_Project_ProjectID",
                table: "ProjectTimeline",
                column: "ProjectID",
                principalTable: "Project",
                principalColumn: "ID",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
