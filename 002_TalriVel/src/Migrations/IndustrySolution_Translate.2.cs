using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20241116071337_IndustrySolution_Translate")]
    public partial class IndustrySolution_Translate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // check if the table already exists

            migrationBuilder.Sql(
                @"
                IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'IndustrySolutionTranslate')
                BEGIN
                    CREATE TABLE [IndustrySolutionTranslate] (
                        [Id] int NOT NULL IDENTITY(1, 1),
                        [IndustrySolutionId] int NOT NULL,
                        [LanguageCode] nvarchar(2) NOT NULL,
                        [Name] nvarchar(100) NOT NULL,
                        [Description] nvarchar(500) NULL,
                        CONSTRAINT [PK_IndustrySolutionTranslate] PRIMARY KEY ([Id]),
                        CONSTRAINT [FK_IndustrySolutionTranslate_IndustrySolutions_IndustrySolutionId] FOREIGN KEY ([IndustrySolutionId]) REFERENCES [IndustrySolutions] ([Id]) ON DELETE NO ACTION
                    );
                END
                ");


        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {

        }
    }
}
