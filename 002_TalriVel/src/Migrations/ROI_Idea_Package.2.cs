/*
 * Entity Framework Core migration for TordeBexContext that adds a month count called ROIMonths to
 * ideas and idea packages and creates a per-idea IdeaROI table. Up removes the InclProjectCalc
 * flag from IdeaSecond, gives Settings.UseIntegradedReports a database default of true, and adds
 * the two nullable ROIMonths columns. It then creates IdeaROI with its key, foreign key and index,
 * and rewrites four views so they select the new columns. Down undoes these steps in reverse
 * order. The raw SQL calls pass false for suppressTransaction, so they run inside the migration's
 * transaction along with the builder operations.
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
    [Migration("20260318092612_ROI_Idea_Package")]
    public partial class ROI_Idea_Package : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping InclProjectCalc discards its stored values in every IdeaSecond row. Down
            // adds the column back as a non-null bit with default false, so each existing row
            // comes back as false whatever it held before, and a round trip through Down and Up
            // cannot recover the old flags.
            migrationBuilder.DropColumn(
                name: "InclProjectCalc",
                table: "IdeaSecond",
                schema: "dbo");

            // Only the column's default changes; its type and nullability stay the same. On SQL
            // Server, EF creates a default constraint, so inserts that omit UseIntegradedReports
            // get true. Rows already in Settings keep their current value, including any false.
            // Down removes the default again by naming true as oldDefaultValue and giving no new
            // defaultValue.
            migrationBuilder.AlterColumn<bool>(
                name: "UseIntegradedReports",
                schema: "dbo",
                table: "Settings",
                type: "bit",
                nullable: false,
                defaultValue: true,
                oldClrType: typeof(bool),
                oldType: "bit");

            // The column is nullable and has no default, so every existing IdeaPackage row gets
            // NULL. Code that reads it must handle the missing value rather than assume zero.
            // vExt_IdeaPackage below selects this column by name, so the column has to exist
            // before that ALTER VIEW runs.
            migrationBuilder.AddColumn<int>(
                name: "ROIMonths",
                schema: "dbo",
                table: "IdeaPackage",
                type: "int",
                nullable: true);

            // Same shape as the IdeaPackage column: a nullable int, NULL for all existing Idea
            // rows. This column is distinct from the non-null ROIMonths in IdeaROI, which only
            // ever holds a value. It must be added before the three view rewrites that follow,
            // because each of them names I.ROIMonths, and SQL Server checks column names when it
            // parses ALTER VIEW.
            migrationBuilder.AddColumn<int>(
                name: "ROIMonths",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: true);

            // IdeaROI holds rows linked to an Idea. All five columns are NOT NULL, so an insert
            // must supply every value, and ID has no database default here, so the caller provides
            // the Guid. CostSavings is decimal(18,2): SQL Server rounds extra fractional digits on
            // conversion, so 1234.567 is stored as 1234.57. TotalCostsAmort and ROIMonths are
            // plain ints.
            migrationBuilder.CreateTable(
                name: "IdeaROI",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    IdeaID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TotalCostsAmort = table.Column<int>(type: "int", nullable: false),
                    CostSavings = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    ROIMonths = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is on the Guid ID alone, so nothing in the table stops
                    // several rows from pointing at the same IdeaID.
                    table.PrimaryKey("PK_IdeaROI", x => x.ID);
                    // Cascade delete means that deleting an Idea row removes all of its IdeaROI
                    // rows in the same statement. For example, deleting an idea with three ROI
                    // rows removes all three. Inserting an IdeaROI whose IdeaID has no matching
                    // Idea.ID fails, so the idea must be written first.
                    table.ForeignKey(
                        name: "FK_IdeaROI_Idea_IdeaID",
                        column: x => x.IdeaID,
                        principalSchema: "dbo",
                        principalTable: "Idea",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // The index on IdeaID is not unique, which matches the key rule above: an idea may own
            // any number of ROI rows. It speeds lookups by idea and the row search the cascade
            // delete makes when an Idea is removed.
            migrationBuilder.CreateIndex(
                name: "IX_IdeaROI_IdeaID",
                schema: "dbo",
                table: "IdeaROI",
                column: "IdeaID");

            // Only ROIMonths is added to the inner select; the outer "select *" then exposes it,
            // so it must stay in the derived table for vIdeaList to return it. A zero
            // AmortManuQuant or LifeCycleManuQuant in the outer division gives a null total for
            // that row, since NullIf turns the zero divisor into null.
            migrationBuilder.Sql(@"ALTER view [dbo].[vIdeaList] as
                select *,
                cast( I.DirectCosts + (I.InvestmentCosts / NullIf(I.AmortManuQuant, 0)) as decimal(18,2)) as TotalCostsAmort,
                cast( I.DirectCosts + (I.InvestmentCosts / NullIf(I.LifeCycleManuQuant, 0) ) as decimal(18,2)) as TotalCostsLifeCycle,
                cast( I.DirectCosts * I.LifeCycleManuQuant as decimal(18,2)) as DirectCostsLC,
                cast( I.DirectCosts * I.AmortManuQuant as decimal(18,2)) as DirectCostsAmort,
                cast( I.InvestmentCosts + I.DevCostsEst as decimal(18,2)) as InvestCostsTotal
                from (
	                select I.Number, IsNull(I.ImplementYear,'') as ImplementYear, I.Protected, S.Short, I.Description, 
	                case when IsNull(IC.DirectCosts,0) = 0 then I.DirectCosts else IC.DirectCosts end as DirectCosts,
	                case when IsNull(IC.InvestmentCosts,0) = 0 then I.InvestmentCosts else IC.InvestmentCosts end as InvestmentCosts,
	                cast( I.DevSpendHours * P.HourlyRateDev as decimal(18,2)) as DevCostsEst,
	                case when P.AmortManuQuant_Timeline = 0 then P.ManuQuantYears * P.AmortYears else P.AmortManuQuant_Timeline end as AmortManuQuant,
	                case when P.LifeCycleManuQuant_Timeline = 0 then P.ManuQuantYears * P.LifeCycleDuration else P.LifeCycleManuQuant_Timeline end as LifeCycleManuQuant,
	                IsNull(I.RiskFunctionID,'') as RiskFunctionID, 
	                IsNull(I.RiskTimeID,'') as RiskTimeID, 
	                IsNull(I.RiskCostID,'') as RiskCostID, 
	                IsNull(I.RiskWeightID,'') as RiskWeightID, 
	                I.Category, I.ProjectID, I.ID as IdeaID, I.ROIMonths,
	                I.PreCondition, I.PostCondition, I.Weight, BC.Data as Logo, I.AdditionalExpenses
	                from Idea as I
	                join vIdeaStatusL as S on I.StatusID = S.ID
	                join Project as P on I.ProjectID = P.ID
                    join Client AS C ON P.ClientID = C.ID
	                left join vIdeaItem_Costs as IC on I.ID = IC.IdeaID
		            left join BinaryData as BC on C.CompanyLogoID = BC.ID
	                where I.OriginalID IS NULL
	                and I.DeleteUser IS NULL
	                and P.OriginalID IS NULL
	                and P.DeleteUser IS NULL
	                and S.IsClosed = 0
                ) as I", false);

            // ALTER VIEW replaces the whole definition, so the full column list is repeated and
            // ROIMonths is appended at the end. This view reads only from Idea and keeps rows
            // where DeleteDate is null and OriginalID is null. The copy in Down must stay
            // identical apart from the missing ROIMonths, or a rollback would change more than
            // this migration added.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSim] as
                select I.[ID], I.[Number], I.[Version], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], I.[RiskCostID], I.[RiskTimeID], I.[RiskWeightID], I.[StatusID], I.StatusChangedUser, I.StatusChangedDate,  I.[InsertUser], I.[InsertDate], I.[RelationID], I.[DirectCosts], 
                I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail, I.[ProjectStateAtCreationID], I.[ProjectStateCompleteUntilID],  I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, 
                I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3, I.RejectReason,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2,
                I.HasItems, I.Features, I.[Function], I.FunctionCarrier, I.Restrictions, I.ROIMonths
                from Idea as I
                where I.DeleteDate is null
                and I.OriginalID is null", false);

            // Each lookup is a left join on both the lookup ID and the idea's ClientID, so an idea
            // with no matching risk, status, state or relation entry still appears, with NULL
            // names. If a lookup view returned two rows for the same ID and ClientID, the idea
            // would appear once per match. ROIMonths is added as the last selected column.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_Idea] as
                select I.[ID], I.[Number], I.[Version], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], R1.Name_de as RiskFunction_de, R1.Name_en as RiskFunction_en, R1.Name_Client as RiskFunction_CL, I.[RiskCostID], R2.Name_de as RiskCost_de, R2.Name_en as RiskCost_en, R2.Name_Client as RiskCost_CL, 
                I.[RiskTimeID], R3.Name_de as RiskTime_de, R3.Name_en as RiskTime_en, R3.Name_Client as RiskTime_CL, I.[RiskWeightID], R4.Name_de as RiskWeight_de, R4.Name_en as RiskWeight_en, R4.Name_Client as RiskWeight_CL, I.[StatusID], 
                S.Short as StatusShort, S.Name_de as StatusName_de, S.Name_en as StatusName_en, S.Name_Client as StatusName_CL, S.IsClosed, I.StatusChangedUser, I.StatusChangedDate,  
                I.[InsertUser], I.[InsertDate], I.[RelationID], R.Name_de as Relation_de, R.Name_en as Relation_en, R.Name_Client as Relation_CL, 
                I.[DirectCosts], I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail,
                I.[ProjectStateAtCreationID], S1.Name as ProjectStateAtCreation_Name, S1.Description_de as ProjectStateAtCreation_Description_de, S1.Description_en as ProjectStateAtCreation_Description_en, S1.Description_Client as ProjectStateAtCreation_Description_CL, 
                I.[ProjectStateCompleteUntilID], S2.Name as ProjectStateCompleteUntil_Name, S2.Description_de as ProjectStateCompleteUntil_Description_de, S2.Description_en as ProjectStateCompleteUntil_Description_en, S2.Description_Client as ProjectStateCompleteUntil_Description_CL, 
                I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, 
                I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3, I.RejectReason,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2,
                I.HasItems, I.Features, I.[Function], I.FunctionCarrier, I.Restrictions, I.ROIMonths
                from Idea as I
                left join vIdeaRiskLC R1 on R1.ID = I.[RiskFunctionID] and R1.ClientID = I.ClientID
                left join vIdeaRiskLC R2 on R2.ID = I.[RiskCostID] and R2.ClientID = I.ClientID
                left join vIdeaRiskLC R3 on R3.ID = I.[RiskTimeID] and R3.ClientID = I.ClientID
                left join vIdeaRiskLC R4 on R4.ID = I.[RiskWeightID] and R4.ClientID = I.ClientID
                left join vIdeaStatusLC as S on S.ID = I.StatusID and S.ClientID = I.ClientID
                left join vProjectStateLC as S1 on S1.ID = I.[ProjectStateAtCreationID] and S1.ClientID = I.ClientID
                left join vProjectStateLC as S2 on S2.ID = I.[ProjectStateCompleteUntilID] and S2.ClientID = I.ClientID
                left join vIdeaRelationLC as R on I.RelationID = R.ID and R.ClientID = I.ClientID
                where I.DeleteDate is null
                and I.OriginalID is null", false);

            // The package view filters on DeleteDate and OriginalID, as the idea views do. It
            // places ROIMonths between AdditionalCosts and InsertUser, so any consumer that reads
            // columns by position sees the later columns shift by one.
            migrationBuilder.Sql(@"ALTER VIEW [dbo].[vExt_IdeaPackage] as
                SELECT [ID]
                      ,[Name]
                      ,[Comment]
                      ,[ProjectID]
                      ,[ExtraEffortHours]
                      ,[AdditionalCosts]
                      ,[ROIMonths]
                      ,[InsertUser]
                      ,[InsertDate]
                  FROM [dbo].[IdeaPackage]
                  where DeleteDate is null
                  and OriginalID is null", false);

            // This grant runs on every database this migration is applied to and needs the
            // TordeBexSPs principal and dbo.GetBinData to exist already, or the migration fails.
            // Down does not revoke it.
            migrationBuilder.Sql("GRANT EXECUTE ON OBJECT::dbo.GetBinData TO TordeBexSPs;");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down runs in reverse order, so the table created last in Up is dropped first.
            // Dropping it removes the foreign key to Idea along with every ROI row, and none of
            // that data is kept for a later Up.
            migrationBuilder.DropTable(
                name: "IdeaROI",
                schema: "dbo");

            // The views Up altered to select ROIMonths are restored to their earlier definitions
            // before the columns are dropped: vIdeaList as in IdeaListAddCosts, vExt_IdeaSim and
            // vExt_Idea as in IdeaSecond_Planner_DataSanitizer, vExt_IdeaPackage without ROIMonths.
            migrationBuilder.Sql(@"ALTER view [dbo].[vIdeaList] as
                select *,
                cast( I.DirectCosts + (I.InvestmentCosts / NullIf(I.AmortManuQuant, 0)) as decimal(18,2)) as TotalCostsAmort,
                cast( I.DirectCosts + (I.InvestmentCosts / NullIf(I.LifeCycleManuQuant, 0) ) as decimal(18,2)) as TotalCostsLifeCycle,
                cast( I.DirectCosts * I.LifeCycleManuQuant as decimal(18,2)) as DirectCostsLC,
                cast( I.DirectCosts * I.AmortManuQuant as decimal(18,2)) as DirectCostsAmort,
                cast( I.InvestmentCosts + I.DevCostsEst as decimal(18,2)) as InvestCostsTotal
                from (
	                select I.Number, IsNull(I.ImplementYear,'') as ImplementYear, I.Protected, S.Short, I.Description, 
	                case when IsNull(IC.DirectCosts,0) = 0 then I.DirectCosts else IC.DirectCosts end as DirectCosts,
	                case when IsNull(IC.InvestmentCosts,0) = 0 then I.InvestmentCosts else IC.InvestmentCosts end as InvestmentCosts,
	                cast( I.DevSpendHours * P.HourlyRateDev as decimal(18,2)) as DevCostsEst,
	                case when P.AmortManuQuant_Timeline = 0 then P.ManuQuantYears * P.AmortYears else P.AmortManuQuant_Timeline end as AmortManuQuant,
	                case when P.LifeCycleManuQuant_Timeline = 0 then P.ManuQuantYears * P.LifeCycleDuration else P.LifeCycleManuQuant_Timeline end as LifeCycleManuQuant,
	                IsNull(I.RiskFunctionID,'') as RiskFunctionID, 
	                IsNull(I.RiskTimeID,'') as RiskTimeID, 
	                IsNull(I.RiskCostID,'') as RiskCostID, 
	                IsNull(I.RiskWeightID,'') as RiskWeightID, 
	                I.Category, I.ProjectID, I.ID as IdeaID,
	                I.PreCondition, I.PostCondition, I.Weight, BC.Data as Logo, I.AdditionalExpenses
	                from Idea as I
	                join vIdeaStatusL as S on I.StatusID = S.ID
	                join Project as P on I.ProjectID = P.ID
                    join Client AS C ON P.ClientID = C.ID
	                left join vIdeaItem_Costs as IC on I.ID = IC.IdeaID
		            left join BinaryData as BC on C.CompanyLogoID = BC.ID
	                where I.OriginalID IS NULL
	                and I.DeleteUser IS NULL
	                and P.OriginalID IS NULL
	                and P.DeleteUser IS NULL
	                and S.IsClosed = 0
                ) as I", false);

            // This text matches the Up version of vExt_IdeaSim except that the last select line
            // ends at Restrictions. When either copy is edited, the other has to be changed the
            // same way.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSim] as
                select I.[ID], I.[Number], I.[Version], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], I.[RiskCostID], I.[RiskTimeID], I.[RiskWeightID], I.[StatusID], I.StatusChangedUser, I.StatusChangedDate,  I.[InsertUser], I.[InsertDate], I.[RelationID], I.[DirectCosts], 
                I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail, I.[ProjectStateAtCreationID], I.[ProjectStateCompleteUntilID],  I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, 
                I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3, I.RejectReason,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2,
                I.HasItems, I.Features, I.[Function], I.FunctionCarrier, I.Restrictions
                from Idea as I
                where I.DeleteDate is null
                and I.OriginalID is null", false);

            // This matches the Up version of vExt_Idea minus ROIMonths; the joins and filters are
            // unchanged, so rolling back only removes that one column from the view's output.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_Idea] as
                select I.[ID], I.[Number], I.[Version], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], R1.Name_de as RiskFunction_de, R1.Name_en as RiskFunction_en, R1.Name_Client as RiskFunction_CL, I.[RiskCostID], R2.Name_de as RiskCost_de, R2.Name_en as RiskCost_en, R2.Name_Client as RiskCost_CL, 
                I.[RiskTimeID], R3.Name_de as RiskTime_de, R3.Name_en as RiskTime_en, R3.Name_Client as RiskTime_CL, I.[RiskWeightID], R4.Name_de as RiskWeight_de, R4.Name_en as RiskWeight_en, R4.Name_Client as RiskWeight_CL, I.[StatusID], 
                S.Short as StatusShort, S.Name_de as StatusName_de, S.Name_en as StatusName_en, S.Name_Client as StatusName_CL, S.IsClosed, I.StatusChangedUser, I.StatusChangedDate,  
                I.[InsertUser], I.[InsertDate], I.[RelationID], R.Name_de as Relation_de, R.Name_en as Relation_en, R.Name_Client as Relation_CL, 
                I.[DirectCosts], I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail,
                I.[ProjectStateAtCreationID], S1.Name as ProjectStateAtCreation_Name, S1.Description_de as ProjectStateAtCreation_Description_de, S1.Description_en as ProjectStateAtCreation_Description_en, S1.Description_Client as ProjectStateAtCreation_Description_CL, 
                I.[ProjectStateCompleteUntilID], S2.Name as ProjectStateCompleteUntil_Name, S2.Description_de as ProjectStateCompleteUntil_Description_de, S2.Description_en as ProjectStateCompleteUntil_Description_en, S2.Description_Client as ProjectStateCompleteUntil_Description_CL, 
                I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, 
                I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3, I.RejectReason,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2,
                I.HasItems, I.Features, I.[Function], I.FunctionCarrier, I.Restrictions
                from Idea as I
                left join vIdeaRiskLC R1 on R1.ID = I.[RiskFunctionID] and R1.ClientID = I.ClientID
                left join vIdeaRiskLC R2 on R2.ID = I.[RiskCostID] and R2.ClientID = I.ClientID
                left join vIdeaRiskLC R3 on R3.ID = I.[RiskTimeID] and R3.ClientID = I.ClientID
                left join vIdeaRiskLC R4 on R4.ID = I.[RiskWeightID] and R4.ClientID = I.ClientID
                left join vIdeaStatusLC as S on S.ID = I.StatusID and S.ClientID = I.ClientID
                left join vProjectStateLC as S1 on S1.ID = I.[ProjectStateAtCreationID] and S1.ClientID = I.ClientID
                left join vProjectStateLC as S2 on S2.ID = I.[ProjectStateCompleteUntilID] and S2.ClientID = I.ClientID
                left join vIdeaRelationLC as R on I.RelationID = R.ID and R.ClientID = I.ClientID
                where I.DeleteDate is null
                and I.OriginalID is null", false);

            // This restores the package view with no ROIMonths, so the IdeaPackage column dropped
            // next is no longer referenced by any view this migration touches.
            migrationBuilder.Sql(@"ALTER VIEW [dbo].[vExt_IdeaPackage] as
                SELECT [ID]
                      ,[Name]
                      ,[Comment]
                      ,[ProjectID]
                      ,[ExtraEffortHours]
                      ,[AdditionalCosts]
                      ,[InsertUser]
                      ,[InsertDate]
                  FROM [dbo].[IdeaPackage]
                  where DeleteDate is null
                  and OriginalID is null", false);

            // Dropping the column deletes every stored package ROIMonths value; applying Up again
            // brings the column back as NULL for all rows.
            migrationBuilder.DropColumn(
                name: "ROIMonths",
                schema: "dbo",
                table: "IdeaPackage");

            // The same applies to Idea: the values are lost, and a reapplied Up starts every idea
            // at NULL.
            migrationBuilder.DropColumn(
                name: "ROIMonths",
                schema: "dbo",
                table: "Idea");

            // This removes the default of true that Up added and leaves the column a non-null bit.
            // Stored values are untouched, so rows inserted while the default was active keep true
            // after rollback.
            migrationBuilder.AlterColumn<bool>(
                name: "UseIntegradedReports",
                schema: "dbo",
                table: "Settings",
                type: "bit",
                nullable: false,
                oldClrType: typeof(bool),
                oldType: "bit",
                oldDefaultValue: true);

            // This is the reverse of Up's first step, so it runs last. Because the column is NOT
            // NULL, a default is needed to fill the rows that already exist, so every IdeaSecond
            // row gets false.
            migrationBuilder.AddColumn<bool>(
                name: "InclProjectCalc",
                schema: "dbo",
                table: "IdeaSecond",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }
    }
}
