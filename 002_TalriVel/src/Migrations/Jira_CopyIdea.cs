/*
 * Redefines the stored procedure spCopyIdea, which duplicates one idea and its dependent rows
 * under a new ID. Up sends the whole ALTER PROCEDURE text through migrationBuilder.Sql, and Down
 * does nothing. Inside the procedure, rows are read as sources only when they have no DeleteDate
 * and no OriginalID. The idea row is copied first, then pre items one at a time, then post items,
 * variant restrictions and seconds, and last each assigned task with its assignment and files.
 * Every copied row gets the caller's @InsertUser and one @insertDate taken once at the start.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <summary>
    /// DbContext ties this migration to TordeBexContext, so EF Core tooling lists and applies it
    /// only for that context. EF sorts migrations by the ID string in the Migration attribute.
    /// After Up succeeds, EF records that ID in the migrations history table.
    /// </summary>
    [DbContext(typeof(TalriVel.DAL.TordeBexContext))]
    [Migration("20250404095542_Jira_CopyIdea")]
    public class Jira_CopyIdea : Migration
    {
        /// <summary>
        /// Up passes the procedure text to the database unchanged. Because the statement is an
        /// ALTER, spCopyIdea must already exist in dbo, or the migration fails. Passing false as
        /// the second argument leaves suppressTransaction off, so the statement runs inside the
        /// migration's transaction. Within the procedure, a postfix longer than one character gets
        /// a leading space before it is appended to the description. For example, postfix 'Copy'
        /// turns description 'Pump' into 'Pump Copy'. A one-character postfix is appended as is.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
			// When @ProjectID is null, the copy stays in the source idea's project as a variant.
			// StatusID becomes the IdeaStatus row whose Short is 'V', and the four _Variants_Buff
			// totals and each pre item's ProductID are kept. When @ProjectID is supplied, StatusID
			// is kept, but those totals are written as 0 and ProductID as null. The pre-item
			// cursor fills @tPreIDs before post items are inserted. Each post item's SourceItemID
			// is then remapped to its new pre item, or set to null when no pair matches. Copied
			// tasks get StatusID 1 and empty Sprint and feedback text. Their copied files keep the
			// same Attached_FileID.
			migrationBuilder.Sql(@"ALTER PROCEDURE [dbo].[spCopyIdea]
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
					declare @preID uniqueidentifier
					declare @newPreID uniqueidentifier
					declare @actionID uniqueidentifier
					declare @newActionID uniqueidentifier
					declare @tPreIDs table (ID uniqueidentifier, [newID] uniqueidentifier)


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
									,[RiskCostID]
									,[RiskTimeID]
									,[RiskWeightID]
									,[StatusID]
									,[InsertUser]
									,[InsertDate]
									,[RelationID]
									,[DirectCosts]
									,[InvestmentCosts]
									,[Weight]
									,[ProjectStateAtCreationID]
									,[ProjectStateCompleteUntilID]
									,[Sketch_PreID]
									,[Sketch_PostID]
									,[Sketch_FinishedID]
									,[TotalCostsLifeCycleByTime_Variants_Buff]
									,[TotalCostsLifeCyclePerProduct_Variants_Buff]
									,[TotalCostsAmortByTime_Variants_Buff]
									,[TotalCostsAmortPerProduct_Variants_Buff]
									,[HasItems]
									,[AdditionalExpenses]
									,[AdditionalExpensesCur]
									,[DevInvestCostsEstTotalPartCur]
									,[DevInvestDirectTotalPartCur]
									,[DirectCostsCur]
									,[InvestmentCostsCur]
									,[WeightUnit]
									,[Sketch_Post_Thumbnail]
									,[InnoPrincipleID1]
									,[InnoPrincipleID2]
									,[InnoPrincipleID3]
									,[VariantCalculationCombined]
									,[RiskCO2ID]
									,[RiskRepairID])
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
									,[RiskCostID]
									,[RiskTimeID]
									,[RiskWeightID]
									,case when @bVariant = 0 then [StatusID] else 
										(select distinct ID from IdeaStatus where Short = 'V') end
									,@InsertUser
									,@insertDate
									,[RelationID]
									,[DirectCosts]
									,[InvestmentCosts]
									,[Weight]
									,[ProjectStateAtCreationID]
									,[ProjectStateCompleteUntilID]
									,[Sketch_PreID]
									,[Sketch_PostID]
									,[Sketch_FinishedID]
									,case when @bVariant = 0 then 0 else [TotalCostsLifeCycleByTime_Variants_Buff] end
									,case when @bVariant = 0 then 0 else [TotalCostsLifeCyclePerProduct_Variants_Buff] end
									,case when @bVariant = 0 then 0 else [TotalCostsAmortByTime_Variants_Buff] end
									,case when @bVariant = 0 then 0 else [TotalCostsAmortPerProduct_Variants_Buff] end
									,[HasItems]
									,[AdditionalExpenses]
									,[AdditionalExpensesCur]
									,[DevInvestCostsEstTotalPartCur]
									,[DevInvestDirectTotalPartCur]
									,[DirectCostsCur]
									,[InvestmentCostsCur]
									,[WeightUnit]
									,[Sketch_Post_Thumbnail]
									,[InnoPrincipleID1]
									,[InnoPrincipleID2]
									,[InnoPrincipleID3]
									,[VariantCalculationCombined]
									,[RiskCO2ID]
									,[RiskRepairID]
							from Idea
							where ID = @IdeaID
							and DeleteDate is null
							and OriginalID is null


					-- copy pre conditions
					declare curPre cursor fast_forward for
						select ID
						from IdeaItemPre
						where IdeaID = @IdeaID
						and DeleteDate is null
						and OriginalID is null
					open curPre
					fetch curPre into @preID
					while @@fetch_status = 0
					begin
						-- map to new pre-ID
						set @newPreID = NEWID()
						insert @tPreIDs(ID, [newID]) values (@preID, @newPreID)
						-- copy row
						INSERT IdeaItemPre(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,ProductID,SortOrder,AssemblyInvestCur,LaborCostCur,ManuInvestCur,PartCostCur,PartWeightUnit,CO2Item,CO2ItemUnit,CO2Process,CO2ProcessUnit)
						select @newPreID, @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,case when @bVariant = 0 then null else ProductID end,SortOrder,AssemblyInvestCur,LaborCostCur,ManuInvestCur,PartCostCur,PartWeightUnit,CO2Item,CO2ItemUnit,CO2Process,CO2ProcessUnit
						from IdeaItemPre
						where ID = @preID
						-- get next pre item
						fetch curPre into @preID
					end
					close curPre
					deallocate curPre


					-- copy post conditions and map source item IDs
					INSERT IdeaItemPost(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,NotApplicable,SortOrder,AssemblyInvestCur,LaborCostCur,ManuInvestCur,PartCostCur,PartWeightUnit,CO2Item,CO2ItemUnit,CO2Process,CO2ProcessUnit,SourceItemID)
					select NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,NotApplicable,SortOrder,AssemblyInvestCur,LaborCostCur,ManuInvestCur,PartCostCur,PartWeightUnit,CO2Item,CO2ItemUnit,CO2Process,CO2ProcessUnit,X.[newID]
					from IdeaItemPost as P
					left join @tPreIDs as X on P.SourceItemID = X.ID
					where IdeaID = @IdeaID
					and DeleteDate is null
					and OriginalID is null

					-- copy variants
					INSERT IdeaVariantRestriction(ID, InsertUser, InsertDate, IdeaID, ProductVariantID, VariantShare, Comment)
					select NEWID(), @InsertUser, @insertDate, @newIdeaId, ProductVariantID, VariantShare, Comment
					from IdeaVariantRestriction
					where IdeaID = @IdeaID
					and DeleteDate is null
					and OriginalID is null

					-- copy seconds
					INSERT IdeaSecond(ID,IdeaID,InsertUser,InsertDate,Product,DirectCost,QuantityLC,LCYears,ToolUsage,AddToolingDirectCost,EngineerNeed,EngineerAddCost,AddToolingDirectCostCur,DirectCostCur,EngineerAddCostCur)
					select NEWID(),@newIdeaId,@InsertUser,@insertDate,Product,DirectCost,QuantityLC,LCYears,ToolUsage,AddToolingDirectCost,EngineerNeed,EngineerAddCost,AddToolingDirectCostCur,DirectCostCur,EngineerAddCostCur
					from IdeaSecond
					where IdeaID = @IdeaID
					and DeleteDate is null
					and OriginalID is null


					-- copy tasks with assignments and files
					declare curAction cursor fast_forward for
						select ActionID
 						from ActionAssign
						where IdeaID = @IdeaID
						and DeleteDate is null
						and OriginalID is null
					open curAction
					fetch curAction into @actionID
					while @@fetch_status = 0
					begin

						-- create new task ID
						set @newActionID = NEWID()

						-- copy task
						INSERT Action(ID, InsertUser, InsertDate, Description, Capacity, ClientID, StatusID, PriorityID, DetailedDescription, Sprint, FeedbackText, FeedbackUser)
						select @newActionID, @InsertUser, @insertDate, Description, Capacity, ClientID, 1, PriorityID, DetailedDescription, '', '', ''	-- set status to open
						from Action
						where ID = @actionID

						-- create assignment
						INSERT ActionAssign(ID, ActionID, IdeaID, InsertUser, InsertDate)
						select NEWID(), @newActionID, @newIdeaId, @InsertUser, @insertDate
						from ActionAssign
						where IdeaID = @IdeaID
						and ActionID = @actionID
						and DeleteDate is null
						and OriginalID is null

						-- copy files
						INSERT ActionFile(ID, ActionID, InsertUser, InsertDate, Description, OriginalFilename, Attached_FileID)
						select NEWID(), @newActionID, @InsertUser, @insertDate, Description, OriginalFilename, Attached_FileID
						from ActionFile
						where ActionID = @actionID
						and DeleteDate is null
						and OriginalID is null

						-- get next task
						fetch curAction into @actionID
					end
					close curAction
					deallocate curAction


					return 0
				END", false);
        }

        /// <summary>
        /// Down is empty, so reverting this migration leaves the altered spCopyIdea in place in the
        /// database. Only the migration's entry in the history table is removed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
    }
}
