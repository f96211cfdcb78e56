/*
 * Undoes the ProductManu migration's schema on SQL Server when Entity Framework Core rolls back
 * past it. Down drops the vExt_ProductManu view and rewrites six vExt_ views so their column lists
 * no longer name the columns about to be removed. It then drops the ProductManu table, a foreign
 * key and an index on Product, six columns across Project, Product and Idea, and finally changes
 * Product.CostTarget to decimal(18,3). The statements run in the order written, and that order
 * matters: views stop naming columns before those columns are dropped, and the key and index on
 * DFMHeadImageID go before that column does.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    internal partial class ProductManu : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // DROP VIEW has no IF EXISTS here, so if the view is already gone this statement
            // throws and the rest of Down does not run.
            migrationBuilder.Sql(@"DROP VIEW [dbo].[vExt_ProductManu]");


            // ALTER VIEW needs the view to exist and replaces its whole definition. The select
            // list omits Idea.Version, which is dropped further down; a view still naming a
            // dropped column would fail when queried. Each lookup view is joined on both ID and
            // ClientID, so a label only matches when it belongs to the idea's client. The joins
            // are left joins, so an idea with a missing or unmatched risk, status, state or
            // relation still appears, with nulls in those label columns.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_Idea] as
                select I.[ID], I.[Number], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], R1.Name_de as RiskFunction_de, R1.Name_en as RiskFunction_en, R1.Name_Client as RiskFunction_CL, I.[RiskCostID], R2.Name_de as RiskCost_de, R2.Name_en as RiskCost_en, R2.Name_Client as RiskCost_CL, 
                I.[RiskTimeID], R3.Name_de as RiskTime_de, R3.Name_en as RiskTime_en, R3.Name_Client as RiskTime_CL, I.[RiskWeightID], R4.Name_de as RiskWeight_de, R4.Name_en as RiskWeight_en, R4.Name_Client as RiskWeight_CL, I.[StatusID], 
                S.Short as StatusShort, S.Name_de as StatusName_de, S.Name_en as StatusName_en, S.Name_Client as StatusName_CL, S.IsClosed, I.StatusChangedUser, I.StatusChangedDate,  
                I.[InsertUser], I.[InsertDate], I.[RelationID], R.Name_de as Relation_de, R.Name_en as Relation_en, R.Name_Client as Relation_CL, 
                I.[DirectCosts], I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail,
                I.[ProjectStateAtCreationID], S1.Name as ProjectStateAtCreation_Name, S1.Description_de as ProjectStateAtCreation_Description_de, S1.Description_en as ProjectStateAtCreation_Description_en, S1.Description_Client as ProjectStateAtCreation_Description_CL, 
                I.[ProjectStateCompleteUntilID], S2.Name as ProjectStateCompleteUntil_Name, S2.Description_de as ProjectStateCompleteUntil_Description_de, S2.Description_en as ProjectStateCompleteUntil_Description_en, S2.Description_Client as ProjectStateCompleteUntil_Description_CL, 
                I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, 
                I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2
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
                and I.OriginalID is null");

            // Same Idea columns and the same DeleteDate and OriginalID filter as vExt_Idea, but
            // with no lookup joins, so only the raw IDs appear and every Idea row passing the
            // filter yields exactly one row. Version is likewise left out ahead of its drop.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSim] as
                select I.[ID], I.[Number], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], I.[RiskCostID], I.[RiskTimeID], I.[RiskWeightID], I.[StatusID], I.StatusChangedUser, I.StatusChangedDate,  I.[InsertUser], I.[InsertDate], I.[RelationID], I.[DirectCosts], 
                I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail, I.[ProjectStateAtCreationID], I.[ProjectStateCompleteUntilID],  I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, 
                I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2
                from Idea as I
                where I.DeleteDate is null
                and I.OriginalID is null");

            // Rewritten without Project.DFAAnalysis, which is dropped below; DFAFile is a
            // different column and stays. The four lookup joins match on ID and ClientID and are
            // left joins, so a project keeps its row when a lookup is missing. The two CASE
            // columns fall back to a product of yearly quantity and years only when the timeline
            // value is exactly 0. For example, with AmortManuQuant_Timeline 0, ManuQuantYears
            // 10000 and AmortYears 3, AmortManuQuant is 30000. If the timeline value were 12000,
            // it would be returned unchanged. A null timeline value does not equal 0, so it takes
            // the ELSE branch and yields null.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_Project] as
                select P.[ID], P.[Name], P.[Description], P.[Customer], P.[CreationDate], P.[RatioProject], P.[AmortYears], P.[ManuQuantYears], P.[AmortIdeas], P.[LifeCycleDuration], P.[SOP], P.[Keywords], P.[YearlyInterestRate], 
                P.[ManuRateCharacteristic], P.[RampUpSkale1], P.[RampUpSkale2], P.[ProdMaturity], P.[NewProduct], P.[NewTechnology], P.[CostPriorityID], C.Name_de as CostPriority_de, C.Name_en as CostPriority_en, C.Name_Client as CostPriority_CL, 
                P.[NoOfPartsConstr], P.[NoOfPartsProcure], P.[NoOfPartsOther], P.[SpecificGoals], P.[PriorityID], R.Name_de as Priority_de, R.Name_en as Priority_en, R.Name_Client as Priority_CL, P.[MainAssemblyLine], P.[TaktTime], 
                P.[YieldFirstTime], P.[YieldRolledThrough], P.[Rework], P.[Scrap], P.[ShiftModelName], P.[NoOfShifts], P.[ShiftDurationMin], P.[WorkdaysPerYear], P.[Efficiency], P.[HourlyRate], P.[HourlyRateDev], P.[TargetRTY], P.[TargetScrap], 
                P.[TargetRework], P.[ClientID], P.[ProjectStateID], S.Name as ProjectState_Name, S.Description_de as ProjectState_Description_de, S.Description_en as ProjectState_Description_en, S.Description_Client as ProjectState_Description_CL, 
                P.[ShiftModelID], M.Name_de as ShiftModel_Name_de, M.Description_de as ShiftModel_Description_de, M.Name_en as ShiftModel_Name_en, M.Description_en as ShiftModel_Description_en, M.Name_Client as ShiftModel_Name_CL, 
                M.Description_Client as ShiftModel_Description_CL, M.NoOfShifts as ShiftModel_NoOfShifts, M.ShiftDurationMin as ShiftModel_ShiftDurationMin, M.WorkdaysPerYear as ShiftModel_WorkdaysPerYear, P.[InsertUser], P.[InsertDate], 
                P.[Released], P.[AmortManuQuant_Timeline], P.[LifeCycleManuQuant_Timeline], P.Comment, P.Project_ImageID, P.StakeHolder_OrgUnitID, P.DFAFile, P.HourlyRateCur, P.HourlyRateDevCur,
                case when AmortManuQuant_Timeline = 0 then ManuQuantYears * AmortYears else AmortManuQuant_Timeline end as AmortManuQuant,
                case when LifeCycleManuQuant_Timeline = 0 then ManuQuantYears * LifeCycleDuration else LifeCycleManuQuant_Timeline end as LifeCycleManuQuant,
                ProjectCurrency, ProjectWeightUnit
                from Project as P
                left join vCostPriorityLC as C on C.ID = P.CostPriorityID and C.ClientID = P.ClientID
                left join vProjectPriorityLC as R on R.ID = P.PriorityID and R.ClientID = P.ClientID 
                left join vProjectStateLC as S on S.ID = P.[ProjectStateID] and S.ClientID = P.ClientID
                left join vShiftModelLC as M on M.ID = P.[ShiftModelID] and M.ClientID = P.ClientID 
                where P.DeleteDate is null
                and P.OriginalID is null");

            // Same Project columns, computed quantities and filter as vExt_Project, without the
            // lookup joins. DFAAnalysis is not listed, so the view stays valid after that column
            // is dropped below.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_ProjectSim] as
                select P.[ID], P.[Name], P.[Description], P.[Customer], P.[CreationDate], P.[RatioProject], P.[AmortYears], P.[ManuQuantYears], P.[AmortIdeas], P.[LifeCycleDuration], P.[SOP], P.[Keywords], P.[YearlyInterestRate], 
                P.[ManuRateCharacteristic], P.[RampUpSkale1], P.[RampUpSkale2], P.[ProdMaturity], P.[NewProduct], P.[NewTechnology], P.[CostPriorityID], P.[NoOfPartsConstr], P.[NoOfPartsProcure], P.[NoOfPartsOther], P.[SpecificGoals], 
                P.[PriorityID], P.[MainAssemblyLine], P.[TaktTime], P.[YieldFirstTime], P.[YieldRolledThrough], P.[Rework], P.[Scrap], P.[ShiftModelName], P.[NoOfShifts], P.[ShiftDurationMin], P.[WorkdaysPerYear], P.[Efficiency], 
                P.[HourlyRate], P.[HourlyRateDev], P.[TargetRTY], P.[TargetScrap], P.[TargetRework], P.[ClientID], P.[ProjectStateID], P.[ShiftModelID], P.[InsertUser], P.[InsertDate], P.[Released], P.[AmortManuQuant_Timeline], 
                P.[LifeCycleManuQuant_Timeline], P.Comment, P.Project_ImageID, P.StakeHolder_OrgUnitID, P.DFAFile, P.HourlyRateCur, P.HourlyRateDevCur,
                case when AmortManuQuant_Timeline = 0 then ManuQuantYears * AmortYears else AmortManuQuant_Timeline end as AmortManuQuant,
                case when LifeCycleManuQuant_Timeline = 0 then ManuQuantYears * LifeCycleDuration else LifeCycleManuQuant_Timeline end as LifeCycleManuQuant,
                ProjectCurrency, ProjectWeightUnit
                from Project as P
                where P.DeleteDate is null
                and P.OriginalID is null");

            // Rewritten so the select list does not name Product.DFMAnalysis, DFMFile,
            // DFMHeadImageID or EstimationLevel, all dropped below. Entry type, procurement type
            // and time type labels come from left joins keyed on ID and ClientID, so products with
            // no matching lookup still appear with null labels. CostTarget stays in the list; it
            // survives the later type change.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_Product] as
                SELECT P.[ID],P.[ProjectID],P.[ParentID],P.[SortKey],P.[PartNumber],P.[Name],P.[PartsRequired],P.[PartsLifetime],P.[TaktTime],P.[PartsProdQCorr],P.[PartsProdQCorrLifetime]
	                ,P.[HourlyRate],P.[Efficiency],P.[ManualWorkTime],P.[ProcessingTime],P.[ProcessingBatch],P.[WorkloadInventory],P.[ProcessTimeProductQCorr]
	                ,P.[ProcessTimeProductLifetime],P.[ProcessTimeProductQCorrLifetime],P.[ProcessCostProdEff],P.[ProcessCostProdLifetime],P.[ProcessCostProdQCorrLifetime],P.[ProcessCostProdTotal]
	                ,P.[ProcessCostProdQCorrLifetimeTotal],P.[PartCosts],P.[ProductCosts],P.[ToolInvestCosts],P.[AssemblyToolCosts],P.[TotalCostsWithToolLifetime],P.[TotalCostsWithToolQCorrLifetime]
	                ,P.[WeightPart],P.[Memo],P.[ManuMaterial],P.[ManuProcess],P.[RTYComponent],P.[ScrapShareComponent],P.[AvgReworkComponent],P.[RolledThroughputYield],P.[ScrapShare],P.[AvgRework]
	                ,P.[TimeRelease],P.[TimeReleasePerson],P.[ProzessingTime],P.[AssemblyDepreciation],P.[MachineInvest],P.[MachineHourlyRate],P.[UseMachineHourlyRate],P.[InsertUser],P.[InsertDate],P.[ClientID]
	                ,P.[ProductEntryTypeID], E.Name_de as ProductEntryTypeName_de, E.Name_en as ProductEntryTypeName_en, E.Name_Client as ProductEntryTypeName_CL
	                ,P.[ProcurementTypeID], R.Name_de as ProcurementTypeName_de, R.Name_en as ProcurementTypeName_en, R.Name_Client as ProcurementTypeName_CL
	                ,P.[TimeTypeID], T.Shortname as TimeTypeShortname, T.Description_de as TimeTypeDescription_de, T.Description_en as TimeTypeDescription_en, T.Description_Client as TimeTypeDescription_CL
	                ,P.CO2Process, P.CO2Item, P.CO2ItemUnit, P.CO2ProcessUnit, P.CostTarget
                FROM Product as P
                left join vProductEntryTypeLC as E on P.ProductEntryTypeID = E.ID and P.ClientID = E.ClientID
                left join vProcurementTypeLC as R on P.ProcurementTypeID = R.ID and P.ClientID = R.ClientID
                left join vTimeTypeLC as T on P.TimeTypeID = T.ID and P.ClientID = T.ClientID
                where P.DeleteDate is null
                and P.OriginalID is null");
            // Mirror of vExt_Product without the three lookup joins, exposing only the raw type
            // IDs. The same four Product columns are left out for the same reason.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_ProductSim] as
                SELECT P.[ID],P.[ProjectID],P.[ParentID],P.[SortKey],P.[PartNumber],P.[Name],P.[PartsRequired],P.[PartsLifetime],P.[TaktTime],P.[PartsProdQCorr],P.[PartsProdQCorrLifetime]
	                ,P.[HourlyRate],P.[Efficiency],P.[ManualWorkTime],P.[ProcessingTime],P.[ProcessingBatch],P.[WorkloadInventory],P.[ProcessTimeProductQCorr]
	                ,P.[ProcessTimeProductLifetime],P.[ProcessTimeProductQCorrLifetime],P.[ProcessCostProdEff],P.[ProcessCostProdLifetime],P.[ProcessCostProdQCorrLifetime],P.[ProcessCostProdTotal]
	                ,P.[ProcessCostProdQCorrLifetimeTotal],P.[PartCosts],P.[ProductCosts],P.[ToolInvestCosts],P.[AssemblyToolCosts],P.[TotalCostsWithToolLifetime],P.[TotalCostsWithToolQCorrLifetime]
	                ,P.[WeightPart],P.[Memo],P.[ManuMaterial],P.[ManuProcess],P.[RTYComponent],P.[ScrapShareComponent],P.[AvgReworkComponent],P.[RolledThroughputYield],P.[ScrapShare],P.[AvgRework]
	                ,P.[TimeRelease],P.[TimeReleasePerson],P.[ProzessingTime],P.[AssemblyDepreciation],P.[MachineInvest],P.[MachineHourlyRate],P.[UseMachineHourlyRate],P.[InsertUser],P.[InsertDate]
	                ,P.[ClientID],P.[ProductEntryTypeID],P.[ProcurementTypeID],P.[TimeTypeID], P.CO2Process, P.CO2Item, P.CO2ItemUnit, P.CO2ProcessUnit, P.CostTarget
                FROM Product as P
                where P.DeleteDate is null
                and P.OriginalID is null");
            // Removed before the DFMHeadImageID column is dropped, since SQL Server refuses to
            // drop a column a foreign key constraint still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_Product_BinaryData_DFMHeadImageID",
                schema: "dbo",
                table: "Product");

            // Drops the table and all rows in it. Nothing in this method copies that data
            // elsewhere first, so rolling back loses it.
            migrationBuilder.DropTable(
                name: "ProductManu",
                schema: "dbo");

            // SQL Server also refuses to drop a column an index still covers. This index on
            // Product must therefore go before DFMHeadImageID is dropped below.
            migrationBuilder.DropIndex(
                name: "IX_Product_DFMHeadImageID",
                schema: "dbo",
                table: "Product");

            // Safe to run now only because vExt_Project and vExt_ProjectSim were rewritten above
            // without this column. Any stored values are lost.
            migrationBuilder.DropColumn(
                name: "DFAAnalysis",
                schema: "dbo",
                table: "Project");

            // Only possible after vExt_Product and vExt_ProductSim stopped naming this column
            // above.
            migrationBuilder.DropColumn(
                name: "DFMAnalysis",
                schema: "dbo",
                table: "Product");

            // Same dependency on the product view rewrites; stored file values are discarded.
            migrationBuilder.DropColumn(
                name: "DFMFile",
                schema: "dbo",
                table: "Product");

            // Must follow the foreign key and index drops above. Otherwise SQL Server rejects the
            // drop because objects still depend on the column.
            migrationBuilder.DropColumn(
                name: "DFMHeadImageID",
                schema: "dbo",
                table: "Product");

            // Last of the four Product columns dropped here; the product views no longer reference
            // it.
            migrationBuilder.DropColumn(
                name: "EstimationLevel",
                schema: "dbo",
                table: "Product");

            // Allowed because vExt_Idea and vExt_IdeaSim were rewritten above without Version.
            migrationBuilder.DropColumn(
                name: "Version",
                schema: "dbo",
                table: "Idea");

            // Changes the column from decimal(18,2) to decimal(18,3), keeping it non-nullable.
            // Raising the scale while the precision stays 18 cuts the digits left of the point
            // from 16 to 15. Existing values gain a trailing zero, so 12.34 becomes 12.340. A
            // stored value with 16 integer digits, such as 1234567890123456.78, no longer fits,
            // and SQL Server raises an arithmetic overflow that stops the change.
            migrationBuilder.AlterColumn<decimal>(
                name: "CostTarget",
                schema: "dbo",
                table: "Product",
                type: "decimal(18,3)",
                precision: 18,
                scale: 3,
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18,2)",
                oldNullable: false);
        }
    }
}
