/*
 * Redefines two SQL Server views through raw SQL, without changing any table. vIdeaList takes the
 * ideas of projects that are neither deleted nor superseded (OriginalID is null) and whose status
 * is not closed. Its inner query uses the item costs from vIdeaItem_Costs when they are non-zero
 * and the idea's own costs otherwise. Quantities come from the project timeline unless the
 * timeline value is zero, in which case they are yearly quantity times years. The outer query
 * spreads investment over those quantities, and NullIf turns a zero quantity into a null total
 * instead of a division error: DirectCosts 10 with InvestmentCosts 1000 over 500 units gives
 * 12.00. vIdeaVariants reads vIdeaList, so the first statement runs before the second.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20240830064921_IdeaListAddCosts")]
    public partial class IdeaListAddCosts : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // vIdeaList
            migrationBuilder.Sql(
                    """
                    ALTER view [dbo].[vIdeaList] as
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
                                    ) as I
                    """
                );


            // Scales each idea's costs by the variant's percentage share, using 100 when no
            // variant is joined: DirectCosts 200 at share 25 gives 50. AdditionalExpenses is added
            // to the dev cost share without being scaled. Because the filters test the left-joined
            // R and V columns, an idea with no restriction still yields one row with an empty name
            // and a full share. A restriction whose DeleteUser or OriginalID is set is dropped
            // completely rather than shown as unrestricted.
            migrationBuilder.Sql(
                """
                    ALTER view [dbo].[vIdeaVariants] as
                    				select IsNull(V.VariantName, '') as VariantName, IsNull(V.VariantShare,100) as VariantShare, 
                    						IsNull(R.Comment,'') as Comment, 
                    						I.Short,
                    						I.Number, I.Description, 
                    						I.DirectCosts * IsNull(V.VariantShare,100) / 100 as DirectCostsShare,
                    						I.InvestmentCosts * IsNull(V.VariantShare,100) / 100 as InvestmentCostsShare,
                    						(I.DevCostsEst * IsNull(V.VariantShare,100) / 100) + I.AdditionalExpenses as DevCostsEstShare,
                    						I.Weight,
                    						I.IdeaID, 
                    						I.ProjectID,
                    						R.ID as IdeaVariantRestrictionID,
                    						R.ProductVariantID
                    				from vIdeaList as I
                    				left join IdeaVariantRestriction as R on I.IdeaID = R.IdeaID
                    				left join ProductVariant as V on R.ProductVariantID = V.ID
                    				where R.OriginalID IS NULL
                    				and R.DeleteUser IS NULL
                    				and V.OriginalID IS NULL
                    				and V.DeleteUser IS NULL
                    """
                );
        }


        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
    }
}
