/*
 * Reverses a schema change on the dbo schema. It first drops the IndustrySolutionAttachmentLang
 * and IndustrySolutionLang tables and the CO2 column on Idea. It then restores the Description,
 * Keywords and Name text columns on IndustrySolution and IndustrySolutionAttachment.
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
            migrationBuilder.DropTable(
                name: "IndustrySolutionAttachmentLang",
                schema: "dbo");

            migrationBuilder.DropTable(
                name: "IndustrySolutionLang",
                schema: "dbo");

            // Dropping CO2 discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "CO2",
                table: "Idea",
                schema: "dbo");

            // Re-added columns are non-nullable, so existing rows get an empty string; nothing is
            // copied back from the dropped Lang tables.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "IndustrySolutionAttachment",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: false,
                defaultValue: "",
                schema: "dbo");

            // Unlike the other restored columns, this Description has no length limit.
            migrationBuilder.AddColumn<string>(
                name: "Description",
                table: "IndustrySolution",
                type: "nvarchar(max)",
                nullable: false,
                defaultValue: "",
                schema: "dbo");

            migrationBuilder.AddColumn<string>(
                name: "Keywords",
                table: "IndustrySolution",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: false,
                defaultValue: "",
                schema: "dbo");

            // Name is capped at 100 characters, half the 200 allowed for Keywords.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "IndustrySolution",
                type: "nvarchar(100)",
                maxLength: 100,
                nullable: false,
                defaultValue: "",
                schema: "dbo");
        }
    }
}
