/*
 * Adds a burn-down feature to the schema: a non-null ShowInBurnDown flag on IdeaStatus and a new
 * BurnDown table with two indexes. Up needs its order: the column must exist before the UpdateData
 * calls set it, and the table must exist before its indexes are built. Down undoes the schema
 * changes and writes the previous InsertDate back into the one Client row that Up rewrites.
 */
#nullable disable

using System;
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20221029060315_BurnDown")]
    // internal: the entity TalriVel.Models.BurnDown has the same name; other assemblies see only the entity.
    internal partial class BurnDown : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so existing IdeaStatus rows need a value. The default false
            // fills them, and the UpdateData calls below then set chosen rows to true.
            migrationBuilder.AddColumn<bool>(
                name: "ShowInBurnDown",
                table: "IdeaStatus",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Each row holds a project's Score at an UpDate time. StatusID and StatusLanguageID
            // are both nullable, so a row can have no status. Score is decimal(18,2), which allows
            // 16 digits before the point and 2 after; for example, 1234.5 is stored as 1234.50.
            migrationBuilder.CreateTable(
                name: "BurnDown",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProjectID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    UpDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    StatusID = table.Column<int>(type: "int", nullable: true),
                    StatusLanguageID = table.Column<string>(type: "nvarchar(2)", nullable: true),
                    Score = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    CreateUser = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    CreateDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    ModifyUser = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: true),
                    ModifyDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    UpDateDay = table.Column<Guid>(type: "uniqueidentifier", nullable: true)
                },
                constraints: table =>
                {
                });

            // Rewrites the InsertDate of one seeded Client row, found by its ID key. Down writes
            // the earlier value back.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2022, 10, 29, 8, 3, 14, 266, DateTimeKind.Local).AddTicks(226));

            // This block and the seven after it set ShowInBurnDown to true for status IDs 1 to 8
            // with LanguageID "de". Each call matches exactly one row on the composite key (ID,
            // LanguageID). IdeaStatus rows that no call matches keep the default false.
            migrationBuilder.UpdateData(
                table: "IdeaStatus",
                keyColumns: new[] { "ID", "LanguageID" },
                keyValues: new object[] { 1, "de" },
                column: "ShowInBurnDown",
                value: true);

            migrationBuilder.UpdateData(
                table: "IdeaStatus",
                keyColumns: new[] { "ID", "LanguageID" },
                keyValues: new object[] { 2, "de" },
                column: "ShowInBurnDown",
                value: true);

            migrationBuilder.UpdateData(
                table: "IdeaStatus",
                keyColumns: new[] { "ID", "LanguageID" },
                keyValues: new object[] { 3, "de" },
                column: "ShowInBurnDown",
                value: true);

            migrationBuilder.UpdateData(
                table: "IdeaStatus",
                keyColumns: new[] { "ID", "LanguageID" },
                keyValues: new object[] { 4, "de" },
                column: "ShowInBurnDown",
                value: true);

            migrationBuilder.UpdateData(
                table: "IdeaStatus",
                keyColumns: new[] { "ID", "LanguageID" },
                keyValues: new object[] { 5, "de" },
                column: "ShowInBurnDown",
                value: true);

            migrationBuilder.UpdateData(
                table: "IdeaStatus",
                keyColumns: new[] { "ID", "LanguageID" },
                keyValues: new object[] { 6, "de" },
                column: "ShowInBurnDown",
                value: true);

            migrationBuilder.UpdateData(
                table: "IdeaStatus",
                keyColumns: new[] { "ID", "LanguageID" },
                keyValues: new object[] { 7, "de" },
                column: "ShowInBurnDown",
                value: true);

            migrationBuilder.UpdateData(
                table: "IdeaStatus",
                keyColumns: new[] { "ID", "LanguageID" },
                keyValues: new object[] { 8, "de" },
                column: "ShowInBurnDown",
                value: true);

            // Speeds up queries that fetch all BurnDown rows for one project.
            migrationBuilder.CreateIndex(
                name: "IX_BurnDown_ProjectID",
                table: "BurnDown",
                column: "ProjectID");

            // Column order matters in this index. It can serve filters on StatusID alone or on
            // both columns, but not on StatusLanguageID alone.
            migrationBuilder.CreateIndex(
                name: "IX_BurnDown_StatusID_StatusLanguageID",
                table: "BurnDown",
                columns: new[] { "StatusID", "StatusLanguageID" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes both indexes that Up created on it, so Down has no
            // separate DropIndex calls.
            migrationBuilder.DropTable(
                name: "BurnDown");

            // Dropping the column also discards the true flags that Up set, so Down needs no
            // UpdateData call to reset them.
            migrationBuilder.DropColumn(
                name: "ShowInBurnDown",
                table: "IdeaStatus");

            // Writes back the InsertDate value this row held before Up ran.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2022, 10, 17, 10, 38, 23, 698, DateTimeKind.Local).AddTicks(825));
        }
    }
}
