#nullable disable

using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations;
/// <inheritdoc />
public partial class DFMA_FunctionGroup : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The column is added as non-nullable, so the empty-string default is what gives existing
        // rows a value. Without it, the change would fail on a table that already has rows.
        migrationBuilder.AddColumn<string>("FunctionGroup", "Product", type: "nvarchar(100)", maxLength: 100, schema: "dbo", defaultValue: string.Empty);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Rolling back drops the column along with any values stored in it.
        migrationBuilder.DropColumn(name: "FunctionGroup", table: "Product", schema: "dbo");
    }
}
