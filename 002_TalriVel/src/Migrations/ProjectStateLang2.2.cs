/*
 * Reverses a schema change in the database mapped by TordeBexContext: the Down step restores a
 * required Name text column on ProjectStateLang and rewrites InsertDate on one seeded Client row.
 */
using System;
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20230213072716_ProjectStateLang2")]
    public partial class ProjectStateLang2 : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // A non-nullable column added to a table that already has rows needs a default, so
            // existing ProjectStateLang rows receive an empty string.
            migrationBuilder.AddColumn<string>(
                name: "Name",
                table: "ProjectStateLang",
                type: "nvarchar(20)",
                maxLength: 20,
                nullable: false,
                defaultValue: "");

            // Only the Client row whose ID equals this Guid is changed; its InsertDate becomes a
            // fixed local time plus extra ticks.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 2, 13, 8, 25, 29, 894, DateTimeKind.Local).AddTicks(859));
        }
    }
}
