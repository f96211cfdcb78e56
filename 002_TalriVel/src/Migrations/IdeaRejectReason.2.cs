/*
 * An Entity Framework Core migration for TordeBexContext that adds a non-nullable boolean column
 * to dbo.Settings and a non-nullable text column, RejectReason, to dbo.Idea. It then exposes
 * RejectReason through the views vExt_IdeaSim and vExt_Idea and redefines the procedure
 * spUpdateTaskFeedback. Up adds the columns before altering the views, because SQL Server checks a
 * view's column references when ALTER VIEW runs and would fail on a missing I.RejectReason. Down
 * redefines the views before dropping the columns, so they never point at a dropped column. The
 * Migration attribute's id is the key Entity Framework records in its history table to decide
 * whether Up or Down still has to run.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using TalriVel.DAL;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20251223074246_IdeaRejectReason")]
    public partial class IdeaRejectReason : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Adding a NOT NULL column to a table that may already have rows needs a default;
            // every existing Settings row receives false, and later inserts that omit the column
            // get the same value.
            migrationBuilder.AddColumn<bool>(
                name: "JiraImportUsers",
                schema: "dbo",
                table: "Settings",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // The column is non-nullable with a default, so existing Idea rows are filled in when
            // the column is added and code reading it never gets a database null from them.
            // nvarchar(max) puts no length limit on the text.
            migrationBuilder.AddColumn<string>(
                name: "RejectReason",
                schema: "dbo",
                table: "Idea",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // ALTER VIEW replaces the whole definition, so the complete column list has to be
            // repeated, and any column left out here disappears from the view. This view reads
            // only Idea, with no lookups. It keeps rows whose DeleteDate and OriginalID are both
            // null. It also renames the four *_Variants_Buff columns to names without that suffix,
            // so consumers of the view see the short names. RejectReason is placed after the three
            // InnoPrinciple columns.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_IdeaSim] as
                select I.[ID], I.[Number], I.[Version], I.[Description], I.[Category], I.[PreCondition], I.[PostCondition], I.[Protected], I.[ImplementYear], I.[DevSpendHours], I.[DevInvestCostsEstTotalPart], I.[DevInvestDirectTotalPart], I.AdditionalExpenses,
                I.[ClientID], I.[ProjectID], I.[RiskFunctionID], I.[RiskCostID], I.[RiskTimeID], I.[RiskWeightID], I.[StatusID], I.StatusChangedUser, I.StatusChangedDate,  I.[InsertUser], I.[InsertDate], I.[RelationID], I.[DirectCosts], 
                I.[InvestmentCosts], I.[Weight], I.Sketch_PreID, I.Sketch_PostID, I.Sketch_FinishedID, I.Sketch_Post_Thumbnail, I.[ProjectStateAtCreationID], I.[ProjectStateCompleteUntilID],  I.TotalCostsAmortByTime_Variants_Buff as TotalCostsAmortByTime, 
                I.TotalCostsAmortPerProduct_Variants_Buff as TotalCostsAmortPerProduct, I.TotalCostsLifeCycleByTime_Variants_Buff as TotalCostsLifeCycleByTime, I.TotalCostsLifeCyclePerProduct_Variants_Buff as TotalCostsLifeCyclePerProduct,
                I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3, I.RejectReason,
                I.AdditionalExpensesCur,I.DevInvestCostsEstTotalPartCur,I.DevInvestDirectTotalPartCur,I.DirectCostsCur,I.InvestmentCostsCur,I.WeightUnit,I.VariantCalculationCombined,I.RiskCO2ID,I.RiskRepairID,I.CO2
                from Idea as I
                where I.DeleteDate is null
                and I.OriginalID is null");

            // Uses the same row filter as vExt_IdeaSim but adds display names from lookup views in
            // three forms (_de, _en and the client-specific Name_Client, exposed as _CL).
            // vIdeaRiskLC is joined four times (R1 to R4), once per risk foreign key, and
            // vProjectStateLC twice (S1, S2). Each join matches both ID and ClientID, so a lookup
            // row belonging to another client is never picked up. Because the joins are left
            // joins, an idea with a null or unmatched key still appears, with null name columns.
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

            // ALTER PROCEDURE has to be the first statement in its batch, and running it through
            // sp_executesql makes it its own batch. For that reason, single quotes inside the
            // N'...' literal are doubled. The procedure marks each Action linked through a current
            // ActionAssign row (OriginalID and DeleteDate null) to a current Idea whose status has
            // IsClosed = 1. It sets StatusID to 3, copies StatusChangedDate into FeedbackDate and
            // builds FeedbackText from StatusChangedUser. If StatusChangedUser is null, the
            // concatenation yields null under SQL Server's default setting. Running it again
            // within the hour rewrites the same actions.
            migrationBuilder.Sql(@"EXEC dbo.sp_executesql @statement = N'ALTER procedure [dbo].[spUpdateTaskFeedback] as
                    update Action
                    set Action.FeedbackDate = I.StatusChangedDate
	                    ,  Action.FeedbackText = ''Idea set to completed by user '' + I.StatusChangedUser
                        ,  Action.StatusID = 3
                    from Idea as I
                    join ActionAssign as A on I.ID = A.IdeaID
                    where I.OriginalID is null
                    and I.DeleteDate is null
	                and DATEADD(mi, DATEDIFF(mi, GETUTCDATE(), GETDATE()), I.StatusChangedDate) > DateAdd(hh, -1, GETDATE())
                    and I.StatusID in (select ID from IdeaStatus where IsClosed = 1)
	                and A.OriginalID is null
                    and A.DeleteDate is null
                    and Action.ID = A.ActionID' ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down redefines both views without RejectReason, then drops the two columns; the
            // procedure is left as Up redefined it.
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

            // This matches Up's vExt_Idea exactly except that RejectReason is absent. A change to
            // the joins or the other columns in one definition should be mirrored in the other, or
            // rolling back would silently alter the view.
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

            // Dropping the columns discards their stored values, so rolling back and then
            // reapplying Up yields the defaults again rather than the earlier data.
            migrationBuilder.DropColumn(
                name: "JiraImportUsers",
                schema: "dbo",
                table: "Settings");

            // This runs after vExt_IdeaSim and vExt_Idea have been redefined without RejectReason,
            // so neither view still selects the column when it is removed.
            migrationBuilder.DropColumn(
                name: "RejectReason",
                schema: "dbo",
                table: "Idea");
        }
    }
}
