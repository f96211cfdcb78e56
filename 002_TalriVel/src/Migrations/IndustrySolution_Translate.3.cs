/*
 * Reverses a schema change in the dbo schema. It removes two translation tables and the CO2 column
 * of Idea, then puts back plain text columns on IndustrySolution and IndustrySolutionAttachment.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class IndustrySolution_Translate : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these tables discards every row they hold, and nothing here copies their
            // text into the restored columns.
            migrationBuilder.DropTable(
                name: "IndustrySolutionAttachmentLang",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "IndustrySolutionLang",
                schema: "dbo");

            migrationBuilder.DropColumn(
                name: "CO2",
                table: "Idea",
                schema: "dbo");

            // The restored columns are NOT NULL, so existing rows need a default. Each row gets an
            // empty string, so an IndustrySolution row ends with Name, Keywords and Description
            // all equal to "".
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "IndustrySolutionAttachment",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: false,
                schema: "dbo",
                defaultValue: "");

            // Unlike the other restored columns, this one is nvarchar(max) and has no length cap.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "IndustrySolution",
                type: "nvarchar(max)",
                nullable: false,
                schema: "dbo",
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Keywords",
                table: "IndustrySolution",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: false,
                schema: "dbo",
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "IndustrySolution",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                schema: "dbo",
                defaultValue: "");
        }
    }
}
