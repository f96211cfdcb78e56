/*
 * An Entity Framework Core migration for TordeBexContext. Going up, it makes three InnoPrincipleID
 * columns of Idea and Action.ResponsibleID nullable, adds the bit column
 * VariantCalculationCombined to Idea, creates a Settings table with one seeded row, and rewrites
 * the stored procedure spCopyIdea so copies carry the new column and link copied items. Down
 * undoes these steps, restoring the procedure before dropping the column it names. Both directions
 * drop the foreign key from Action.ResponsibleID to Employee before changing that column and
 * recreate it afterwards. Up recreates it without an onDelete argument, so EF Core's default
 * NoAction applies, while Down recreates it with Cascade.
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
    [Migration("20241011102120_LansavexSettings_TaskResponsible")]
    public partial class LansavexSettings_TaskResponsible : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQL Server will not alter a column that a foreign key constraint uses. The
            // constraint is therefore dropped before ResponsibleID is made nullable further down
            // and added back once that change is done.
            migrationBuilder.DropForeignKey(
                name: "FK_Action_Employee_ResponsibleID",
                schema: "dbo",
                table: "Action");

            // Only nullability changes here. The type stays int and existing values are kept, so
            // no data is rewritten.
            migrationBuilder.AlterColumn<int>(
                name: "InnoPrincipleID3",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // Same change as for InnoPrincipleID3: the column becomes nullable and keeps its
            // values.
            migrationBuilder.AlterColumn<int>(
                name: "InnoPrincipleID2",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // Last of the three InnoPrincipleID columns made nullable. Down reverses all three
            // with a default of 0.
            migrationBuilder.AlterColumn<int>(
                name: "InnoPrincipleID1",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");

            // Not null with a default of true, so every Idea row that exists when the column is
            // added gets 1. The rewritten spCopyIdea below names this column and copies its value
            // into the new idea.
            migrationBuilder.AddColumn<bool>(
                name: "VariantCalculationCombined",
                schema: "dbo",
                table: "Idea",
                type: "bit",
                nullable: false,
                defaultValue: true);

            // Made nullable while its foreign key is dropped. After this an Action may have no
            // responsible Employee, since a foreign key is not checked for NULL values.
            migrationBuilder.AlterColumn<Guid>(
                name: "ResponsibleID",
                schema: "dbo",
                table: "Action",
                type: "uniqueidentifier",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // ID carries no identity annotation, so every insert must supply the ID itself; the
            // seed insert below uses 0. Apart from the key, the table holds the single bit column
            // IdeaVariantCalculationCombined.
            migrationBuilder.CreateTable(
                name: "Settings",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false),
                    IdeaVariantCalculationCombined = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // The key is on ID alone, so only one row with ID 0 can exist. A second run of
                    // the seed insert against the same table would be rejected.
                    table.PrimaryKey("PK_Settings", x => x.ID);
                });

            // Recreated on the now nullable column with no onDelete argument, so NoAction applies.
            // Deleting an Employee that an Action still names as responsible is refused instead of
            // deleting that Action, unlike the key that Down restores.
            migrationBuilder.AddForeignKey(
                name: "FK_Action_Employee_ResponsibleID",
                schema: "dbo",
                table: "Action",
                column: "ResponsibleID",
                principalSchema: "dbo",
                principalTable: "Employee",
                principalColumn: "ID");
            
            // Seeds the single Settings row with ID 0 and IdeaVariantCalculationCombined = 1, the
            // same true value the new Idea column defaults to. This must run after CreateTable
            // above.
            migrationBuilder.Sql("insert Settings(ID,IdeaVariantCalculationCombined) values(0,1)");
            
            // spCopyIdea copies one idea under a new ID, reading only rows with no DeleteDate and
            // no OriginalID. With @ProjectID null, the copy stays in the source project as a
            // variant: StatusID becomes IdeaStatus 'V', and the _Variants_Buff totals and pre-item
            // ProductIDs are kept. With a project given, StatusID is kept, the totals become 0 and
            // ProductIDs become null. A postfix longer than one character gains a leading space,
            // so 'copy' becomes ' copy'. A cursor copies pre items so that @tPreIDs pairs each old
            // ID with its new one. Copied post items then take the new SourceItemID, or null when
            // no pre item matches.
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
									,[VariantCalculationCombined])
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
						INSERT IdeaItemPre(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,ProductID,SortOrder,AssemblyInvestCur,LaborCostCur,ManuInvestCur,PartCostCur,PartWeightUnit)
						select @newPreID, @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,case when @bVariant = 0 then null else ProductID end,SortOrder,AssemblyInvestCur,LaborCostCur,ManuInvestCur,PartCostCur,PartWeightUnit
						from IdeaItemPre
						where ID = @preID
						-- get next pre item
						fetch curPre into @preID
					end
					close curPre
					deallocate curPre

					-- copy post conditions and map source item IDs
					INSERT IdeaItemPost(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,NotApplicable,SortOrder,AssemblyInvestCur,LaborCostCur,ManuInvestCur,PartCostCur,PartWeightUnit,SourceItemID)
					select NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,NotApplicable,SortOrder,AssemblyInvestCur,LaborCostCur,ManuInvestCur,PartCostCur,PartWeightUnit,X.[newID]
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

					return 0
				END");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first for the same reason as in Up: SQL Server refuses to alter
            // ResponsibleID while the constraint exists, and the column is made required again
            // below.
            migrationBuilder.DropForeignKey(
                name: "FK_Action_Employee_ResponsibleID",
                schema: "dbo",
                table: "Action");

            // Dropping the table also removes the default row.
            migrationBuilder.DropTable(
                name: "Settings",
                schema: "dbo");

            // spCopyIdea gets back its text from before Up (IdeaItemPreProduct's), which does not
            // name VariantCalculationCombined, so copying an idea works once the column is gone.
            migrationBuilder.Sql("ALTER PROCEDURE [dbo].[spCopyIdea]\r\n\t\t\t\t\t@IdeaID as uniqueidentifier,\r\n\t\t\t\t\t@ProjectID as uniqueidentifier = null,\r\n\t\t\t\t\t@InsertUser as nvarchar(50),\r\n\t\t\t\t\t@IdeaPostFix as nvarchar(50) = ''\r\n\t\t\t\tAS\r\n\t\t\t\tBEGIN\r\n\t\t\t\t\t-- SET NOCOUNT ON added to prevent extra result sets from\r\n\t\t\t\t\t-- interfering with SELECT statements.\r\n\t\t\t\t\tSET NOCOUNT ON;\r\n\r\n\t\t\t\t\tdeclare @newIdeaId as uniqueidentifier\r\n\t\t\t\t\tdeclare @insertDate datetime\r\n\t\t\t\t\tdeclare @bVariant bit\r\n\r\n\t\t\t\t\t-- set copy parameters\r\n\t\t\t\t\tset @newIdeaId = NEWID()\r\n\t\t\t\t\tset @insertDate = GETDATE()\r\n\r\n\t\t\t\t\t-- if project id was not supplied, copy to same project\r\n\t\t\t\t\tif @ProjectID is null\r\n\t\t\t\t\tbegin\r\n\t\t\t\t\t\tselect @ProjectID = ProjectID\r\n\t\t\t\t\t\tfrom Idea\r\n\t\t\t\t\t\twhere ID = @IdeaID\r\n\t\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\t\tand OriginalID is null\r\n\t\t\t\t\t\t-- copy as variant\r\n\t\t\t\t\t\tset @bVariant = 1\r\n\t\t\t\t\tend\r\n\t\t\t\t\telse\r\n\t\t\t\t\tbegin\r\n\t\t\t\t\t\tset @bVariant = 0\r\n\t\t\t\t\tend\r\n\r\n\t\t\t\t\t-- check post fix for description\r\n\t\t\t\t\tif not @IdeaPostFix is null\r\n\t\t\t\t\t\tif len(@IdeaPostFix) > 1\r\n\t\t\t\t\t\t\tif left(@IdeaPostFix,1) <> ' '\r\n\t\t\t\t\t\t\t\tset @IdeaPostFix = ' ' + @IdeaPostFix\r\n\r\n\t\t\t\t\t-- copy idea\r\n\t\t\t\t\tINSERT Idea (\t[ID]\r\n\t\t\t\t\t\t\t\t\t,[Number]\r\n\t\t\t\t\t\t\t\t\t,[Description]\r\n\t\t\t\t\t\t\t\t\t,[Category]\r\n\t\t\t\t\t\t\t\t\t,[PreCondition]\r\n\t\t\t\t\t\t\t\t\t,[PostCondition]\r\n\t\t\t\t\t\t\t\t\t,[Protected]\r\n\t\t\t\t\t\t\t\t\t,[ImplementYear]\r\n\t\t\t\t\t\t\t\t\t,[DevSpendHours]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestCostsEstTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestDirectTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[ClientID]\r\n\t\t\t\t\t\t\t\t\t,[ProjectID]\r\n\t\t\t\t\t\t\t\t\t,[RiskFunctionID]\r\n\t\t\t\t\t\t\t\t\t,[RiskCostID]\r\n\t\t\t\t\t\t\t\t\t,[RiskTimeID]\r\n\t\t\t\t\t\t\t\t\t,[RiskWeightID]\r\n\t\t\t\t\t\t\t\t\t,[StatusID]\r\n\t\t\t\t\t\t\t\t\t,[InsertUser]\r\n\t\t\t\t\t\t\t\t\t,[InsertDate]\r\n\t\t\t\t\t\t\t\t\t,[RelationID]\r\n\t\t\t\t\t\t\t\t\t,[DirectCosts]\r\n\t\t\t\t\t\t\t\t\t,[InvestmentCosts]\r\n\t\t\t\t\t\t\t\t\t,[Weight]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateAtCreationID]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateCompleteUntilID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PreID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PostID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_FinishedID])\r\n\t\t\t\t\t\t\tselect\t@newIdeaId\r\n\t\t\t\t\t\t\t\t\t,[Number]\r\n\t\t\t\t\t\t\t\t\t,[Description] + @IdeaPostFix\r\n\t\t\t\t\t\t\t\t\t,[Category]\r\n\t\t\t\t\t\t\t\t\t,[PreCondition]\r\n\t\t\t\t\t\t\t\t\t,[PostCondition]\r\n\t\t\t\t\t\t\t\t\t,[Protected]\r\n\t\t\t\t\t\t\t\t\t,[ImplementYear]\r\n\t\t\t\t\t\t\t\t\t,[DevSpendHours]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestCostsEstTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestDirectTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[ClientID]\r\n\t\t\t\t\t\t\t\t\t,@ProjectID\r\n\t\t\t\t\t\t\t\t\t,[RiskFunctionID]\r\n\t\t\t\t\t\t\t\t\t,[RiskCostID]\r\n\t\t\t\t\t\t\t\t\t,[RiskTimeID]\r\n\t\t\t\t\t\t\t\t\t,[RiskWeightID]\r\n\t\t\t\t\t\t\t\t\t,case when @bVariant = 0 then [StatusID] else \r\n\t\t\t\t\t\t\t\t\t\t(select distinct ID from IdeaStatus where Short = 'V') end\r\n\t\t\t\t\t\t\t\t\t,@InsertUser\r\n\t\t\t\t\t\t\t\t\t,@insertDate\r\n\t\t\t\t\t\t\t\t\t,[RelationID]\r\n\t\t\t\t\t\t\t\t\t,[DirectCosts]\r\n\t\t\t\t\t\t\t\t\t,[InvestmentCosts]\r\n\t\t\t\t\t\t\t\t\t,[Weight]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateAtCreationID]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateCompleteUntilID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PreID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PostID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_FinishedID]\r\n\t\t\t\t\t\t\tfrom Idea\r\n\t\t\t\t\t\t\twhere ID = @IdeaID\r\n\t\t\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\t\t\tand OriginalID is null\r\n\r\n\t\t\t\t\t-- copy pre conditions\r\n\t\t\t\t\tINSERT IdeaItemPre(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,ProductID,SortOrder)\r\n\t\t\t\t\tselect NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,ProductID,SortOrder\r\n\t\t\t\t\tfrom IdeaItemPre\r\n\t\t\t\t\twhere IdeaID = @IdeaID\r\n\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\tand OriginalID is null\r\n\r\n\t\t\t\t\t-- copy post conditions\r\n\t\t\t\t\tINSERT IdeaItemPost(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,NotApplicable,SortOrder)\r\n\t\t\t\t\tselect NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,NotApplicable,SortOrder\r\n\t\t\t\t\tfrom IdeaItemPost\r\n\t\t\t\t\twhere IdeaID = @IdeaID\r\n\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\tand OriginalID is null\r\n\r\n\t\t\t\t\treturn 0\r\n\t\t\t\tEND");

            // Each idea's own VariantCalculationCombined value is lost here. Running Up again
            // re-adds the column with 1 in every row.
            migrationBuilder.DropColumn(
                name: "VariantCalculationCombined",
                schema: "dbo",
                table: "Idea");

            // Made required again with a default of 0. The same change follows for
            // InnoPrincipleID2 and InnoPrincipleID1, reversing Up's three AlterColumn calls.
            migrationBuilder.AlterColumn<int>(
                name: "InnoPrincipleID3",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Required again with a default of 0, like InnoPrincipleID3 above.
            migrationBuilder.AlterColumn<int>(
                name: "InnoPrincipleID2",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Last of the three principle columns restored to not null with a default of 0.
            migrationBuilder.AlterColumn<int>(
                name: "InnoPrincipleID1",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);

            // Back to not null with the given default while the foreign key is still dropped. The
            // key is restored only after this change, at the end of Down.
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

            // Restored with Cascade. In the schema Down returns to, deleting an Employee also
            // deletes every Action that names it as responsible, unlike the NoAction key that Up
            // creates.
            migrationBuilder.AddForeignKey(
                name: "FK_Action_Employee_ResponsibleID",
                schema: "dbo",
                table: "Action",
                column: "ResponsibleID",
                principalSchema: "dbo",
                principalTable: "Employee",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
