/*
 * An Entity Framework Core migration that rewrites the spCopyIdea stored procedure and sets a
 * fixed InsertDate on one seeded Client row. Up runs an ALTER PROCEDURE, so spCopyIdea must
 * already exist in the database when it is applied. Down only writes a different InsertDate to the
 * same Client row.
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
    [Migration("20230112163500_CopyIdea_SP")]
    public partial class CopyIdea_SP : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Up and Down each write their own fixed InsertDate to the Client row with this key,
            // so applying and reverting the migration switches that column between the two values.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 1, 12, 17, 34, 59, 720, DateTimeKind.Local).AddTicks(192));
            // The procedure copies one Idea and its IdeaItemPre and IdeaItemPost rows under a
            // fresh GUID. All copied rows share the same @InsertUser and one GETDATE() timestamp,
            // and only source rows whose DeleteDate and OriginalID are null are copied. If
            // @ProjectID is omitted, the copy goes into the source idea's own project as a
            // variant: its StatusID becomes the IdeaStatus ID whose Short is 'V'. Otherwise the
            // copy keeps the source StatusID. A postfix longer than one character that does not
            // start with a space gets one prepended, so 'Pump' with postfix 'copy' becomes 'Pump
            // copy'. A one-character postfix such as 'X' is appended as is, giving 'PumpX'. The
            // procedure returns 0 and does not return the new ID.
            migrationBuilder.Sql(@"
				ALTER PROCEDURE [dbo].[spCopyIdea]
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
									,[Sketch_PreID]
									,[Sketch_PostID]
									,[Sketch_FinishedID])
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
										(select distinct ID from IdeaStatus where Short = 'V') end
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
									,[Sketch_PreID]
									,[Sketch_PostID]
									,[Sketch_FinishedID]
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

				END   ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down writes back the earlier InsertDate. It does not touch spCopyIdea, so the
            // procedure body that Up set stays in place after the migration is reverted.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 1, 6, 8, 12, 55, 601, DateTimeKind.Local).AddTicks(5827));
        }
    }
}
