/*
 * Defines an Entity Framework Core migration, tied to TordeBexContext, whose Up step builds three
 * language-keyed lookup tables in the dbo schema and fills them with fixed rows. FeatureGroup and
 * InnoPrinciple stand alone, while Feature points at FeatureGroup through a two-column foreign
 * key. That link fixes the order: FeatureGroup is created before Feature, and its rows are
 * inserted before any Feature row. Every table is keyed on the pair ID plus LanguageID, so an
 * entry can exist once per language, and the seed gives each ID one 'de' row and one 'en' row. The
 * rows are written as raw SQL insert statements that migrationBuilder.Sql runs in the order they
 * appear.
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
    [Migration("20240731095055_TRIZmasterdata")]
    public partial class TRIZmasterdata : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // FeatureGroup holds named groups, one row per ID and language. ID is a plain int with
            // no identity setting, so the database never generates it. Each insert below must
            // therefore supply the ID itself, which is what lets the German and English rows of
            // one group share the same number. All four columns are non-null. LanguageID holds at
            // most two characters, such as 'de', and Name at most 100. Under SQL Server's default
            // ANSI_WARNINGS setting, a longer name makes the insert fail instead of being stored.
            migrationBuilder.CreateTable(
                name: "FeatureGroup",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false),
                    LanguageID = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    DisplayNo = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false)
                },
                constraints: table =>
                {
                    // The composite key (ID, LanguageID) lets one ID appear once per language.
                    // Inserting (1,'de') and (1,'en') succeeds, while a second (1,'de') violates
                    // PK_FeatureGroup and fails. The Feature foreign key below targets exactly
                    // this column pair, so the key has to stay on these two columns for that
                    // reference to remain valid.
                    table.PrimaryKey("PK_FeatureGroup", x => new { x.ID, x.LanguageID });
                });

            // InnoPrinciple has the same four columns and the same (ID, LanguageID) key as
            // FeatureGroup, but no foreign key in either direction. Nothing in this migration
            // depends on it, so its creation and its inserts could sit anywhere in Up without
            // breaking a constraint. As with FeatureGroup, its ID has no identity setting and each
            // insert supplies it.
            migrationBuilder.CreateTable(
                name: "InnoPrinciple",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false),
                    LanguageID = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    DisplayNo = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false)
                },
                constraints: table =>
                {
                    // The key rule matches FeatureGroup: an ID may repeat across languages but not
                    // within one. The seed below gives IDs 1 to 40 one 'de' row and one 'en' row
                    // each.
                    table.PrimaryKey("PK_InnoPrinciple", x => new { x.ID, x.LanguageID });
                });

            // Feature rows belong to a group through two columns, FeatureGroupID and
            // FeatureGroupLanguageID, which together name one FeatureGroup row. This table has to
            // be created after FeatureGroup because its foreign key constraint references that
            // table at creation time. Both group columns are non-null, so every feature must point
            // at a group and no feature can be ungrouped. FeatureGroupLanguageID is declared
            // nvarchar(2), like LanguageID.
            migrationBuilder.CreateTable(
                name: "Feature",
                schema: "dbo",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false),
                    LanguageID = table.Column<string>(type: "nvarchar(2)", maxLength: 2, nullable: false),
                    DisplayNo = table.Column<int>(type: "int", nullable: false),
                    FeatureGroupID = table.Column<int>(type: "int", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: false),
                    FeatureGroupLanguageID = table.Column<string>(type: "nvarchar(2)", nullable: false)
                },
                constraints: table =>
                {
                    // Feature is keyed like the other tables, on (ID, LanguageID). The group link
                    // is separate from this key, so a feature's own language and its group's
                    // language sit in two columns. The seeded rows keep them equal; for example,
                    // feature (12,'en') points at group (2,'en').
                    table.PrimaryKey("PK_Feature", x => new { x.ID, x.LanguageID });
                    // The foreign key pairs FeatureGroupID with FeatureGroup.ID and
                    // FeatureGroupLanguageID with FeatureGroup.LanguageID, so a Feature insert
                    // fails unless that exact group row already exists. ReferentialAction.Cascade
                    // means deleting a FeatureGroup row also deletes every Feature row pointing at
                    // it. For example, removing group (1,'de') would remove the 'de' rows of
                    // features 1 to 11 and keep their 'en' rows, which point at (1,'en').
                    table.ForeignKey(
                        name: "FK_Feature_FeatureGroup_FeatureGroupID_FeatureGroupLanguageID",
                        columns: x => new { x.FeatureGroupID, x.FeatureGroupLanguageID },
                        principalTable: "FeatureGroup",
                        principalColumns: new[] { "ID", "LanguageID" },
                        onDelete: ReferentialAction.Cascade);
                });

            // SQL Server does not index foreign key columns on its own. This index covers the same
            // two columns, in the same order as the constraint, and supports finding a group's
            // features as well as the cascade delete above, which has to locate the dependent
            // rows. It is not unique, since many features share one group.
            migrationBuilder.CreateIndex(
                name: "IX_Feature_FeatureGroupID_FeatureGroupLanguageID",
                schema: "dbo",
                table: "Feature",
                columns: new[] { "FeatureGroupID", "FeatureGroupLanguageID" });

            // Seeding starts with FeatureGroup because the Feature inserts further down need their
            // group rows to exist. Each group ID gets two rows, 'de' then 'en', giving 7 IDs and
            // 14 rows. DisplayNo is set equal to ID throughout, so ordering by either gives the
            // same sequence here, although the columns are independent and DisplayNo could change
            // without touching any key. The extra spaces inside the values lists only pad the
            // numbers and mean nothing to SQL.
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         1,'de',         1,'Physikalische Parameter')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         1,'en',         1,'Physical')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         2,'de',         2,'Leistungsfähigkeit')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         2,'en',         2,'Performance')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         3,'de',         3,'Effizienz')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         3,'en',         3,'Efficiency')");
            // Inside a SQL literal, two single quotes stand for one, so the stored German name is
            // Nicht-Funktional ('ility). The C# string is verbatim, where single quotes need no
            // escaping, so the doubling is purely SQL escaping. Dropping one of the two quotes
            // would end the literal early and break the statement.
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         4,'de',         4,'Nicht-Funktional (''ility)')");
            // This literal opens with a quote followed by a doubled quote, so the stored English
            // name is 'ility, beginning with an apostrophe.
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         4,'en',         4,'''ility')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         5,'de',         5,'Fertigung/Kosten')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         5,'en',         5,'Manufacture/Cost')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         6,'de',         6,'Immateriell')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         6,'en',         6,'Intangible')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         7,'de',         7,'Messung')");
            migrationBuilder.Sql(@"insert FeatureGroup(ID,LanguageID,DisplayNo,Name) values(         7,'en',         7,'Measurement')");
            // Feature rows follow the groups. Each row's last value, FeatureGroupLanguageID,
            // matches its own LanguageID, and FeatureGroupID names the group, so this first row
            // ties feature (1,'de') to group (1,'de'). Features are numbered 1 to 50 with
            // DisplayNo equal to ID, and group 1 covers features 1 to 11. Moving these inserts
            // above the FeatureGroup inserts would make each of them fail the foreign key check.
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         1,'de',         1,         1,'Gewicht eines bewegten Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         1,'en',         1,         1,'Weight of Moving Object','en')");
            // Each ID follows the same pattern: the 'de' row, then the 'en' row, both with the
            // same DisplayNo. With this seed, a query filtered to one LanguageID sees each
            // DisplayNo exactly once, although the schema does not enforce that.
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         2,'de',         2,         1,'Gewicht eines stationären Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         2,'en',         2,         1,'Weight of Stationary Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         3,'de',         3,         1,'Länge/Winkel eines bewegten Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         3,'en',         3,         1,'Length/Angle of Moving Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         4,'de',         4,         1,'Länge/Winkel eines stationären Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         4,'en',         4,         1,'Length/Angle of Stationary Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         5,'de',         5,         1,'Fläche eines bewegten Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         5,'en',         5,         1,'Area of Moving Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         6,'de',         6,         1,'Fläche eines stationären Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         6,'en',         6,         1,'Area of Stationary Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         7,'de',         7,         1,'Volumen eines bewegten Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         7,'en',         7,         1,'Volume of Moving Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         8,'de',         8,         1,'Volumen eines stationären Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         8,'en',         8,         1,'Volume of Stationary Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         9,'de',         9,         1,'Form','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(         9,'en',         9,         1,'Shape','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        10,'de',        10,         1,'Materialmenge','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        10,'en',        10,         1,'Amount of Substance','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        11,'de',        11,         1,'Informationsmenge','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        11,'en',        11,         1,'Amount of Information','en')");
            // From feature 12 the group changes to 2, which runs through feature 23. A feature's
            // group is fixed per ID, so its 'de' and 'en' rows name the same FeatureGroupID, here
            // 2, and differ only in the language columns and Name.
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        12,'de',        12,         2,'Wirkungsdauer eines bewegten Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        12,'en',        12,         2,'Duration of Action of Moving Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        13,'de',        13,         2,'Wirkungsdauer eines stationären Objekts','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        13,'en',        13,         2,'Duration of Action of Stationary Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        14,'de',        14,         2,'Geschwindigkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        14,'en',        14,         2,'Speed','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        15,'de',        15,         2,'Kraft / Moment','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        15,'en',        15,         2,'Force/Torque','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        16,'de',        16,         2,'Energieverbrauch eines bewegten Objektes','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        16,'en',        16,         2,'Energy Used by Moving Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        17,'de',        17,         2,'Energieverbrauch eines stationären Objektes','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        17,'en',        17,         2,'Energy Used by Stationary Object','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        18,'de',        18,         2,'Leistung','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        18,'en',        18,         2,'Power','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        19,'de',        19,         2,'Spannung / Druck','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        19,'en',        19,         2,'Stress/Pressure','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        20,'de',        20,         2,'Festigkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        20,'en',        20,         2,'Strength','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        21,'de',        21,         2,'Stabilität','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        21,'en',        21,         2,'Stability','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        22,'de',        22,         2,'Temperatur','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        22,'en',        22,         2,'Temperature','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        23,'de',        23,         2,'Beleuchtungsintensität','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        23,'en',        23,         2,'Illumination Intensity','en')");
            // Features 24 to 31 belong to group 3. Adding a feature only needs a new ID with one
            // row per language whose FeatureGroupID and FeatureGroupLanguageID match an existing
            // group row. Reusing an ID that already exists, such as 24 with 'de', would violate
            // PK_Feature.
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        24,'de',        24,         3,'Effizienz der Funktion','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        24,'en',        24,         3,'Function Efficiency','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        25,'de',        25,         3,'Materialverluste','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        25,'en',        25,         3,'Loss of Substance','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        26,'de',        26,         3,'Zeitverluste','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        26,'en',        26,         3,'Loss of Time','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        27,'de',        27,         3,'Energieverluste','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        27,'en',        27,         3,'Loss of Energy','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        28,'de',        28,         3,'Informationsverluste','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        28,'en',        28,         3,'Loss of Information','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        29,'de',        29,         3,'Lärm / Störung / Rauschen','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        29,'en',        29,         3,'Noise','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        30,'de',        30,         3,'Schädliche Emissionen','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        30,'en',        30,         3,'Harmful Emissions','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        31,'de',        31,         3,'Vom Objekt erzeugte schädliche Faktoren','de')");
            // Feature 31 is the last of group 3. Nothing links the two names of an ID except the
            // shared ID, DisplayNo and group, and each Name is free text checked only against the
            // 100-character limit.
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        31,'en',        31,         3,'Other Harmful Effects Generated by System','en')");
            // Features 32 to 40 fall under group 4, the group whose names were the
            // apostrophe-prefixed entries above.
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        32,'de',        32,         4,'Adaptionsfähigkeit / Vielseitigkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        32,'en',        32,         4,'Adaptability/ Versatility','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        33,'de',        33,         4,'Kompatibilität / Verbindbarkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        33,'en',        33,         4,'Compatibility/ Connectability','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        34,'de',        34,         4,'Bedienungsfreundlichkeit / Erlernbarkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        34,'en',        34,         4,'Trainability/Operability/ Controllability','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        35,'de',        35,         4,'Zuverlässigkeit / Robustheit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        35,'en',        35,         4,'Reliability/ Robustness','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        36,'de',        36,         4,'Instandsetzungs-freundlichkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        36,'en',        36,         4,'Repairability','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        37,'de',        37,         4,'Sicherheit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        37,'en',        37,         4,'Security','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        38,'de',        38,         4,'Gefahrlosigkeit / Verletzbarkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        38,'en',        38,         4,'Safety/ Vulnerability','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        39,'de',        39,         4,'Ästhetik / Aussehen','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        39,'en',        39,         4,'Aesthetics/ Appearance','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        40,'de',        40,         4,'Andere schädliche, auf d. System wirkende Effekte','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        40,'en',        40,         4,'Other Harmful Effects Acting on System','en')");
            // Group 5 holds features 41 to 46.
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        41,'de',        41,         5,'Fertigungsfreundlichkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        41,'en',        41,         5,'Manufacturability','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        42,'de',        42,         5,'Fertigungsgenauigkeit / Gleichheit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        42,'en',        42,         5,'Manufacture Precision/ Consistency','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        43,'de',        43,         5,'Automatisierung','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        43,'en',        43,         5,'Automation','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        44,'de',        44,         5,'Produktivität','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        44,'en',        44,         5,'Productivity','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        45,'de',        45,         5,'Komplexität des Systems','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        45,'en',        45,         5,'System Complexity','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        46,'de',        46,         5,'Komplexität der Kontrolle','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        46,'en',        46,         5,'Control Complexity','en')");
            // Group 6 has only features 47 and 48, so it owns four Feature rows in all, two per
            // language.
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        47,'de',        47,         6,'Positive immaterielle Faktoren','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        47,'en',        47,         6,'Positive Intangible Factors','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        48,'de',        48,         6,'Negative immaterielle Faktoren','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        48,'en',        48,         6,'Negative Intangible Factors','en')");
            // Group 7 closes the list with features 49 and 50. After these lines Feature holds 100
            // rows, and every FeatureGroup ID from 1 to 7 has at least one feature in each
            // language, so no seeded group is left empty.
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        49,'de',        49,         7,'Detektierbarkeit / Messbarkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        49,'en',        49,         7,'Ability to Detect/Measure','en')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        50,'de',        50,         7,'Messgenauigkeit','de')");
            migrationBuilder.Sql(@"insert Feature(ID,LanguageID,DisplayNo,FeatureGroupID,Name,FeatureGroupLanguageID) values(        50,'en',        50,         7,'Measurement Precision','en')");
            // InnoPrinciple rows come last, and since no foreign key is involved, placing them
            // after the Feature inserts is not required. IDs 1 to 40 each get a 'de' row and an
            // 'en' row with DisplayNo equal to ID, 80 rows in total. The column list matches
            // FeatureGroup: ID, LanguageID, DisplayNo, Name.
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         1,'de',         1,'Zerlegen, Zerteilen')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         1,'en',         1,'Segmentation ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         2,'de',         2,'Abtrennen')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         2,'en',         2,'Taking Out/Separation ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         3,'de',         3,'Lokale Eigenschaft')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         3,'en',         3,'Local Quality ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         4,'de',         4,'Asymmetrie')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         4,'en',         4,'Asymmetry ')");
            // Every column named in these inserts is non-null and none of them has a default. An
            // insert that left one out would therefore fail instead of filling the gap.
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         5,'de',         5,'Vereinen')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         5,'en',         5,'Merging ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         6,'de',         6,'Mehrzwecknutzung')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         6,'en',         6,'Universality ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         7,'de',         7,'Verschachtelung')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         7,'en',         7,'‘Nested Doll’ ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         8,'de',         8,'Gegengewicht')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         8,'en',         8,'Anti-Weight ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         9,'de',         9,'Vorgezogene Gegenaktion')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(         9,'en',         9,'Preliminary Anti-Action ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        10,'de',        10,'Vorgezogene Aktion')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        10,'en',        10,'Preliminary Action ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        11,'de',        11,'Vorbeugemaßnahme')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        11,'en',        11,'Beforehand Cushioning ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        12,'de',        12,'Äquipotentialprinzip')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        12,'en',        12,'Equipotentiality ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        13,'de',        13,'Funktionsumkehr')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        13,'en',        13,'‘The Other Way Around’ ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        14,'de',        14,'Krümmung')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        14,'en',        14,'Curvature ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        15,'de',        15,'Anpassung')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        15,'en',        15,'Dynamization')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        16,'de',        16,'Partielle oder überschüssige Wirkung')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        16,'en',        16,'Partial Or Excessive Actions ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        17,'de',        17,'Höhere Dimension')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        17,'en',        17,'Another Dimension ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        18,'de',        18,'Schwingungen')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        18,'en',        18,'Mechanical Vibration ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        19,'de',        19,'Periodische Wirkung')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        19,'en',        19,'Periodic Action ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        20,'de',        20,'Kontinuität nützlicher Aktionen')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        20,'en',        20,'Continuity Of Useful Action ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        21,'de',        21,'Durcheilen und Überspringen')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        21,'en',        21,'Skipping ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        22,'de',        22,'Zulassen des Unzulässigen')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        22,'en',        22,'‘Blessing In Disguise’  ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        23,'de',        23,'Rückkopplung / Rückmeldung')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        23,'en',        23,'Feedback ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        24,'de',        24,'Mediator, Vermittler')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        24,'en',        24,'Intermediary ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        25,'de',        25,'Selbstversorgung und -bedienung')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        25,'en',        25,'Self-Service ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        26,'de',        26,'Arbeiten mit Modellen oder Kopien')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        26,'en',        26,'Copying ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        27,'de',        27,'Billige Kurzlebigk. statt teure Langlebigk.')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        27,'en',        27,'Cheap Short-Living Objects ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        28,'de',        28,'Ersatz mechanischer Wirkprinzipien')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        28,'en',        28,'Mechanics Substitution ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        29,'de',        29,'Pneumatik und Hydraulik')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        29,'en',        29,'Pneumatics And Hydraulics ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        30,'de',        30,'Flexible Hüllen und Folien')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        30,'en',        30,'Flexible Shells And Thin Films ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        31,'de',        31,'Poröse Materialien')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        31,'en',        31,'Porous Materials ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        32,'de',        32,'Verändern von Farbe und Durchsichtigk.')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        32,'en',        32,'Colour Changes ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        33,'de',        33,'Gleichartigkeit bzw. Homogenität')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        33,'en',        33,'Homogeneity ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        34,'de',        34,'Beseitigung und Regeneration')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        34,'en',        34,'Discarding And Recovering ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        35,'de',        35,'Veränderung des Aggregatszustandes')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        35,'en',        35,'Parameter Changes ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        36,'de',        36,'Anwenden von Phasenübergängen')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        36,'en',        36,'Phase Transitions ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        37,'de',        37,'Wärmeausdehnung')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        37,'en',        37,'Thermal Expansion ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        38,'de',        38,'Starkes Oxidationsmittel')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        38,'en',        38,'Strong Oxidants ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        39,'de',        39,'Träges Medium / inerte Atmosphäre')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        39,'en',        39,'Inert Atmosphere ')");
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        40,'de',        40,'Verbundmaterial')");
            // This is the last statement of Up. Once it runs, FeatureGroup holds 14 rows, Feature
            // holds 100 and InnoPrinciple holds 80, all keyed by ID and a two-letter language
            // code. Editing these lines does not change a database that has already applied this
            // migration, since EF Core records applied migrations and does not run their Up again.
            migrationBuilder.Sql(@"insert InnoPrinciple(ID,LanguageID,DisplayNo,Name) values(        40,'en',        40,'Composite Materials ')");

        }
    }
}
