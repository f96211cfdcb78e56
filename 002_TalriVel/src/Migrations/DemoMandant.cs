/*
 * Adds a non-null Demo flag to the Client table, resets the InsertDate of one Client row,
 * redefines vProject4Meeting, renames vExt_Action to vExt_Task and creates ten vExt_ views. Each
 * new view shows only rows whose DeleteDate and OriginalID are both null, and most of them add
 * readable names from lookup tables through left joins. The steps in Up run in order, and
 * vExt_Client selects C.Demo, so the column must be added before that view is created. Every view
 * is made with a plain CREATE VIEW, so none of these names may already exist when Up runs.
 */
using System;
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20230126135303_DemoMandant")]
    public partial class DemoMandant : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills the new non-null bit column on rows that already exist,
            // so SQL Server can add it to a table that has data. vExt_Client, created further
            // down, selects this column.
            migrationBuilder.AddColumn<bool>(
                name: "Demo",
                table: "Client",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Writes the InsertDate of the single Client row with this key, so the stored value
            // matches the one this migration carries. Down writes the value it carries for the
            // same row and column.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 1, 26, 14, 53, 2, 405, DateTimeKind.Local).AddTicks(8662));

            // AmortManuQuant and LifeCycleManuQuant fall back to yearly quantity times years when
            // the stored timeline total is 0. For example, with ManuQuantYears 1000, AmortYears 3
            // and AmortManuQuant_Timeline 0, AmortManuQuant is 3000. The view exposes
            // Project_ImageID as ProjectImage and both timeline totals under their own names.
            // Readers bind to these names. A meeting row appears only
            // when both it and its project are neither deleted nor superseded.
            migrationBuilder.Sql(@"
                ALTER VIEW [dbo].[vProject4Meeting]
                AS
                SELECT P.ID, P.Name, P.Description, P.Customer, P.CreationDate, P.RatioProject, P.AmortYears, P.ManuQuantYears, P.AmortIdeas, P.LifeCycleDuration, P.SOP, P.Keywords, P.YearlyInterestRate, P.ManuRateCharacteristic, P.RampUpSkale1, 
                                    P.RampUpSkale2, P.ProdMaturity, P.NewProduct, P.NewTechnology, P.CostPriorityID, P.NoOfPartsConstr, P.NoOfPartsProcure, P.NoOfPartsOther, P.SpecificGoals, P.PriorityID, P.MainAssemblyLine, P.TaktTime, P.YieldFirstTime, 
                                    P.YieldRolledThrough, P.Rework, P.Scrap, P.ShiftModelName, P.NoOfShifts, P.ShiftDurationMin, P.WorkdaysPerYear, P.LogoPathCustomer, P.LogoPathClient, P.Efficiency, P.HourlyRate, P.HourlyRateDev, P.TargetRTY, P.TargetScrap, 
                                    P.TargetRework, P.ConceptPath, P.ClientID, P.ProjectStateID, P.ProjectStateLanguageID, P.CurrencyID, P.ShiftModelID, P.ShiftModelLanguageID, P.InsertUser, P.InsertDate, P.DeleteUser, P.DeleteDate, P.OriginalID, 
                                    P.CostPriorityLanguageID, P.PriorityLanguageID, P.Released, P.Project_ImageID AS ProjectImage, P.AmortManuQuant_Timeline AS AmortManuQuant_Timeline, P.LifeCycleManuQuant_Timeline AS LifeCycleManuQuant_Timeline, 
                                    M.ID AS ProjectMeetingID, CASE WHEN P.AmortManuQuant_Timeline = 0 THEN P.ManuQuantYears * P.AmortYears ELSE P.AmortManuQuant_Timeline END AS AmortManuQuant, 
                                    CASE WHEN P.LifeCycleManuQuant_Timeline = 0 THEN P.ManuQuantYears * P.LifeCycleDuration ELSE P.LifeCycleManuQuant_Timeline END AS LifeCycleManuQuant, M.Agenda
                FROM     dbo.Project AS P INNER JOIN
                                    dbo.ProjectMeeting AS M ON P.ID = M.ProjectID
                WHERE  (P.DeleteDate IS NULL) AND (P.OriginalID IS NULL) AND (M.DeleteDate IS NULL) AND (M.OriginalID IS NULL) ");

            // sp_rename changes only the object's name and keeps its definition, so vExt_Task
            // returns the same rows and columns that vExt_Action did.
            migrationBuilder.Sql("exec sp_rename 'dbo.vExt_Action', 'vExt_Task'");

            // The left joins keep a client whose CountryID or DefaultLanguageID finds no match,
            // and its Country or Language is then null. The Country and Language rows are not
            // filtered by DeleteDate.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_Client] as
                select C.[ID], C.[Name], C.[CountryID], Y.Name as Country, C.[DefaultLanguageID], L.Name as Language, C.[DefaultCurrencyID], C.[InsertUser], C.[InsertDate], C.[CompanyLogoID], C.[Demo]
                from Client as C
                left join Country as Y on C.CountryID = Y.ID
                left join Language as L on C.DefaultLanguageID = L.ID
                where C.DeleteDate is null
                and C.OriginalID is null");

            // With no joins, this view is IdeaSecond filtered to live rows, showing neither
            // DeleteDate nor OriginalID.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_IdeaSecond] as
                select S.[ID], S.[Product], S.[DirectCost], S.[QuantityLC], S.[LCYears], S.[ToolUsage], S.[AddToolingDirectCost], S.[EngineerNeed], S.[EngineerAddCost], S.[IdeaID], S.[InsertUser], S.[InsertDate]
                from IdeaSecond as S
                where S.DeleteDate is null
                and S.OriginalID is null");

            // ProductVariant is joined with no DeleteDate or OriginalID condition, so a
            // restriction shows VariantName whenever a variant with that ID exists.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_IdeaVariantRestriction] as
                select V.[ID], V.[IdeaID], V.[ProductVariantID], P.VariantName, V.[VariantShare], V.[Comment], V.[InsertUser], V.[InsertDate]
                from IdeaVariantRestriction as V
                left join ProductVariant as P on V.ProductVariantID = P.ID
                where V.DeleteDate is null
                and V.OriginalID is null");

            // The view returns live variants only. VariantShare is taken as stored, with no
            // grouping or sum per project.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_ProductVariant] as
                select P.[ID], P.[VariantName], P.[VariantShare], P.[ProjectID], P.[InsertUser], P.[InsertDate]
                from ProductVariant as P
                where P.DeleteDate is null
                and P.OriginalID is null");

            // The Employee filters sit in the ON clause rather than in WHERE. A project employee
            // whose employee row is deleted or superseded still appears, with Firstname and
            // Lastname null. ProjectRole matches on both ID and LanguageID, so RoleName comes only
            // in the language stored on the row.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_ProjectEmployee] as
                select P.[ID], P.[ProjectID], P.[EmployeeID], E.Firstname, E.Lastname, P.[ProjectRoleID], P.[ProjectRoleLanguageID], R.RoleName, P.[InsertUser], P.[InsertDate], P.[Faculty]
                from ProjectEmployee as P
                left join Employee as E on E.ID = P.EmployeeID and E.DeleteDate is null and E.OriginalID is null
                left join ProjectRole as R on R.ID = P.ProjectRoleID and R.LanguageID = P.[ProjectRoleLanguageID]
                where P.DeleteDate is null
                and P.OriginalID is null");

            // The view returns live meetings, with DurationDays and ClientID taken straight from
            // ProjectMeeting.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_ProjectMeeting] as
                select M.[ID], M.[Name], M.[Agenda], M.[Date], M.[Feedback], M.[ClientID], M.[ProjectID], M.[InsertUser], M.[InsertDate], M.[DurationDays]
                from ProjectMeeting as M
                where M.DeleteDate is null
                and M.OriginalID is null");

            // Fulfillment is keyed by ID together with LanguageID, so a null or unmatched pair
            // leaves Fulfillment null while the expectation row stays in the view.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_MeetingExpectation] as
                select E.[ID], E.[Expectation], E.[Comment], E.[ProjectMeetingID], E.[FulfillmentID], E.[FulfillmentLanguageID], F.Name as Fulfillment, E.[InsertUser], E.[InsertDate], E.[SortOrder]
                from MeetingExpectation as E
                left join Fulfillment as F on E.FulfillmentID = F.ID and E.FulfillmentLanguageID = F.LanguageID
                where E.DeleteDate is null
                and E.OriginalID is null");

            // As in vExt_ProjectEmployee, a deleted or superseded employee leaves the participant
            // row in place with null names. The five ParticipationDay columns are passed through
            // unchanged.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_MeetingParticipant] as
                select P.[ID], P.[ProjectMeetingID], P.[EmployeeID], E.Firstname, E.Lastname, P.[InsertUser], P.[InsertDate], P.[ParticipationDay1], P.[ParticipationDay2], P.[ParticipationDay3], P.[ParticipationDay4], P.[ParticipationDay5]
                from MeetingParticipant as P
                left join Employee as E on E.ID = P.EmployeeID and E.DeleteDate is null and E.OriginalID is null
                where P.DeleteDate is null
                and P.OriginalID is null");

            // IdeaStatus supplies Short and Name, which appears as Status. Both are matched on
            // StatusID and StatusLanguageID together.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_BurnDown] as
                select B.[ID], B.[ProjectID], B.[Date], B.[StatusID], B.[StatusLanguageID], S.Short, S.Name as Status, B.[Costs], B.[InsertUser], B.[InsertDate]
                from BurnDown as B
                left join IdeaStatus as S on B.StatusID = S.ID and B.StatusLanguageID = S.LanguageID
                where B.DeleteDate is null
                and B.OriginalID is null");

            // OrganizationEmployee is a left join with its filters in ON. An employee with two
            // live OrganizationEmployee rows appears twice, once with each organization, and an
            // employee with none appears once with null organization columns. The view shows
            // Employee.EmployeeID under the name Supervisor.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_Employee] as
                select E.[ID], E.[Firstname], E.[Lastname], E.[Title], E.[EmployeeID] as Supervisor, O.Description as Organization, OE.ParentOrgID, OE.Active, OE.EntryDate, OE.ExitDate, E.[AdressLine1], E.[AdressLine2], E.[ZipCode], E.[City], E.[Phone], E.[Mobile], E.[Mail], E.[WindowsUser], E.[ClientID], E.[InsertUser], E.[InsertDate]
                from Employee as E
                left join OrganizationEmployee as OE on e.ID = oe.EmployeeID and OE.DeleteDate is null and OE.OriginalID is null
                left join Organization as O on OE.ParentOrgID = O.ID and O.DeleteDate is null and O.OriginalID is null
                where E.DeleteDate is null
                and E.OriginalID is null");

            // The Organization table is joined to itself to show the parent's description as
            // ParentOrg. It is null for an organization without a ParentOrgID, and also when the
            // parent row is deleted or superseded, even though ParentOrgID still holds a value.
            migrationBuilder.Sql(@"
                create view [dbo].[vExt_Organization] as
                select O.[ID], O.[Description], O.[Siglum], O.[CostCenter], O.[Display_CC], O.[IsAssemblyLine], O.[ClientID], O.[ParentOrgID], P.Description as ParentOrg, O.[EmployeeID], O.[InsertUser], O.[InsertDate]
                from Organization as O
                left join Organization as P on P.ID = O.[ParentOrgID] and P.DeleteDate is null and P.OriginalID is null
                where O.DeleteDate is null
                and O.OriginalID is null");
        }

        /// <summary>
        /// Down undoes only vExt_Client among the view changes. The other views created in Up,
        /// the vProject4Meeting change and the rename are all left in place.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // vExt_Client references Demo, so the view Up created is dropped before the column.
            migrationBuilder.Sql("DROP VIEW [dbo].[vExt_Client]");

            // Dropping the column discards every client's Demo value, so those values are gone
            // after Down runs.
            migrationBuilder.DropColumn(
                name: "Demo",
                table: "Client");

            // Sets InsertDate on the same Client row that Up updates, using the value this Down
            // carries. After Up and then Down, that row holds this value.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 1, 12, 17, 34, 59, 720, DateTimeKind.Local).AddTicks(192));
        }
    }
}
