/*
 * Reverses this migration by dropping the Feature, InnoPrinciple and FeatureGroup tables from the
 * dbo schema.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.EntityFrameworkCore;
using TalriVel.DAL;

namespace TalriVel.Migrations
{
    public partial class TRIZmasterdata : Migration
    {
        /// <summary>
        /// EF Core runs this when the database is rolled back past this migration, and every row in
        /// the three tables is lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable("Feature", schema: "dbo");

            migrationBuilder.DropTable("InnoPrinciple", schema: "dbo");

            migrationBuilder.DropTable("FeatureGroup", schema: "dbo");
        }

    }
}
