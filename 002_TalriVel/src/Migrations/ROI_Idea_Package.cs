/*
 * Adds a nullable ReverenceId column to TaskAttachment, with an index and a foreign key to
 * Reverence.Id, and a nullable Code column of up to 200 characters on Package, with its own index.
 * Down undoes these steps in reverse dependency order: the foreign key first, then the indexes,
 * then the columns.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20260318092612_ROI_Idea_Package")]
    public partial class ROI_Idea_Package : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing TaskAttachment rows need no default value;
            // they get NULL and link to no Reverence row.
            migrationBuilder.AddColumn<int>(
                name: "ReverenceId",
                table: "TaskAttachment",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "Code",
                table: "Package",
                type: "nvarchar(200)",
                maxLength: 200,
                nullable: true);

            // Indexes the column that the foreign key below will use, so attachments can be looked
            // up by their Reverence.
            migrationBuilder.CreateIndex(
                name: "IX_TaskAttachment_ReverenceId",
                table: "TaskAttachment",
                column: "ReverenceId");

            // The index is not unique, so several Package rows may share a Code or leave it NULL.
            migrationBuilder.CreateIndex(
                name: "IX_Package_Code",
                table: "Package",
                column: "Code");

            // The key is added after its column exists. Rows with NULL in ReverenceId are not
            // checked against Reverence.Id.
            migrationBuilder.AddForeignKey(
                name: "FK_TaskAttachment_Reverence_ReverenceId",
                table: "TaskAttachment",
                column: "ReverenceId",
                principalTable: "Reverence",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key has to be dropped before its column can be removed, so it goes
            // first.
            migrationBuilder.DropForeignKey(
                name: "FK_TaskAttachment_Reverence_ReverenceId",
                table: "TaskAttachment");

            migrationBuilder.DropIndex(
                name: "IX_TaskAttachment_ReverenceId",
                table: "TaskAttachment");

            migrationBuilder.DropIndex(
                name: "IX_Package_Code",
                table: "Package");

            // Dropping these columns discards any ReverenceId and Code values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "ReverenceId",
                table: "TaskAttachment");

            migrationBuilder.DropColumn(
                name: "Code",
                table: "Package");
        }
    }
}
