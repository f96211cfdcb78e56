/*
 * Redefines fifteen existing SQL Server views in place, each through its own ALTER VIEW statement.
 * Every view reads one base table, or for the idea-item view two, and keeps only rows whose
 * DeleteDate and OriginalID are both null. Most views come in a "Sim" form, which returns raw
 * columns and IDs, and a full form that adds localized lookup names by left joining the matching
 * LC views on ID and ClientID. The attributes tie Up to the TordeBexContext model, and Down does
 * nothing.
 */
#nullable disable

using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250124132617_Discriminator_ViewUpdates")]
    public partial class Discriminator_ViewUpdates : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The Sim product view passes Product columns through unchanged, with no joins, so it
            // returns exactly one row per undeleted Product row that has a null OriginalID. ALTER
            // VIEW must be the only statement in its batch, which is why each view gets its own
            // Sql call. Passing false as the second argument keeps each statement inside the
            // migration's transaction. The view must already exist, or the ALTER fails.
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
                and P.OriginalID is null", false);


            // Same Product rows and filter as vExt_ProductSim, plus entry-type, procurement-type
            // and time-type names in the _de, _en and client (_CL) variants. Each lookup is a left
            // join on both ID and the product's ClientID. A type ID with no matching entry for
            // that client leaves the name columns null but keeps the product row, so the row count
            // matches the Sim view.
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
                and P.OriginalID is null", false);


            // Derives two cost columns, each cast to decimal(18,2). DirectCosts is LaborCost +
            // NumberOfParts * PartCost: LaborCost 10, NumberOfParts 3 and PartCost 2.5 give 17.50.
            // InvestmentCosts is ManuInvest + AssemblyInvest. If any operand is null, the sum is
            // null. NotApplicable is the constant 0 here because the pre table's column is not
            // read, and ProductID is passed through.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaItemPre] as
                select V.[ID], V.[Description], V.[Partnumber], V.[LaborCost], V.[PartCost], V.[ManuInvest], V.[AssemblyInvest], V.[NumberOfParts], V.[PartWeight], V.[IdeaID], V.[Comment], 0 as NotApplicable, V.[InsertUser], V.[InsertDate], cast(V.LaborCost + (V.NumberOfParts * V.PartCost) as decimal(18,2)) as DirectCosts, cast(V.ManuInvest + V.AssemblyInvest as decimal(18,2)) as InvestmentCosts, ProductID,
		                V.AssemblyInvestCur,V.LaborCostCur,V.ManuInvestCur,V.PartCostCur,V.PartWeightUnit,V.CO2Item,V.CO2ItemUnit,V.CO2Process,V.CO2ProcessUnit
                from IdeaItemPre as V
                where V.DeleteDate is null
                and V.OriginalID is null", false);

            // Post items use the same DirectCosts and InvestmentCosts formulas and casts as the
            // pre-item view. NotApplicable comes from the table's own column here instead of a
            // constant 0. There is no ProductID column.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaItemPost] as
                select N.[ID], N.[Description], N.[Partnumber], N.[LaborCost], N.[PartCost], N.[ManuInvest], N.[AssemblyInvest], N.[NumberOfParts], N.[PartWeight], N.[IdeaID], N.[Comment], N.[NotApplicable], N.[InsertUser], N.[InsertDate], cast(N.LaborCost + (N.NumberOfParts * N.PartCost) as decimal(18,2)) as DirectCosts, cast(N.ManuInvest + N.AssemblyInvest as decimal(18,2)) as InvestmentCosts,
		                N.AssemblyInvestCur,N.LaborCostCur,N.ManuInvestCur,N.PartCostCur,N.PartWeightUnit,N.CO2Item,N.CO2ItemUnit,N.CO2Process,N.CO2ProcessUnit
                from IdeaItemPost as N
                where N.DeleteDate is null
                and N.OriginalID is null", false);


            // Combines pre and post items into one result, tagged 'Pre' or 'Post' in the Type
            // column. Column names and order come from the first SELECT. The second SELECT must
            // list the same number of columns in the same order, which is why it supplies null for
            // ProductID and repeats both cost formulas without aliases. Plain UNION removes exact
            // duplicate rows. Because Type differs between the halves, a pre row and a post row
            // are never merged with each other.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaItem] as
                select 'Pre' as Type, V.[ID], V.[Description], V.[Partnumber], V.[LaborCost], V.[PartCost], V.[ManuInvest], V.[AssemblyInvest], V.[NumberOfParts], V.[PartWeight], V.[IdeaID], V.[Comment], 0 as NotApplicable, V.[InsertUser], V.[InsertDate], cast(V.LaborCost + (V.NumberOfParts * V.PartCost) as decimal(18,2)) as DirectCosts, cast(V.ManuInvest + V.AssemblyInvest as decimal(18,2)) as InvestmentCosts, ProductID,
						                V.AssemblyInvestCur,V.LaborCostCur,V.ManuInvestCur,V.PartCostCur,V.PartWeightUnit,V.CO2Item,V.CO2ItemUnit,V.CO2Process,V.CO2ProcessUnit
                from IdeaItemPre as V
                where V.DeleteDate is null
                and V.OriginalID is null
                union
                select 'Post', N.[ID], N.[Description], N.[Partnumber], N.[LaborCost], N.[PartCost], N.[ManuInvest], N.[AssemblyInvest], N.[NumberOfParts], N.[PartWeight], N.[IdeaID], N.[Comment], N.[NotApplicable], N.[InsertUser], N.[InsertDate], cast(N.LaborCost + (N.NumberOfParts * N.PartCost) as decimal(18,2)), cast(N.ManuInvest + N.AssemblyInvest as decimal(18,2)), null,
						                N.AssemblyInvestCur,N.LaborCostCur,N.ManuInvestCur,N.PartCostCur,N.PartWeightUnit,N.CO2Item,N.CO2ItemUnit,N.CO2Process,N.CO2ProcessUnit
                from IdeaItemPost as N
                where N.DeleteDate is null
                and N.OriginalID is null", false);


            // Passes through second-stage idea data (costs, quantities, tooling and engineering
            // figures, plus their currency columns) for undeleted IdeaSecond rows with a null
            // OriginalID. There are no joins or derived values.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSecond] as
                select S.[ID], S.[Product], S.[DirectCost], S.[QuantityLC], S.[LCYears], S.[ToolUsage], S.[AddToolingDirectCost], S.[EngineerNeed], S.[EngineerAddCost], S.[IdeaID], S.[InsertUser], S.[InsertDate],
		                S.AddToolingDirectCostCur, S.DirectCostCur, S.EngineerAddCostCur
                from IdeaSecond as S
                where S.DeleteDate is null
                and S.OriginalID is null", false);


            // Sim view of project staffing: one row per qualifying ProjectEmployee, returning IDs,
            // Faculty and IsActive without names.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_ProjectEmployeeSim] as
                select P.[ID], P.[ProjectID], P.[EmployeeID], P.[ProjectRoleID], P.[InsertUser], P.[InsertDate], P.[Faculty], P.IsActive
                from ProjectEmployee as P
                where P.DeleteDate is null
                and P.OriginalID is null", false);


            // Adds employee first and last names and the localized role names to the staffing
            // rows. The join to Project is inner, so a row whose ProjectID has no Project row is
            // dropped. That join does not filter on the project's DeleteDate. The project's
            // ClientID picks the client-specific role entry. The Employee left join also requires
            // the employee row to be undeleted with a null OriginalID, so for a deleted employee
            // the row stays but the names come back null.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_ProjectEmployee] as
                select P.[ID], P.[ProjectID], P.[EmployeeID], E.Firstname, E.Lastname, P.[ProjectRoleID], R.RoleName_de, R.RoleName_en, R.RoleName_Client as RoleName_CL, P.[InsertUser], P.[InsertDate], P.[Faculty], P.IsActive
                from ProjectEmployee as P
                join Project as PR on P.ProjectID = PR.ID
                left join Employee as E on E.ID = P.EmployeeID and E.DeleteDate is null and E.OriginalID is null
                left join vProjectRoleLC as R on R.ID = P.ProjectRoleID and R.ClientID = PR.ClientID
                where P.DeleteDate is null
                and P.OriginalID is null", false);


            // Burn-down entries with their status short code and localized status names from
            // vIdeaStatusLC. The inner join to Project supplies the ClientID used to match the
            // status entry, and it drops entries whose ProjectID has no Project row. The status
            // itself is a left join, so an unmatched StatusID yields null names.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_BurnDown] as
                select B.[ID], B.[ProjectID], B.[Date], B.[StatusID], S.Short, S.Name_de as Status_de, S.Name_en as Status_en, S.Name_Client as Status_CL, B.[Costs], B.[InsertUser], B.[InsertDate], B.CostsCur
                from BurnDown as B
                join Project as P on B.ProjectID = P.ID
                left join vIdeaStatusLC as S on B.StatusID = S.ID and P.ClientID = S.ClientID
                where B.DeleteDate is null
                and B.OriginalID is null", false);


            // Burn-down entries without joins: the same columns as vExt_BurnDown minus the status
            // names. Because there is no inner join to Project, entries are not dropped for a
            // missing project.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_BurnDownSim] as
                select B.[ID], B.[ProjectID], B.[Date], B.[StatusID], B.[Costs], B.[InsertUser], B.[InsertDate], B.CostsCur
                from BurnDown as B
                where B.DeleteDate is null
                and B.OriginalID is null", false);


            // Sim project view with two derived quantities. When AmortManuQuant_Timeline is 0,
            // AmortManuQuant is ManuQuantYears * AmortYears; otherwise the timeline value is used
            // as is. For example, 1000 per year over 5 years with timeline 0 gives 5000, while
            // timeline 4200 gives 4200. A null timeline does not satisfy "= 0", so the ELSE branch
            // returns null. LifeCycleManuQuant follows the same rule, using LifeCycleDuration as
            // the multiplier.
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
                and P.OriginalID is null", false);

            // Adds localized names to the Sim project columns: cost priority, project priority,
            // project state (name plus descriptions) and shift model, including the shift model's
            // own shift count, duration and workdays as separate ShiftModel_ columns. Every lookup
            // is a left join on ID and the project's ClientID, so each qualifying Project row
            // appears once whether or not its lookups match. AmortManuQuant and LifeCycleManuQuant
            // use the same CASE rules as vExt_ProjectSim.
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
                and P.OriginalID is null", false);


            // Sim idea view. The four *_Variants_Buff total-cost columns are exposed under names
            // without that suffix, for example TotalCostsAmortByTime. Consumers therefore see the
            // buffered variant totals under the plain names. All risk, status, relation and
            // project-state references stay as raw IDs.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSim] as
                select I.[ID], I.[Number], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], I.[RiskCostID], I.[RiskTimeID], I.[RiskWeightID], I.[StatusID], I.StatusChangedUser, I.StatusChangedDate,  I.[InsertUser], I.[InsertDate], I.[RelationID], I.[DirectCosts], 
                I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail, I.[ProjectStateAtCreationID], I.[ProjectStateCompleteUntilID],  I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, 
                I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2
                from Idea as I
                where I.DeleteDate is null
                and I.OriginalID is null", false);


            // Joins vIdeaRiskLC four times under aliases R1 to R4, one per risk kind: function,
            // cost, time and weight. Each join matches on its own ID column and the idea's
            // ClientID. RiskCO2ID and RiskRepairID are passed through without names. Status adds
            // IsClosed alongside the localized names. vProjectStateLC is joined twice (S1 and S2)
            // for the state at creation and the complete-until state. All joins are left joins, so
            // unmatched IDs give null names without removing the idea.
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
                and I.OriginalID is null", false);


        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
    }
}
