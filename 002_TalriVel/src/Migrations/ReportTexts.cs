/*
 * Writes a fixed InsertDate into one Client row, then sets up the ReportText table, which holds
 * short display texts keyed by a text ID and a language code such as 'de', 'en' or 'it'. Because
 * the InsertDate value is a constant in this code, every database receives the same value instead
 * of the time the migration runs; AddTicks(3086) adds 308.6 microseconds, since one tick is 100
 * nanoseconds. Up then adds a clustered primary key over TextID and LanguageID and seeds German,
 * English and Italian texts, each behind an if-not-exists test on that same pair, so an existing
 * row is kept and never updated. The single-line German and English pairs come first, then an
 * Italian block in the same key order, then the multi-line texts built with char(13) + char(10).
 * On an empty table the method ends with 234 rows: 78 text IDs in three languages each.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using TalriVel.DAL;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20231013071131_ReportTexts")]
    /// <inheritdoc />
    public partial class ReportTexts : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            //----------------------------------------------------------
            // 13.10.23: Primary key for table	
            //----------------------------------------------------------
            migrationBuilder.UpdateData(
                table: "Client",
                keyColumn: "ID",
                keyValue: new Guid("2b8fc355-6f26-498b-bba5-dac04f42a1f6"),
                column: "InsertDate",
                value: new DateTime(2023, 10, 13, 9, 11, 30, 157, DateTimeKind.Local).AddTicks(3086),
                schema: "dbo");

            // Makes (TextID, LanguageID) the clustered primary key of dbo.ReportText, so rows are
            // ordered by text ID with the language rows of one ID next to each other, and no pair
            // can occur twice. SQL Server rejects this statement if either column allows NULL, if
            // the table already has a primary key or a constraint named PK_ReportText, or if
            // existing rows already repeat a pair; in that case Up stops here and none of the
            // texts below are seeded. ON [PRIMARY] places the clustered index, and with it the
            // table data, on the PRIMARY filegroup.
            migrationBuilder.Sql(@"ALTER TABLE dbo.ReportText ADD CONSTRAINT
	                                PK_ReportText PRIMARY KEY CLUSTERED 
	                                (	TextID,	LanguageID	) ON [PRIMARY]");

            // Every seed statement has this shape: the exists test checks exactly the pair the new
            // key covers, and the insert runs only when that pair is missing. On an empty table
            // this adds ('PROJECT','de','Projekt'); if a ('PROJECT','de') row with any other text
            // is already present, nothing happens and that text stays, since nothing here sets
            // Text on an existing row. Without the test, a second row for the same pair would now
            // fail with a primary-key violation.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJECT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROJECT','de','Projekt')");
            // The English row is a separate key because LanguageID differs, so the test for 'de'
            // never hides it; a table that holds only the German row still gets this one. The
            // table name in these statements is not schema-qualified, unlike dbo.ReportText in the
            // ALTER above, so SQL Server resolves it through the default schema of the user
            // running the migration.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJECT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROJECT','en','Project')");
            // Text IDs are compared as whole values, so 'POT_IDEE' has to be looked up exactly as
            // written here; a lookup for a differently spelled ID such as 'POT_IDEA' finds no row.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POT_IDEE' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('POT_IDEE','de','Potenzial Idee')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POT_IDEE' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('POT_IDEE','en','Potential Idea')");
            // Each Sql call is run by itself in the order written; if one of them throws, the
            // migration fails at that point and the statements after it are not run.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'CUSTOMER' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('CUSTOMER','de','Kunde')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'CUSTOMER' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('CUSTOMER','en','Customer')");
            // PROJECT_DATA is tested independently of PROJECT: the = comparison matches the whole
            // TextID and not a prefix, so an existing 'PROJECT' row neither blocks this insert nor
            // is touched by it.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJECT_DATA' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROJECT_DATA','de','Projektdaten')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJECT_DATA' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROJECT_DATA','en','Project data')");
            // Each language's text is its own literal and is not derived from another language;
            // the Italian row for VOL_LC later uses CV where German and English use LC, so
            // changing one language's text never changes another's.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'VOL_LC' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('VOL_LC','de','Menge LC')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'VOL_LC' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('VOL_LC','en','Volume LC')");
            // Abbreviations with a trailing dot, such as 'Amort.' here and 'Depr.' next, are
            // stored with the dot exactly as written; nothing in these statements shortens,
            // expands or trims texts.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'VOL_AMORT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('VOL_AMORT','de','Menge Amort.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'VOL_AMORT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('VOL_AMORT','en','Volume Depr.')");
            // SAV_AMORT and VOL_AMORT share a suffix but are separate keys with separate tests, so
            // each needs its own 'de', 'en' and 'it' row.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'SAV_AMORT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('SAV_AMORT','de','Pot. Amort.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'SAV_AMORT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('SAV_AMORT','en','Pot. Depr.')");
            // German and English hold the same text, 'Pot. LC', here and on the next line; both
            // rows are still stored because the key includes LanguageID, and the test for one
            // language does not cover the other.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'SAV_LC' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('SAV_LC','de','Pot. LC')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'SAV_LC' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('SAV_LC','en','Pot. LC')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IDEA_DESC' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('IDEA_DESC','de','Ideenbeschreibung')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IDEA_DESC' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('IDEA_DESC','en','Idea description')");
            // Text with letters outside ASCII, such as the ä here, is written as a plain literal
            // without the N prefix, so SQL Server first reads it in the code page of the
            // database's default collation before it is stored in Text.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'ADD_EXP' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('ADD_EXP','de','Zusätzliche Ausgaben')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'ADD_EXP' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('ADD_EXP','en','Additional Expenses')");
            // Text IDs use both hyphens and underscores, DEV-HOURS here and ADD_EXP above; the
            // separator is part of the key, so 'DEV_HOURS' would be a different pair with no row.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-HOURS' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DEV-HOURS','de','Entw.-Stunden')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-HOURS' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DEV-HOURS','en','Devel.-Hours')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-HOURRATE' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DEV-HOURRATE','de','Entw.-Stdsatz.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-HOURRATE' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DEV-HOURRATE','en','Dev.Hourlyrate')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-COST' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DEV-COST','de','Entw.-kosten')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-COST' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DEV-COST','en','Develop.-cost')");
            // This key mixes both separators in one value, DEV-COST_PART; it is distinct from
            // DEV-COST, whose test matches only that exact string, so the two rows are inserted or
            // skipped independently.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-COST_PART' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DEV-COST_PART','de','Ent.-kosten/Teil')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-COST_PART' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DEV-COST_PART','en','Dev.-cost/Part')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NRC-SUM_PART' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('NRC-SUM_PART','de','NRC Summe/Teil')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NRC-SUM_PART' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('NRC-SUM_PART','en','NRC Sum/Part')");
            // Rows do not depend on each other: if this German insert is skipped because the pair
            // already exists, the English statement on the next line still runs its own test and
            // inserts when its pair is missing.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IDEA-PROT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('IDEA-PROT','de','Idee schützen')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IDEA-PROT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('IDEA-PROT','en','Idea protecting')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IMPL-YEAR' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('IMPL-YEAR','de','Einführungsjahr')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IMPL-YEAR' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('IMPL-YEAR','en','Year of implement.')");
            // VOL_PA starts the second run of IDs. The Italian block follows the same order, but
            // there the three short COM_* rows sit between IMPL-YEAR and VOL_PA.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'VOL_PA' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('VOL_PA','de','Menge p.a.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'VOL_PA' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('VOL_PA','en','Volume p.a.')");
            // START has the same text in German and English; identical texts are allowed because
            // uniqueness applies only to the (TextID, LanguageID) pair and never to Text.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'START' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('START','de','Start')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'START' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('START','en','Start')");
            // DESC appears here only as a quoted value, so SQL Server reads it as data and not as
            // the ORDER BY keyword; the same holds for TIME and DAY further down.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DESC' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DESC','de','Beschreibung')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DESC' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DESC','en','Description')");
            // COMMENT and REMARK are separate keys; in Italian both later receive 'Commento',
            // which the key permits since Text itself carries no uniqueness rule.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COMMENT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('COMMENT','de','Kommentar')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COMMENT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('COMMENT','en','Comment')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'ELIMINATED' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('ELIMINATED','de','Entfällt')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'ELIMINATED' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('ELIMINATED','en','Eliminiated')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'LABOURCOST' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('LABOURCOST','de','Arbeitskosten')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'LABOURCOST' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('LABOURCOST','en','Labourcost')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PARTCOST' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PARTCOST','de','Teilekosten')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PARTCOST' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PARTCOST','en','Partcost')");
            // AMOUNT carries the German text 'Menge', which also starts the German texts of
            // VOL_LC, VOL_AMORT and VOL_PA; the same word under different IDs is stored as
            // separate rows and can be changed separately.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'AMOUNT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('AMOUNT','de','Menge')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'AMOUNT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('AMOUNT','en','Amount')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'ASSY_INV' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('ASSY_INV','de','Invest Montage')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'ASSY_INV' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('ASSY_INV','en','Invest Assembly')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_INV' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROD_INV','de','Invest Herstellung')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_INV' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROD_INV','en','Invest Manufact.')");
            // The unit is part of the text, '(kg)' here; parentheses inside the quoted literal are
            // plain characters and have no meaning to SQL Server.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'WEIGHT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('WEIGHT','de','Gewicht (kg)')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'WEIGHT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('WEIGHT','en','Weight (kg)')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'RESTRICT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('RESTRICT','de','Einschränkungen')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'RESTRICT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('RESTRICT','en','Restrictions')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_VAR' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROD_VAR','de','Produktvariante')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_VAR' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROD_VAR','en','Product variant')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'REMARK' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('REMARK','de','Bemerkung')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'REMARK' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('REMARK','en','Remark')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROPORT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROPORT','de','Anteil')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROPORT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROPORT','en','Proportion')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'SEK_POT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('SEK_POT','de','Sekundärpotential')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'SEK_POT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('SEK_POT','en','Secondary Potential')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PRODUCT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PRODUCT','de','Produkt')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PRODUCT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PRODUCT','en','Product')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'LC-YEARS' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('LC-YEARS','de','LC Jahre')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'LC-YEARS' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('LC-YEARS','en','LC Years')");
            // NEXTSTEPS and NXT_PROJSTPS further down are separate keys with different texts;
            // nothing in this migration links them.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NEXTSTEPS' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('NEXTSTEPS','de','Nächste Schritte')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NEXTSTEPS' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('NEXTSTEPS','en','Next Tasks')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'RESP' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('RESP','de','Verantwortlich')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'RESP' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('RESP','en','Responsible')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DUEDATE' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DUEDATE','de','Fällig bis')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DUEDATE' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DUEDATE','en','Due date')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'STATUS' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('STATUS','de','Status')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'STATUS' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('STATUS','en','Status')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PRIORITY' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PRIORITY','de','Priorität')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PRIORITY' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PRIORITY','en','Priority')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'RISK' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('RISK','de','Risiken')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'RISK' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('RISK','en','Risks')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'FUNC' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('FUNC','de','Funktion')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'FUNC' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('FUNC','en','Function')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'TIME' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('TIME','de','Zeit')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'TIME' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('TIME','en','Time')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COST' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('COST','de','Kosten')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COST' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('COST','en','Cost')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POT_REP_LIST' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('POT_REP_LIST','de','Potenzialbericht Ideenliste')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POT_REP_LIST' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('POT_REP_LIST','en','Potentialreport - List of ideas')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PRE' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PRE','de','Vorher')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PRE' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PRE','en','Before')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POST' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('POST','de','Nachher')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POST' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('POST','en','After')");
            // INTSD stores a lowercase phrase, 'in tausend', unlike most texts here; each text is
            // stored exactly as written, case included.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'INTSD' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('INTSD','de','in tausend')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'INTSD' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('INTSD','en','in thousand')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD-VAR-REL' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROD-VAR-REL','de','Produktvarianten Zuordnung')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD-VAR-REL' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROD-VAR-REL','en','Productvariants Relation')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NBR' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('NBR','de','Nummer')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NBR' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('NBR','en','Number')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POT-STAT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('POT-STAT','de','Potenziale nach Status')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POT-STAT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('POT-STAT','en','Potentials by status')");
            // DC-LC, DC_AMORT and DC are three distinct keys that differ only in suffix and
            // separator; each test matches its full ID, so none of them suppresses another.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DC-LC' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DC-LC','de','Direkte Kosten LC')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DC-LC' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DC-LC','en','Direct Cost LC')");
            // INV-LC stores the same word, 'Investition', under both 'de' and 'en'; as with START,
            // the pair and not the text decides whether a row is added.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'INV-LC' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('INV-LC','de','Investition')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'INV-LC' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('INV-LC','en','Investition')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DC_AMORT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DC_AMORT','de','Direkte Kosten/ Amort.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DC_AMORT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DC_AMORT','en','Direct Cost/ Depric.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJ_REP' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROJ_REP','de','Projektbericht')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJ_REP' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROJ_REP','en','Project report')");
            // WRKSHP, TEAM and AGENDA repeat one text in German and English; the later Italian
            // rows translate the first two and keep 'Agenda' unchanged.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'WRKSHP' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('WRKSHP','de','Workshop')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'WRKSHP' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('WRKSHP','en','Workshop')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'TEAM' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('TEAM','de','Team')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'TEAM' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('TEAM','en','Team')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'TEAM_MBR' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('TEAM_MBR','de','Teammitglied')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'TEAM_MBR' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('TEAM_MBR','en','Team member')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DOMAIN' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DOMAIN','de','Fachbereich')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DOMAIN' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DOMAIN','en','Domain')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DAY' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DAY','de','Tag')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DAY' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DAY','en','Day')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'AGENDA' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('AGENDA','de','Agenda')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'AGENDA' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('AGENDA','en','Agenda')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'EXPECT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('EXPECT','de','Erwartungen')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'EXPECT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('EXPECT','en','Expectations')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJ_KEY' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROJ_KEY','de','Projekt Keydaten')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJ_KEY' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROJ_KEY','en','Project Key data')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'FEEDB_PART' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('FEEDB_PART','de','Feedback der Teilnehmer')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'FEEDB_PART' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('FEEDB_PART','en','Feedback of participants')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NXT_PROJSTPS' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('NXT_PROJSTPS','de','Nächste Projektschritte')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NXT_PROJSTPS' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('NXT_PROJSTPS','en','Next project steps')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DATE_STEP' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DATE_STEP','de','Datum')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DATE_STEP' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DATE_STEP','en','Date')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'MEET_TITL' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('MEET_TITL','de','Besprechungstitel')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'MEET_TITL' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('MEET_TITL','en','Meeting titel')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'FULFILL' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('FULFILL','de','Erfüllt')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'FULFILL' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('FULFILL','en','Fulfilled')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_LT' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROD_LT','de','Produkt Lebensdauer')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_LT' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROD_LT','en','Product Lifetime')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_AP' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROD_AP','de','Amortisationsdauer')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_AP' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROD_AP','en','Depreciation period')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_SOP' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PROD_SOP','de','Produktion SOP')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_SOP' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PROD_SOP','en','Production SOP')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NXT-PG-IDEAS' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('NXT-PG-IDEAS','de','Nächste Seite - einzelne Ideen')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NXT-PG-IDEAS' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('NXT-PG-IDEAS','en','Next page - single ideas')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DC' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('DC','de','Direkte Kosten')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DC' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('DC','en','Direct costs')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IDEA' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('IDEA','de','Idee')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IDEA' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('IDEA','en','Idea')");
            // The '(10)' inside the text and the 10 in the ID are both literal characters; nothing
            // in this migration treats them as a number.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PARETO-10' and LanguageID = 'de') insert ReportText(TextID,LanguageID,Text) values('PARETO-10','de','Ideen - Paretoverteilung (10)')");
            // After this statement the German and English runs are complete: 75 text IDs, each
            // with one 'de' and one 'en' row, which is 150 rows on an empty table.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PARETO-10' and LanguageID = 'en') insert ReportText(TextID,LanguageID,Text) values('PARETO-10','en','Ideas - Pareto distribution (10)')");
            // The Italian block starts here and repeats the 75 text IDs of the German and English
            // runs in the same order, one 'it' row each. Its tests look at 'it' only, so a table
            // that already has every German and English row still receives every Italian row.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJECT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROJECT','it','Progetto')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POT_IDEE' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('POT_IDEE','it','Idea potenziale')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'CUSTOMER' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('CUSTOMER','it','Cliente')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJECT_DATA' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROJECT_DATA','it','Dati di progetto')");
            // The Italian texts use CV where German and English use LC, for example 'Quantità CV'
            // for VOL_LC and 'Anni CV' for LC-YEARS further down.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'VOL_LC' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('VOL_LC','it','Quantità CV')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'VOL_AMORT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('VOL_AMORT','it','Quantità ammort.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'SAV_AMORT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('SAV_AMORT','it','Potenziale ammort.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'SAV_LC' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('SAV_LC','it','Potenziale CV')");
            // In this verbatim C# string the doubled quote is SQL escaping, not C# escaping; a
            // single quote after dell would end the literal early and leave the statement with a
            // syntax error, so Up would fail here.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IDEA_DESC' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('IDEA_DESC','it','Descrizione dell''idea')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'ADD_EXP' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('ADD_EXP','it','Spese addizionali')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-HOURS' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DEV-HOURS','it','Ora sviluppo')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-HOURRATE' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DEV-HOURRATE','it','Tariffa oraria di sviluppo')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-COST' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DEV-COST','it','Costi di sviluppo')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DEV-COST_PART' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DEV-COST_PART','it','Costi di sviluppo/prodotto')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NRC-SUM_PART' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('NRC-SUM_PART','it','NRC Somma/prodotto')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IDEA-PROT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('IDEA-PROT','it','Proteggere l''idea')");
            // IMPL-YEAR closes the first Italian run. The three COM_* rows that follow are the
            // only IDs whose Italian row is inserted before their German and English rows, which
            // come near the end of the method.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IMPL-YEAR' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('IMPL-YEAR','it','Anno di introduzione')");
            // This inserts a short Italian row for COM_RISKEVAL before the longer multi-line
            // Italian version near the end of the method. Near the end, this exact short row is
            // removed first, so the later guarded insert for the same key stores the multi-line
            // text.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_RISKEVAL' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('COM_RISKEVAL','it','Valutazione del rischio:')");
            // Same as COM_RISKEVAL: this exact row is removed before the later multi-line Italian
            // COM_STATUS_1 insert.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_STATUS_1' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('COM_STATUS_1','it','Stato dell''idea:')");
            // Same as above: this exact single-line row is removed before the later Italian
            // COM_STATUS_2 insert, which has three lines.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_STATUS_2' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('COM_STATUS_2','it','R = Rifiutato / Scartato')");
            // The Italian run resumes with VOL_PA and continues through PARETO-10 in the German
            // and English order: 58 IDs, which with the 17 before the COM_* rows makes the full
            // 75.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'VOL_PA' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('VOL_PA','it','Quantità p.a.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'START' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('START','it','Inizio')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DESC' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DESC','it','Descrizione')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COMMENT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('COMMENT','it','Commento')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'ELIMINATED' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('ELIMINATED','it','Non applica.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'LABOURCOST' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('LABOURCOST','it','Costo del lavoro')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PARTCOST' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PARTCOST','it','Costi delle parti')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'AMOUNT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('AMOUNT','it','Quantità')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'ASSY_INV' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('ASSY_INV','it','Invest. per l''assembl.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_INV' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROD_INV','it','Invest. per la prod.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'WEIGHT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('WEIGHT','it','Peso (kg)')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'RESTRICT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('RESTRICT','it','Restrizioni')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_VAR' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROD_VAR','it','Variante di prodotto')");
            // REMARK receives 'Commento', the same Italian text COMMENT received above; the rows
            // differ in TextID, so the key holds and both inserts run.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'REMARK' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('REMARK','it','Commento')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROPORT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROPORT','it','Percentuale')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'SEK_POT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('SEK_POT','it','Potenziale secondario')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PRODUCT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PRODUCT','it','Prodotto')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'LC-YEARS' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('LC-YEARS','it','Anni CV')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NEXTSTEPS' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('NEXTSTEPS','it','Prossimi passi')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'RESP' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('RESP','it','Responsabile')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DUEDATE' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DUEDATE','it','Data obiettivo')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'STATUS' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('STATUS','it','Stato')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PRIORITY' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PRIORITY','it','Priorità')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'RISK' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('RISK','it','Rischi')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'FUNC' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('FUNC','it','Funzione')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'TIME' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('TIME','it','Tempo')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COST' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('COST','it','Costi')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POT_REP_LIST' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('POT_REP_LIST','it','Rapporto potenziale Elenco delle idee')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PRE' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PRE','it','Prima')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POST' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('POST','it','Dopo')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'INTSD' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('INTSD','it','in migliaia')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD-VAR-REL' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROD-VAR-REL','it','Assegnazione di varianti di prodotti')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NBR' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('NBR','it','Numero')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'POT-STAT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('POT-STAT','it','Potenziali in base allo stato')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DC-LC' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DC-LC','it','Costi diretti CV')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'INV-LC' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('INV-LC','it','Investimenti')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DC_AMORT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DC_AMORT','it','Costi diretti/ Amort.')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJ_REP' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROJ_REP','it','Rapporto di progetto')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'WRKSHP' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('WRKSHP','it','Officina')");
            // TEAM's Italian text starts lowercase, 'squadra', while TEAM_MBR's on the next line
            // starts with a capital; each text keeps its case exactly as written.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'TEAM' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('TEAM','it','squadra')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'TEAM_MBR' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('TEAM_MBR','it','Membro della squadra')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DOMAIN' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DOMAIN','it','Dipartimento')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DAY' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DAY','it','Giorno')");
            // AGENDA now has the same text in all three languages, still as three rows under three
            // distinct keys.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'AGENDA' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('AGENDA','it','Agenda')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'EXPECT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('EXPECT','it','Aspettative')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROJ_KEY' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROJ_KEY','it','Dati principali del progetto')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'FEEDB_PART' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('FEEDB_PART','it','Feedback dei partecipanti')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NXT_PROJSTPS' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('NXT_PROJSTPS','it','Prossime fasi del progetto')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DATE_STEP' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DATE_STEP','it','Data')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'MEET_TITL' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('MEET_TITL','it','Titolo della riunione')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'FULFILL' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('FULFILL','it','Adempimento')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_LT' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROD_LT','it','Prodotto CV')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_AP' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROD_AP','it','Periodo di ammortamento')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PROD_SOP' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PROD_SOP','it','Inizio produzione')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'NXT-PG-IDEAS' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('NXT-PG-IDEAS','it','Pagina successiva - idee individuali')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'DC' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('DC','it','Costi diretti')");
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'IDEA' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('IDEA','it','Idea')");
            // With PARETO-10 the single-line Italian rows end. On an empty table the table now
            // holds 150 German and English rows plus 78 Italian rows, 75 for the shared IDs and
            // the three short COM_* rows, 228 in all.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'PARETO-10' and LanguageID = 'it') insert ReportText(TextID,LanguageID,Text) values('PARETO-10','it','Idee - Distribuzione di Pareto (10)')");
            migrationBuilder.Sql("if not exists(select * from ReportText where TextID = 'COM_RISKEVAL' and LanguageID = 'de') \r\n\t                                insert ReportText(TextID,LanguageID,Text) \r\n\t                                values('COM_RISKEVAL','de','Risikobewertung:' + char(13) + char(10) +\r\n\t\t\t                                'Gewicht:\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0 1 - Leichter oder Gleich' + char(13) + char(10) +\r\n\t\t\t                                'Kosten:\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0 1 - Sicher/Angebot' + char(13) + char(10) +\r\n\t\t\t                                'Zeit:\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0 1 - Unerheblich' + char(13) + char(10) +\r\n\t\t\t                                'Funktion:\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0 1 - Firma kennt Technologie')");
            // Here the line breaks of the C# source fall between the quoted pieces, so they are
            // only SQL whitespace; the stored value gets its line breaks solely from char(13) +
            // char(10). The result has five lines: the heading 'Ideenstatus:' followed by the A to
            // D status lines.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_STATUS_1' and LanguageID = 'de')
	                                insert ReportText(TextID,LanguageID,Text) 
	                                values('COM_STATUS_1','de','Ideenstatus:' + char(13) + char(10) +
			                                'A = Idee soll umgesetzt werden' + char(13) + char(10) +
			                                'B = Idee soll nach Prüfung umgesetzt werden.' + char(13) + char(10) +
			                                'C = Idee soll beim nächsten Projekt umgesetzt werden.' + char(13) + char(10) +
			                                'D = Idee wurde umgesetzt.')");
            // COM_STATUS_2 continues the status legend with three more lines for R, V and M,
            // joined the same way; the two IDs are separate rows, so each can be present or
            // missing on its own.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_STATUS_2' and LanguageID = 'de')
	                                insert ReportText(TextID,LanguageID,Text) 
	                                values('COM_STATUS_2','de','R = Rejected / Verworfen' + char(13) + char(10) +
			                                'V = Variante' + char(13) + char(10) +
			                                'M = Zusatzfunktion')");
            // The English risk text has the same five-line shape as the German one, but uses one
            // ordinary space after each label instead of runs of non-breaking spaces.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_RISKEVAL' and LanguageID = 'en') 
	                                insert ReportText(TextID,LanguageID,Text) 
	                                values('COM_RISKEVAL','en','Risk Assessment:' + char(13) + char(10) +
                                            'Weight: 1 - Lighter or Equal' + char(13) + char(10) +
                                            'Cost: 1 - Safe/provided' + char(13) + char(10) +
                                            'Time: 1 - Insignificant' + char(13) + char(10) +
                                            'Function: 1 - Company knows technology')");
            // Like its German counterpart this stores five lines separated by CR LF; since the
            // test checks LanguageID 'en', a German COM_STATUS_1 row that is already present does
            // not stop it.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_STATUS_1' and LanguageID = 'en')
	                                insert ReportText(TextID,LanguageID,Text) 
	                                values('COM_STATUS_1','en','Idea status:' + char(13) + char(10) +
                                            'A = Idea is to be implemented' + char(13) + char(10) +
                                            'B = Idea is to be implemented after review.' + char(13) + char(10) +
                                            'C = Idea is to be implemented in the next project.' + char(13) + char(10) +
                                            'D = Idea has been implemented.')");
            // Completes the English status texts with three lines, in the same R, V, M order as
            // the German row.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_STATUS_2' and LanguageID = 'en')
	                                insert ReportText(TextID,LanguageID,Text) 
	                                values('COM_STATUS_2','en','R = Rejected / Discarded' + char(13) + char(10) +
                                            'V = Variant' + char(13) + char(10) +
                                            'M = Additional function')");
            // The short Italian COM_RISKEVAL row inserted earlier in this method is removed first,
            // so the guard only skips a text that differs from it.
            // Doubled apostrophes such as L''azienda store a single apostrophe.
            migrationBuilder.Sql(@"delete from ReportText where TextID = 'COM_RISKEVAL' and LanguageID = 'it' and cast(Text as nvarchar(max)) = 'Valutazione del rischio:'");
            // On an empty table this stores five lines: the first is exactly the short text
            // removed just above, followed by the weight, cost, time and function scales. These
            // list levels 1 to 3, while the German and English rows list only level 1.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_RISKEVAL' and LanguageID = 'it') 
	                                insert ReportText(TextID,LanguageID,Text) 
	                                values('COM_RISKEVAL','it','Valutazione del rischio:' + char(13) + char(10) +
                                            'Peso: 1 - Più leggero o uguale; 2 - Ragionevole; 3 - Più pesante.' + char(13) + char(10) +
                                            'Costo: 1 - Sicuro/offerta; 2 - Valutazione qualificata; 3 - Stima approssimativa;' + char(13) + char(10) +
                                            'Tempo: 1 - Insignificante; 2 - Milestone a rischio; 3 - SOP a rischio.' + char(13) + char(10) +
                                            'Funzione: 1 - L''azienda conosce la tecnologia; 2 - Concorrenza conosce la tecnologia; 3 - Nuovo (brevetto?)')");
            // The earlier single-line Italian COM_STATUS_1 row is removed first, so this
            // five-line text is stored unless a different text already holds that key.
            migrationBuilder.Sql(@"delete from ReportText where TextID = 'COM_STATUS_1' and LanguageID = 'it' and cast(Text as nvarchar(max)) = 'Stato dell''idea:'");
            // The stored text starts with the old short heading and adds the A to D lines. For
            // example, a row that reads 'Stato idea:' does not match the delete above, so it stays
            // and makes this test skip the insert, and that key keeps its single line.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_STATUS_1' and LanguageID = 'it')
	                                insert ReportText(TextID,LanguageID,Text) 
	                                values('COM_STATUS_1','it','Stato dell''idea:' + char(13) + char(10) +
                                            'A = Idea da realizzare' + char(13) + char(10) +
                                            'B = Idea da implementare dopo la revisione.' + char(13) + char(10) +
                                            'C = Idea da implementare nel prossimo progetto.' + char(13) + char(10) +
                                            'D = L''idea è stata implementata.')");
            // The earlier single-line Italian COM_STATUS_2 row is removed first, so this
            // three-line text is stored unless a different text already holds that key.
            migrationBuilder.Sql(@"delete from ReportText where TextID = 'COM_STATUS_2' and LanguageID = 'it' and cast(Text as nvarchar(max)) = 'R = Rifiutato / Scartato'");
            // Yields three lines, 'R = Rifiutato / Scartato' followed by the V and M lines. As
            // with the other two COM_* keys, running these seed statements a second time deletes
            // nothing, because the stored text no longer equals the short form, and inserts
            // nothing, because the pair already exists.
            migrationBuilder.Sql(@"if not exists(select * from ReportText where TextID = 'COM_STATUS_2' and LanguageID = 'it')
	                                insert ReportText(TextID,LanguageID,Text) 
	                                values('COM_STATUS_2','it','R = Rifiutato / Scartato' + char(13) + char(10) +
                                            'V = Variante' + char(13) + char(10) +
                                            'M = Funzione aggiuntiva')");
        }
    }
}
