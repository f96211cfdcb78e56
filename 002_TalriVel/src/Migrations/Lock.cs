/*
 * Entity Framework Core migration that renames authorization activities and roles with raw SQL,
 * removes the LoginJournal-to-Client foreign key and its index, creates the dbo.Lock table, and
 * rewrites the InsertDate of one seeded Client row. Down drops Lock and restores the index and the
 * cascading foreign key.
 */
using System;
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20240723122801_Lock")]
    // internal: the entity TalriVel.Models.Lock has the same name; other assemblies see only the entity.
    internal partial class Lock : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // These two updates match by ID, so an absent row is changed silently by zero rows and
            // raises no error.
            migrationBuilder.Sql("update AuthActivity set Name = 'Read' where ID = 2");
            migrationBuilder.Sql("update AuthActivity set Name = 'Write' where ID = 3");
            // Role renames match on the old name; if it is missing, the statement affects nothing.
            migrationBuilder.Sql("update AuthRole set Name = 'Idea_Reader' where Name = 'Idea_Display'");
            migrationBuilder.Sql("update AuthRole set Name = 'Writer' where Name = 'Editor'");
            migrationBuilder.Sql("update AuthRole set Name = 'Org_Writer' where Name = 'Org_Editor'");
            migrationBuilder.Sql("update AuthRole set Name = 'Project_Writer' where Name = 'Project_Edit'");

            // Down recreates the index before this foreign key, the reverse of the order used
            // here.
            migrationBuilder.DropForeignKey(
                name: "FK_LoginJournal_Client_ClientID",
                schema: "dbo",
                table: "LoginJournal");

            migrationBuilder.DropIndex(
                name: "IX_LoginJournal_ClientID",
                schema: "dbo",
                table: "LoginJournal");

            // The table gets only a primary key and no foreign keys, so ProjectID, UserID and
            // ObjectID are not checked against other tables. Every column is non-null, and UserID
            // and LockContent are capped at 200 and 250 characters.
            migrationBuilder.CreateTable(
                name: "Lock",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ProjectID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    UserID = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false),
                    ObjectID = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    LockContent = table.Column<string>(type: "nvarchar(250)", maxLength: 250, nullable: false),
                    InsertDate = table.Column<DateTime>(type: "datetime2", nullable: false)
                },
                constraints: table =>
                {
                    // No default value is set for ID, so each insert must supply the Guid.
                    table.PrimaryKey("PK_Lock", x => x.ID);
                });

            // AddTicks adds sub-millisecond precision that datetime2 keeps in 100-nanosecond
            // ticks.
            migrationBuilder.UpdateData(
                schema: "dbo",
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2024, 7, 23, 12, 27, 59, 926, DateTimeKind.Utc).AddTicks(7322));
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "Lock",
                schema: "dbo");

            // The index must exist again before the foreign key below is added over the same
            // column.
            migrationBuilder.CreateIndex(
                name: "IX_LoginJournal_ClientID",
                schema: "dbo",
                table: "LoginJournal",
                column: "ClientID");

            // Cascade means deleting a Client also deletes its LoginJournal rows once this key is
            // back.
            migrationBuilder.AddForeignKey(
                name: "FK_LoginJournal_Client_ClientID",
                schema: "dbo",
                table: "LoginJournal",
                column: "ClientID",
                principalSchema: "dbo",
                principalTable: "Client",
                principalColumn: "ID",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
