/*
 * Rolls the database schema back by undoing a set of additions: three AI-related tables are
 * dropped, AI configuration columns are removed from Settings, length-unit columns are removed
 * from Project and Client, and dimension and purpose columns are removed from Product. Several
 * Settings string columns are then narrowed back to shorter nvarchar lengths. Every step targets
 * the dbo schema, and all of it runs inside the single Down override.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class ProductDims_AIParameter : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table also deletes its rows, so any stored models, translations or
            // responses are lost when this rollback runs.
            migrationBuilder.DropTable(
                name: "AIModel",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AIModelLang",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "AIResponse",
                schema: "dbo");

            // Each of these six DropColumn calls removes one AI setting from Settings along with
            // its stored value.
            migrationBuilder.DropColumn(
                name: "AI_API_Key",
                table: "Settings",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "AI_CustomPrompt",
                table: "Settings",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "AI_Model",
                table: "Settings",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "AI_Provider",
                table: "Settings",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "AI_Temperature",
                table: "Settings",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "AI_URL",
                table: "Settings",
                schema: "dbo");

            // Only the Project unit column is removed here; the matching Client column is dropped
            // further down.
            migrationBuilder.DropColumn(
                name: "ProjectLengthUnit",
                table: "Project",
                schema: "dbo");

            // Diameter, Height, Length, Purpose and Width are dropped one at a time, each as its
            // own DropColumn operation on Product.
            migrationBuilder.DropColumn(
                name: "Diameter",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "Height",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "Length",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "Purpose",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "Width",
                table: "Product",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "DefaultLengthUnit",
                table: "Client",
                schema: "dbo");

            // The old* arguments describe the column as it is now (nvarchar(200), nullable), and
            // the others describe the narrower target. On SQL Server, narrowing fails with a
            // truncation error if any existing value is too long: for example, a 120-character
            // tenant ID stops the rollback at this step.
            migrationBuilder.AlterColumn<string>(
                name: "PlannerTenantID",
                table: "Settings",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(200)",
                oldMaxLength: 200,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "PlannerClientSecret",
                table: "Settings",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(200)",
                oldMaxLength: 200,
                oldNullable: true);

            migrationBuilder.AlterColumn<string>(
                name: "PlannerApplicationID",
                table: "Settings",
                type: "nvarchar(50)",
                maxLength: 50,
                schema: "dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(200)",
                oldMaxLength: 200,
                oldNullable: true);

            // Same narrowing rule as above, from 500 to 200 characters: a stored token longer than
            // 200 characters makes this step fail.
            migrationBuilder.AlterColumn<string>(
                name: "JiraApiToken",
                table: "Settings",
                type: "nvarchar(200)",
                maxLength: 200,
                schema: "dbo",
                nullable: true,
                oldClrType: typeof(string),
                oldType: "nvarchar(500)",
                oldMaxLength: 500,
                oldNullable: true);
        }
    }
}
