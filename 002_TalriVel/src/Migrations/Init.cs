/*
 * Creates the SQL Server table MeetingExpectation, keyed by a GUID the database fills, linking
 * each row to one project meeting and optionally to a fulfillment identified by an ID and language
 * pair.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace TalriVel.Migrations
{
    public partial class Init : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ID defaults to NEWSEQUENTIALID(), so inserts that leave it out get ordered GUIDs
            // from the server.
            migrationBuilder.CreateTable(
                name: "MeetingExpectation",
                columns: table => new
                {
                    ID = table.Column<Guid>(type: "uniqueidentifier", nullable: false, defaultValueSql: "NEWSEQUENTIALID()"),
                    FulfillmentID = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    FulfillmentLanguageID = table.Column<int>(type: "int", nullable: false),
                    ProjectMeetingID = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MeetingExpectation", x => x.ID);
                    // The key pairs FulfillmentID with FulfillmentLanguageID; while FulfillmentID
                    // is null SQL Server skips the check, and Restrict blocks deleting a
                    // Fulfillment row that is still referenced.
                    table.ForeignKey(
                        name: "FK_MeetingExpectation_Fulfillment_FulfillmentID_FulfillmentLanguageID",
                        columns: x => new { x.FulfillmentID, x.FulfillmentLanguageID },
                        principalTable: "Fulfillment",
                        principalColumns: new[] { "ID", "LanguageID" },
                        onDelete: ReferentialAction.Restrict);
                    // Cascade means deleting a ProjectMeeting also deletes its expectations.
                    table.ForeignKey(
                        name: "FK_MeetingExpectation_ProjectMeeting_ProjectMeetingID",
                        column: x => x.ProjectMeetingID,
                        principalTable: "ProjectMeeting",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
