/*
 * Entity Framework Core migration that copies every IdeaRelation row into a new per-language
 * table, IdeaRelationLang, then repoints Idea rows to German and keeps only German rows in
 * IdeaRelation. Down drops the copy table and resets a seeded timestamp, leaving Idea and
 * IdeaRelation as Up left them.
 */
#nullable disable

using System;
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20230202142103_MasterData_IdeaRelation")]
    public partial class MasterData_IdeaRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No key is declared, so duplicate ID and LanguageID pairs are accepted.
            migrationBuilder.CreateTable(
                name: "IdeaRelationLang",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false),
                    LanguageID = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    Name = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false)
                },
                constraints: table =>
                {
                });


            // Seeded Client row's InsertDate is reset to match the model.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 2, 2, 15, 21, 2, 540, DateTimeKind.Local).AddTicks(683));

            migrationBuilder.CreateIndex(
                name: "IX_IdeaRelationLang_LanguageID",
                table: "IdeaRelationLang",
                column: "LanguageID");

            // Runs after CreateTable; "select *" copies by position, so IdeaRelation must have
            // exactly ID, LanguageID and Name in that order.
            migrationBuilder.Sql("insert IdeaRelationLang select * from IdeaRelation");

            // Runs before the delete so no Idea keeps a removed language; for example 'en' becomes
            // 'de', while NULL stays NULL.
            migrationBuilder.Sql("update Idea set RelationLanguageID = 'de' where RelationLanguageID <> 'de' and not RelationLanguageID is null");
            migrationBuilder.Sql("delete IdeaRelation where LanguageID <> 'de'");

        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Restores only the schema and timestamp; Idea and IdeaRelation values are not
            // reverted.
            migrationBuilder.DropTable(
                name: "IdeaRelationLang");

            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 1, 26, 14, 53, 2, 405, DateTimeKind.Local).AddTicks(8662));
        }
    }
}
