/*
 * Reverses the ReportTexts migration by restoring the seeded Client row's InsertDate and dropping
 * the ReportText primary key through raw SQL.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    public partial class ReportTexts : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 9, 22, 9, 43, 40, 292, DateTimeKind.Local).AddTicks(1300),
                schema: "dbo");

            // Passing false leaves transaction suppression off, so this statement runs inside the
            // migration's transaction.
            migrationBuilder.Sql("ALTER TABLE dbo.ReportText DROP CONSTRAINT PK_ReportText", false);
        }
    }
}
