/*
 * Undoes a schema change, run when this migration is rolled back: it drops ProjectMeeting from
 * LessonsLearned, narrows the Comment columns of IdeaItemPre and IdeaItemPost from 2000 to 200
 * characters, and restores the InsertDate of one seeded Client row.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class LessonsLearned : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "ProjectMeeting",
                schema: "dbo",
                table: "LessonsLearned");

            // Stored comments longer than 200 characters no longer fit the narrower type, so this
            // step relies on none existing.
            migrationBuilder.AlterColumn<string>(
                name: "Comment",
                schema: "dbo",
                table: "IdeaItemPre",
                type: "nvarchar(200)",
                maxLength: 200,
                oldClrType: typeof(string),
                oldType: "nvarchar(2000)",
                oldMaxLength: 2000);

            // Same narrowing for IdeaItemPost.
            migrationBuilder.AlterColumn<string>(
                name: "Comment",
                schema: "dbo",
                table: "IdeaItemPost",
                type: "nvarchar(200)",
                maxLength: 200,
                oldClrType: typeof(string),
                oldType: "nvarchar(2000)",
                oldMaxLength: 2000);

            // AddTicks(2530) adds 253 microseconds on top of the milliseconds given.
            migrationBuilder.UpdateData(
                schema: "dbo",
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 6, 20, 8, 38, 16, 460, DateTimeKind.Local).AddTicks(2530));
        }
    }
}
