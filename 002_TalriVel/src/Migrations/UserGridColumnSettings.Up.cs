/*
 * Creates the UserGridColumnSettings table when the migration is applied, with four required
 * nvarchar(450) columns that together make up the primary key, matching the model built in the
 * designer partial.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    // internal: the entity TalriVel.Models.UserGridColumnSettings has the same name; other assemblies see only the entity.
    internal partial class UserGridColumnSettings : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table holds only key columns, so a row records nothing beyond its user, view,
            // grid and column key combination.
            migrationBuilder.CreateTable(
                name: "UserGridColumnSettings",
                columns: table => new
                {
                    UserName = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    ViewName = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    GridName = table.Column<string>(type: "nvarchar(450)", nullable: false),
                    ColumnKey = table.Column<string>(type: "nvarchar(450)", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key allows one row per combination; inserting a duplicate
                    // fails.
                    table.PrimaryKey("PK_UserGridColumnSettings", x => new { x.UserName, x.ViewName, x.GridName, x.ColumnKey });
                });
        }
    }
}
