/*
 * Adds two non-nullable columns, ActionDueDateDays and ActionSetNextMeeting, to dbo.Settings when
 * applied, and drops them on rollback; Up and Down must keep matching names and schema.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TalriVel.DAL.TordeBexContext))]
    [Migration("20250508073741_TaskSettings")]
    public partial class TaskSettings : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, each existing Settings row receives 21 when it
            // is added.
            migrationBuilder.AddColumn<int>(
                name: "ActionDueDateDays",
                schema: "dbo",
                table: "Settings",
                type: "int",
                nullable: false,
                defaultValue: 21);

            // Existing rows get false, stored as bit 0.
            migrationBuilder.AddColumn<bool>(
                name: "ActionSetNextMeeting",
                schema: "dbo",
                table: "Settings",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards saved values, so a rollback then reapply resets rows to 21 and
            // false.
            migrationBuilder.DropColumn(
                name: "ActionDueDateDays",
                schema: "dbo",
                table: "Settings");

            migrationBuilder.DropColumn(
                name: "ActionSetNextMeeting",
                schema: "dbo",
                table: "Settings");
        }
    }
}
