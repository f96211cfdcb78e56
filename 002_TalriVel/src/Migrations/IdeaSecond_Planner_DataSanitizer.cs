/*
 * Moves the database schema forward and back by one Entity Framework Core migration step. Up
 * renames nine Jira-prefixed columns (eight in Settings, one in Action) to TM or Ext names, adds
 * four columns to Settings, two to Project and one to IdeaSecond, runs two data updates on Idea,
 * and then redefines nine vExt_ views. Every step targets the dbo schema, and the views come after
 * the column changes because some of them select the new columns. Down redefines three of those
 * views, drops the seven added columns and renames the nine columns back. The two Idea data
 * updates and the other six view definitions are not touched by Down.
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
    [Migration("20260115100858_IdeaSecond_Planner_DataSanitizer")]
    public partial class IdeaSecond_Planner_DataSanitizer : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // RenameColumn keeps the column's type and stored values and changes only its name, so
            // existing Settings rows keep their flags under the new name; code still mapping the
            // old name will not find the column.
            migrationBuilder.RenameColumn(
                name: "JiraInclIdeaSketches",
                table: "Settings",
                newName: "TMInclIdeaSketches",
                schema: "dbo");

            // Same rename pattern as above: only the prefix changes, the data stays in place.
            migrationBuilder.RenameColumn(
                name: "JiraInclIdeaDetails",
                table: "Settings",
                newName: "TMInclIdeaDetails",
                schema: "dbo");

            // Renamed in the same way; Down renames it back after dropping the added columns.
            migrationBuilder.RenameColumn(
                name: "JiraImportUsers",
                table: "Settings",
                newName: "TMImportUsers",
                schema: "dbo");

            // Renamed the same way; because no values move, Up and Down can round-trip this column
            // without loss.
            migrationBuilder.RenameColumn(
                name: "JiraImportComments",
                table: "Settings",
                newName: "TMImportComments",
                schema: "dbo");

            // Renamed the same way; paired with the reverse rename in Down.
            migrationBuilder.RenameColumn(
                name: "JiraImportAttachments",
                table: "Settings",
                newName: "TMImportAttachments",
                schema: "dbo");

            // Renamed the same way; only the column name changes.
            migrationBuilder.RenameColumn(
                name: "JiraForceResponsible",
                table: "Settings",
                newName: "TMForceResponsible",
                schema: "dbo");

            // Renamed the same way; the stored setting value is untouched.
            migrationBuilder.RenameColumn(
                name: "JiraExportAttachments",
                table: "Settings",
                newName: "TMExportAttachments",
                schema: "dbo");

            // Last of the eight Settings renames; the ninth rename below is on a different table.
            migrationBuilder.RenameColumn(
                name: "JiraCheckDueDate",
                table: "Settings",
                newName: "TMCheckDueDate",
                schema: "dbo");

            // This rename is on Action, not Settings, and its new name takes an Ext prefix instead
            // of TM.
            migrationBuilder.RenameColumn(
                name: "JiraTaskKey",
                table: "Action",
                newName: "ExtTaskKey",
                schema: "dbo");

            // Nullable column with no default, so every existing Settings row gets NULL here;
            // values longer than 50 characters will not fit the nvarchar(50) type.
            migrationBuilder.AddColumn<string>(
                name: "PlannerApplicationID",
                table: "Settings",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true,
                schema: "dbo");

            // Added like the column above: nullable, nvarchar(50), and NULL for existing rows.
            migrationBuilder.AddColumn<string>(
                name: "PlannerClientSecret",
                table: "Settings",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true,
                schema: "dbo");

            // Third nullable nvarchar(50) Settings column; existing rows start as NULL.
            migrationBuilder.AddColumn<string>(
                name: "PlannerTenantID",
                table: "Settings",
                type: "nvarchar(50)",
                maxLength: 50,
                nullable: true,
                schema: "dbo");

            // Non-nullable int, so a default is required for rows that already exist; each of them
            // gets 0, and any code reading this column sees 0 for those rows.
            migrationBuilder.AddColumn<int>(
                name: "TaskSystem",
                table: "Settings",
                type: "int",
                nullable: false,
                defaultValue: 0,
                schema: "dbo");

            // Added before the Project views are altered, because vExt_ProjectSim and vExt_Project
            // select PlannerPlan and their ALTER VIEW statements would fail if the column did not
            // exist yet.
            migrationBuilder.AddColumn<string>(
                name: "PlannerPlan",
                table: "Project",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: true,
                schema: "dbo");

            // Same reason as PlannerPlan: it must exist before the Project views that select it
            // are redefined; existing rows hold NULL.
            migrationBuilder.AddColumn<string>(
                name: "PlannerTeam",
                table: "Project",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: true,
                schema: "dbo");

            // Non-nullable bit with default false, so every existing IdeaSecond row gets 0; it
            // must be added before vExt_IdeaSecond is altered to select it.
            migrationBuilder.AddColumn<bool>(
                name: "InclProjectCalc",
                table: "IdeaSecond",
                type: "bit",
                nullable: false,
                defaultValue: false,
                schema: "dbo");
            
            // Fills an empty RejectReason with a fixed marker on live (DeleteDate null), non-copy
            // (OriginalID null) ideas whose status has Short 'R'. The subquery must return at most
            // one IdeaStatus row or the statement errors; with none, nothing matches. NULL reasons
            // are not matched, while reasons made only of spaces are, since the = comparison
            // ignores trailing spaces.
            migrationBuilder.Sql(@"update Idea
                                 set RejectReason = '<default>'
                                 from Idea
                                 where StatusID = (select ID from IdeaStatus where Short = 'R')
                                 and RejectReason = ''
                                 and DeleteDate is null
                                 and OriginalID is null");

            // Splits a combined Number into leading digits and a Version. Appending 'X' guarantees
            // PATINDEX finds a non-digit, and both SET expressions read the pre-update Number.
            // Example '123-2': first non-digit at 4, so Number = LEFT(…,3) = '123' and Version =
            // SUBSTRING from 5 = '2'. Only one separator character is dropped, so '12--3' gives
            // '12' and '-3'. A filled Version is never overwritten, and a split row no longer
            // matches the LIKE pattern, so a rerun leaves it unchanged.
            migrationBuilder.Sql(@"update Idea
                                 set Number = LEFT(Number, PATINDEX('%[^0-9]%', Number + 'X') - 1)
                                  ,  Version = SUBSTRING(Number,PATINDEX('%[^0-9]%', Number + 'X') + 1,LEN(Number))
                                 from Idea
                                 where DeleteDate is null
                                 and OriginalID is null
                                 and Number LIKE '[0-9]%[^0-9][0-9]%'
                                 and (Version is null or Version = '')");

            // ALTER VIEW replaces the whole definition, so every column has to be listed again.
            // Risk, status, relation and project-state IDs are resolved to their de, en and
            // client-specific names through the localized LC views, each joined on both ID and
            // ClientID. Because they are left joins, an idea with no matching lookup row still
            // appears, with NULL names; vIdeaRiskLC is joined four times under different aliases,
            // once per risk ID. The *_Variants_Buff columns are exposed without that suffix.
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
                and I.OriginalID is null");

            // The same idea columns as vExt_Idea, but without any lookup joins, so only the raw
            // IDs are exposed; it keeps the same live and non-copy filter.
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
                and I.OriginalID is null");

            // DirectCosts is LaborCost + NumberOfParts * PartCost, cast to decimal(18,2). For
            // example, 10 + 3 * 2.5 gives 17.50. InvestmentCosts is ManuInvest + AssemblyInvest. A
            // NULL operand makes the sum NULL. NotApplicable is always the constant 0 in this
            // view.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaItemPre] as
                select V.[ID], V.[Description], V.[Partnumber], V.[LaborCost], V.[PartCost], V.[ManuInvest], V.[AssemblyInvest], V.[NumberOfParts], V.[PartWeight], V.[IdeaID], V.[Comment], 0 as NotApplicable, V.[InsertUser], V.[InsertDate], cast(V.LaborCost + (V.NumberOfParts * V.PartCost) as decimal(18,2)) as DirectCosts, cast(V.ManuInvest + V.AssemblyInvest as decimal(18,2)) as InvestmentCosts, ProductID,
		                V.AssemblyInvestCur,V.LaborCostCur,V.ManuInvestCur,V.PartCostCur,V.PartWeightUnit,V.CO2Item,V.CO2ItemUnit,V.CO2Process,V.CO2ProcessUnit, V.SortOrder
                from IdeaItemPre as V
                where V.DeleteDate is null
                and V.OriginalID is null");

            // Uses the same two cost formulas as vExt_IdeaItemPre, but NotApplicable comes from
            // the row itself and SourceItemID is exposed as well.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaItemPost] as
                select N.[ID], N.[Description], N.[Partnumber], N.[LaborCost], N.[PartCost], N.[ManuInvest], N.[AssemblyInvest], N.[NumberOfParts], N.[PartWeight], N.[IdeaID], N.[Comment], N.[NotApplicable], N.[InsertUser], N.[InsertDate], cast(N.LaborCost + (N.NumberOfParts * N.PartCost) as decimal(18,2)) as DirectCosts, cast(N.ManuInvest + N.AssemblyInvest as decimal(18,2)) as InvestmentCosts,
		                N.AssemblyInvestCur,N.LaborCostCur,N.ManuInvestCur,N.PartCostCur,N.PartWeightUnit,N.CO2Item,N.CO2ItemUnit,N.CO2Process,N.CO2ProcessUnit, N.SourceItemID, N.SortOrder
                from IdeaItemPost as N
                where N.DeleteDate is null
                and N.OriginalID is null");

            // Now also selects InclProjectCalc, which is why the AddColumn on IdeaSecond has to
            // run earlier in Up.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSecond] as
                select S.[ID], S.[Product], S.[DirectCost], S.[QuantityLC], S.[LCYears], S.[ToolUsage], S.[AddToolingDirectCost], S.[EngineerNeed], S.[EngineerAddCost], S.[IdeaID], S.[InsertUser], S.[InsertDate],
		                S.AddToolingDirectCostCur, S.DirectCostCur, S.EngineerAddCostCur, S.InclProjectCalc
                from IdeaSecond as S
                where S.DeleteDate is null
                and S.OriginalID is null");

            // Entry type, procurement type and time type are resolved through their LC views,
            // matched on both ID and ClientID; the left joins keep products that have no matching
            // lookup row, with NULL names.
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
	                ,P.CO2Process, P.CO2Item, P.CO2ItemUnit, P.CO2ProcessUnit, P.CostTarget, P.DFMFile, P.DFMAnalysis, P.EstimationLevel, P.FunctionGroup, P.DFMHeadImageID
                FROM Product as P
                left join vProductEntryTypeLC as E on P.ProductEntryTypeID = E.ID and P.ClientID = E.ClientID
                left join vProcurementTypeLC as R on P.ProcurementTypeID = R.ID and P.ClientID = R.ClientID
                left join vTimeTypeLC as T on P.TimeTypeID = T.ID and P.ClientID = T.ClientID
                where P.DeleteDate is null
                and P.OriginalID is null");

            // Same product columns as vExt_Product but with raw type IDs only and no joins.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_ProductSim] as
                SELECT P.[ID],P.[ProjectID],P.[ParentID],P.[SortKey],P.[PartNumber],P.[Name],P.[PartsRequired],P.[PartsLifetime],P.[TaktTime],P.[PartsProdQCorr],P.[PartsProdQCorrLifetime]
	                ,P.[HourlyRate],P.[Efficiency],P.[ManualWorkTime],P.[ProcessingTime],P.[ProcessingBatch],P.[WorkloadInventory],P.[ProcessTimeProductQCorr]
	                ,P.[ProcessTimeProductLifetime],P.[ProcessTimeProductQCorrLifetime],P.[ProcessCostProdEff],P.[ProcessCostProdLifetime],P.[ProcessCostProdQCorrLifetime],P.[ProcessCostProdTotal]
	                ,P.[ProcessCostProdQCorrLifetimeTotal],P.[PartCosts],P.[ProductCosts],P.[ToolInvestCosts],P.[AssemblyToolCosts],P.[TotalCostsWithToolLifetime],P.[TotalCostsWithToolQCorrLifetime]
	                ,P.[WeightPart],P.[Memo],P.[ManuMaterial],P.[ManuProcess],P.[RTYComponent],P.[ScrapShareComponent],P.[AvgReworkComponent],P.[RolledThroughputYield],P.[ScrapShare],P.[AvgRework]
	                ,P.[TimeRelease],P.[TimeReleasePerson],P.[ProzessingTime],P.[AssemblyDepreciation],P.[MachineInvest],P.[MachineHourlyRate],P.[UseMachineHourlyRate],P.[InsertUser],P.[InsertDate]
	                ,P.[ClientID],P.[ProductEntryTypeID],P.[ProcurementTypeID],P.[TimeTypeID], P.CO2Process, P.CO2Item, P.CO2ItemUnit, P.CO2ProcessUnit, P.CostTarget, P.DFMFile, P.DFMAnalysis
                    ,P.EstimationLevel, P.FunctionGroup, P.DFMHeadImageID
                FROM Product as P
                where P.DeleteDate is null
                and P.OriginalID is null");

            // AmortManuQuant uses the timeline value unless it is 0, in which case it becomes
            // ManuQuantYears * AmortYears; for example, 5000 per year over 4 years gives 20000. A
            // NULL timeline fails the = 0 test, so the NULL is passed through. LifeCycleManuQuant
            // follows the same rule using LifeCycleDuration. PlannerPlan and PlannerTeam depend on
            // the Project columns added above.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_ProjectSim] as
                select P.[ID], P.[Name], P.[Description], P.[Customer], P.[CreationDate], P.[RatioProject], P.[AmortYears], P.[ManuQuantYears], P.[AmortIdeas], P.[LifeCycleDuration], P.[SOP], P.[Keywords], P.[YearlyInterestRate], 
                P.[ManuRateCharacteristic], P.[RampUpSkale1], P.[RampUpSkale2], P.[ProdMaturity], P.[NewProduct], P.[NewTechnology], P.[CostPriorityID], P.[NoOfPartsConstr], P.[NoOfPartsProcure], P.[NoOfPartsOther], P.[SpecificGoals], 
                P.[PriorityID], P.[MainAssemblyLine], P.[TaktTime], P.[YieldFirstTime], P.[YieldRolledThrough], P.[Rework], P.[Scrap], P.[ShiftModelName], P.[NoOfShifts], P.[ShiftDurationMin], P.[WorkdaysPerYear], P.[Efficiency], 
                P.[HourlyRate], P.[HourlyRateDev], P.[TargetRTY], P.[TargetScrap], P.[TargetRework], P.[ClientID], P.[ProjectStateID], P.[ShiftModelID], P.[InsertUser], P.[InsertDate], P.[Released], P.[AmortManuQuant_Timeline], 
                P.[LifeCycleManuQuant_Timeline], P.Comment, P.Project_ImageID, P.StakeHolder_OrgUnitID, P.DFAFile, P.DFAAnalysis, P.HourlyRateCur, P.HourlyRateDevCur,
                case when AmortManuQuant_Timeline = 0 then ManuQuantYears * AmortYears else AmortManuQuant_Timeline end as AmortManuQuant,
                case when LifeCycleManuQuant_Timeline = 0 then ManuQuantYears * LifeCycleDuration else LifeCycleManuQuant_Timeline end as LifeCycleManuQuant,
                ProjectCurrency, ProjectWeightUnit, P.ConceptPath, P.JiraProjektKey, P.JiraTaskLabel, P.PlannerPlan, P.PlannerTeam
                from Project as P
                where P.DeleteDate is null
                and P.OriginalID is null");

            // Same derived quantities and Planner columns as vExt_ProjectSim, plus localized names
            // for cost priority, priority, project state and shift model, each left-joined on ID
            // and ClientID so that projects without a match are kept.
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
                ProjectCurrency, ProjectWeightUnit, P.ConceptPath, P.JiraProjektKey, P.JiraTaskLabel, P.PlannerPlan, P.PlannerTeam
                from Project as P
                left join vCostPriorityLC as C on C.ID = P.CostPriorityID and C.ClientID = P.ClientID
                left join vProjectPriorityLC as R on R.ID = P.PriorityID and R.ClientID = P.ClientID 
                left join vProjectStateLC as S on S.ID = P.[ProjectStateID] and S.ClientID = P.ClientID
                left join vShiftModelLC as M on M.ID = P.[ShiftModelID] and M.ClientID = P.ClientID 
                where P.DeleteDate is null
                and P.OriginalID is null");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The views that select the columns dropped below are altered first, so they no longer
            // reference them.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSecond] as
                select S.[ID], S.[Product], S.[DirectCost], S.[QuantityLC], S.[LCYears], S.[ToolUsage], S.[AddToolingDirectCost], S.[EngineerNeed], S.[EngineerAddCost], S.[IdeaID], S.[InsertUser], S.[InsertDate],
                        S.AddToolingDirectCostCur, S.DirectCostCur, S.EngineerAddCostCur
                from IdeaSecond as S
                where S.DeleteDate is null
                and S.OriginalID is null");

            // Restores the column list without JiraProjektKey, JiraTaskLabel, PlannerPlan and
            // PlannerTeam, so none of those four are exposed through this view after Down.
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

            // Same reduction for vExt_Project: the lookup joins and the derived quantities stay,
            // and the two Jira and two Planner columns leave the view.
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

            // Dropping a column discards its stored values; re-running Up brings the column back
            // with NULL for every row.
            migrationBuilder.DropColumn(
                name: "PlannerApplicationID",
                table: "Settings",
                schema: "dbo");

            // Dropped like the column above; its values are lost and not restored by a later Up.
            migrationBuilder.DropColumn(
                name: "PlannerClientSecret",
                table: "Settings",
                schema: "dbo");

            // Dropped the same way; a later Up recreates it empty.
            migrationBuilder.DropColumn(
                name: "PlannerTenantID",
                table: "Settings",
                schema: "dbo");

            // After a later Up, this column comes back as 0 for every row, whatever value it held
            // before Down.
            migrationBuilder.DropColumn(
                name: "TaskSystem",
                table: "Settings",
                schema: "dbo");

            // Safe to drop only because vExt_ProjectSim and vExt_Project were redefined above
            // without it.
            migrationBuilder.DropColumn(
                name: "PlannerPlan",
                table: "Project",
                schema: "dbo");

            // Dropped after the Project views stopped selecting it, for the same reason as
            // PlannerPlan.
            migrationBuilder.DropColumn(
                name: "PlannerTeam",
                table: "Project",
                schema: "dbo");

            // Dropped after vExt_IdeaSecond was redefined without it; a later Up restores it as 0
            // for every row.
            migrationBuilder.DropColumn(
                name: "InclProjectCalc",
                table: "IdeaSecond",
                schema: "dbo");

            // Reverses the first rename in Up; the renames run after the drops, but they touch
            // different columns, so that order does not matter.
            migrationBuilder.RenameColumn(
                name: "TMInclIdeaSketches",
                table: "Settings",
                newName: "JiraInclIdeaSketches",
                schema: "dbo");

            // Reverse rename; the values are kept as they are.
            migrationBuilder.RenameColumn(
                name: "TMInclIdeaDetails",
                table: "Settings",
                newName: "JiraInclIdeaDetails",
                schema: "dbo");

            // Reverse rename; only the name changes back.
            migrationBuilder.RenameColumn(
                name: "TMImportUsers",
                table: "Settings",
                newName: "JiraImportUsers",
                schema: "dbo");

            // Reverse rename; the stored values are unchanged.
            migrationBuilder.RenameColumn(
                name: "TMImportComments",
                table: "Settings",
                newName: "JiraImportComments",
                schema: "dbo");

            // Reverse rename of the matching Up step.
            migrationBuilder.RenameColumn(
                name: "TMImportAttachments",
                table: "Settings",
                newName: "JiraImportAttachments",
                schema: "dbo");

            // Reverse rename of the matching Up step.
            migrationBuilder.RenameColumn(
                name: "TMForceResponsible",
                table: "Settings",
                newName: "JiraForceResponsible",
                schema: "dbo");

            // Reverse rename of the matching Up step.
            migrationBuilder.RenameColumn(
                name: "TMExportAttachments",
                table: "Settings",
                newName: "JiraExportAttachments",
                schema: "dbo");

            // Last of the eight Settings reverse renames.
            migrationBuilder.RenameColumn(
                name: "TMCheckDueDate",
                table: "Settings",
                newName: "JiraCheckDueDate",
                schema: "dbo");

            // Undoes the single rename on Action, so this column takes its Jira-prefixed name
            // again.
            migrationBuilder.RenameColumn(
                name: "ExtTaskKey",
                table: "Action",
                newName: "JiraTaskKey",
                schema: "dbo");
        }
    }
}
