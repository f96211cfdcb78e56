/*
 * Adds two optional links from each Idea row to a ProjectState row, one for the state when the
 * idea was created and one for the state up to which it is complete. It also resyncs the seeded
 * client row's InsertDate with the model snapshot. Up adds four nullable columns, indexes them,
 * then adds the foreign keys; Down undoes these steps in reverse order and restores the earlier
 * InsertDate. Each link needs two columns because ProjectState is keyed on ID plus LanguageID.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using TalriVel.DAL;

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20220129085718_IdeaProjectState")]
    public partial class IdeaProjectState : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing Idea rows get NULL and need no default. SQL
            // Server checks a row against ProjectState only when both columns of its pair are
            // non-null.
            migrationBuilder.AddColumn<int>(
                name: "ProjectStateAtCreationID",
                table: "Idea",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProjectStateAtCreationLanguageID",
                table: "Idea",
                type: "nvarchar(2)",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "ProjectStateCompleteUntilID",
                table: "Idea",
                type: "int",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ProjectStateCompleteUntilLanguageID",
                table: "Idea",
                type: "nvarchar(2)",
                nullable: true);

            // Sets the seeded client's InsertDate to the value now held in the model's seed data,
            // so the stored row and the snapshot agree.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2022, 1, 29, 9, 57, 17, 289, DateTimeKind.Local).AddTicks(2876));

            // Indexing the pair in key order lets foreign key checks and joins to ProjectState use
            // this index.
            migrationBuilder.CreateIndex(
                name: "IX_Idea_ProjectStateAtCreationID_ProjectStateAtCreationLanguageID",
                table: "Idea",
                columns: new[] { "ProjectStateAtCreationID", "ProjectStateAtCreationLanguageID" });

            migrationBuilder.CreateIndex(
                name: "IX_Idea_ProjectStateCompleteUntilID_ProjectStateCompleteUntilLanguageID",
                table: "Idea",
                columns: new[] { "ProjectStateCompleteUntilID", "ProjectStateCompleteUntilLanguageID" });

            // With Restrict, deleting a ProjectState row that any Idea still references fails
            // instead of cascading.
            migrationBuilder.AddForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateAtCreationID_ProjectStateAtCreationLanguageID",
                table: "Idea",
                columns: new[] { "ProjectStateAtCreationID", "ProjectStateAtCreationLanguageID" },
                principalTable: "ProjectState",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict);

            // Applies the same rule as the creation-state key, so Idea references the ProjectState
            // table twice.
            migrationBuilder.AddForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateCompleteUntilID_ProjectStateCompleteUntilLanguageID",
                table: "Idea",
                columns: new[] { "ProjectStateCompleteUntilID", "ProjectStateCompleteUntilLanguageID" },
                principalTable: "ProjectState",
                principalColumns: new[] { "ID", "LanguageID" },
                onDelete: ReferentialAction.Restrict);

        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys and indexes are dropped before the columns because SQL Server will not
            // drop a column that a constraint or index still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateAtCreationID_ProjectStateAtCreationLanguageID",
                table: "Idea");

            migrationBuilder.DropForeignKey(
                name: "FK_Idea_ProjectState_ProjectStateCompleteUntilID_ProjectStateCompleteUntilLanguageID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_ProjectStateAtCreationID_ProjectStateAtCreationLanguageID",
                table: "Idea");

            migrationBuilder.DropIndex(
                name: "IX_Idea_ProjectStateCompleteUntilID_ProjectStateCompleteUntilLanguageID",
                table: "Idea");

            // Dropping the columns discards any recorded states, and reapplying Up brings the
            // columns back empty.
            migrationBuilder.DropColumn(
                name: "ProjectStateAtCreationID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "ProjectStateAtCreationLanguageID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "ProjectStateCompleteUntilID",
                table: "Idea");

            migrationBuilder.DropColumn(
                name: "ProjectStateCompleteUntilLanguageID",
                table: "Idea");

            // Writes back the InsertDate value that the seed data held before this migration.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2021, 11, 22, 18, 32, 19, 793, DateTimeKind.Local).AddTicks(4307));
        }
    }
}
