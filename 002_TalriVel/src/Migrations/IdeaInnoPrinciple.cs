/*
 * Applies one schema step to the database behind TordeBexContext, in a fixed order inside Up. It
 * drops the dbo.Attachment table, adds three nullable InnoPrinciple columns to Idea, and creates
 * IndustrySolutionAttachment with its foreign keys and indexes. It then builds localized lookup
 * views in pairs: the L views carry English and German names, and the LC views add one row per
 * client in that client's default language. Those LC views feed a new vExt_Product view, and
 * vExt_Idea is redefined to expose the new Idea columns. Each Sql call creates a view over objects
 * made in earlier steps or already present, so the order of the steps matters.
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
    [Migration("20240923100140_IdeaInnoPrinciple")]
    public partial class IdeaInnoPrinciple : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes it together with its rows, and no step in Up copies that
            // data anywhere else.
            migrationBuilder.DropTable(
                name: "Attachment",
                schema: "dbo");

            // All three columns are nullable ints, so existing Idea rows keep working and take
            // NULL in each slot. They must exist before the vExt_Idea redefinition at the end
            // selects them.
            migrationBuilder.AddColumn<int>(
                name: "InnoPrincipleID1",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: true);

            // This is the second of three parallel slots; it has no foreign key or index.
            migrationBuilder.AddColumn<int>(
                name: "InnoPrincipleID2",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: true);

            // This is the third slot and is independent of the other two. Nothing here stops the
            // same value from appearing in more than one slot.
            migrationBuilder.AddColumn<int>(
                name: "InnoPrincipleID3",
                schema: "dbo",
                table: "Idea",
                type: "int",
                nullable: true);

            // ID has no database default, so every insert must supply the Guid. DeleteUser and
            // DeleteDate are nullable and sit beside InsertUser and InsertDate, so a row can be
            // marked deleted without being removed. AttachedFileID is nullable, which lets an
            // attachment row exist with no linked BinaryData file.
            migrationBuilder.CreateTable(
                name: "IndustrySolutionAttachment",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FileName = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    Title = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    AttachedFileID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    IndustrySolutionID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    InsertUser = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    InsertDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    DeleteUser = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    DeleteDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    OriginalID = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                    // The key is the Guid ID alone. No uniqueness is placed on FileName or Title,
                    // so duplicate names per solution are allowed.
                    table.PrimaryKey("PK_IndustrySolutionAttachment", x => x.ID);
                    // With Restrict, a BinaryData row cannot be deleted while any attachment still
                    // points to it. The attachment must be removed or its AttachedFileID cleared
                    // first. Rows with a NULL AttachedFileID are not checked.
                    table.ForeignKey(
                        name: "FK_IndustrySolutionAttachment_BinaryData_AttachedFileID",
                        column: x => x.AttachedFileID,
                        principalSchema: "dbo",
                        principalTable: "BinaryData",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                    // IndustrySolutionID is required, and Restrict blocks deleting an
                    // IndustrySolution that still has attachments. There is no cascade, so the
                    // attachments must be deleted first.
                    table.ForeignKey(
                        name: "FK_IndustrySolutionAttachment_IndustrySolution_IndustrySolutionID",
                        column: x => x.IndustrySolutionID,
                        principalSchema: "dbo",
                        principalTable: "IndustrySolution",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Restrict);
                });

            // Indexing the foreign key column keeps lookups from BinaryData to its attachments,
            // and the Restrict check on delete, from scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_IndustrySolutionAttachment_AttachedFileID",
                schema: "dbo",
                table: "IndustrySolutionAttachment",
                column: "AttachedFileID");

            // This index serves listing the attachments of one solution and the Restrict check
            // when an IndustrySolution is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_IndustrySolutionAttachment_IndustrySolutionID",
                schema: "dbo",
                table: "IndustrySolutionAttachment",
                column: "IndustrySolutionID");

            // Both joins are inner joins, so a ProductEntryType appears only when it has both an
            // 'en' and a 'de' row in ProductEntryTypeLang. A type missing either language drops
            // out of the view.
            migrationBuilder.Sql(@"create view [dbo].[vProductEntryTypeL] as
                select P.ID, L1.Name as Name_en, L2.Name as Name_de
                from ProductEntryType as P
                join (	select *
		                from ProductEntryTypeLang
		                where LanguageID = 'en' ) as L1 on P.ID = L1.ID
                join (	select *
		                from ProductEntryTypeLang
		                where LanguageID = 'de' ) as L2 on P.ID = L2.ID");

            // L3 pairs each vExt_Client row with the Lang row in that client's DefaultLanguageID.
            // The result is one row per type and client. For example, type 5 with en, de and fr
            // rows and client 7 defaulting to 'fr' yields (5, en name, de name, 7, fr name). A
            // client whose default language has no row for a type gets no row for that type.
            migrationBuilder.Sql(@"create view [dbo].[vProductEntryTypeLC] as
                select P.ID, L1.Name as Name_en, L2.Name as Name_de, L3.ClientID, L3.Name as Name_Client
                from ProductEntryType as P
                join (	select *
		                from ProductEntryTypeLang
		                where LanguageID = 'en' ) as L1 on P.ID = L1.ID
                join (	select *
		                from ProductEntryTypeLang
		                where LanguageID = 'de' ) as L2 on P.ID = L2.ID
                join (  select C.ID as ClientID, L.*
		                from ProductEntryTypeLang as L
		                join vExt_Client as C on L.LanguageID = C.DefaultLanguageID ) as L3 on P.ID = L3.ID	");

            // This view follows the same pattern as vProductEntryTypeL over ProcurementType. Only
            // types with both an English and a German row are listed.
            migrationBuilder.Sql(@"create view [dbo].[vProcurementTypeL] as
                select P.ID, L1.Name as Name_en, L2.Name as Name_de
                from ProcurementType as P
                join (	select *
		                from ProcurementTypeLang
		                where LanguageID = 'en' ) as L1 on P.ID = L1.ID
                join (	select *
		                from ProcurementTypeLang
		                where LanguageID = 'de' ) as L2 on P.ID = L2.ID");

            // This view gives one row per procurement type and client, with Name_Client in the
            // client's default language. It uses inner joins, so a type needs en, de and the
            // client's language row to appear for that client.
            migrationBuilder.Sql(@"create view [dbo].[vProcurementTypeLC] as
                select P.ID, L1.Name as Name_en, L2.Name as Name_de, L3.ClientID, L3.Name as Name_Client
                from ProcurementType as P
                join (	select *
		                from ProcurementTypeLang
		                where LanguageID = 'en' ) as L1 on P.ID = L1.ID
                join (	select *
		                from ProcurementTypeLang
		                where LanguageID = 'de' ) as L2 on P.ID = L2.ID
                join (  select C.ID as ClientID, L.*
		                from ProcurementTypeLang as L
		                join vExt_Client as C on L.LanguageID = C.DefaultLanguageID ) as L3 on P.ID = L3.ID	");

            // Unlike the name views, this view also carries ShortName from TimeType itself, and
            // its localized text column is Description rather than Name.
            migrationBuilder.Sql(@"create view [dbo].[vTimeTypeL] as
                select T.ID, T.ShortName, L1.Description as Description_en, L2.Description as Description_de
                from TimeType as T
                join (	select *
		                from TimeTypeLang
		                where LanguageID = 'en' ) as L1 on T.ID = L1.ID
                join (	select *
		                from TimeTypeLang
		                where LanguageID = 'de' ) as L2 on T.ID = L2.ID");

            // This is the per-client time type view that vExt_Product joins on ID and ClientID. It
            // adds ShortName and Description_Client to the L columns.
            migrationBuilder.Sql(@"create view [dbo].[vTimeTypeLC] as
                select T.ID, T.ShortName, L1.Description as Description_en, L2.Description as Description_de, L3.ClientID, L3.Description as Description_Client
                from TimeType as T
                join (	select *
		                from TimeTypeLang
		                where LanguageID = 'en' ) as L1 on T.ID = L1.ID
                join (	select *
		                from TimeTypeLang
		                where LanguageID = 'de' ) as L2 on T.ID = L2.ID
                join (  select C.ID as ClientID, L.*
		                from TimeTypeLang as L
		                join vExt_Client as C on L.LanguageID = C.DefaultLanguageID ) as L3 on T.ID = L3.ID	");

            // This view must run after the three LC views, since CREATE VIEW fails on an object
            // that does not yet exist. The left joins match on both type ID and the product's own
            // ClientID, so labels come in that client's language. A NULL type ID, or a type with
            // no LC row for the client, gives NULL label columns and keeps the product row. Rows
            // with a DeleteDate or an OriginalID are excluded.
            migrationBuilder.Sql(@"create view vExt_Product as
                SELECT P.[ID],P.[ProjectID],P.[ParentID],P.[SortKey],P.[PartNumber],P.[Name],P.[PartsRequired],P.[PartsProduct],P.[PartsLifetime],P.[TaktTime],P.[PartsProdQCorr],P.[PartsProdQCorrLifetime]
	                ,P.[HourlyRate],P.[Efficiency],P.[ManualWorkTime],P.[ProcessingTime],P.[ProcessingBatch],P.[WorkloadInventory],P.[ProcessTimePart],P.[ProcessTimeProduct],P.[ProcessTimeProductQCorr]
	                ,P.[ProcessTimeProductLifetime],P.[ProcessTimeProductQCorrLifetime],P.[ProcessCostProd],P.[ProcessCostProdEff],P.[ProcessCostProdLifetime],P.[ProcessCostProdQCorrLifetime],P.[ProcessCostProdTotal]
	                ,P.[ProcessCostProdQCorrLifetimeTotal],P.[PartCosts],P.[ProductCosts],P.[ToolInvestCosts],P.[AssemblyToolCosts],P.[TotalCostsWithTool],P.[TotalCostsWithToolLifetime],P.[TotalCostsWithToolQCorrLifetime]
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
                and P.OriginalID is null");
            
            // ALTER requires that vExt_Idea already exists, and it replaces the whole column list.
            // The InnoPrinciple columns added above are appended at the end as raw IDs with no
            // lookup join. The *_Variants_Buff cost columns are exposed without the suffix, so
            // readers keep the shorter names. Deleted ideas and rows with an OriginalID stay
            // filtered out.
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
	            I.InnoPrincipleID1, I.InnoPrincipleID2, I.InnoPrincipleID3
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
        }


    }
}
