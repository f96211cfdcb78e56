/*
 * Sets up a group of read-only SQL Server views, with the prefix vExt_, over the application's
 * tables for external reporting. Up sends one SQL batch per view through migrationBuilder.Sql.
 * Most batches create a view only when it is missing. Each of these views copies selected columns
 * from one base table and keeps only rows whose DeleteDate and OriginalID are both null. The last
 * batch redefines the existing vExt_Product view so that it joins client-specific lookup names.
 * None of the created views reads another one, so their order does not matter, but vExt_Product
 * depends on three lookup views that this code does not create.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250110095943_PowerBI_Views")]
    public partial class PowerBI_Views : Migration
    {
        /// <summary>
        /// Each view is wrapped in IF NOT EXISTS, so running Up again skips views that already
        /// exist, and an existing view with a different column list stays unchanged. CREATE VIEW
        /// must be the first statement in its batch, so it cannot follow IF directly. That is why
        /// the definition is passed as an N'' string to sp_executesql. Any single quote inside a
        /// view body must therefore be written twice.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Burn-down rows per project, date and status, with their costs.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_BurnDownSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_BurnDownSim] as
                select B.[ID], B.[ProjectID], B.[Date], B.[StatusID], B.[Costs], B.[InsertUser], B.[InsertDate]
                from BurnDown as B
                where B.DeleteDate is null
                and B.OriginalID is null' "
            );
            // Client master data, including defaults for language, currency and weight unit, the
            // logo reference and the address fields.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_ClientSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_ClientSim] as
                select C.[ID], C.[Name], C.[CountryID], C.[DefaultLanguageID], C.[DefaultCurrencyID], C.DefaultWeightUnit, C.[InsertUser], C.[InsertDate], C.[CompanyLogoID], C.[Demo], C.StreetNo, C.ZipCode, C.City
                from Client as C
                where C.DeleteDate is null
                and C.OriginalID is null' "
            );
            // The EmployeeID column is exposed under the name Supervisor. Reports that join on it
            // must use the new name, because no column called EmployeeID appears in this view.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_EmployeeSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_EmployeeSim] as
                select E.[ID], E.[Firstname], E.[Lastname], E.[PersonTitleID], E.[EmployeeID] as Supervisor, E.StreetNo, E.[ZipCode], E.[City], E.[Phone], E.[Mobile], E.[Mail], E.[WindowsUser], E.[ClientID], E.[InsertUser], E.[InsertDate], E.OrgUnitShort
                from Employee as E
                where E.DeleteDate is null
                and E.OriginalID is null' "
            );
            // The four TotalCosts*_Variants_Buff columns lose their suffix here, so reports see
            // TotalCostsAmortByTime and the others without it. The closing quote of the inner N''
            // string is followed directly by the end of the C# verbatim string. Any text added
            // after the view body must stay inside that quote.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_IdeaSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_IdeaSim] as
                select I.[ID], I.[Number], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], I.[RiskCostID], I.[RiskTimeID], I.[RiskWeightID], I.[StatusID], I.StatusChangedUser, I.StatusChangedDate,  I.[InsertUser], I.[InsertDate], I.[RelationID], I.[DirectCosts], 
                I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail, I.[ProjectStateAtCreationID], I.[ProjectStateCompleteUntilID],  I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, 
                I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3
                from Idea as I
                where I.DeleteDate is null
                and I.OriginalID is null'");
            // DirectCosts is LaborCost + NumberOfParts * PartCost, and InvestmentCosts is
            // ManuInvest + AssemblyInvest. Both are cast to decimal(18,2). For example, LaborCost
            // 10 with 4 parts at 2.5 gives 20.00, and ManuInvest 100 plus AssemblyInvest 50 gives
            // 150.00. A null in any operand makes that result null. NotApplicable is the constant
            // 0 here, and ProductID is selected without the V alias.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_IdeaItemPre]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_IdeaItemPre] as
                select V.[ID], V.[Description], V.[Partnumber], V.[LaborCost], V.[PartCost], V.[ManuInvest], V.[AssemblyInvest], V.[NumberOfParts], V.[PartWeight], V.[IdeaID], V.[Comment], 0 as NotApplicable, V.[InsertUser], V.[InsertDate], cast(V.LaborCost + (V.NumberOfParts * V.PartCost) as decimal(18,2)) as DirectCosts, cast(V.ManuInvest + V.AssemblyInvest as decimal(18,2)) as InvestmentCosts, ProductID
                from IdeaItemPre as V
                where V.DeleteDate is null
                and V.OriginalID is null' "
            );
            // Uses the same cost formulas as vExt_IdeaItemPre. Unlike that view, it reads
            // NotApplicable from the table and has no ProductID column, so the two views cannot be
            // combined with UNION without aligning their columns first.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_IdeaItemPost]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_IdeaItemPost] as
                select N.[ID], N.[Description], N.[Partnumber], N.[LaborCost], N.[PartCost], N.[ManuInvest], N.[AssemblyInvest], N.[NumberOfParts], N.[PartWeight], N.[IdeaID], N.[Comment], N.[NotApplicable], N.[InsertUser], N.[InsertDate], cast(N.LaborCost + (N.NumberOfParts * N.PartCost) as decimal(18,2)) as DirectCosts, cast(N.ManuInvest + N.AssemblyInvest as decimal(18,2)) as InvestmentCosts
                from IdeaItemPost as N
                where N.DeleteDate is null
                and N.OriginalID is null' "
            );
            // Links ideas to product variants with a VariantShare. The view name in the IF NOT
            // EXISTS check must match the name in CREATE VIEW exactly, or the check never finds
            // the view and every later run fails on the CREATE.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_IdeaVariantRestrictionSim]'))
                EXEC dbo.sp_executesql @statement = N'
                create view [dbo].[vExt_IdeaVariantRestrictionSim] as
                select V.[ID], V.[IdeaID], V.[ProductVariantID], V.[VariantShare], V.[Comment], V.[InsertUser], V.[InsertDate]
                from IdeaVariantRestriction as V
                where V.DeleteDate is null
                and V.OriginalID is null' "
            );
            // One row per employee per project meeting, with five separate ParticipationDay
            // columns rather than one row per day.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_MeetingParticipantSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_MeetingParticipantSim] as
                select P.[ID], P.[ProjectMeetingID], P.[EmployeeID], P.[InsertUser], P.[InsertDate], P.[ParticipationDay1], P.[ParticipationDay2], P.[ParticipationDay3], P.[ParticipationDay4], P.[ParticipationDay5]
                from MeetingParticipant as P
                where P.DeleteDate is null
                and P.OriginalID is null' "
            );
            // Meeting expectations with their fulfillment reference and SortOrder. Reports need
            // SortOrder to show them in the intended sequence, because a view guarantees no row
            // order.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_MeetingExpectationSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_MeetingExpectationSim] as
                select E.[ID], E.[Expectation], E.[Comment], E.[ProjectMeetingID], E.[FulfillmentID], E.[InsertUser], E.[InsertDate], E.[SortOrder]
                from MeetingExpectation as E
                where E.DeleteDate is null
                and E.OriginalID is null' "
            );
            // Organization units with their parent link (ParentOrgID), an EmployeeID and the
            // address fields. The view does not resolve the hierarchy, so reports must walk
            // ParentOrgID themselves.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_OrganizationSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_OrganizationSim] as
                select O.[ID], O.[Description], O.[Siglum], O.[CostCenter], O.[PM_View], O.[IsAssemblyLine], O.[ClientID], O.[ParentOrgID], O.[EmployeeID], O.[InsertUser], O.[InsertDate], O.StreetNo, O.ZipCode, O.City, O.ImageID
                from Organization as O
                where O.DeleteDate is null
                and O.OriginalID is null'");
            // AmortManuQuant and LifeCycleManuQuant use the stored timeline value unless it is 0.
            // When it is 0, they fall back to ManuQuantYears times AmortYears or
            // LifeCycleDuration. For example, a timeline of 0 with ManuQuantYears 1000 and
            // AmortYears 5 gives 5000, while a timeline of 7000 gives 7000. A null timeline fails
            // the = 0 test and stays null. ProjectCurrency and ProjectWeightUnit are selected
            // without the P alias.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_ProjectSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_ProjectSim] as
                select P.[ID], P.[Name], P.[Description], P.[Customer], P.[CreationDate], P.[RatioProject], P.[AmortYears], P.[ManuQuantYears], P.[AmortIdeas], P.[LifeCycleDuration], P.[SOP], P.[Keywords], P.[YearlyInterestRate], 
                P.[ManuRateCharacteristic], P.[RampUpSkale1], P.[RampUpSkale2], P.[ProdMaturity], P.[NewProduct], P.[NewTechnology], P.[CostPriorityID], P.[NoOfPartsConstr], P.[NoOfPartsProcure], P.[NoOfPartsOther], P.[SpecificGoals], 
                P.[PriorityID], P.[MainAssemblyLine], P.[TaktTime], P.[YieldFirstTime], P.[YieldRolledThrough], P.[Rework], P.[Scrap], P.[ShiftModelName], P.[NoOfShifts], P.[ShiftDurationMin], P.[WorkdaysPerYear], P.[Efficiency], 
                P.[HourlyRate], P.[HourlyRateDev], P.[TargetRTY], P.[TargetScrap], P.[TargetRework], P.[ClientID], P.[ProjectStateID], P.[ShiftModelID], P.[InsertUser], P.[InsertDate], P.[Released], P.[AmortManuQuant_Timeline], 
                P.[LifeCycleManuQuant_Timeline], P.Comment, P.Project_ImageID, P.StakeHolder_OrgUnitID,
                case when AmortManuQuant_Timeline = 0 then ManuQuantYears * AmortYears else AmortManuQuant_Timeline end as AmortManuQuant,
                case when LifeCycleManuQuant_Timeline = 0 then ManuQuantYears * LifeCycleDuration else LifeCycleManuQuant_Timeline end as LifeCycleManuQuant,
                ProjectCurrency, ProjectWeightUnit
                from Project as P
                where P.DeleteDate is null
                and P.OriginalID is null' ");
            // Assigns employees to projects with a project role and a Faculty value.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_ProjectEmployeeSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_ProjectEmployeeSim] as
                select P.[ID], P.[ProjectID], P.[EmployeeID], P.[ProjectRoleID], P.[InsertUser], P.[InsertDate], P.[Faculty]
                from ProjectEmployee as P
                where P.DeleteDate is null
                and P.OriginalID is null' "
            );
            // Reads the Action table under the name vExt_TaskSim, so reports see actions as tasks.
            // The view keeps the status, priority and feedback columns and the MeetingID link.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_TaskSim]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_TaskSim] as
                select A.[ID], A.[Description], A.[DueDate], A.[Capacity], A.[ClientID], A.[ResponsibleID], 
                A.[StatusID], A.[PriorityID], A.[InsertUser], A.[InsertDate], A.[FeedbackDate], A.[FeedbackText], A.MeetingID
                from Action as A
                where A.DeleteDate is null
                and A.OriginalID is null' "
            );
            // Link rows between actions and ideas from ActionAssign. The columns have no table
            // alias, which works only while this query reads a single table.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_TaskAssign]'))
                EXEC dbo.sp_executesql @statement = N'
                CREATE view [dbo].[vExt_TaskAssign] as
                SELECT [ID], [ActionID], [IdeaID], [InsertUser], [InsertDate] 
                FROM [ActionAssign]
                where DeleteDate is null
                and OriginalID is null'");
            // Plain copy of the Product columns with only the lookup IDs. vExt_Product, redefined
            // next, carries the same columns plus the resolved lookup names.
            migrationBuilder.Sql(
                @"IF NOT EXISTS (SELECT * FROM sys.views WHERE object_id = OBJECT_ID(N'[dbo].[vExt_ProductSim]'))
                EXEC dbo.sp_executesql @statement = N'
                create view [dbo].[vExt_ProductSim] as
                SELECT P.[ID],P.[ProjectID],P.[ParentID],P.[SortKey],P.[PartNumber],P.[Name],P.[PartsRequired],P.[PartsLifetime],P.[TaktTime],P.[PartsProdQCorr],P.[PartsProdQCorrLifetime]
	                ,P.[HourlyRate],P.[Efficiency],P.[ManualWorkTime],P.[ProcessingTime],P.[ProcessingBatch],P.[WorkloadInventory],P.[ProcessTimeProductQCorr]
	                ,P.[ProcessTimeProductLifetime],P.[ProcessTimeProductQCorrLifetime],P.[ProcessCostProdEff],P.[ProcessCostProdLifetime],P.[ProcessCostProdQCorrLifetime],P.[ProcessCostProdTotal]
	                ,P.[ProcessCostProdQCorrLifetimeTotal],P.[PartCosts],P.[ProductCosts],P.[ToolInvestCosts],P.[AssemblyToolCosts],P.[TotalCostsWithToolLifetime],P.[TotalCostsWithToolQCorrLifetime]
	                ,P.[WeightPart],P.[Memo],P.[ManuMaterial],P.[ManuProcess],P.[RTYComponent],P.[ScrapShareComponent],P.[AvgReworkComponent],P.[RolledThroughputYield],P.[ScrapShare],P.[AvgRework]
	                ,P.[TimeRelease],P.[TimeReleasePerson],P.[ProzessingTime],P.[AssemblyDepreciation],P.[MachineInvest],P.[MachineHourlyRate],P.[UseMachineHourlyRate],P.[InsertUser],P.[InsertDate]
	                ,P.[ClientID],P.[ProductEntryTypeID],P.[ProcurementTypeID],P.[TimeTypeID]
                FROM Product as P
                where P.DeleteDate is null
                and P.OriginalID is null' ");
            // ALTER VIEW has no existence check, so this batch and the migration fail if
            // vExt_Product does not exist yet. The three left joins match on both ID and ClientID,
            // which gives the lookup names the client's own wording. The Name_Client and
            // Description_Client columns are exposed with the suffix _CL. Products with no
            // matching lookup still appear, with null names. More than one lookup row for the same
            // ID and ClientID would repeat the product row.
            migrationBuilder.Sql(
                @"ALTER view [dbo].[vExt_Product] as
                SELECT P.[ID],P.[ProjectID],P.[ParentID],P.[SortKey],P.[PartNumber],P.[Name],P.[PartsRequired],P.[PartsLifetime],P.[TaktTime],P.[PartsProdQCorr],P.[PartsProdQCorrLifetime]
	                ,P.[HourlyRate],P.[Efficiency],P.[ManualWorkTime],P.[ProcessingTime],P.[ProcessingBatch],P.[WorkloadInventory],P.[ProcessTimeProductQCorr]
	                ,P.[ProcessTimeProductLifetime],P.[ProcessTimeProductQCorrLifetime],P.[ProcessCostProdEff],P.[ProcessCostProdLifetime],P.[ProcessCostProdQCorrLifetime],P.[ProcessCostProdTotal]
	                ,P.[ProcessCostProdQCorrLifetimeTotal],P.[PartCosts],P.[ProductCosts],P.[ToolInvestCosts],P.[AssemblyToolCosts],P.[TotalCostsWithToolLifetime],P.[TotalCostsWithToolQCorrLifetime]
	                ,P.[WeightPart],P.[Memo],P.[ManuMaterial],P.[ManuProcess],P.[RTYComponent],P.[ScrapShareComponent],P.[AvgReworkComponent],P.[RolledThroughputYield],P.[ScrapShare],P.[AvgRework]
	                ,P.[TimeRelease],P.[TimeReleasePerson],P.[ProzessingTime],P.[AssemblyDepreciation],P.[MachineInvest],P.[MachineHourlyRate],P.[UseMachineHourlyRate],P.[InsertUser],P.[InsertDate],P.[ClientID]
	                ,P.[ProductEntryTypeID], E.Name_de as ProductEntryTypeName_de, E.Name_en as ProductEntryTypeName_en, E.Name_Client as ProductEntryTypeName_CL
	                ,P.[ProcurementTypeID], R.Name_de as ProcurementTypeName_de, R.Name_en as ProcurementTypeName_en, R.Name_Client as ProcurementTypeName_CL
	                ,P.[TimeTypeID], T.Shortname as TimeTypeShortname, T.Description_de as TimeTypeDescription_de, T.Description_en as TimeTypeDescription_en, T.Description_Client as TimeTypeDescription_CL
                FROM Product as P
                left join vProductEntryTypeLC as E on P.ProductEntryTypeID = E.ID and P.ClientID = E.ClientID
                left join vProcurementTypeLC as R on P.ProcurementTypeID = R.ID and P.ClientID = R.ClientID
                left join vTimeTypeLC as T on P.TimeTypeID = T.ID and P.ClientID = T.ClientID
                where P.DeleteDate is null
                and P.OriginalID is null" );
        }

        /// <summary>
        /// Down is empty, so reverting this migration leaves every view created or altered by Up in
        /// place as Up left it.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
