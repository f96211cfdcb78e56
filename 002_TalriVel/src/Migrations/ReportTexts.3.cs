/*
 * Registers the ReportTexts migration with EF Core and binds it to TordeBexContext through its
 * attributes, so the migrations tooling can find it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(DAL.TordeBexContext))]
    [Migration("20231013071131_ReportTexts")]
    public partial class ReportTexts : Migration
    {
        /// <summary>
        /// The public parameterless constructor lets EF Core's migrations tooling create this class
        /// by reflection.
        /// </summary>
        public ReportTexts()
            : base()
        {
        }
    }
}
