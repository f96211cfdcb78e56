/*
 * An Entity Framework Core migration that, when applied, rewrites two SQL Server views over the
 * Action table: a joined task view with names and lookups, and a simpler one that reads only
 * Action.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20260213132047_ViewsUpdate2100")]
    public partial class ViewsUpdate2100 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // An action with several ActionAssign rows appears once per row. Because the AA
            // filters sit in WHERE, actions with no assignment still pass, with a null IdeaID, but
            // actions whose only assignments are deleted or have an OriginalID drop out. The
            // employee, status and priority filters sit in the join condition instead, so an
            // unmatched lookup only nulls those columns. Status and priority match per client.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_Task] as
	                select A.[ID], A.[Description], A.[DueDate], A.[Capacity], A.[ClientID], 
	                A.[ResponsibleID], E.Firstname, E.Lastname,
	                A.[StatusID], S.Name_de as StatusName_de, S.Name_en as StatusName_en, S.Name_Client as StatusName_CL, 
	                A.[PriorityID], P.Short as PriorityShort, P.Name_de as PriorityName_de, P.Name_en as PriorityName_en, P.Name_Client as PriorityName_CL,
	                A.[InsertUser], A.[InsertDate], A.[FeedbackDate], A.[FeedbackText], A.MeetingID, AA.IdeaID,
	                A.[FeedbackUser], A.[DetailedDescription], A.[ExtTaskKey]
                from Action as A
                left join ActionAssign as AA on AA.ActionID = A.ID
                left join Employee as E on E.ID = A.[ResponsibleID] and E.DeleteDate is null and E.OriginalID is null
                left join vActionStatusLC as S on S.ID = A.[StatusID] and S.ClientID = A.ClientID
                left join vActionPriorityLC as P on P.ID = A.[PriorityID] and P.ClientID = A.ClientID
                where A.DeleteDate is null
                and A.OriginalID is null
                and AA.DeleteDate is null
                and AA.OriginalID is null");

            // Has no joins, so it returns exactly one row per live Action, without IdeaID or the
            // employee, status and priority names.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_TaskSim] as
	                select A.[ID], A.[Description], A.[DueDate], A.[Capacity], A.[ClientID], A.[ResponsibleID], 
	                A.[StatusID], A.[PriorityID], A.[InsertUser], A.[InsertDate], A.[FeedbackDate], A.[FeedbackText], A.MeetingID,
	                A.[FeedbackUser], A.[DetailedDescription], A.[ExtTaskKey]
                from Action as A
                where A.DeleteDate is null
                and A.OriginalID is null");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
