/*
 * Reverts the IdeaPackage migration by dropping the IdeaPackageIdea and IdeaPackage tables in that
 * order, then removing three columns from Settings, all in the dbo schema.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class IdeaPackage : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "IdeaPackageIdea",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "IdeaPackage",
                schema: "dbo");

            // Dropping these columns discards every value stored in them, so running Down loses
            // those Settings values for good.
            migrationBuilder.DropColumn(
                name: "FullscreenFlags",
                table: "Settings",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "JiraInclIdeaDetails",
                table: "Settings",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "JiraInclIdeaSketches",
                table: "Settings",
                schema: "dbo");
        }
    }
}
