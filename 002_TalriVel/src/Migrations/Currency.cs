/*
 * Schema migration for TordeBexContext that adds currency and weight-unit columns, a CurrencyRate
 * table, and new columns in two reporting views. Up adds three-character unit columns to Project,
 * IdeaSecond, IdeaItemPre, IdeaItemPost, Idea, Client and BurnDown, with default "EUR" or "kg". It
 * creates CurrencyRate with two foreign keys into Currency and indexes them, updates one seeded
 * Client row, and redefines vExt_Client and vExt_Project to select some of the new columns. Down
 * undoes this in reverse dependency order: the table first, then the views, then the columns, then
 * the seeded row.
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
    [Migration("20240506155853_Currency")]
    // internal: the entity TalriVel.Models.Currency has the same name; other assemblies see only the entity.
    internal partial class Currency : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so the default is what lets it be added to a table that
            // already has rows: each existing Project row gets "EUR". nchar(3) is fixed length, so
            // a three-letter code fills it exactly, while shorter values are padded with trailing
            // spaces on storage.
            migrationBuilder.AddColumn<string>(
                name: "HourlyRateCur",
                schema: "dbo",
                table: "Project",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            // Same pattern as HourlyRateCur: a separate currency code per monetary column, so the
            // two hourly rates of one project can carry different currencies.
            migrationBuilder.AddColumn<string>(
                name: "HourlyRateDevCur",
                schema: "dbo",
                table: "Project",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            // ProjectCurrency is one of the two Project columns that the redefined vExt_Project
            // view selects at the end of Up, so it must exist before that ALTER VIEW runs.
            migrationBuilder.AddColumn<string>(
                name: "ProjectCurrency",
                schema: "dbo",
                table: "Project",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            // Weight units use the same nchar(3) type as currency codes, so "kg" is stored as "kg"
            // plus one trailing space. Comparisons in SQL Server ignore trailing spaces, but
            // values read back into .NET strings may keep the padding. ProjectWeightUnit is also
            // selected by the new vExt_Project.
            migrationBuilder.AddColumn<string>(
                name: "ProjectWeightUnit",
                schema: "dbo",
                table: "Project",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            // The IdeaSecond columns follow the same rule as the others: NOT NULL with "EUR"
            // filled into every existing row, one code column per cost value.
            migrationBuilder.AddColumn<string>(
                name: "AddToolingDirectCostCur",
                schema: "dbo",
                table: "IdeaSecond",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "DirectCostCur",
                schema: "dbo",
                table: "IdeaSecond",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "EngineerAddCostCur",
                schema: "dbo",
                table: "IdeaSecond",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            // IdeaItemPre and IdeaItemPost receive the same five columns with the same names,
            // types and defaults (four currency codes and one weight unit), so the two tables stay
            // parallel in shape.
            migrationBuilder.AddColumn<string>(
                name: "AssemblyInvestCur",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "LaborCostCur",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "ManuInvestCur",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "PartCostCur",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            // Weight-unit column for the pre-state item table; existing rows get "kg", like every
            // weight-unit column added here.
            migrationBuilder.AddColumn<string>(
                name: "PartWeightUnit",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            // Mirror of the IdeaItemPre block; any change to one of these two tables' columns here
            // should be matched in the other and in Down.
            migrationBuilder.AddColumn<string>(
                name: "AssemblyInvestCur",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "LaborCostCur",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "ManuInvestCur",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "PartCostCur",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "PartWeightUnit",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            // The Idea table gets five currency columns and one weight-unit column, all NOT NULL
            // with defaults, so queries over existing ideas need no null handling for them.
            migrationBuilder.AddColumn<string>(
                name: "AdditionalExpensesCur",
                schema: "dbo",
                table: "Idea",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "DevInvestCostsEstTotalPartCur",
                schema: "dbo",
                table: "Idea",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "DevInvestDirectTotalPartCur",
                schema: "dbo",
                table: "Idea",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "DirectCostsCur",
                schema: "dbo",
                table: "Idea",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            migrationBuilder.AddColumn<string>(
                name: "InvestmentCostsCur",
                schema: "dbo",
                table: "Idea",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            // Weight unit at idea level, next to the item-level PartWeightUnit columns above; each
            // defaults to "kg" independently.
            migrationBuilder.AddColumn<string>(
                name: "WeightUnit",
                schema: "dbo",
                table: "Idea",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            // Client gets a default weight unit. It is the only Client column added here, and
            // vExt_Client selects it after the view is redefined below. The UpdateData step
            // further down rewrites its value for one seeded row.
            migrationBuilder.AddColumn<string>(
                name: "DefaultWeightUnit",
                schema: "dbo",
                table: "Client",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "kg");

            // BurnDown gets a single currency column for its costs, with the same "EUR" default.
            migrationBuilder.AddColumn<string>(
                name: "CostsCur",
                schema: "dbo",
                table: "BurnDown",
                type: "nchar(3)",
                nullable: false,
                defaultValue: "EUR");

            // Each row holds one exchange rate from one currency to another, effective from
            // DateFrom. decimal(10,4) allows at most six digits before the point and four after,
            // so the largest rate is 999999.9999 and a rate such as 1.08567 is rounded to 1.0857.
            // The key is a Guid, so nothing here stops two rows with the same pair and date.
            migrationBuilder.CreateTable(
                name: "CurrencyRate",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CurrencyIDFrom = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    CurrencyIDTo = table.Column<string>(type: "nvarchar(3)", maxLength: 3, nullable: false),
                    Rate = table.Column<decimal>(type: "decimal(10,4)", nullable: false),
                    DateFrom = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key is the surrogate ID only; the currency pair and date are not
                    // part of any unique constraint.
                    table.PrimaryKey("PK_CurrencyRate", x => x.ID);
                    // Both currency columns point at Currency.ID in dbo, so that table must
                    // already exist when this migration runs, and each code stored here must
                    // already be present in Currency. No delete behavior is given, so the database
                    // default applies.
                    table.ForeignKey(
                        name: "FK_CurrencyRate_Currency_CurrencyIDFrom",
                        column: x => x.CurrencyIDFrom,
                        principalSchema: "dbo",
                        principalTable: "Currency",
                        principalColumn: "ID");
                    // Second foreign key to the same principal table. Two separate constraints are
                    // needed because From and To are independent references, and neither column
                    // may be null.
                    table.ForeignKey(
                        name: "FK_CurrencyRate_Currency_CurrencyIDTo",
                        column: x => x.CurrencyIDTo,
                        principalSchema: "dbo",
                        principalTable: "Currency",
                        principalColumn: "ID");
                });

            // Sets DefaultWeightUnit to an empty string on one seeded Client row, overriding the
            // "kg" it received from the AddColumn above, and rewrites that row's InsertDate. This
            // runs after the AddColumn on Client, which it needs because it writes the new column.
            migrationBuilder.UpdateData(
                schema: "dbo",
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                columns: new[] { "DefaultWeightUnit", "InsertDate" },
                values: new object[] { "", new DateTime(2024, 5, 6, 17, 58, 52, 534, DateTimeKind.Local).AddTicks(2466) });

            // Index on the From column of the foreign key, so lookups and constraint checks on
            // that column do not scan CurrencyRate.
            migrationBuilder.CreateIndex(
                name: "IX_CurrencyRate_CurrencyIDFrom",
                schema: "dbo",
                table: "CurrencyRate",
                column: "CurrencyIDFrom");

            // Matching index for the To column; together with the previous one, each foreign-key
            // column has its own single-column index rather than a combined one.
            migrationBuilder.CreateIndex(
                name: "IX_CurrencyRate_CurrencyIDTo",
                schema: "dbo",
                table: "CurrencyRate",
                column: "CurrencyIDTo");


			// ALTER VIEW replaces the existing view definition, so vExt_Client must already exist.
			// The only change is the added C.DefaultWeightUnit, which must come after the Client
			// AddColumn, or the statement fails. The filter keeps rows whose DeleteDate and
			// OriginalID are both null.
			migrationBuilder.Sql(@"
                ALTER view [dbo].[vExt_Client] as
                    select C.[ID], C.[Name], C.[CountryID], Y.Name as Country, C.[DefaultLanguageID], L.Name as Language, C.[DefaultCurrencyID], C.DefaultWeightUnit, C.[InsertUser], C.[InsertDate], C.[CompanyLogoID], C.[Demo], C.StreetNo, C.ZipCode, C.City
                    from Client as C
                    left join Country as Y on C.CountryID = Y.ID
                    left join Language as L on C.DefaultLanguageID = L.ID
                    where C.DeleteDate is null
                    and C.OriginalID is null ");

			// Redefines vExt_Project to add ProjectCurrency and ProjectWeightUnit at the end of
			// the select list. The two case columns pick a timeline value unless it is 0. For
			// example, with AmortManuQuant_Timeline = 0, ManuQuantYears = 1000 and AmortYears = 5,
			// AmortManuQuant is 5000. If the timeline value is NULL, the comparison is not true,
			// so the else branch returns NULL. Each lookup view is joined on both ID and ClientID.
			migrationBuilder.Sql(@"
                 ALTER view [dbo].[vExt_Project] as
                    select P.[ID], P.[Name], P.[Description], P.[Customer], P.[CreationDate], P.[RatioProject], P.[AmortYears], P.[ManuQuantYears], P.[AmortIdeas], P.[LifeCycleDuration], P.[SOP], P.[Keywords], P.[YearlyInterestRate], 
                    P.[ManuRateCharacteristic], P.[RampUpSkale1], P.[RampUpSkale2], P.[ProdMaturity], P.[NewProduct], P.[NewTechnology], P.[CostPriorityID], C.Name_de as CostPriority_de, C.Name_en as CostPriority_en, C.Name_Client as CostPriority_CL, 
                    P.[NoOfPartsConstr], P.[NoOfPartsProcure], P.[NoOfPartsOther], P.[SpecificGoals], P.[PriorityID], R.Name_de as Priority_de, R.Name_en as Priority_en, R.Name_Client as Priority_CL, P.[MainAssemblyLine], P.[TaktTime], 
                    P.[YieldFirstTime], P.[YieldRolledThrough], P.[Rework], P.[Scrap], P.[ShiftModelName], P.[NoOfShifts], P.[ShiftDurationMin], P.[WorkdaysPerYear], P.[Efficiency], P.[HourlyRate], P.[HourlyRateDev], P.[TargetRTY], P.[TargetScrap], 
                    P.[TargetRework], P.[ClientID], P.[ProjectStateID], S.Name as ProjectState_Name, S.Description_de as ProjectState_Description_de, S.Description_en as ProjectState_Description_en, S.Description_Client as ProjectState_Description_CL, 
                    P.[ShiftModelID], M.Name_de as ShiftModel_Name_de, M.Description_de as ShiftModel_Description_de, M.Name_en as ShiftModel_Name_en, M.Description_en as ShiftModel_Description_en, M.Name_Client as ShiftModel_Name_CL, 
                    M.Description_Client as ShiftModel_Description_CL, M.NoOfShifts as ShiftModel_NoOfShifts, M.ShiftDurationMin as ShiftModel_ShiftDurationMin, M.WorkdaysPerYear as ShiftModel_WorkdaysPerYear, P.[InsertUser], P.[InsertDate], 
                    P.[Released], P.[AmortManuQuant_Timeline], P.[LifeCycleManuQuant_Timeline], P.Comment, P.Project_ImageID, P.StakeHolder_OrgUnitID,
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
		}

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // CurrencyRate is dropped first. Its foreign keys and indexes go with the table, and
            // nothing else created here depends on it.
            migrationBuilder.DropTable(
                name: "CurrencyRate",
                schema: "dbo");

            // Both views are redefined without the columns added in Up before those columns are
            // dropped below.
            migrationBuilder.Sql(@"
                ALTER view [dbo].[vExt_Client] as
                    select C.[ID], C.[Name], C.[CountryID], Y.Name as Country, C.[DefaultLanguageID], L.Name as Language, C.[DefaultCurrencyID], C.[InsertUser], C.[InsertDate], C.[CompanyLogoID], C.[Demo], C.StreetNo, C.ZipCode, C.City
                    from Client as C
                    left join Country as Y on C.CountryID = Y.ID
                    left join Language as L on C.DefaultLanguageID = L.ID
                    where C.DeleteDate is null
                    and C.OriginalID is null ");

            // Restores vExt_Project without ProjectCurrency and ProjectWeightUnit. It must run
            // before those Project columns are dropped, because a view that still selects a
            // dropped column fails when it is next used. The rest of the definition is identical
            // to the one in Up.
            migrationBuilder.Sql(@"
                 ALTER view [dbo].[vExt_Project] as
                    select P.[ID], P.[Name], P.[Description], P.[Customer], P.[CreationDate], P.[RatioProject], P.[AmortYears], P.[ManuQuantYears], P.[AmortIdeas], P.[LifeCycleDuration], P.[SOP], P.[Keywords], P.[YearlyInterestRate], 
                    P.[ManuRateCharacteristic], P.[RampUpSkale1], P.[RampUpSkale2], P.[ProdMaturity], P.[NewProduct], P.[NewTechnology], P.[CostPriorityID], C.Name_de as CostPriority_de, C.Name_en as CostPriority_en, C.Name_Client as CostPriority_CL, 
                    P.[NoOfPartsConstr], P.[NoOfPartsProcure], P.[NoOfPartsOther], P.[SpecificGoals], P.[PriorityID], R.Name_de as Priority_de, R.Name_en as Priority_en, R.Name_Client as Priority_CL, P.[MainAssemblyLine], P.[TaktTime], 
                    P.[YieldFirstTime], P.[YieldRolledThrough], P.[Rework], P.[Scrap], P.[ShiftModelName], P.[NoOfShifts], P.[ShiftDurationMin], P.[WorkdaysPerYear], P.[Efficiency], P.[HourlyRate], P.[HourlyRateDev], P.[TargetRTY], P.[TargetScrap], 
                    P.[TargetRework], P.[ClientID], P.[ProjectStateID], S.Name as ProjectState_Name, S.Description_de as ProjectState_Description_de, S.Description_en as ProjectState_Description_en, S.Description_Client as ProjectState_Description_CL, 
                    P.[ShiftModelID], M.Name_de as ShiftModel_Name_de, M.Description_de as ShiftModel_Description_de, M.Name_en as ShiftModel_Name_en, M.Description_en as ShiftModel_Description_en, M.Name_Client as ShiftModel_Name_CL, 
                    M.Description_Client as ShiftModel_Description_CL, M.NoOfShifts as ShiftModel_NoOfShifts, M.ShiftDurationMin as ShiftModel_ShiftDurationMin, M.WorkdaysPerYear as ShiftModel_WorkdaysPerYear, P.[InsertUser], P.[InsertDate], 
                    P.[Released], P.[AmortManuQuant_Timeline], P.[LifeCycleManuQuant_Timeline], P.Comment, P.Project_ImageID, P.StakeHolder_OrgUnitID,
                    case when AmortManuQuant_Timeline = 0 then ManuQuantYears * AmortYears else AmortManuQuant_Timeline end as AmortManuQuant,
                    case when LifeCycleManuQuant_Timeline = 0 then ManuQuantYears * LifeCycleDuration else LifeCycleManuQuant_Timeline end as LifeCycleManuQuant
                    from Project as P
                    left join vCostPriorityLC as C on C.ID = P.CostPriorityID and C.ClientID = P.ClientID
                    left join vProjectPriorityLC as R on R.ID = P.PriorityID and R.ClientID = P.ClientID 
                    left join vProjectStateLC as S on S.ID = P.[ProjectStateID] and S.ClientID = P.ClientID
                    left join vShiftModelLC as M on M.ID = P.[ShiftModelID] and M.ClientID = P.ClientID 
                    where P.DeleteDate is null
                    and P.OriginalID is null");

            // The Project columns were created with default values. On SQL Server, the EF Core
            // generator drops a column's default constraint before dropping the column, so these
            // drops need no separate constraint step.
            migrationBuilder.DropColumn(
                name: "HourlyRateCur",
                schema: "dbo",
                table: "Project");

            migrationBuilder.DropColumn(
                name: "HourlyRateDevCur",
                schema: "dbo",
                table: "Project");

            migrationBuilder.DropColumn(
                name: "ProjectCurrency",
                schema: "dbo",
                table: "Project");

            // ProjectWeightUnit can be dropped here only because the vExt_Project redefinition
            // above no longer selects it.
            migrationBuilder.DropColumn(
                name: "ProjectWeightUnit",
                schema: "dbo",
                table: "Project");

            // IdeaSecond, IdeaItemPre, IdeaItemPost, Idea and BurnDown columns are not used by
            // either view, so their drop order among themselves does not matter.
            migrationBuilder.DropColumn(
                name: "AddToolingDirectCostCur",
                schema: "dbo",
                table: "IdeaSecond");

            migrationBuilder.DropColumn(
                name: "DirectCostCur",
                schema: "dbo",
                table: "IdeaSecond");

            migrationBuilder.DropColumn(
                name: "EngineerAddCostCur",
                schema: "dbo",
                table: "IdeaSecond");

            // Drops the five IdeaItemPre columns added in Up; the next block does the same for
            // IdeaItemPost, keeping the two tables parallel after rollback.
            migrationBuilder.DropColumn(
                name: "AssemblyInvestCur",
                schema: "dbo",
                table: "IdeaItemPre");

            migrationBuilder.DropColumn(
                name: "LaborCostCur",
                schema: "dbo",
                table: "IdeaItemPre");

            migrationBuilder.DropColumn(
                name: "ManuInvestCur",
                schema: "dbo",
                table: "IdeaItemPre");

            migrationBuilder.DropColumn(
                name: "PartCostCur",
                schema: "dbo",
                table: "IdeaItemPre");

            migrationBuilder.DropColumn(
                name: "PartWeightUnit",
                schema: "dbo",
                table: "IdeaItemPre");

            // Same five columns removed from IdeaItemPost as from IdeaItemPre above.
            migrationBuilder.DropColumn(
                name: "AssemblyInvestCur",
                schema: "dbo",
                table: "IdeaItemPost");

            migrationBuilder.DropColumn(
                name: "LaborCostCur",
                schema: "dbo",
                table: "IdeaItemPost");

            migrationBuilder.DropColumn(
                name: "ManuInvestCur",
                schema: "dbo",
                table: "IdeaItemPost");

            migrationBuilder.DropColumn(
                name: "PartCostCur",
                schema: "dbo",
                table: "IdeaItemPost");

            migrationBuilder.DropColumn(
                name: "PartWeightUnit",
                schema: "dbo",
                table: "IdeaItemPost");

            // Removes the six Idea columns added in Up: five currency codes and one weight unit.
            migrationBuilder.DropColumn(
                name: "AdditionalExpensesCur",
                schema: "dbo",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "DevInvestCostsEstTotalPartCur",
                schema: "dbo",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "DevInvestDirectTotalPartCur",
                schema: "dbo",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "DirectCostsCur",
                schema: "dbo",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "InvestmentCostsCur",
                schema: "dbo",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "WeightUnit",
                schema: "dbo",
                table: "Idea");

            // Dropping this column removes a column that vExt_Client selects after Up. The view
            // has already been redefined without it above.
            migrationBuilder.DropColumn(
                name: "DefaultWeightUnit",
                schema: "dbo",
                table: "Client");

            // Last column drop; BurnDown had only this one column added in Up.
            migrationBuilder.DropColumn(
                name: "CostsCur",
                schema: "dbo",
                table: "BurnDown");

            // Runs after DefaultWeightUnit is dropped, so unlike the matching step in Up it writes
            // only InsertDate. Naming the dropped column here would make the update fail. The key
            // is the same seeded Client ID that Up updates.
            migrationBuilder.UpdateData(
                schema: "dbo",
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2024, 4, 15, 12, 23, 18, 631, DateTimeKind.Local).AddTicks(7619));
        }
    }
}
