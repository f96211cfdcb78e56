using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using TalriVel.DAL;

#nullable disable
#pragma warning disable CA1814,CS0105,CS1591

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250212132258_DFMA_FunctionGroup")]
    public partial class DFMA_FunctionGroup : Migration
    {
    }
}
