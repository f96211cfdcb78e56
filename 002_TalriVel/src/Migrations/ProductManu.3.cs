/*
 * Extends the schema with manufacturing data per product. The Up migration adds analysis, file,
 * image and estimation columns to Product. It adds an analysis column to Project and a version
 * column to Idea, narrows Product.CostTarget to two decimal places, and creates the ProductManu
 * child table keyed to Product. The steps run in the order written, and that order matters: every
 * column and the new table exist before the indexes, foreign keys and views that use them. The raw
 * SQL at the end creates a filtered view over ProductManu and restates six existing views so that
 * they expose the new columns.
 */
using System;
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250819090950_ProductManu")]
    public partial class ProductManu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing Project rows simply get NULL and no default is
            // needed. vExt_Project and vExt_ProjectSim below select P.DFAAnalysis, so this column
            // has to exist before those ALTER VIEW statements run.
            migrationBuilder.AddColumn<string>(
                name: "DFAAnalysis",
                schema: "dbo",
                table: "Project",
                type: "nvarchar(max)",
                nullable: true);

            // Scale drops from 3 to 2 while precision stays 18, so the integer digits grow from 15
            // to 16 and no stored value overflows. SQL Server rounds the third decimal on
            // conversion, so 12.345 becomes 12.35 and 12.344 becomes 12.34. The oldClrType,
            // oldType, oldPrecision and oldScale arguments describe the column as it stood before
            // this change.
            migrationBuilder.AlterColumn<decimal>(
                name: "CostTarget",
                schema: "dbo",
                table: "Product",
                type: "decimal(18,2)",
                nullable: false,
                oldClrType: typeof(decimal),
                oldType: "decimal(18,3)",
                oldPrecision: 18,
                oldScale: 3);

            // Nullable text on existing Product rows, so no default is required. vExt_Product and
            // vExt_ProductSim return it later in this method.
            migrationBuilder.AddColumn<string>(
                name: "DFMAnalysis",
                schema: "dbo",
                table: "Product",
                type: "nvarchar(max)",
                nullable: true);

            // A NOT NULL column added to a table that already has rows needs a default, so every
            // existing product receives the defaultValue here. The column holds at most 256
            // characters, and vExt_Product and vExt_ProductSim select it.
            migrationBuilder.AddColumn<string>(
                name: "DFMFile",
                schema: "dbo",
                table: "Product",
                type: "nvarchar(256)",
                maxLength: 256,
                nullable: false,
                defaultValue: "");

            // Nullable GUID that later receives both an index and a foreign key to BinaryData.ID.
            // It is created nullable so that products without a head image keep NULL and still
            // pass the key check when the constraint is added.
            migrationBuilder.AddColumn<Guid>(
                name: "DFMHeadImageID",
                schema: "dbo",
                table: "Product",
                type: "uniqueidentifier",
                nullable: true);

            // Existing Product rows are filled with 1 so that the NOT NULL constraint holds at
            // once. vExt_Product and vExt_ProductSim then return EstimationLevel for every product
            // row they list.
            migrationBuilder.AddColumn<int>(
                name: "EstimationLevel",
                schema: "dbo",
                table: "Product",
                type: "int",
                nullable: false,
                defaultValue: 1);

            // Required text of up to 20 characters on Idea, with existing ideas filled from the
            // default. vExt_Idea and vExt_IdeaSim below select I.[Version], and those ALTER VIEW
            // statements fail unless this column is in place first.
            migrationBuilder.AddColumn<string>(
                name: "Version",
                schema: "dbo",
                table: "Idea",
                type: "nvarchar(20)",
                maxLength: 20,
                nullable: false,
                defaultValue: "");

            // Each ProductManu row belongs to one Product through ProductID, and SortKey orders
            // the rows for a product. Per-part cost and time amounts keep six decimal places,
            // while ToolingInvestment keeps two. WeightPerPart and CO2Item are approximate real
            // values. InsertUser and InsertDate are required, while DeleteUser, DeleteDate and
            // OriginalID are nullable. The view created below treats a row as current only while
            // DeleteDate and OriginalID are both NULL.
            migrationBuilder.CreateTable(
                name: "ProductManu",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProductID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: false),
                    SortKey = table.Column<int>(type: "int", nullable: false),
                    BatchSize = table.Column<int>(type: "int", nullable: false),
                    WeightPerPart = table.Column<float>(type: "real", nullable: false),
                    LifeVolume = table.Column<int>(type: "int", nullable: false),
                    MaterialCostPerPart = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    SetupCostPerPart = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    ProcessCostPerPart = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    RejectsCostPerPart = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    AdditionalCostPerPart = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    ToolingCostPerPart = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    ProcessTimePerPart = table.Column<decimal>(type: "decimal(18,6)", precision: 18, scale: 6, nullable: false),
                    ToolingInvestment = table.Column<decimal>(type: "decimal(18,2)", precision: 18, scale: 2, nullable: false),
                    CO2Item = table.Column<float>(type: "real", nullable: false),
                    InsertUser = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    InsertDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    DeleteUser = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    DeleteDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    OriginalID = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    // ID alone forms the key. No database default is declared for it, so every
                    // insert has to supply the GUID value.
                    table.PrimaryKey("PK_ProductManu", x => x.ID);
                    // Cascade delete means that removing a Product row also removes all of its
                    // ProductManu rows, including those with a DeleteDate or an OriginalID. An
                    // insert whose ProductID has no matching Product.ID is rejected.
                    table.ForeignKey(
                        name: "FK_ProductManu_Product_ProductID",
                        column: x => x.ProductID,
                        principalSchema: "dbo",
                        principalTable: "Product",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // SQL Server does not index foreign key columns automatically. This index supports
            // lookups by image and the key check made when BinaryData rows are deleted.
            migrationBuilder.CreateIndex(
                name: "IX_Product_DFMHeadImageID",
                schema: "dbo",
                table: "Product",
                column: "DFMHeadImageID");

            // Index on ProductID, so that reading a product's ProductManu rows, and the cascading
            // delete from Product, can seek rather than scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_ProductManu_ProductID",
                schema: "dbo",
                table: "ProductManu",
                column: "ProductID");

            // With NoAction, a BinaryData row that is still referenced by a product's
            // DFMHeadImageID cannot be deleted until that reference is cleared. Every non-null
            // DFMHeadImageID must match an existing BinaryData.ID. Existing rows are NULL here, so
            // adding the constraint cannot fail on them.
            migrationBuilder.AddForeignKey(
                name: "FK_Product_BinaryData_DFMHeadImageID",
                schema: "dbo",
                table: "Product",
                column: "DFMHeadImageID",
                principalSchema: "dbo",
                principalTable: "BinaryData",
                principalColumn: "ID",
                onDelete: ReferentialAction.NoAction);

            // CREATE VIEW fails if vExt_ProductManu already exists, whereas each ALTER VIEW that
            // follows fails if its view is missing. The view leaves out DeleteUser, DeleteDate and
            // OriginalID. It returns only rows where both DeleteDate and OriginalID are NULL, so a
            // row that has either value set never appears.
            migrationBuilder.Sql(@"CREATE VIEW [dbo].[vExt_ProductManu] as
                SELECT [ID], [ProductID], [Name], [SortKey], [BatchSize], [WeightPerPart], [LifeVolume], [MaterialCostPerPart], [SetupCostPerPart], [ProcessCostPerPart], [RejectsCostPerPart], 
	                  [AdditionalCostPerPart], [ToolingCostPerPart], [ProcessTimePerPart], [ToolingInvestment], [CO2Item], [InsertUser], [InsertDate]
                FROM ProductManu
                where DeleteDate is null
                and OriginalID is null");

            // ALTER VIEW replaces the whole definition, so the full column list is restated here,
            // and any column left out of it would disappear from the view. This definition now
            // includes I.[Version]. Each lookup is a left join on both ID and ClientID, so an idea
            // with no match for its own client still appears, with NULL in the joined name
            // columns.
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

            // Uses the same idea columns and the same DeleteDate and OriginalID filter as
            // vExt_Idea, including Version. The risk, status, relation and project-state IDs are
            // returned raw with no joins, so none of the localized name or description columns
            // exist in this view.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSim] as
                select I.[ID], I.[Number], I.[Version], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], I.[RiskCostID], I.[RiskTimeID], I.[RiskWeightID], I.[StatusID], I.StatusChangedUser, I.StatusChangedDate,  I.[InsertUser], I.[InsertDate], I.[RelationID], I.[DirectCosts], 
                I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail, I.[ProjectStateAtCreationID], I.[ProjectStateCompleteUntilID],  I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, 
                I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2
                from Idea as I
                where I.DeleteDate is null
                and I.OriginalID is null");

            // Adds P.DFAAnalysis to the project view. Each CASE column falls back to yearly
            // quantity times years when the timeline value is 0. With AmortManuQuant_Timeline 0,
            // ManuQuantYears 1000 and AmortYears 3, AmortManuQuant is 3000; with a timeline value
            // of 5000, the result is 5000. A NULL timeline value does not equal 0, so it takes the
            // ELSE branch and yields NULL.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_Project] as
                select P.[ID], P.[Name], P.[Description], P.[Customer], P.[CreationDate], P.[RatioProject], P.[AmortYears], P.[ManuQuantYears], P.[AmortIdeas], P.[LifeCycleDuration], P.[SOP], P.[Keywords], P.[YearlyInterestRate], 
                P.[ManuRateCharacteristic], P.[RampUpSkale1], P.[RampUpSkale2], P.[ProdMaturity], P.[NewProduct], P.[NewTechnology], P.[CostPriorityID], C.Name_de as CostPriority_de, C.Name_en as CostPriority_en, C.Name_Client as CostPriority_CL, 
                P.[NoOfPartsConstr], P.[NoOfPartsProcure], P.[NoOfPartsOther], P.[SpecificGoals], P.[PriorityID], R.Name_de as Priority_de, R.Name_en as Priority_en, R.Name_Client as Priority_CL, P.[MainAssemblyLine], P.[TaktTime], 
                P.[YieldFirstTime], P.[YieldRolledThrough], P.[Rework], P.[Scrap], P.[ShiftModelName], P.[NoOfShifts], P.[ShiftDurationMin], P.[WorkdaysPerYear], P.[Efficiency], P.[HourlyRate], P.[HourlyRateDev], P.[TargetRTY], P.[TargetScrap], 
                P.[TargetRework], P.[ClientID], P.[ProjectStateID], S.Name as ProjectState_Name, S.Description_de as ProjectState_Description_de, S.Description_en as ProjectState_Description_en, S.Description_Client as ProjectState_Description_CL, 
                P.[ShiftModelID], M.Name_de as ShiftModel_Name_de, M.Description_de as ShiftModel_Description_de, M.Name_en as ShiftModel_Name_en, M.Description_en as ShiftModel_Description_en, M.Name_Client as ShiftModel_Name_CL, 
                M.Description_Client as ShiftModel_Description_CL, M.NoOfShifts as ShiftModel_NoOfShifts, M.ShiftDurationMin as ShiftModel_ShiftDurationMin, M.WorkdaysPerYear as ShiftModel_WorkdaysPerYear, P.[InsertUser], P.[InsertDate], 
                P.[Released], P.[AmortManuQuant_Timeline], P.[LifeCycleManuQuant_Timeline], P.Comment, P.Project_ImageID, P.StakeHolder_OrgUnitID, P.DFAFile, P.DFAAnalysis, P.HourlyRateCur, P.HourlyRateDevCur,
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

            // Uses the same project columns, filter and CASE fallbacks as vExt_Project, but
            // returns the lookup IDs without joins. The CASE arithmetic has to stay identical in
            // both views for their AmortManuQuant and LifeCycleManuQuant values to agree.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_ProjectSim] as
                select P.[ID], P.[Name], P.[Description], P.[Customer], P.[CreationDate], P.[RatioProject], P.[AmortYears], P.[ManuQuantYears], P.[AmortIdeas], P.[LifeCycleDuration], P.[SOP], P.[Keywords], P.[YearlyInterestRate], 
                P.[ManuRateCharacteristic], P.[RampUpSkale1], P.[RampUpSkale2], P.[ProdMaturity], P.[NewProduct], P.[NewTechnology], P.[CostPriorityID], P.[NoOfPartsConstr], P.[NoOfPartsProcure], P.[NoOfPartsOther], P.[SpecificGoals], 
                P.[PriorityID], P.[MainAssemblyLine], P.[TaktTime], P.[YieldFirstTime], P.[YieldRolledThrough], P.[Rework], P.[Scrap], P.[ShiftModelName], P.[NoOfShifts], P.[ShiftDurationMin], P.[WorkdaysPerYear], P.[Efficiency], 
                P.[HourlyRate], P.[HourlyRateDev], P.[TargetRTY], P.[TargetScrap], P.[TargetRework], P.[ClientID], P.[ProjectStateID], P.[ShiftModelID], P.[InsertUser], P.[InsertDate], P.[Released], P.[AmortManuQuant_Timeline], 
                P.[LifeCycleManuQuant_Timeline], P.Comment, P.Project_ImageID, P.StakeHolder_OrgUnitID, P.DFAFile, P.DFAAnalysis, P.HourlyRateCur, P.HourlyRateDevCur,
                case when AmortManuQuant_Timeline = 0 then ManuQuantYears * AmortYears else AmortManuQuant_Timeline end as AmortManuQuant,
                case when LifeCycleManuQuant_Timeline = 0 then ManuQuantYears * LifeCycleDuration else LifeCycleManuQuant_Timeline end as LifeCycleManuQuant,
                ProjectCurrency, ProjectWeightUnit
                from Project as P
                where P.DeleteDate is null
                and P.OriginalID is null");

            // Adds CostTarget, DFMFile, DFMAnalysis and EstimationLevel to the product view. After
            // the AlterColumn above, CostTarget carries two decimal places. Lookups are left joins
            // on both the type ID and ClientID, so unmatched products still appear with NULL
            // names. Rows are limited to those with no DeleteDate and no OriginalID.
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
	                ,P.CO2Process, P.CO2Item, P.CO2ItemUnit, P.CO2ProcessUnit, P.CostTarget, P.DFMFile, P.DFMAnalysis, P.EstimationLevel
                FROM Product as P
                left join vProductEntryTypeLC as E on P.ProductEntryTypeID = E.ID and P.ClientID = E.ClientID
                left join vProcurementTypeLC as R on P.ProcurementTypeID = R.ID and P.ClientID = R.ClientID
                left join vTimeTypeLC as T on P.TimeTypeID = T.ID and P.ClientID = T.ClientID
                where P.DeleteDate is null
                and P.OriginalID is null");

            // Mirrors the columns and filter of vExt_Product, including the four new columns. It
            // returns ProductEntryTypeID, ProcurementTypeID and TimeTypeID as raw IDs, without the
            // joined name and description columns.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_ProductSim] as
                SELECT P.[ID],P.[ProjectID],P.[ParentID],P.[SortKey],P.[PartNumber],P.[Name],P.[PartsRequired],P.[PartsLifetime],P.[TaktTime],P.[PartsProdQCorr],P.[PartsProdQCorrLifetime]
	                ,P.[HourlyRate],P.[Efficiency],P.[ManualWorkTime],P.[ProcessingTime],P.[ProcessingBatch],P.[WorkloadInventory],P.[ProcessTimeProductQCorr]
	                ,P.[ProcessTimeProductLifetime],P.[ProcessTimeProductQCorrLifetime],P.[ProcessCostProdEff],P.[ProcessCostProdLifetime],P.[ProcessCostProdQCorrLifetime],P.[ProcessCostProdTotal]
	                ,P.[ProcessCostProdQCorrLifetimeTotal],P.[PartCosts],P.[ProductCosts],P.[ToolInvestCosts],P.[AssemblyToolCosts],P.[TotalCostsWithToolLifetime],P.[TotalCostsWithToolQCorrLifetime]
	                ,P.[WeightPart],P.[Memo],P.[ManuMaterial],P.[ManuProcess],P.[RTYComponent],P.[ScrapShareComponent],P.[AvgReworkComponent],P.[RolledThroughputYield],P.[ScrapShare],P.[AvgRework]
	                ,P.[TimeRelease],P.[TimeReleasePerson],P.[ProzessingTime],P.[AssemblyDepreciation],P.[MachineInvest],P.[MachineHourlyRate],P.[UseMachineHourlyRate],P.[InsertUser],P.[InsertDate]
	                ,P.[ClientID],P.[ProductEntryTypeID],P.[ProcurementTypeID],P.[TimeTypeID], P.CO2Process, P.CO2Item, P.CO2ItemUnit, P.CO2ProcessUnit, P.CostTarget, P.DFMFile, P.DFMAnalysis
                    ,P.EstimationLevel
                FROM Product as P
                where P.DeleteDate is null
                and P.OriginalID is null");
        }
    }
}
