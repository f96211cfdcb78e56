using Microsoft.EntityFrameworkCore.Metadata;
#nullable disable
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TalriVel.DAL.TordeBexContext))]
    [Migration("20240506155853_Currency")]
    public partial class Currency : Migration
    {
    }
}
