using TalriVel.DAL;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250822082311_Report_Settings")]
    public partial class Report_Settings : Migration
    {
    }
}
