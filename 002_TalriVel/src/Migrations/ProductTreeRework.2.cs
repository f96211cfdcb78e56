/*
 * Reshapes the product-tree schema on SQL Server as an EF Core migration bound to TordeBexContext.
 * Up removes the old product-connection and product-value tables, narrows ProductId and adds three
 * int columns to ProductTree_Product. It then creates self-join tables for related products and
 * related trees, plus a values table that names its owner by ElementKind and ElementId. Down
 * undoes this in reverse: foreign keys go first, then the new tables, indexes and columns, then
 * the old width and the two old tables.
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
            // Up begins by dropping both old tables, and nothing later in Up refers to them. Their
            // rows are deleted with them; Down recreates only the structure.
            migrationBuilder.DropTable(
                name: "ProductTree_Product_Connections");

            migrationBuilder.DropTable(
                name: "ProductTree_Product_Values");

            // Narrowing from 2000 to 450 characters makes SQL Server reject the ALTER if any
            // existing ProductId value is longer than 450 characters.
            migrationBuilder.AlterColumn<string>(
                name: "ProductId",
                table: "ProductTree_Product",
                type: "nvarchar(450)",
                maxLength: 450,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(2000)",
                oldMaxLength: 2000);

            // Nullable, so existing rows get NULL. It is indexed below and then given a foreign
            // key back to ProductTree_Product.Id.
            migrationBuilder.AddColumn<int>(
                name: "ProductId2",
                table: "ProductTree_Product",
                type: "int",
                nullable: true);

            // A NOT NULL column added to a table that may already have rows needs a default, so
            // every existing row gets 0 here.
            migrationBuilder.AddColumn<int>(
                name: "ProductTreeId",
                table: "ProductTree_Product",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Nullable link to ProductTree_ProductTree.ProductTreeId, which gets its index and
            // foreign key at the end of Up.
            migrationBuilder.AddColumn<int>(
                name: "ProductTreeId1",
                table: "ProductTree_Product",
                type: "int",
                nullable: true);

            // Many-to-many self-join on ProductTree_Product: each row links an owning product row
            // to a related product row.
            migrationBuilder.CreateTable(
                name: "ProductTree_Product_Related",
                columns: table => new
                {
                    ProductTree_ProductId = table.Column<int>(type: "int", nullable: false),
                    RelationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key stops the same pair being stored twice, though (1, 2) and
                    // (2, 1) are distinct rows. Its leading column also serves lookups by
                    // ProductTree_ProductId, so only RelationId gets its own index below.
                    table.PrimaryKey("PK_ProductTree_Product_Related", x => new { x.ProductTree_ProductId, x.RelationId });
                    table.ForeignKey(
                        name: "FK_ProductTree_Product_Related_ProductTree_Product_ProductTree_ProductId",
                        column: x => x.ProductTree_ProductId,
                        principalTable: "ProductTree_Product",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // SQL Server rejects two cascading paths from one table to the same parent, so
                    // this side is Restrict. Deleting a product cascades its own links, but the
                    // delete fails while another row still lists it as RelationId.
                    table.ForeignKey(
                        name: "FK_ProductTree_Product_Related_ProductTree_Product_RelationId",
                        column: x => x.RelationId,
                        principalTable: "ProductTree_Product",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Replaces the dropped values table. The owner is named by ElementKind plus ElementId
            // with no foreign key, so the database does not check that ElementId exists.
            migrationBuilder.CreateTable(
                name: "ProductTree_Values",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Key = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: false),
                    Value = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: false),
                    ElementKind = table.Column<int>(type: "int", nullable: false),
                    ElementId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Only the primary key is declared, so lookups by ElementKind and ElementId
                    // have no supporting index.
                    table.PrimaryKey("PK_ProductTree_Values", x => x.Id);
                });

            // Same join pattern as ProductTree_Product_Related, but between rows of
            // ProductTree_ProductTree keyed by ProductTreeId.
            migrationBuilder.CreateTable(
                name: "ProductTree_Related",
                columns: table => new
                {
                    ProductTree_ProductTreeId = table.Column<int>(type: "int", nullable: false),
                    RelatedProductTreeId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductTree_Related", x => new { x.ProductTree_ProductTreeId, x.RelatedProductTreeId });
                    table.ForeignKey(
                        name: "FK_ProductTree_Related_ProductTree_ProductTree_ProductTreeId",
                        column: x => x.ProductTree_ProductTreeId,
                        principalTable: "ProductTree_ProductTree",
                        principalColumn: "ProductTreeId",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict for the same multiple-cascade-path reason: a tree cannot be deleted
                    // while another tree still lists it as related.
                    table.ForeignKey(
                        name: "FK_ProductTree_Related_ProductTree_ProductTree_RelatedProductTreeId",
                        column: x => x.RelatedProductTreeId,
                        principalTable: "ProductTree_ProductTree",
                        principalColumn: "ProductTreeId",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each foreign-key column that is not the leading column of a primary key gets an
            // index, here and in the next three calls.
            migrationBuilder.CreateIndex(
                name: "IX_ProductTree_Product_ProductId2",
                table: "ProductTree_Product",
                column: "ProductId2");

            migrationBuilder.CreateIndex(
                name: "IX_ProductTree_Product_ProductTreeId1",
                table: "ProductTree_Product",
                column: "ProductTreeId1");

            migrationBuilder.CreateIndex(
                name: "IX_ProductTree_Product_Related_RelationId",
                table: "ProductTree_Product_Related",
                column: "RelationId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductTree_Related_RelatedProductTreeId",
                table: "ProductTree_Related",
                column: "RelatedProductTreeId");

            // No onDelete is given, so it defaults to NoAction: a product row cannot be deleted
            // while another row's ProductId2 points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_ProductTree_Product_ProductTree_Product_ProductId2",
                table: "ProductTree_Product",
                column: "ProductId2",
                principalTable: "ProductTree_Product",
                principalColumn: "Id");

            // This foreign key also defaults to NoAction, so a tree referenced by ProductTreeId1
            // cannot be deleted until that reference is cleared.
            migrationBuilder.AddForeignKey(
                name: "FK_ProductTree_Product_ProductTree_ProductTree_ProductTreeId1",
                table: "ProductTree_Product",
                column: "ProductTreeId1",
                principalTable: "ProductTree_ProductTree",
                principalColumn: "ProductTreeId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys go first because SQL Server will not drop a column that a
            // constraint still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_ProductTree_Product_ProductTree_Product_ProductId2",
                table: "ProductTree_Product");

            migrationBuilder.DropForeignKey(
                name: "FK_ProductTree_Product_ProductTree_ProductTree_ProductTreeId1",
                table: "ProductTree_Product");

            // Dropping the join tables removes their own foreign keys and indexes with them.
            migrationBuilder.DropTable(
                name: "ProductTree_Product_Related");

            migrationBuilder.DropTable(
                name: "ProductTree_Related");

            migrationBuilder.DropTable(
                name: "ProductTree_Values");

            // Indexes must be gone before their columns can be dropped.
            migrationBuilder.DropIndex(
                name: "IX_ProductTree_Product_ProductId2",
                table: "ProductTree_Product");

            migrationBuilder.DropIndex(
                name: "IX_ProductTree_Product_ProductTreeId1",
                table: "ProductTree_Product");

            migrationBuilder.DropColumn(
                name: "ProductId2",
                table: "ProductTree_Product");

            // ProductTreeId has no index or constraint here, so it can be dropped directly.
            migrationBuilder.DropColumn(
                name: "ProductTreeId",
                table: "ProductTree_Product");

            migrationBuilder.DropColumn(
                name: "ProductTreeId1",
                table: "ProductTree_Product");

            // Widening back to 2000 keeps every value, since anything that fit in 450 characters
            // also fits in 2000.
            migrationBuilder.AlterColumn<string>(
                name: "ProductId",
                table: "ProductTree_Product",
                type: "nvarchar(2000)",
                maxLength: 2000,
                nullable: false,
                oldClrType: typeof(string),
                oldType: "nvarchar(450)",
                oldMaxLength: 450);

            // Recreated empty. Both sides are Restrict, so a product cannot be deleted while it
            // appears as a parent or child in any connection.
            migrationBuilder.CreateTable(
                name: "ProductTree_Product_Connections",
                columns: table => new
                {
                    ParentProductId = table.Column<int>(type: "int", nullable: false),
                    ChildProductId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The key (ParentProductId, ChildProductId) allows each directed pair once,
                    // and its leading column covers lookups by parent.
                    table.PrimaryKey("PK_ProductTree_Product_Connections", x => new { x.ParentProductId, x.ChildProductId });
                    table.ForeignKey(
                        name: "FK_ProductTree_Product_Connections_ProductTree_Product_ChildProductId",
                        column: x => x.ChildProductId,
                        principalTable: "ProductTree_Product",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    table.ForeignKey(
                        name: "FK_ProductTree_Product_Connections_ProductTree_Product_ParentProductId",
                        column: x => x.ParentProductId,
                        principalTable: "ProductTree_Product",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // The old values layout: each row belongs to a product, a tree, or both, through two
            // nullable foreign keys.
            migrationBuilder.CreateTable(
                name: "ProductTree_Product_Values",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    EditedProductId = table.Column<int>(type: "int", nullable: true),
                    EditedTreeId = table.Column<int>(type: "int", nullable: true),
                    Key = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: false),
                    Value = table.Column<string>(type: "nvarchar(2000)", maxLength: 2000, nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProductTree_Product_Values", x => x.Id);
                    // Requires at least one owner. EditedProductId = 5 with EditedTreeId NULL
                    // passes, and both set also passes. Both NULL is rejected.
                    table.CheckConstraint("CK_ProductTree_Product_Values_OneElement", "[EditedProductId] IS NOT NULL OR [EditedTreeId] IS NOT NULL");
                    // No onDelete is given, so it defaults to NoAction: a product with value rows
                    // cannot be deleted until those rows go.
                    table.ForeignKey(
                        name: "FK_ProductTree_Product_Values_ProductTree_Product_EditedProductId",
                        column: x => x.EditedProductId,
                        principalTable: "ProductTree_Product",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_ProductTree_Product_Values_ProductTree_ProductTree_EditedTreeId",
                        column: x => x.EditedTreeId,
                        principalTable: "ProductTree_ProductTree",
                        principalColumn: "ProductTreeId");
                });

            // Only ChildProductId needs its own index, because ParentProductId leads the primary
            // key.
            migrationBuilder.CreateIndex(
                name: "IX_ProductTree_Product_Connections_ChildProductId",
                table: "ProductTree_Product_Connections",
                column: "ChildProductId");

            // Both nullable owner columns are indexed separately to support joins from either
            // parent table.
            migrationBuilder.CreateIndex(
                name: "IX_ProductTree_Product_Values_EditedProductId",
                table: "ProductTree_Product_Values",
                column: "EditedProductId");

            migrationBuilder.CreateIndex(
                name: "IX_ProductTree_Product_Values_EditedTreeId",
                table: "ProductTree_Product_Values",
                column: "EditedTreeId");
        }
    }
}
