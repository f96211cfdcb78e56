/*
 * Entity Framework Core migration that adds a required integer IdeaItemDecimalPlaces column to
 * dbo.Settings, with Down removing it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace TalriVel.Migrations
{
/// <inheritdoc />
[DbContext(typeof(TalriVel.DAL.TordeBexContext))]
[Migration("20250117181504_IdeaItemDecimalPlaces")]
public partial class IdeaItemDecimalPlaces : Migration
{
protected override void Up(MigrationBuilder migrationBuilder)
{
// Existing rows receive the default of 2, which a non-nullable column needs.
migrationBuilder.AddColumn<int>(
name: "IdeaItemDecimalPlaces",
table: "Settings",
type: "int",
schema: "dbo",
nullable: false,
defaultValue: 2);
}

protected override void Down(MigrationBuilder migrationBuilder)
{
// Dropping discards stored values, so rerunning Up resets every row to 2.
migrationBuilder.DropColumn(
name: "IdeaItemDecimalPlaces",
table: "Settings",
schema: "dbo");
}
}
}
