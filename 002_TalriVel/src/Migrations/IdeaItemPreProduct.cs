/*
 * Adds an optional Product link to IdeaItemPre rows and carries it into the database objects that
 * read those rows. Up adds a nullable ProductID column with an index and a foreign key to Product,
 * then inserts two AuthObject rows. It then redefines spCopyIdea so that copied pre items keep
 * their ProductID, and redefines the vExt_IdeaItem view so that it returns ProductID. Down works
 * in reverse: it removes the key and index, restores both SQL objects without ProductID, and only
 * then drops the column. The steps in each method run in the order shown.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TalriVel.DAL.TordeBexContext))]
    [Migration("20240903084323_IdeaItemPreProduct")]
    public partial class IdeaItemPreProduct : Migration
    {

        /// <summary>
        /// Schema changes come first because the SQL at the end of this method names
        /// IdeaItemPre.ProductID. ALTER VIEW and ALTER PROCEDURE would fail if that column did not
        /// exist yet.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so rows already in IdeaItemPre get null and need no default
            // value. A pre item with null has no product.
            migrationBuilder.AddColumn<Guid>(
                name: "ProductID",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "uniqueidentifier",
                nullable: true);

            // The index on the new foreign-key column lets lookups and joins from Product to its
            // pre items, and checks made when a Product is deleted, avoid a full scan of
            // IdeaItemPre.
            migrationBuilder.CreateIndex(
                name: "IX_IdeaItemPre_ProductID",
                schema: "dbo",
                table: "IdeaItemPre",
                column: "ProductID");

            // No onDelete is given, so EF Core uses its default of NoAction. Deleting a Product
            // that a live or soft-deleted IdeaItemPre row still references is rejected by the
            // database.
            migrationBuilder.AddForeignKey(
                name: "FK_IdeaItemPre_Product_ProductID",
                schema: "dbo",
                table: "IdeaItemPre",
                column: "ProductID",
                principalSchema: "dbo",
                principalTable: "Product",
                principalColumn: "ID");

			// Both rows get fixed IDs, 6 and 7, rather than generated ones. Only ID and Name are
			// supplied, so any other AuthObject columns take their defaults or null.
			migrationBuilder.Sql("insert AuthObject(ID, Name) values (6,'Report')");
			migrationBuilder.Sql("insert AuthObject(ID, Name) values (7,'Product')");

			// Redefines spCopyIdea. It copies one live idea (DeleteDate and OriginalID both null)
			// under a new NEWID() key, and it copies that idea's live pre and post items to the
			// new key. Every copied row gets @InsertUser and one shared GETDATE() value. If
			// @ProjectID is null, the idea stays in its own project and is marked as a variant:
			// StatusID comes from IdeaStatus where Short = 'V'. Otherwise it moves to the given
			// project and keeps its StatusID. A postfix longer than one character gets a leading
			// space, so 'Copy' becomes ' Copy', while 'X' stays 'X'. Pre items now carry ProductID
			// over; post items have no such column. The procedure returns 0.
			migrationBuilder.Sql("ALTER PROCEDURE [dbo].[spCopyIdea]\r\n\t\t\t\t\t@IdeaID as uniqueidentifier,\r\n\t\t\t\t\t@ProjectID as uniqueidentifier = null,\r\n\t\t\t\t\t@InsertUser as nvarchar(50),\r\n\t\t\t\t\t@IdeaPostFix as nvarchar(50) = ''\r\n\t\t\t\tAS\r\n\t\t\t\tBEGIN\r\n\t\t\t\t\t-- SET NOCOUNT ON added to prevent extra result sets from\r\n\t\t\t\t\t-- interfering with SELECT statements.\r\n\t\t\t\t\tSET NOCOUNT ON;\r\n\r\n\t\t\t\t\tdeclare @newIdeaId as uniqueidentifier\r\n\t\t\t\t\tdeclare @insertDate datetime\r\n\t\t\t\t\tdeclare @bVariant bit\r\n\r\n\t\t\t\t\t-- set copy parameters\r\n\t\t\t\t\tset @newIdeaId = NEWID()\r\n\t\t\t\t\tset @insertDate = GETDATE()\r\n\r\n\t\t\t\t\t-- if project id was not supplied, copy to same project\r\n\t\t\t\t\tif @ProjectID is null\r\n\t\t\t\t\tbegin\r\n\t\t\t\t\t\tselect @ProjectID = ProjectID\r\n\t\t\t\t\t\tfrom Idea\r\n\t\t\t\t\t\twhere ID = @IdeaID\r\n\t\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\t\tand OriginalID is null\r\n\t\t\t\t\t\t-- copy as variant\r\n\t\t\t\t\t\tset @bVariant = 1\r\n\t\t\t\t\tend\r\n\t\t\t\t\telse\r\n\t\t\t\t\tbegin\r\n\t\t\t\t\t\tset @bVariant = 0\r\n\t\t\t\t\tend\r\n\r\n\t\t\t\t\t-- check post fix for description\r\n\t\t\t\t\tif not @IdeaPostFix is null\r\n\t\t\t\t\t\tif len(@IdeaPostFix) > 1\r\n\t\t\t\t\t\t\tif left(@IdeaPostFix,1) <> ' '\r\n\t\t\t\t\t\t\t\tset @IdeaPostFix = ' ' + @IdeaPostFix\r\n\r\n\t\t\t\t\t-- copy idea\r\n\t\t\t\t\tINSERT Idea (\t[ID]\r\n\t\t\t\t\t\t\t\t\t,[Number]\r\n\t\t\t\t\t\t\t\t\t,[Description]\r\n\t\t\t\t\t\t\t\t\t,[Category]\r\n\t\t\t\t\t\t\t\t\t,[PreCondition]\r\n\t\t\t\t\t\t\t\t\t,[PostCondition]\r\n\t\t\t\t\t\t\t\t\t,[Protected]\r\n\t\t\t\t\t\t\t\t\t,[ImplementYear]\r\n\t\t\t\t\t\t\t\t\t,[DevSpendHours]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestCostsEstTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestDirectTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[ClientID]\r\n\t\t\t\t\t\t\t\t\t,[ProjectID]\r\n\t\t\t\t\t\t\t\t\t,[RiskFunctionID]\r\n\t\t\t\t\t\t\t\t\t,[RiskCostID]\r\n\t\t\t\t\t\t\t\t\t,[RiskTimeID]\r\n\t\t\t\t\t\t\t\t\t,[RiskWeightID]\r\n\t\t\t\t\t\t\t\t\t,[StatusID]\r\n\t\t\t\t\t\t\t\t\t,[InsertUser]\r\n\t\t\t\t\t\t\t\t\t,[InsertDate]\r\n\t\t\t\t\t\t\t\t\t,[RelationID]\r\n\t\t\t\t\t\t\t\t\t,[DirectCosts]\r\n\t\t\t\t\t\t\t\t\t,[InvestmentCosts]\r\n\t\t\t\t\t\t\t\t\t,[Weight]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateAtCreationID]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateCompleteUntilID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PreID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PostID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_FinishedID])\r\n\t\t\t\t\t\t\tselect\t@newIdeaId\r\n\t\t\t\t\t\t\t\t\t,[Number]\r\n\t\t\t\t\t\t\t\t\t,[Description] + @IdeaPostFix\r\n\t\t\t\t\t\t\t\t\t,[Category]\r\n\t\t\t\t\t\t\t\t\t,[PreCondition]\r\n\t\t\t\t\t\t\t\t\t,[PostCondition]\r\n\t\t\t\t\t\t\t\t\t,[Protected]\r\n\t\t\t\t\t\t\t\t\t,[ImplementYear]\r\n\t\t\t\t\t\t\t\t\t,[DevSpendHours]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestCostsEstTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestDirectTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[ClientID]\r\n\t\t\t\t\t\t\t\t\t,@ProjectID\r\n\t\t\t\t\t\t\t\t\t,[RiskFunctionID]\r\n\t\t\t\t\t\t\t\t\t,[RiskCostID]\r\n\t\t\t\t\t\t\t\t\t,[RiskTimeID]\r\n\t\t\t\t\t\t\t\t\t,[RiskWeightID]\r\n\t\t\t\t\t\t\t\t\t,case when @bVariant = 0 then [StatusID] else \r\n\t\t\t\t\t\t\t\t\t\t(select distinct ID from IdeaStatus where Short = 'V') end\r\n\t\t\t\t\t\t\t\t\t,@InsertUser\r\n\t\t\t\t\t\t\t\t\t,@insertDate\r\n\t\t\t\t\t\t\t\t\t,[RelationID]\r\n\t\t\t\t\t\t\t\t\t,[DirectCosts]\r\n\t\t\t\t\t\t\t\t\t,[InvestmentCosts]\r\n\t\t\t\t\t\t\t\t\t,[Weight]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateAtCreationID]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateCompleteUntilID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PreID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PostID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_FinishedID]\r\n\t\t\t\t\t\t\tfrom Idea\r\n\t\t\t\t\t\t\twhere ID = @IdeaID\r\n\t\t\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\t\t\tand OriginalID is null\r\n\r\n\t\t\t\t\t-- copy pre conditions\r\n\t\t\t\t\tINSERT IdeaItemPre(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,ProductID,SortOrder)\r\n\t\t\t\t\tselect NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,ProductID,SortOrder\r\n\t\t\t\t\tfrom IdeaItemPre\r\n\t\t\t\t\twhere IdeaID = @IdeaID\r\n\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\tand OriginalID is null\r\n\r\n\t\t\t\t\t-- copy post conditions\r\n\t\t\t\t\tINSERT IdeaItemPost(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,NotApplicable,SortOrder)\r\n\t\t\t\t\tselect NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,NotApplicable,SortOrder\r\n\t\t\t\t\tfrom IdeaItemPost\r\n\t\t\t\t\twhere IdeaID = @IdeaID\r\n\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\tand OriginalID is null\r\n\r\n\t\t\t\t\treturn 0\r\n\t\t\t\tEND");
			// Redefines vExt_IdeaItem as a UNION of live pre and post items, tagged 'Pre' or
			// 'Post'. DirectCosts is LaborCost + NumberOfParts * PartCost, and InvestmentCosts is
			// ManuInvest + AssemblyInvest, both cast to decimal(18,2). For example, LaborCost 10,
			// 3 parts and PartCost 2.5 give 17.50. Pre rows return 0 as NotApplicable. The Post
			// branch returns null in the last position because UNION needs the same number of
			// columns in each branch, and post items have no ProductID.
			migrationBuilder.Sql("ALTER view [dbo].[vExt_IdeaItem] as\r\n\t\t\t\tselect 'Pre' as Type, V.[ID], V.[Description], V.[Partnumber], V.[LaborCost], V.[PartCost], V.[ManuInvest], V.[AssemblyInvest], V.[NumberOfParts], V.[PartWeight], V.[IdeaID], V.[Comment], 0 as NotApplicable, V.[InsertUser], V.[InsertDate], cast(V.LaborCost + (V.NumberOfParts * V.PartCost) as decimal(18,2)) as DirectCosts, cast(V.ManuInvest + V.AssemblyInvest as decimal(18,2)) as InvestmentCosts, ProductID\r\n\t\t\t\tfrom IdeaItemPre as V\r\n\t\t\t\twhere V.DeleteDate is null\r\n\t\t\t\tand V.OriginalID is null\r\n\t\t\t\tunion\r\n\t\t\t\tselect 'Post', N.[ID], N.[Description], N.[Partnumber], N.[LaborCost], N.[PartCost], N.[ManuInvest], N.[AssemblyInvest], N.[NumberOfParts], N.[PartWeight], N.[IdeaID], N.[Comment], N.[NotApplicable], N.[InsertUser], N.[InsertDate], cast(N.LaborCost + (N.NumberOfParts * N.PartCost) as decimal(18,2)), cast(N.ManuInvest + N.AssemblyInvest as decimal(18,2)), null\r\n\t\t\t\tfrom IdeaItemPost as N\r\n\t\t\t\twhere N.DeleteDate is null\r\n\t\t\t\tand N.OriginalID is null");
		}

		/// <summary>
		/// Undoes Up in the opposite order: constraint, then index, then dependent SQL objects,
		/// then the column. The AuthObject rows added in Up stay in place.
		/// </summary>
		protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key and the index both depend on ProductID. They must be removed before
            // DropColumn, because SQL Server will not drop a column that a constraint or index
            // still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_IdeaItemPre_Product_ProductID",
                schema: "dbo",
                table: "IdeaItemPre");

            // Uses the same index name that CreateIndex used in Up. A different name would make
            // this DropIndex fail.
            migrationBuilder.DropIndex(
                name: "IX_IdeaItemPre_ProductID",
                schema: "dbo",
                table: "IdeaItemPre");

            // spCopyIdea and vExt_IdeaItem use ProductID since Up, so both are redefined without
            // it before the column is dropped. The texts are Up's minus ProductID (and, in the
            // view, the matching null of the Post branch); the older spCopyIdea in CopyIdea_SP
            // still names Idea language columns that MasterDataLang_Remodeling2 dropped.
            migrationBuilder.Sql("ALTER PROCEDURE [dbo].[spCopyIdea]\r\n\t\t\t\t\t@IdeaID as uniqueidentifier,\r\n\t\t\t\t\t@ProjectID as uniqueidentifier = null,\r\n\t\t\t\t\t@InsertUser as nvarchar(50),\r\n\t\t\t\t\t@IdeaPostFix as nvarchar(50) = ''\r\n\t\t\t\tAS\r\n\t\t\t\tBEGIN\r\n\t\t\t\t\t-- SET NOCOUNT ON added to prevent extra result sets from\r\n\t\t\t\t\t-- interfering with SELECT statements.\r\n\t\t\t\t\tSET NOCOUNT ON;\r\n\r\n\t\t\t\t\tdeclare @newIdeaId as uniqueidentifier\r\n\t\t\t\t\tdeclare @insertDate datetime\r\n\t\t\t\t\tdeclare @bVariant bit\r\n\r\n\t\t\t\t\t-- set copy parameters\r\n\t\t\t\t\tset @newIdeaId = NEWID()\r\n\t\t\t\t\tset @insertDate = GETDATE()\r\n\r\n\t\t\t\t\t-- if project id was not supplied, copy to same project\r\n\t\t\t\t\tif @ProjectID is null\r\n\t\t\t\t\tbegin\r\n\t\t\t\t\t\tselect @ProjectID = ProjectID\r\n\t\t\t\t\t\tfrom Idea\r\n\t\t\t\t\t\twhere ID = @IdeaID\r\n\t\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\t\tand OriginalID is null\r\n\t\t\t\t\t\t-- copy as variant\r\n\t\t\t\t\t\tset @bVariant = 1\r\n\t\t\t\t\tend\r\n\t\t\t\t\telse\r\n\t\t\t\t\tbegin\r\n\t\t\t\t\t\tset @bVariant = 0\r\n\t\t\t\t\tend\r\n\r\n\t\t\t\t\t-- check post fix for description\r\n\t\t\t\t\tif not @IdeaPostFix is null\r\n\t\t\t\t\t\tif len(@IdeaPostFix) > 1\r\n\t\t\t\t\t\t\tif left(@IdeaPostFix,1) <> ' '\r\n\t\t\t\t\t\t\t\tset @IdeaPostFix = ' ' + @IdeaPostFix\r\n\r\n\t\t\t\t\t-- copy idea\r\n\t\t\t\t\tINSERT Idea (\t[ID]\r\n\t\t\t\t\t\t\t\t\t,[Number]\r\n\t\t\t\t\t\t\t\t\t,[Description]\r\n\t\t\t\t\t\t\t\t\t,[Category]\r\n\t\t\t\t\t\t\t\t\t,[PreCondition]\r\n\t\t\t\t\t\t\t\t\t,[PostCondition]\r\n\t\t\t\t\t\t\t\t\t,[Protected]\r\n\t\t\t\t\t\t\t\t\t,[ImplementYear]\r\n\t\t\t\t\t\t\t\t\t,[DevSpendHours]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestCostsEstTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestDirectTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[ClientID]\r\n\t\t\t\t\t\t\t\t\t,[ProjectID]\r\n\t\t\t\t\t\t\t\t\t,[RiskFunctionID]\r\n\t\t\t\t\t\t\t\t\t,[RiskCostID]\r\n\t\t\t\t\t\t\t\t\t,[RiskTimeID]\r\n\t\t\t\t\t\t\t\t\t,[RiskWeightID]\r\n\t\t\t\t\t\t\t\t\t,[StatusID]\r\n\t\t\t\t\t\t\t\t\t,[InsertUser]\r\n\t\t\t\t\t\t\t\t\t,[InsertDate]\r\n\t\t\t\t\t\t\t\t\t,[RelationID]\r\n\t\t\t\t\t\t\t\t\t,[DirectCosts]\r\n\t\t\t\t\t\t\t\t\t,[InvestmentCosts]\r\n\t\t\t\t\t\t\t\t\t,[Weight]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateAtCreationID]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateCompleteUntilID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PreID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PostID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_FinishedID])\r\n\t\t\t\t\t\t\tselect\t@newIdeaId\r\n\t\t\t\t\t\t\t\t\t,[Number]\r\n\t\t\t\t\t\t\t\t\t,[Description] + @IdeaPostFix\r\n\t\t\t\t\t\t\t\t\t,[Category]\r\n\t\t\t\t\t\t\t\t\t,[PreCondition]\r\n\t\t\t\t\t\t\t\t\t,[PostCondition]\r\n\t\t\t\t\t\t\t\t\t,[Protected]\r\n\t\t\t\t\t\t\t\t\t,[ImplementYear]\r\n\t\t\t\t\t\t\t\t\t,[DevSpendHours]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestCostsEstTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[DevInvestDirectTotalPart]\r\n\t\t\t\t\t\t\t\t\t,[ClientID]\r\n\t\t\t\t\t\t\t\t\t,@ProjectID\r\n\t\t\t\t\t\t\t\t\t,[RiskFunctionID]\r\n\t\t\t\t\t\t\t\t\t,[RiskCostID]\r\n\t\t\t\t\t\t\t\t\t,[RiskTimeID]\r\n\t\t\t\t\t\t\t\t\t,[RiskWeightID]\r\n\t\t\t\t\t\t\t\t\t,case when @bVariant = 0 then [StatusID] else \r\n\t\t\t\t\t\t\t\t\t\t(select distinct ID from IdeaStatus where Short = 'V') end\r\n\t\t\t\t\t\t\t\t\t,@InsertUser\r\n\t\t\t\t\t\t\t\t\t,@insertDate\r\n\t\t\t\t\t\t\t\t\t,[RelationID]\r\n\t\t\t\t\t\t\t\t\t,[DirectCosts]\r\n\t\t\t\t\t\t\t\t\t,[InvestmentCosts]\r\n\t\t\t\t\t\t\t\t\t,[Weight]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateAtCreationID]\r\n\t\t\t\t\t\t\t\t\t,[ProjectStateCompleteUntilID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PreID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_PostID]\r\n\t\t\t\t\t\t\t\t\t,[Sketch_FinishedID]\r\n\t\t\t\t\t\t\tfrom Idea\r\n\t\t\t\t\t\t\twhere ID = @IdeaID\r\n\t\t\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\t\t\tand OriginalID is null\r\n\r\n\t\t\t\t\t-- copy pre conditions\r\n\t\t\t\t\tINSERT IdeaItemPre(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,SortOrder)\r\n\t\t\t\t\tselect NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,SortOrder\r\n\t\t\t\t\tfrom IdeaItemPre\r\n\t\t\t\t\twhere IdeaID = @IdeaID\r\n\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\tand OriginalID is null\r\n\r\n\t\t\t\t\t-- copy post conditions\r\n\t\t\t\t\tINSERT IdeaItemPost(ID,InsertUser,InsertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,IdeaID,Comment,NotApplicable,SortOrder)\r\n\t\t\t\t\tselect NEWID(), @InsertUser,@insertDate,Description,Partnumber,LaborCost,PartCost,ManuInvest,AssemblyInvest,NumberOfParts,PartWeight,@newIdeaId,Comment,NotApplicable,SortOrder\r\n\t\t\t\t\tfrom IdeaItemPost\r\n\t\t\t\t\twhere IdeaID = @IdeaID\r\n\t\t\t\t\tand DeleteDate is null\r\n\t\t\t\t\tand OriginalID is null\r\n\r\n\t\t\t\t\treturn 0\r\n\t\t\t\tEND");

            // With ProductID gone from the Pre branch, the Post branch has to lose its trailing
            // null as well, so both halves of the UNION keep the same column count.
            migrationBuilder.Sql("ALTER view [dbo].[vExt_IdeaItem] as\r\n\t\t\t\tselect 'Pre' as Type, V.[ID], V.[Description], V.[Partnumber], V.[LaborCost], V.[PartCost], V.[ManuInvest], V.[AssemblyInvest], V.[NumberOfParts], V.[PartWeight], V.[IdeaID], V.[Comment], 0 as NotApplicable, V.[InsertUser], V.[InsertDate], cast(V.LaborCost + (V.NumberOfParts * V.PartCost) as decimal(18,2)) as DirectCosts, cast(V.ManuInvest + V.AssemblyInvest as decimal(18,2)) as InvestmentCosts\r\n\t\t\t\tfrom IdeaItemPre as V\r\n\t\t\t\twhere V.DeleteDate is null\r\n\t\t\t\tand V.OriginalID is null\r\n\t\t\t\tunion\r\n\t\t\t\tselect 'Post', N.[ID], N.[Description], N.[Partnumber], N.[LaborCost], N.[PartCost], N.[ManuInvest], N.[AssemblyInvest], N.[NumberOfParts], N.[PartWeight], N.[IdeaID], N.[Comment], N.[NotApplicable], N.[InsertUser], N.[InsertDate], cast(N.LaborCost + (N.NumberOfParts * N.PartCost) as decimal(18,2)), cast(N.ManuInvest + N.AssemblyInvest as decimal(18,2))\r\n\t\t\t\tfrom IdeaItemPost as N\r\n\t\t\t\twhere N.DeleteDate is null\r\n\t\t\t\tand N.OriginalID is null");

            // Runs last because the foreign key, the index, the procedure and the view no longer
            // refer to the column by this point. Every ProductID value stored on pre items is
            // lost.
            migrationBuilder.DropColumn(
                name: "ProductID",
                schema: "dbo",
                table: "IdeaItemPre");
        }
    }
}
