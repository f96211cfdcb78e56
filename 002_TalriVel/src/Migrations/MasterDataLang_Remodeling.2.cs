/*
 * Defines a schema migration for TordeBexContext that gives seven existing Ctr tables an integer
 * LangId column, creates nine Mst tables that each also carry LangId, and makes two audit columns
 * of CtrAccountTitle non-nullable. The EF Core migrations runner calls Up and Down, not
 * application code, and the ID in the Migration attribute decides where this step falls in the
 * sequence of migrations. Within Up the order of steps matters only for CtrAccountTitle: null
 * values are backfilled first, because SQL Server rejects a change to NOT NULL while nulls remain.
 * Down drops the new tables and LangId columns, with all the data they hold, and makes the two
 * audit columns nullable again.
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
    [Migration("20230210110856_MasterDataLang_Remodeling")]
    public partial class MasterDataLang_Remodeling : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // LangId is added as NOT NULL with a default of 0, so SQL Server fills 0 into every
            // row already in CtrAttrStatus in the same statement. Without a default, adding a NOT
            // NULL column would fail on any table that already holds rows. The same default also
            // applies to later raw inserts that leave the column out.
            migrationBuilder.AddColumn<int>(
                name: "LangId",
                table: "CtrAttrStatus",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Same shape as the CtrAttrStatus column above. Each of the seven AddColumn calls
            // touches a different table, so they do not depend on one another, and each is undone
            // by a matching DropColumn in Down.
            migrationBuilder.AddColumn<int>(
                name: "LangId",
                table: "CtrAttrInput",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Existing CtrAttrChange rows end up with LangId 0, like every other table changed
            // here.
            migrationBuilder.AddColumn<int>(
                name: "LangId",
                table: "CtrAttrChange",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // After this step every CtrAttrApply row has a LangId. A query that filters on a
            // nonzero language id will not match rows that still hold the backfilled 0.
            migrationBuilder.AddColumn<int>(
                name: "LangId",
                table: "CtrAttrApply",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // CtrAsset follows the same pattern: an int column, no foreign key and no index, so
            // the database does not check LangId against any list of languages.
            migrationBuilder.AddColumn<int>(
                name: "LangId",
                table: "CtrAsset",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // CtrAccountTitle gets its LangId here, before the audit-column work at the end of Up.
            // The two changes do not interact, because the later UpdateData calls only write
            // ModifiedBy and DirectCreatedBy.
            migrationBuilder.AddColumn<int>(
                name: "LangId",
                table: "CtrAccountTitle",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // CtrControl is the last of the seven tables to gain LangId. Its existing rows also
            // get 0 until something writes another value.
            migrationBuilder.AddColumn<int>(
                name: "LangId",
                table: "CtrControl",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // This call gives the same type, length and nullability as the old column, so
            // ModifiedBy stays nullable at this point. The change to NOT NULL comes near the end
            // of Up, only after the nulls have been replaced.
            migrationBuilder.AlterColumn<string>(
                name: "ModifiedBy",
                table: "CtrAccountTitle",
                type: "NVARCHAR(15)",
                maxLength: 15,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "NVARCHAR(15)",
                oldMaxLength: 15,
                oldNullable: true);

            // Like ModifiedBy above, DirectCreatedBy stays NVARCHAR(15) and nullable here. Its NOT
            // NULL change waits for the backfill further down.
            migrationBuilder.AlterColumn<string>(
                name: "DirectCreatedBy",
                table: "CtrAccountTitle",
                type: "NVARCHAR(15)",
                maxLength: 15,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "NVARCHAR(15)",
                oldMaxLength: 15,
                oldNullable: true);

            // MstCurrency holds one row per currency. Id is an identity column with seed 1 and
            // step 1, so the first row gets 1, the next 2, and so on. DisplayDigit is the only
            // optional setting. DecimalCharacter and ThousandCharacter are strings of up to 10
            // characters rather than single characters. The comment argument, on FaceCurrency and
            // on the table itself, is stored by the SQL Server provider as a description in the
            // schema and does not limit the values.
            migrationBuilder.CreateTable(
                name: "MstCurrency",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    CurrencyCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    CurrencyName = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: false),
                    DecimalNumber = table.Column<int>(type: "int", nullable: false),
                    DecimalCharacter = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    DisplayDigit = table.Column<int>(type: "int", nullable: true),
                    ThousandCharacter = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    FaceCurrency = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: false, comment: "0:表面表示 1:表面非表示"),
                    ValidFlag = table.Column<string>(type: "NVARCHAR(2)", maxLength: 2, nullable: false),
                    SortOrder = table.Column<int>(type: "int", nullable: false),
                    CreatedDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    ModifiedDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    LangId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The primary key on Id is the only constraint the table gets. No unique
                    // index, foreign key or check is created, so the database accepts duplicate
                    // CurrencyCode values and any text in FaceCurrency or ValidFlag.
                    table.PrimaryKey("PK_MstCurrency", x => x.Id);
                },
                comment: "C-43.通貨");

            // MstDepartment stores a department row per BaseDate, a DATE column mapped from
            // DateOnly. LayerNumber is SMALLINT, which limits it to -32768 through 32767. Code1 to
            // Code33 are 33 optional NVARCHAR(15) columns. The name columns are required and
            // capped at 50 characters. The description on InvisibleFlag contains a line break, so
            // it shows as two lines in tools that display column descriptions.
            migrationBuilder.CreateTable(
                name: "MstDepartment",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    BaseDate = table.Column<DateOnly>(type: "DATE", nullable: false),
                    RegistrationNumber = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    PositionCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    LayerNumber = table.Column<short>(type: "SMALLINT", nullable: false),
                    DeptCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    DivisionCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    DepartmentCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    Code1 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code2 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code3 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code4 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code5 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code6 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code7 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code8 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code9 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code10 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code11 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code12 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code13 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code14 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code15 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code16 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code17 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code18 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code19 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code20 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code21 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code22 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code23 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code24 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code25 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code26 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code27 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code28 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code29 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code30 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code31 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code32 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Code33 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    CtrlCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    PostName = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: false),
                    DeptName = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: false),
                    DivisionName = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: false),
                    DepartmentName = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: false),
                    DisplayTitle = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: false),
                    InvisibleFlag = table.Column<string>(type: "NVARCHAR(2)", maxLength: 2, nullable: false, comment: "0:サーバ・レイアウト上 表示非表示\r\n1:レイアウト上で表示非表示^"),
                    DelFlag = table.Column<string>(type: "NVARCHAR(2)", maxLength: 2, nullable: false, comment: "0:有効 1:無効"),
                    CreatedDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    ModifiedDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    LangId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // As in the other new tables, only Id is keyed. Rows with the same DeptCode,
                    // RegistrationNumber and BaseDate can all be inserted, and no uniqueness check
                    // happens at the database level.
                    table.PrimaryKey("PK_MstDepartment", x => x.Id);
                },
                comment: "A-3.部門");

            // MstEmployee requires RetireAt, EmpEntryDate and BirthDay, so every row must carry
            // all three dates. LogDate is the one column typed datetime rather than datetime2.
            // datetime only covers years from 1753 and rounds to steps of about 3 milliseconds,
            // while the datetime2 audit columns cover from year 1 in 100-nanosecond steps. EmpCode
            // is NVARCHAR(10), the same width used for EmpCode in MstPosition.
            migrationBuilder.CreateTable(
                name: "MstEmployee",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    EmpCode = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    RetireAt = table.Column<DateOnly>(type: "DATE", nullable: false),
                    CompanyCode = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    AgreementGroup = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    EmpType = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    PayType = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    WorkClass = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    BelongClass = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    PoseClass = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    EmpEntryDate = table.Column<DateOnly>(type: "DATE", nullable: false),
                    BirthDay = table.Column<DateOnly>(type: "DATE", nullable: false),
                    EmpNameKanji = table.Column<string>(type: "NVARCHAR(35)", maxLength: 35, nullable: false),
                    EmpNameKana = table.Column<string>(type: "NVARCHAR(60)", maxLength: 60, nullable: false),
                    UserId = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    Password = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: false),
                    LogDate = table.Column<DateTime>(type: "datetime", nullable: true),
                    AllDataClass = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    DelFlag = table.Column<string>(type: "NVARCHAR(2)", maxLength: 2, nullable: false),
                    CreatedDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    ModifiedDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    LangId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Id is the key. EmpCode and UserId have no unique index, so the database will
                    // store two employees with the same code or the same user id.
                    table.PrimaryKey("PK_MstEmployee", x => x.Id);
                },
                comment: "A-2.社員");

            // MstGlobalSetting keeps its settings as int columns. AccountTitleDigit and
            // ItemSubDigit are required, and the nine print-related columns are nullable. Nothing
            // in the schema limits the table to a single row, so code that reads it must decide
            // which row applies.
            migrationBuilder.CreateTable(
                name: "MstGlobalSetting",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    AccountTitleDigit = table.Column<int>(type: "int", nullable: false),
                    ItemSubDigit = table.Column<int>(type: "int", nullable: false),
                    PrintRequest = table.Column<int>(type: "int", nullable: true),
                    PrintSettings = table.Column<int>(type: "int", nullable: true),
                    GPrintRequestSignBoss = table.Column<int>(type: "int", nullable: true),
                    GPrintRequestFixing1th = table.Column<int>(type: "int", nullable: true),
                    GPrintRequestFixing2th = table.Column<int>(type: "int", nullable: true),
                    GPrintRequestFixing3th = table.Column<int>(type: "int", nullable: true),
                    GPrintRequestFixing4th = table.Column<int>(type: "int", nullable: true),
                    GPrintRequestFixing5th = table.Column<int>(type: "int", nullable: true),
                    GPrintRequestFixingSignDept = table.Column<int>(type: "int", nullable: true),
                    CreatedDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    ModifiedDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    LangId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The only constraint is the identity primary key.
                    table.PrimaryKey("PK_MstGlobalSetting", x => x.Id);
                },
                comment: "C-37.金額と数量の設定");

            // MstPosition links an EmpCode to a PositionCode and PosCode, with a required
            // PosExpDate. No foreign key ties EmpCode to MstEmployee. A row can name an employee
            // code that does not exist, and deleting an employee leaves its position rows in
            // place.
            migrationBuilder.CreateTable(
                name: "MstPosition",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    PositionCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    EmpCode = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    PosCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    PosExpDate = table.Column<DateOnly>(type: "DATE", nullable: false),
                    DelFlag = table.Column<string>(type: "NVARCHAR(2)", maxLength: 2, nullable: false),
                    CreatedDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    ModifiedDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    LangId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Keyed on Id only, so the same employee and position pair can appear more
                    // than once.
                    table.PrimaryKey("PK_MstPosition", x => x.Id);
                },
                comment: "A-7.会社担当業務");

            // MstPrjBill is the widest of the new tables. Kanri1 to Kanri5 and SubCode are
            // required, and Person1 to Person10 are optional. The single-character flag columns
            // are nullable apart from BillingType. Their allowed values are listed only in the
            // column descriptions. GrossMargin is DECIMAL(6,2): six digits with two after the
            // point, so the largest value is 9999.99, and a value such as 12345.6 is out of range
            // and makes the write fail.
            migrationBuilder.CreateTable(
                name: "MstPrjBill",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    GroupCode = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    ProjectNum = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: true),
                    ProjectCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    BillingType = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: false, comment: "０：通常形 １：分割形 ２：テンプレ型 ３：直接入力型"),
                    BillOrg = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    InvoiceOrg = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    ClosingDate = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: true),
                    PaymentDays = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: true),
                    PaymentType = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    BillingArea = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person1 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person2 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person3 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person4 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person5 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person6 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person7 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person8 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person9 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Person10 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    Kanri1 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    Kanri2 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    Kanri3 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    Kanri4 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    Kanri5 = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    SubCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: true),
                    RequestFlag = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: true, comment: "0:依頼なし、1:依頼あり"),
                    NinzuCorrectionFlag = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: true, comment: "0:人数補正無し、1:人数補正"),
                    SimilarCode = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: true),
                    KatakataFlag = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: true, comment: "０：通常案件 １：先方型 ２：先方差異型"),
                    PaymentFlag = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: true, comment: "0：請求先、 1：支払先"),
                    TidFlag = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: true, comment: "0：税込み請求 1：内税"),
                    BillingFlag = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: true, comment: "0：請求形 1：非請求形"),
                    BillCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    GrossMargin = table.Column<decimal>(type: "DECIMAL(6,2)", precision: 6, scale: 2, nullable: true),
                    FixKatakataFlag = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: true, comment: "０：前回に戻す １：先方型 ２：先方差異型"),
                    CreatedDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    ModifiedDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    LangId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Only Id is constrained. The flag columns accept any one character, and
                    // ProjectCode may repeat.
                    table.PrimaryKey("PK_MstPrjBill", x => x.Id);
                },
                comment: "C-14.請求先テーブル");

            // MstRelatedPersonOrg stores partner organisations. CompanyClass is a two-character
            // code whose meanings appear only in its column description. InAccountTitle,
            // OutAccountTitle and CreditOrg are plain nullable ints with no foreign keys, so the
            // database does not check them against the tables they may refer to. BlockFlag is an
            // int here, while most flags in this migration are strings.
            migrationBuilder.CreateTable(
                name: "MstRelatedPersonOrg",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    RegistrationNumber = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    CompanyClass = table.Column<string>(type: "NVARCHAR(2)", maxLength: 2, nullable: false, comment: "０：自社　１：協力会社　２：同業会社　３：切替会社　４：顧客会社　５：販売会社_連携会社"),
                    CompanyCode = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    CompanyShortName = table.Column<string>(type: "NVARCHAR(40)", maxLength: 40, nullable: true),
                    CompanyName = table.Column<string>(type: "NVARCHAR(100)", maxLength: 100, nullable: true),
                    ValueEffectiveness = table.Column<int>(type: "int", nullable: true),
                    InAccountTitle = table.Column<int>(type: "int", nullable: true),
                    CreditOrg = table.Column<int>(type: "int", nullable: true),
                    OutAccountTitle = table.Column<int>(type: "int", nullable: true),
                    BlockFlag = table.Column<int>(type: "int", nullable: true),
                    ValueOrder = table.Column<int>(type: "int", nullable: true),
                    CreatedDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    ModifiedDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    LangId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The identity Id is the sole key. CompanyCode and RegistrationNumber are not
                    // unique at the database level.
                    table.PrimaryKey("PK_MstRelatedPersonOrg", x => x.Id);
                },
                comment: "C-1.相手先団体");

            // MstToday holds the Today date, which is required, plus Tomorow and thirty nullable
            // limit dates, five in each of six groups. Column names such as Tomorow and
            // FixAmountKiLimt1st are part of the schema. Changing their spelling in the model
            // would need a further migration that renames the columns.
            migrationBuilder.CreateTable(
                name: "MstToday",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Today = table.Column<DateOnly>(type: "DATE", nullable: false),
                    Tomorow = table.Column<DateOnly>(type: "DATE", nullable: true),
                    KiLimit1st = table.Column<DateOnly>(type: "DATE", nullable: true),
                    KiLimit2th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    KiLimit3th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    KiLimit4th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    KiLimit5th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    NonKiLimit1st = table.Column<DateOnly>(type: "DATE", nullable: true),
                    NonKiLimit2th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    NonKiLimit3th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    NonKiLimit4th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    NonKiLimit5th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstKiLimit1st = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstKiLimit2th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstKiLimit3th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstKiLimit4th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstKiLimit5th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstNonKiLimit1st = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstNonKiLimit2th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstNonKiLimit3th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstNonKiLimit4th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    EstNonKiLimit5th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountKiLimt1st = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountKiLimt2th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountKiLimt3th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountKiLimt4th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountKiLimt5th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountNonKiLimt1st = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountNonKiLimt2th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountNonKiLimt3th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountNonKiLimt4th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    FixAmountNonKiLimt5th = table.Column<DateOnly>(type: "DATE", nullable: true),
                    CreatedDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    ModifiedDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    LangId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // Keyed only on Id, so more than one row can exist. Which row counts as
                    // current depends on how the table is read.
                    table.PrimaryKey("PK_MstToday", x => x.Id);
                },
                comment: "C-35.本日と期日");

            // MstVendor requires VendName1 and allows VendName2 to VendName5 to be null.
            // WithholdTax and WithholdTaxAmount are required DECIMAL(6,2), so each is capped at
            // 9999.99. PaymentType is NVARCHAR(1) here but NVARCHAR(15) in MstPrjBill, and DelFlag
            // is one character here but two in MstEmployee and MstPosition. A value copied from
            // the wider column into the narrower one can be too long.
            migrationBuilder.CreateTable(
                name: "MstVendor",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    VendCode = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    VendType = table.Column<string>(type: "NVARCHAR(2)", maxLength: 2, nullable: false),
                    VendName1 = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: false),
                    VendName2 = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: true),
                    VendName3 = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: true),
                    VendName4 = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: true),
                    VendName5 = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: true),
                    VendKana = table.Column<string>(type: "NVARCHAR(50)", maxLength: 50, nullable: true),
                    ClosingDate = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: true),
                    PaymentDays = table.Column<string>(type: "NVARCHAR(10)", maxLength: 10, nullable: false),
                    PaymentType = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: false),
                    PaymentCash = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: true),
                    WithholdTax = table.Column<decimal>(type: "DECIMAL(6,2)", precision: 6, scale: 2, nullable: false),
                    WithholdTaxAmount = table.Column<decimal>(type: "DECIMAL(6,2)", precision: 6, scale: 2, nullable: false),
                    WithholdTaxFlag = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: true),
                    PartnerPoint = table.Column<int>(type: "int", nullable: true),
                    ValueOrder = table.Column<int>(type: "int", nullable: true),
                    DelFlag = table.Column<string>(type: "NVARCHAR(1)", maxLength: 1, nullable: false, comment: "0:表示 1:非表示"),
                    CreatedDatetime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    CreatedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: false),
                    ModifiedDatetime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    ModifiedBy = table.Column<string>(type: "NVARCHAR(15)", maxLength: 15, nullable: true),
                    LangId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // As with the other Mst tables, the primary key on Id is the only constraint.
                    table.PrimaryKey("PK_MstVendor", x => x.Id);
                },
                comment: "C-3.支払い先");

            // This UpdateData uses null as the key value, so it matches rows where ModifiedBy IS
            // NULL and sets them to an empty string. For example, a row holding NULL becomes '',
            // and a row holding any other value is left as it is. It must run before the
            // AlterColumn below, or SQL Server would refuse the NOT NULL change while nulls
            // remain.
            migrationBuilder.UpdateData(
                table: "CtrAccountTitle",
                keyColumn: "ModifiedBy",
                keyValue: null,
                column: "ModifiedBy",
                value: "");

            // With the nulls gone, ModifiedBy becomes NOT NULL with an empty-string default. Later
            // inserts that leave the column out get '' instead of failing. Width and type stay
            // NVARCHAR(15).
            migrationBuilder.AlterColumn<string>(
                name: "ModifiedBy",
                table: "CtrAccountTitle",
                type: "NVARCHAR(15)",
                maxLength: 15,
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "NVARCHAR(15)",
                oldMaxLength: 15,
                oldNullable: true);

            // Same backfill for DirectCreatedBy. Every NULL becomes '' so the NOT NULL change that
            // follows can succeed.
            migrationBuilder.UpdateData(
                table: "CtrAccountTitle",
                keyColumn: "DirectCreatedBy",
                keyValue: null,
                column: "DirectCreatedBy",
                value: "");

            // DirectCreatedBy becomes required with a default of ''. From here on both audit
            // columns in CtrAccountTitle always hold a string, possibly empty, never NULL.
            migrationBuilder.AlterColumn<string>(
                name: "DirectCreatedBy",
                table: "CtrAccountTitle",
                type: "NVARCHAR(15)",
                maxLength: 15,
                nullable: false,
                defaultValue: "",
                oldClrType: typeof(string),
                oldType: "NVARCHAR(15)",
                oldMaxLength: 15,
                oldNullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down starts by dropping the nine tables created in Up, with all their rows. None of
            // them has a foreign key, so the order in which they are dropped does not matter.
            migrationBuilder.DropTable(
                name: "MstCurrency");

            // Dropping MstDepartment also removes its 33 code columns and everything stored in
            // them.
            migrationBuilder.DropTable(
                name: "MstDepartment");

            // MstEmployee is dropped together with its stored rows.
            migrationBuilder.DropTable(
                name: "MstEmployee");

            // Any global setting rows are lost when this table is dropped.
            migrationBuilder.DropTable(
                name: "MstGlobalSetting");

            // MstPosition has no foreign keys, so nothing blocks this drop.
            migrationBuilder.DropTable(
                name: "MstPosition");

            // All billing-target rows are removed together with the table.
            migrationBuilder.DropTable(
                name: "MstPrjBill");

            // Partner organisation rows go with the table. Running Up again would recreate it
            // empty.
            migrationBuilder.DropTable(
                name: "MstRelatedPersonOrg");

            // The date table is dropped, and all its limit dates with it.
            migrationBuilder.DropTable(
                name: "MstToday");

            // MstVendor is the last of the nine tables to be removed.
            migrationBuilder.DropTable(
                name: "MstVendor");

            // Next the LangId columns are removed from the seven Ctr tables, which discards the
            // language ids they hold. If Up is applied again, every existing row starts over with
            // 0.
            migrationBuilder.DropColumn(
                name: "LangId",
                table: "CtrAttrStatus");

            // CtrAttrInput loses its LangId values here.
            migrationBuilder.DropColumn(
                name: "LangId",
                table: "CtrAttrInput");

            // Same for CtrAttrChange.
            migrationBuilder.DropColumn(
                name: "LangId",
                table: "CtrAttrChange");

            // Same for CtrAttrApply.
            migrationBuilder.DropColumn(
                name: "LangId",
                table: "CtrAttrApply");

            // Same for CtrAsset.
            migrationBuilder.DropColumn(
                name: "LangId",
                table: "CtrAsset");

            // CtrAccountTitle loses LangId before its audit columns are made nullable again. The
            // two steps touch different columns, so their order has no effect.
            migrationBuilder.DropColumn(
                name: "LangId",
                table: "CtrAccountTitle");

            // CtrControl is the last table whose LangId is dropped.
            migrationBuilder.DropColumn(
                name: "LangId",
                table: "CtrControl");

            // ModifiedBy becomes nullable again. The empty strings written by the backfill in Up
            // are not turned back into NULL, so after Up and then Down a row that once held NULL
            // holds ''.
            migrationBuilder.AlterColumn<string>(
                name: "ModifiedBy",
                table: "CtrAccountTitle",
                type: "NVARCHAR(15)",
                maxLength: 15,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "NVARCHAR",
                oldMaxLength: 15);

            // DirectCreatedBy becomes nullable again in the same way, and its backfilled empty
            // strings also stay as ''.
            migrationBuilder.AlterColumn<string>(
                name: "DirectCreatedBy",
                table: "CtrAccountTitle",
                type: "NVARCHAR(15)",
                maxLength: 15,
                nullable: true,
                oldClrType: typeof(string),
                oldType: "NVARCHAR",
                oldMaxLength: 15);
        }
    }
}
