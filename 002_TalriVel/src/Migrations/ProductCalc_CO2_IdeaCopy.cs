/*
 * Converts product calculation data from time and cost columns to CO2 figures. Three Product
 * columns are dropped, two are renamed to CO2Item and CO2Process, and CO2 value and unit columns
 * are added to Product, IdeaItemPre and IdeaItemPost. It also adds an IsActive flag for project
 * employees, a cost target for products, and two optional links from Idea to IdeaRisk, each with
 * an index and a foreign key. Raw SQL then zeroes the renamed CO2 values, fills missing
 * procurement types and replaces spCopyIdea so that copies carry the new columns. The procedure
 * replacement writes to the added columns, so it has to run after every AddColumn call in Up.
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
    [Migration("20241114085252_ProductCalc_CO2_IdeaCopy")]
    public partial class ProductCalc_CO2_IdeaCopy : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping deletes the stored values of this column and the two that follow; nothing
            // in Up moves them into another column first.
            migrationBuilder.DropColumn(
                name: "PartsProduct",
                schema: "dbo",
                table: "Product");

            migrationBuilder.DropColumn(
                name: "ProcessTimePart",
                schema: "dbo",
                table: "Product");

            migrationBuilder.DropColumn(
                name: "TotalCostsWithTool",
                schema: "dbo",
                table: "Product");

            // RenameColumn keeps the column's SQL type and its data, so CO2Process still holds the
            // old process-time values until the Sql update further down sets it to 0 on every
            // Product row.
            migrationBuilder.RenameColumn(
                name: "ProcessTimeProduct",
                schema: "dbo",
                table: "Product",
                newName: "CO2Process");

            // This renamed column likewise holds the former process-cost values until that same
            // update resets it to 0.
            migrationBuilder.RenameColumn(
                name: "ProcessCostProd",
                schema: "dbo",
                table: "Product",
                newName: "CO2Item");

            // The column is NOT NULL with a default of true, so every ProjectEmployee row that
            // exists when it is added gets IsActive = 1, and so does any later insert that leaves
            // the column out.
            migrationBuilder.AddColumn<bool>(
                name: "IsActive",
                schema: "dbo",
                table: "ProjectEmployee",
                type: "bit",
                nullable: false,
                defaultValue: true);

            // nchar(3) is fixed length, so the default "kg" is stored padded with one trailing
            // space to three characters, and a unit text longer than three characters cannot be
            // stored here.
            migrationBuilder.AddColumn<string>(
                name: "CO2ItemUnit",
                schema: "dbo",
                table: "Product",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            // With both unit defaults set, every existing product starts with "kg" for its item
            // and its process CO2.
            migrationBuilder.AddColumn<string>(
                name: "CO2ProcessUnit",
                schema: "dbo",
                table: "Product",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            // decimal(18,3) keeps three digits after the point, so an entered 12.3456 is stored as
            // 12.346; existing products start with a target of 0.
            migrationBuilder.AddColumn<decimal>(
                name: "CostTarget",
                schema: "dbo",
                table: "Product",
                type: "decimal(18,3)",
                precision: 18,
                scale: 3,
                nullable: false,
                defaultValue: 0m);

            // real is single-precision floating point, unlike the decimal CostTarget, so these CO2
            // values are approximate; existing pre items get 0 and "kg" from the next three
            // columns.
            migrationBuilder.AddColumn<float>(
                name: "CO2Item",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "real",
                nullable: false,
                defaultValue: 0f);

            migrationBuilder.AddColumn<string>(
                name: "CO2ItemUnit",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            migrationBuilder.AddColumn<float>(
                name: "CO2Process",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "real",
                nullable: false,
                defaultValue: 0f);

            migrationBuilder.AddColumn<string>(
                name: "CO2ProcessUnit",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            // IdeaItemPost gets the same four CO2 columns, with the same types and defaults as
            // IdeaItemPre, which lets spCopyIdea copy them column for column.
            migrationBuilder.AddColumn<float>(
                name: "CO2Item",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "real",
                nullable: false,
                defaultValue: 0f);

            migrationBuilder.AddColumn<string>(
                name: "CO2ItemUnit",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            migrationBuilder.AddColumn<float>(
                name: "CO2Process",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "real",
                nullable: false,
                defaultValue: 0f);

            migrationBuilder.AddColumn<string>(
                name: "CO2ProcessUnit",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            // The column is nullable with no default, so existing ideas have no CO2 risk assigned
            // until one is set.
            migrationBuilder.AddColumn<int>(
                name: "RiskCO2ID",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "RiskRepairID",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: true);

            // Each new risk column gets its own non-unique index, which lookups and joins on that
            // column can use.
            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskCO2ID",
                schema: "dbo",
                table: "Idea",
                column: "RiskCO2ID");

            migrationBuilder.CreateIndex(
                name: "IX_Idea_RiskRepairID",
                schema: "dbo",
                table: "Idea",
                column: "RiskRepairID");

            // NoAction means that deleting an IdeaRisk row, or changing its ID, while an Idea
            // still points to it through RiskCO2ID is rejected by the database; the reference is
            // neither cascaded nor set to null.
            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskCO2ID",
                schema: "dbo",
                table: "Idea",
                column: "RiskCO2ID",
                principalSchema: "dbo",
                principalTable: "IdeaRisk",
                principalColumn: "ID",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            // The same rule applies to RiskRepairID; both keys reference IdeaRisk.ID, so one risk
            // row can be used by either column, or by both.
            migrationBuilder.AddForeignKey(
                name: "FK_Idea_IdeaRisk_RiskRepairID",
                schema: "dbo",
                table: "Idea",
                column: "RiskRepairID",
                principalSchema: "dbo",
                principalTable: "IdeaRisk",
                principalColumn: "ID",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);

            // new calculation from Process and Item to product totals
            migrationBuilder.Sql("update Product set CO2Item = 0, CO2Process = 0");

            // Only rows with no procurement type are changed; a product that already has a
            // ProcurementTypeID keeps it.
            migrationBuilder.Sql("update Product set ProcurementTypeID = 3 where ProcurementTypeID is null");

            // The replacement spCopyIdea creates a new idea from a live source idea, meaning
            // DeleteDate and OriginalID are null. It then copies the live pre items, post items,
            // variant restrictions, IdeaSecond rows, and assigned actions with their files. With
            // no @ProjectID, the copy stays in the same project as a variant: its status becomes
            // the one with Short 'V', and it keeps the variant totals and pre-item ProductIDs,
            // which otherwise become 0 and null. A cursor maps each old pre-item ID to its new ID,
            // so post items can point at the new rows through SourceItemID. A postfix "Copy" turns
            // "Bracket" into "Bracket Copy". Copied actions get StatusID 1 and reuse the same
            // Attached_FileID values.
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
						INSERT Action(ID, InsertUser, InsertDate, Description, Capacity, ClientID, StatusID, PriorityID)
						select @newActionID, @InsertUser, @insertDate, Description, Capacity, ClientID, 1, PriorityID	-- set status to open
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
				END");
        }
    }
}
