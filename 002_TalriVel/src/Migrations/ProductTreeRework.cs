/*
 * Reshapes the dbo.Product table as an Entity Framework Core migration. Up drops a set of columns,
 * changes ProcessingTime from int to decimal(18,2), adds new non-null columns with defaults, and
 * fills them with raw SQL. It then redefines the vExt_Product and vExt_ProductSim views around the
 * new column set. The order matters: the added columns exist before the SQL batch writes them,
 * PartsProduct is filled before the cost step reads it, and the views are altered only after every
 * column they list is present.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20261120141338_ProductTreeRework")]
    public partial class ProductTreeRework : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each dropped column's data goes with it. The backfill below reads none of these
            // columns and recomputes its results from PartsRequired, times, rates, part and tool
            // costs, and project lifecycle data.
            migrationBuilder.DropColumn(
                name: "AvgRework",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "AvgReworkComponent",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "PartsLifetime",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "AssemblyDepreciation",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "PartsProdQCorr",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "PartsProdQCorrLifetime",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ProcessCostProdEff",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ProcessCostProdLifetime",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ProcessCostProdQCorrLifetime",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ProcessCostProdQCorrLifetimeTotal",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ProcessCostProdTotal",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ProcessTimeProductLifetime",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ProcessTimeProductQCorr",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ProcessTimeProductQCorrLifetime",
                table: "Product",
                schema: "dbo");

            // ProzessingTime is a separate column from ProcessingTime, which is kept and converted
            // below.
            migrationBuilder.DropColumn(
                name: "ProzessingTime",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "RTYComponent",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "RolledThroughputYield",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ScrapShare",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ScrapShareComponent",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "TimeRelease",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "TimeReleasePerson",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "WorkloadInventory",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "TotalCostsWithToolQCorrLifetime",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "TotalCostsWithToolLifetime",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "TaktTime",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "ProductCosts",
                table: "Product",
                schema: "dbo");

            // Existing whole-number values convert unchanged, so 45 becomes 45.00. The backfill
            // casts this column to float, so fractional values flow into the time and cost
            // results.
            migrationBuilder.AlterColumn<decimal>(
                name: "ProcessingTime",
                table: "Product",
                schema: "dbo",
                type: "decimal(18,2)",
                nullable: false,
                oldClrType: typeof(int),
                oldType: "int");

            // Non-null text, so existing rows receive the empty string. Nothing later in this
            // migration sets it.
            migrationBuilder.AddColumn<string>(
                name: "AssemblyUnit",
                table: "Product",
                schema: "dbo",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "");

            // Existing rows start at 0.0, and the backfill does not touch this column.
            migrationBuilder.AddColumn<double>(
                name: "FillFactor",
                table: "Product",
                schema: "dbo",
                type: "float",
                nullable: false,
                defaultValue: 0.0);

            // Existing rows start at 85 rather than 0. The backfill also reads a stored 0 as 85,
            // so the 100.0 / MEff factor in the machine-cost term never divides by zero.
            migrationBuilder.AddColumn<float>(
                name: "MachineEfficiency",
                table: "Product",
                schema: "dbo",
                type: "real",
                nullable: false,
                defaultValue: 85f);

            // The default of 1 is replaced for every row by step 1 of the SQL batch. First, every
            // row gets PartsProduct = PartsRequired, so rows not reachable from a root keep their
            // own count. Then a recursive CTE starts at rows with a null ParentID and multiplies
            // PartsRequired down each parent chain: root 1, child 2, grandchild 3 gives 1, 2 and
            // 6. The running product is held as float and clamped to the int range before the
            // cast. A chain that needs more than 1000 recursion levels makes the statement fail.
            migrationBuilder.AddColumn<int>(
                name: "PartsProduct",
                table: "Product",
                schema: "dbo",
                type: "int",
                nullable: false,
                defaultValue: 1);

            // decimal(28,6) holds six fractional and 22 integer digits. The backfill rounds to six
            // places and writes 0 for any magnitude of 1e21 or more, which keeps the cast in
            // range. Time per part is (ManualWorkTime + ProcessingTime / Batch) / PartsRequired. A
            // ProcessingBatch of 0 is read as 1, and a PartsRequired of 0 gives 0. For example, 30
            // + 120 / 4 = 60, and over 2 parts that is 30.
            migrationBuilder.AddColumn<decimal>(
                name: "ProcessTimePart",
                table: "Product",
                schema: "dbo",
                type: "decimal(28,6)",
                nullable: false,
                defaultValue: 0m);

            // Per-part time multiplied by PartsProduct from step 1: 30 per part with PartsProduct
            // 6 gives 180.
            migrationBuilder.AddColumn<decimal>(
                name: "ProcessTimeProduct",
                table: "Product",
                schema: "dbo",
                type: "decimal(28,6)",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "ProcessCostPart",
                table: "Product",
                schema: "dbo",
                type: "decimal(28,6)",
                nullable: false,
                defaultValue: 0m);

            // Holds the undivided step cost. It is ManualWorkTime * HourlyRate / 3600 scaled by
            // 100 / Efficiency, plus ProcessingTime * MachineHourlyRate / Batch / 3600 scaled by
            // 100 / MachineEfficiency, where either efficiency of 0 is read as 85. Example: 36 *
            // 50 / 3600 * 1 = 0.5, plus 72 * 100 / 2 / 3600 * 2 = 2.0, gives 2.5. Unlike the
            // per-part columns, it is filled even when PartsRequired is 0.
            migrationBuilder.AddColumn<decimal>(
                name: "ProcessCostAssyStep",
                table: "Product",
                schema: "dbo",
                type: "decimal(28,6)",
                nullable: false,
                defaultValue: 0m);

            // Step cost divided by PartsRequired, then multiplied by PartsProduct. For example,
            // 2.5 over 2 parts with PartsProduct 6 gives 7.5.
            migrationBuilder.AddColumn<decimal>(
                name: "ProcessCostProd",
                table: "Product",
                schema: "dbo",
                type: "decimal(28,6)",
                nullable: false,
                defaultValue: 0m);

            // Each total adds PartCosts * PartsProduct to a tool share of tool cost / LCQ *
            // PartsProduct. LCQ is the project's LifeCycleManuQuant_Timeline, or ManuQuantYears *
            // LifeCycleDuration when that is 0, and 0 when no project matches or the value is
            // null. When LCQ is 0, the whole total, part costs included, is written as 0. This
            // column uses ToolInvestCosts as the tool cost.
            migrationBuilder.AddColumn<decimal>(
                name: "TotalCostsWithMfgTool",
                table: "Product",
                schema: "dbo",
                type: "decimal(28,6)",
                nullable: false,
                defaultValue: 0m);

            // Uses AssemblyToolCosts as the tool cost. For PartCosts 4, AssemblyToolCosts 1000,
            // LCQ 500 and PartsProduct 6, the total is 24 + 12 = 36.
            migrationBuilder.AddColumn<decimal>(
                name: "TotalCostsWithAssyTool",
                table: "Product",
                schema: "dbo",
                type: "decimal(28,6)",
                nullable: false,
                defaultValue: 0m);

            // Uses ToolInvestCosts plus AssemblyToolCosts. When LCQ is not 0, this equals the
            // other two totals added together minus one PartCosts * PartsProduct.
            migrationBuilder.AddColumn<decimal>(
                name: "TotalCostsWithToolsTotal",
                table: "Product",
                schema: "dbo",
                type: "decimal(28,6)",
                nullable: false,
                defaultValue: 0m);

            // Step 1 must run before step 2, because step 2 reads the PartsProduct values it
            // writes. All inputs are cast to float for the arithmetic, and only the final results
            // go back to decimal. Every Product row enters base through a LEFT JOIN on Project, so
            // rows without a project are still updated, with LCQ 0. Rows the recursion never
            // reached still get step 2 values, using PartsProduct equal to their own
            // PartsRequired.
            migrationBuilder.Sql(@"
            -- 1) parts per product: PartsRequired multiplied along the parent chain (same as Product.PartsProduct)
            UPDATE [dbo].[Product] SET [PartsProduct] = [PartsRequired];

            -- float instead of bigint: no overflow error with unusual data, result is clamped to the int range
            WITH tree AS (
                SELECT [ID], CAST([PartsRequired] AS float) AS [Qty]
                FROM [dbo].[Product]
                WHERE [ParentID] IS NULL
                UNION ALL
                SELECT C.[ID], T.[Qty] * C.[PartsRequired]
                FROM [dbo].[Product] AS C
                INNER JOIN tree AS T ON C.[ParentID] = T.[ID]
            )
            UPDATE P SET [PartsProduct] = CASE WHEN T.[Qty] > 2147483647 THEN 2147483647
                                               WHEN T.[Qty] < -2147483648 THEN -2147483648
                                               ELSE CAST(T.[Qty] AS int) END
            FROM [dbo].[Product] AS P
            INNER JOIN tree AS T ON T.[ID] = P.[ID]
            OPTION (MAXRECURSION 1000);

            -- 2) times and costs (same formulas as the computed properties in Product.cs)
            WITH base AS (
                SELECT P.[ID],
                       CAST(P.[PartsRequired] AS float) AS PR,
                       CAST(P.[PartsProduct] AS float) AS PP,
                       CAST(P.[ManualWorkTime] AS float) AS MWT,
                       CAST(P.[ProcessingTime] AS float) AS PT,
                       CAST(CASE WHEN P.[ProcessingBatch] = 0 THEN 1 ELSE P.[ProcessingBatch] END AS float) AS Batch,
                       CAST(P.[HourlyRate] AS float) AS HR,
                       CAST(P.[MachineHourlyRate] AS float) AS MHR,
                       CAST(CASE WHEN P.[Efficiency] = 0 THEN 85 ELSE P.[Efficiency] END AS float) AS Eff,
                       CAST(CASE WHEN P.[MachineEfficiency] = 0 THEN 85 ELSE P.[MachineEfficiency] END AS float) AS MEff,
                       CAST(P.[PartCosts] AS float) AS PartCosts,
                       CAST(P.[ToolInvestCosts] AS float) AS ToolCosts,
                       CAST(P.[AssemblyToolCosts] AS float) AS AssyToolCosts,
                       CAST(ISNULL(CASE WHEN J.[LifeCycleManuQuant_Timeline] = 0 THEN J.[ManuQuantYears] * J.[LifeCycleDuration]
                                        ELSE J.[LifeCycleManuQuant_Timeline] END, 0) AS float) AS LCQ
                FROM [dbo].[Product] AS P
                LEFT JOIN [dbo].[Project] AS J ON J.[ID] = P.[ProjectID]
            ),
            calc AS (
                SELECT *,
                       MWT + PT / Batch AS TimeAssy,
                       MWT * HR / 3600.0 * (100.0 / Eff) + PT * MHR / Batch / 3600.0 * (100.0 / MEff) AS CostAssy
                FROM base
            ),
            val AS (
                SELECT [ID],
                       CASE WHEN PR = 0 THEN 0 ELSE TimeAssy / PR END AS vTimePart,
                       CASE WHEN PR = 0 THEN 0 ELSE TimeAssy / PR * PP END AS vTimeProduct,
                       CostAssy AS vCostAssy,
                       CASE WHEN PR = 0 THEN 0 ELSE CostAssy / PR END AS vCostPart,
                       CASE WHEN PR = 0 THEN 0 ELSE CostAssy / PR * PP END AS vCostProd,
                       CASE WHEN LCQ = 0 THEN 0 ELSE PartCosts * PP + ToolCosts / LCQ * PP END AS vTotalMfg,
                       CASE WHEN LCQ = 0 THEN 0 ELSE PartCosts * PP + AssyToolCosts / LCQ * PP END AS vTotalAssy,
                       CASE WHEN LCQ = 0 THEN 0 ELSE PartCosts * PP + (ToolCosts + AssyToolCosts) / LCQ * PP END AS vTotalTools
                FROM calc
            )
            -- values outside the decimal(28,6) range (only possible with corrupt data) are set to 0 instead of aborting the migration
            UPDATE P SET
                [ProcessTimePart]          = CASE WHEN ABS(V.vTimePart)    < 1e21 THEN CAST(ROUND(V.vTimePart, 6)    AS decimal(28,6)) ELSE 0 END,
                [ProcessTimeProduct]       = CASE WHEN ABS(V.vTimeProduct) < 1e21 THEN CAST(ROUND(V.vTimeProduct, 6) AS decimal(28,6)) ELSE 0 END,
                [ProcessCostAssyStep]      = CASE WHEN ABS(V.vCostAssy)    < 1e21 THEN CAST(ROUND(V.vCostAssy, 6)    AS decimal(28,6)) ELSE 0 END,
                [ProcessCostPart]          = CASE WHEN ABS(V.vCostPart)    < 1e21 THEN CAST(ROUND(V.vCostPart, 6)    AS decimal(28,6)) ELSE 0 END,
                [ProcessCostProd]          = CASE WHEN ABS(V.vCostProd)    < 1e21 THEN CAST(ROUND(V.vCostProd, 6)    AS decimal(28,6)) ELSE 0 END,
                [TotalCostsWithMfgTool]    = CASE WHEN ABS(V.vTotalMfg)    < 1e21 THEN CAST(ROUND(V.vTotalMfg, 6)    AS decimal(28,6)) ELSE 0 END,
                [TotalCostsWithAssyTool]   = CASE WHEN ABS(V.vTotalAssy)   < 1e21 THEN CAST(ROUND(V.vTotalAssy, 6)   AS decimal(28,6)) ELSE 0 END,
                [TotalCostsWithToolsTotal] = CASE WHEN ABS(V.vTotalTools)  < 1e21 THEN CAST(ROUND(V.vTotalTools, 6)  AS decimal(28,6)) ELSE 0 END
            FROM [dbo].[Product] AS P
            INNER JOIN val AS V ON V.[ID] = P.[ID];
");

            // ALTER VIEW needs the view to exist already. The new column list leaves out the
            // dropped Product columns and adds PartsProduct, MachineEfficiency, AssemblyUnit,
            // FillFactor and the new time and cost columns. Type names come from the localized
            // lookup views, joined on both ID and ClientID. Only rows with a null DeleteDate and a
            // null OriginalID are returned.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_Product] as
                SELECT P.[ID],P.[ProjectID],P.[ParentID],P.[SortKey],P.[PartNumber],P.[Name],P.[PartsRequired],P.[PartsProduct]
	                ,P.[HourlyRate],P.[Efficiency],P.[ManualWorkTime],P.[ProcessingTime],P.[ProcessingBatch],P.[MachineEfficiency],P.[AssemblyUnit]
	                ,P.[ProcessTimePart],P.[ProcessTimeProduct],P.[ProcessCostPart],P.[ProcessCostAssyStep],P.[ProcessCostProd]
	                ,P.[PartCosts],P.[ToolInvestCosts],P.[AssemblyToolCosts],P.[TotalCostsWithMfgTool],P.[TotalCostsWithAssyTool],P.[TotalCostsWithToolsTotal]
	                ,P.[WeightPart],P.[FillFactor],P.[Memo],P.[ManuMaterial],P.[ManuProcess]
	                ,P.[MachineInvest],P.[MachineHourlyRate],P.[UseMachineHourlyRate],P.[InsertUser],P.[InsertDate],P.[ClientID]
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
            // Returns the same Product columns with the same DeleteDate and OriginalID filter. It
            // gives only the raw type IDs, with no joins to the lookup views for their names.
            migrationBuilder.Sql(@"ALTER view [dbo].[vExt_ProductSim] as
                SELECT P.[ID],P.[ProjectID],P.[ParentID],P.[SortKey],P.[PartNumber],P.[Name],P.[PartsRequired],P.[PartsProduct]
	                ,P.[HourlyRate],P.[Efficiency],P.[ManualWorkTime],P.[ProcessingTime],P.[ProcessingBatch],P.[MachineEfficiency],P.[AssemblyUnit]
	                ,P.[ProcessTimePart],P.[ProcessTimeProduct],P.[ProcessCostPart],P.[ProcessCostAssyStep],P.[ProcessCostProd]
	                ,P.[PartCosts],P.[ToolInvestCosts],P.[AssemblyToolCosts],P.[TotalCostsWithMfgTool],P.[TotalCostsWithAssyTool],P.[TotalCostsWithToolsTotal]
	                ,P.[WeightPart],P.[FillFactor],P.[Memo],P.[ManuMaterial],P.[ManuProcess]
	                ,P.[MachineInvest],P.[MachineHourlyRate],P.[UseMachineHourlyRate],P.[InsertUser],P.[InsertDate]
	                ,P.[ClientID],P.[ProductEntryTypeID],P.[ProcurementTypeID],P.[TimeTypeID], P.CO2Process, P.CO2Item, P.CO2ItemUnit, P.CO2ProcessUnit, P.CostTarget, P.DFMFile, P.DFMAnalysis
                    ,P.EstimationLevel, P.FunctionGroup, P.DFMHeadImageID
                FROM Product as P
                where P.DeleteDate is null
                and P.OriginalID is null");
        }
    }
}
