/*
 * Reverses a schema change by rolling the database back through Entity Framework Core's
 * MigrationBuilder. It first removes the foreign keys that tie thirteen lookup tables to Language,
 * then drops four tables, then drops the LanguageID indexes on those same lookup tables, and
 * finally rewrites one seeded Client row. The steps run in the order they are written, so later
 * steps rely on earlier ones having already run.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    public partial class Authorization : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each lookup table's foreign key to Language is removed before its IX_*_LanguageID
            // index is dropped further down. This leaves no constraint on the LanguageID columns
            // when their indexes go. Only the constraints and indexes are removed; the LanguageID
            // columns themselves are not dropped in this method.
            migrationBuilder.DropForeignKey(
                name: "FK_ActionPriority_Language_LanguageID",
                table: "ActionPriority");

            migrationBuilder.DropForeignKey(
                name: "FK_ActionStatus_Language_LanguageID",
                table: "ActionStatus");

            migrationBuilder.DropForeignKey(
                name: "FK_AgendaTemplate_Language_LanguageID",
                table: "AgendaTemplate");

            migrationBuilder.DropForeignKey(
                name: "FK_CostPriority_Language_LanguageID",
                table: "CostPriority");

            migrationBuilder.DropForeignKey(
                name: "FK_Fulfillment_Language_LanguageID",
                table: "Fulfillment");

            migrationBuilder.DropForeignKey(
                name: "FK_IdeaRelation_Language_LanguageID",
                table: "IdeaRelation");

            migrationBuilder.DropForeignKey(
                name: "FK_IdeaRisk_Language_LanguageID",
                table: "IdeaRisk");

            migrationBuilder.DropForeignKey(
                name: "FK_IdeaStatus_Language_LanguageID",
                table: "IdeaStatus");

            migrationBuilder.DropForeignKey(
                name: "FK_PersonTitle_Language_LanguageID",
                table: "PersonTitle");

            migrationBuilder.DropForeignKey(
                name: "FK_ProjectPriority_Language_LanguageID",
                table: "ProjectPriority");

            migrationBuilder.DropForeignKey(
                name: "FK_ProjectRole_Language_LanguageID",
                table: "ProjectRole");

            migrationBuilder.DropForeignKey(
                name: "FK_ProjectState_Language_LanguageID",
                table: "ProjectState");

            migrationBuilder.DropForeignKey(
                name: "FK_ShiftModel_Language_LanguageID",
                table: "ShiftModel");

            // The four tables are dropped in this order: UserRole, AuthRole, AuthActivity, then
            // AuthObject. A table that holds a foreign key to another table must be dropped before
            // the table it points to, or the drop fails. Keep this order when adding or moving
            // entries.
            migrationBuilder.DropTable(
                name: "UserRole");

            migrationBuilder.DropTable(
                name: "AuthRole");

            migrationBuilder.DropTable(
                name: "AuthActivity");

            migrationBuilder.DropTable(
                name: "AuthObject");

            // These thirteen index drops cover the same tables, in reverse order, as the
            // foreign-key drops at the top. An index dropped here whose constraint is still in
            // place could be rejected by the database.
            migrationBuilder.DropIndex(
                name: "IX_ShiftModel_LanguageID",
                table: "ShiftModel");

            migrationBuilder.DropIndex(
                name: "IX_ProjectState_LanguageID",
                table: "ProjectState");

            migrationBuilder.DropIndex(
                name: "IX_ProjectRole_LanguageID",
                table: "ProjectRole");

            migrationBuilder.DropIndex(
                name: "IX_ProjectPriority_LanguageID",
                table: "ProjectPriority");

            migrationBuilder.DropIndex(
                name: "IX_PersonTitle_LanguageID",
                table: "PersonTitle");

            migrationBuilder.DropIndex(
                name: "IX_IdeaStatus_LanguageID",
                table: "IdeaStatus");

            migrationBuilder.DropIndex(
                name: "IX_IdeaRisk_LanguageID",
                table: "IdeaRisk");

            migrationBuilder.DropIndex(
                name: "IX_IdeaRelation_LanguageID",
                table: "IdeaRelation");

            migrationBuilder.DropIndex(
                name: "IX_Fulfillment_LanguageID",
                table: "Fulfillment");

            migrationBuilder.DropIndex(
                name: "IX_CostPriority_LanguageID",
                table: "CostPriority");

            migrationBuilder.DropIndex(
                name: "IX_AgendaTemplate_LanguageID",
                table: "AgendaTemplate");

            migrationBuilder.DropIndex(
                name: "IX_ActionStatus_LanguageID",
                table: "ActionStatus");

            // This is the last index drop. After it, none of the thirteen lookup tables has a
            // LanguageID index or constraint left.
            migrationBuilder.DropIndex(
                name: "IX_ActionPriority_LanguageID",
                table: "ActionPriority");

            // Sets InsertDate on the one Client row with this key to a fixed literal. The value is
            // part of the migration and is not computed when the migration runs. AddTicks adds
            // precision finer than a millisecond on top of the millisecond field.
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2022, 7, 15, 14, 26, 42, 96, DateTimeKind.Local).AddTicks(8726));
        }
    }
}
