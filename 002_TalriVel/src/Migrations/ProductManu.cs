/*
 * Changes the database schema behind TordeBexContext in the dbo schema, in one ordered run of Up.
 * Project, Product and Idea get new columns, and Product.CostTarget loses one decimal place. A
 * ProductManu child table is created under Product, with its index and a cascading foreign key,
 * and Product gains an optional link to BinaryData. Last, the vExt_ views are created or
 * redefined; they must come after the column work because SQL Server rejects a view that names a
 * column that does not exist yet. Every view keeps only rows whose DeleteDate and OriginalID are
 * both null.
 */
#nullable disable

using System;
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250819090950_ProductManu")]
    // internal: the entity TalriVel.Models.ProductManu has the same name; other assemblies see only the entity.
    internal partial class ProductManu : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable nvarchar(max), so existing Project rows simply get NULL and no default is
            // needed. vExt_Project and vExt_ProjectSim further down select P.DFAAnalysis, so this
            // column has to exist before those ALTER VIEW statements run.
            migrationBuilder.AddColumn<string>(
                name: "DFAAnalysis",
                schema: "dbo",
                table: "Project",
                type: "nvarchar(max)",
                nullable: true);

            // Precision stays 18 while the scale drops from 3 to 2, so the room for digits before
            // the point grows from 15 to 16 and no stored value can overflow. SQL Server rounds
            // the stored values to two places during the conversion, e.g. 12.345 becomes 12.35 and
            // 7.004 becomes 7.00. vExt_Product and vExt_ProductSim expose the new scale.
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

            // Nullable text, so rows already in Product get NULL. Both product views below select
            // P.DFMAnalysis, which ties this step to the view redefinitions at the end.
            migrationBuilder.AddColumn<string>(
                name: "DFMAnalysis",
                schema: "dbo",
                table: "Product",
                type: "nvarchar(max)",
                nullable: true);

            // The column is NOT NULL, so SQL Server needs a value for every Product row that
            // already exists. The empty-string default supplies it and stays as the column default
            // for inserts that leave DFMFile out. The length cap of 256 is set both in the SQL
            // type and through maxLength, so the model and the column agree.
            migrationBuilder.AddColumn<string>(
                name: "DFMFile",
                schema: "dbo",
                table: "Product",
                type: "nvarchar(256)",
                maxLength: 256,
                nullable: false,
                defaultValue: "");

            // Nullable, so a product without this reference stores NULL. The index and the foreign
            // key to BinaryData created further down both name this column and would fail if they
            // ran before this step.
            migrationBuilder.AddColumn<Guid>(
                name: "DFMHeadImageID",
                schema: "dbo",
                table: "Product",
                type: "uniqueidentifier",
                nullable: true);

            // Non-null with a default of 1, so every existing Product row starts at 1 rather than
            // 0. The same default applies to inserts that omit the column.
            migrationBuilder.AddColumn<int>(
                name: "EstimationLevel",
                schema: "dbo",
                table: "Product",
                type: "int",
                nullable: false,
                defaultValue: 1);

            // NOT NULL, so existing Idea rows are filled with the empty-string default; values
            // longer than 20 characters are rejected. vExt_Idea and vExt_IdeaSim select
            // I.[Version], so this column must exist before they are altered.
            migrationBuilder.AddColumn<string>(
                name: "Version",
                schema: "dbo",
                table: "Idea",
                type: "nvarchar(20)",
                maxLength: 20,
                nullable: false,
                defaultValue: "");

            // Each row belongs to exactly one Product through the required ProductID. The per-part
            // cost and time columns use decimal(18,6), so a value such as 0.000125 is stored
            // exactly, while ToolingInvestment keeps only two places. WeightPerPart and CO2Item
            // are real, a single-precision float with about seven significant digits, so they are
            // not exact. ID has no database default, so every insert must supply it. InsertUser
            // and InsertDate are required; DeleteUser, DeleteDate and OriginalID are nullable and
            // are what the vExt_ProductManu filter tests.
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
                    // The primary key on ID makes duplicate IDs fail on insert.
                    table.PrimaryKey("PK_ProductManu", x => x.ID);
                    // Cascade means a physical DELETE of a Product row also removes its
                    // ProductManu rows. Setting DeleteDate on a Product is only an update, so it
                    // leaves the ProductManu rows untouched.
                    table.ForeignKey(
                        name: "FK_ProductManu_Product_ProductID",
                        column: x => x.ProductID,
                        principalSchema: "dbo",
                        principalTable: "Product",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // An index on the new referencing column, so joins and key checks against BinaryData
            // can seek instead of scanning Product.
            migrationBuilder.CreateIndex(
                name: "IX_Product_DFMHeadImageID",
                schema: "dbo",
                table: "Product",
                column: "DFMHeadImageID");

            // Supports fetching all ProductManu rows of one product and the cascade delete
            // declared above, which must find child rows by ProductID.
            migrationBuilder.CreateIndex(
                name: "IX_ProductManu_ProductID",
                schema: "dbo",
                table: "ProductManu",
                column: "ProductID");

            // No onDelete is given, so EF Core uses ReferentialAction.NoAction: deleting a
            // BinaryData row that some Product still references fails. Every existing row holds
            // NULL in DFMHeadImageID, so adding the constraint cannot fail on current data.
            migrationBuilder.AddForeignKey(
                name: "FK_Product_BinaryData_DFMHeadImageID",
                schema: "dbo",
                table: "Product",
                column: "DFMHeadImageID",
                principalSchema: "dbo",
                principalTable: "BinaryData",
                principalColumn: "ID");

            // CREATE rather than ALTER, because the table and its view are new in this step. The
            // view drops DeleteUser, DeleteDate and OriginalID and keeps only rows where both
            // DeleteDate and OriginalID are null. For example, a row with a DeleteDate set, or one
            // carrying an OriginalID, does not appear.
            migrationBuilder.Sql(@"CREATE VIEW [dbo].[vExt_ProductManu] as
                SELECT [ID], [ProductID], [Name], [SortKey], [BatchSize], [WeightPerPart], [LifeVolume], [MaterialCostPerPart], [SetupCostPerPart], [ProcessCostPerPart], [RejectsCostPerPart], 
	                  [AdditionalCostPerPart], [ToolingCostPerPart], [ProcessTimePerPart], [ToolingInvestment], [CO2Item], [InsertUser], [InsertDate]
                FROM ProductManu
                where DeleteDate is null
                and OriginalID is null");

            
            // Redefines the whole view so that it also selects I.[Version], the column added to
            // Idea above. Every lookup is a LEFT JOIN on both the lookup ID and ClientID, so an
            // Idea whose ID has no match for its client still appears, with NULL names.
            // vIdeaRiskLC is joined four times, as R1 to R4, once for each of the four risk IDs.
            // With suppressTransaction false the statement runs inside the migration's
            // transaction, so a failure here rolls back the earlier steps of this migration as
            // well.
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
                and I.OriginalID is null", suppressTransaction: false);

            // Keeps the same Idea columns, including the new Version and the same
            // DeleteDate/OriginalID filter, as vExt_Idea, but returns only the raw IDs without any
            // lookup joins or localized names.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSim] as
                select I.[ID], I.[Number], I.[Version], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], I.[RiskCostID], I.[RiskTimeID], I.[RiskWeightID], I.[StatusID], I.StatusChangedUser, I.StatusChangedDate,  I.[InsertUser], I.[InsertDate], I.[RelationID], I.[DirectCosts], 
                I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail, I.[ProjectStateAtCreationID], I.[ProjectStateCompleteUntilID],  I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, 
                I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2
                from Idea as I
                where I.DeleteDate is null
                and I.OriginalID is null", suppressTransaction: false);

            // Redefines the view so that it also selects P.DFAAnalysis, added above. The first
            // CASE falls back to ManuQuantYears * AmortYears when AmortManuQuant_Timeline is 0.
            // For example, 1000 per year over 3 years gives 3000, while a stored timeline value of
            // 2500 is returned as is. The second CASE works the same way with LifeCycleDuration.
            // The lookup joins match on ClientID as well as ID, so names come from the row's own
            // client.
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
                and P.OriginalID is null", suppressTransaction: false);


            // The same columns, the same two CASE fallbacks and the same row filter as
            // vExt_Project, without the lookup joins. For example, with
            // LifeCycleManuQuant_Timeline 0, ManuQuantYears 1000 and LifeCycleDuration 8,
            // LifeCycleManuQuant comes out as 8000.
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
                and P.OriginalID is null", suppressTransaction: false);

            // Redefines the view so that CostTarget, now at two decimal places, and the new
            // DFMFile, DFMAnalysis and EstimationLevel columns appear at the end of the select
            // list. The three lookup views are LEFT JOINed on both ID and ClientID, so a product
            // whose entry type, procurement type or time type has no match keeps its row with NULL
            // names.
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
                and P.OriginalID is null", suppressTransaction: false);

            
            // Mirrors vExt_Product with the same new columns and the same DeleteDate/OriginalID
            // filter, but returns the entry type, procurement type and time type only as IDs,
            // without the lookup joins.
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
                and P.OriginalID is null", suppressTransaction: false);
        }
    }
}
