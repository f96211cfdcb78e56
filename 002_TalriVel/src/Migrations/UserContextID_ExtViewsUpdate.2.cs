/*
 * Applies a schema migration for TordeBexContext. Up removes the BD_UserContextID column from
 * dbo.Project, along with its foreign key to Employee and its index, then redefines the
 * vExt_TaskSim and vExt_Task views with ALTER VIEW statements. Down restores the column, the index
 * and the foreign key, in the reverse order.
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
    [Migration("20250429130356_UserContextID_ExtViewsUpdate")]
    public partial class UserContextID_ExtViewsUpdate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key and the index depend on the column, so they are dropped first; SQL
            // Server refuses to drop a column that an index or constraint still references.
            migrationBuilder.DropForeignKey(
                name: "FK_Project_Employee_BD_UserContextID",
                table: "Project",
                schema: "dbo");

            migrationBuilder.DropIndex(
                name: "IX_Project_BD_UserContextID",
                table: "Project",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "BD_UserContextID",
                table: "Project",
                schema: "dbo");
			
			// Both views keep only Action rows whose DeleteDate and OriginalID are null.
			migrationBuilder.Sql(@"ALTER view [dbo].[vExt_TaskSim] as
	                select A.[ID], A.[Description], A.[DueDate], A.[Capacity], A.[ClientID], A.[ResponsibleID], 
	                A.[StatusID], A.[PriorityID], A.[InsertUser], A.[InsertDate], A.[FeedbackDate], A.[FeedbackText], A.MeetingID,
	                A.[FeedbackUser], A.[DetailedDescription], A.[JiraTaskKey]
                from Action as A
                where A.DeleteDate is null
                and A.OriginalID is null");
			
			// The Employee, status and priority conditions sit in the ON clauses, so a missing
			// match gives null names instead of dropping the task, and labels are matched per
			// ClientID. The ActionAssign conditions sit in WHERE. A task with no assignment passes
			// with IdeaID null, one whose only assignments are deleted drops out, and one with two
			// live assignments appears twice.
			migrationBuilder.Sql(@"ALTER view [dbo].[vExt_Task] as
	                select A.[ID], A.[Description], A.[DueDate], A.[Capacity], A.[ClientID], 
	                A.[ResponsibleID], E.Firstname, E.Lastname,
	                A.[StatusID], S.Name_de as StatusName_de, S.Name_en as StatusName_en, S.Name_Client as StatusName_CL, 
	                A.[PriorityID], P.Short as PriorityShort, P.Name_de as PriorityName_de, P.Name_en as PriorityName_en, P.Name_Client as PriorityName_CL,
	                A.[InsertUser], A.[InsertDate], A.[FeedbackDate], A.[FeedbackText], A.MeetingID, AA.IdeaID,
	                A.[FeedbackUser], A.[DetailedDescription], A.[JiraTaskKey]
                from Action as A
                left join ActionAssign as AA on AA.ActionID = A.ID
                left join Employee as E on E.ID = A.[ResponsibleID] and E.DeleteDate is null and E.OriginalID is null
                left join vActionStatusLC as S on S.ID = A.[StatusID] and S.ClientID = A.ClientID
                left join vActionPriorityLC as P on P.ID = A.[PriorityID] and P.ClientID = A.ClientID
                where A.DeleteDate is null
                and A.OriginalID is null
                and AA.DeleteDate is null
                and AA.OriginalID is null");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing Project rows can take it without a default. It
            // must exist before the index and foreign key below are created.
            migrationBuilder.AddColumn<Guid>(
                name: "BD_UserContextID",
                schema: "dbo",
                table: "Project",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Project_BD_UserContextID",
                schema: "dbo",
                table: "Project",
                column: "BD_UserContextID");

            migrationBuilder.AddForeignKey(
                name: "FK_Project_Employee_BD_UserContextID",
                schema: "dbo",
                table: "Project",
                column: "BD_UserContextID",
                principalSchema: "dbo",
                principalTable: "Employee",
                principalColumn: "ID");
        }
    }
}
