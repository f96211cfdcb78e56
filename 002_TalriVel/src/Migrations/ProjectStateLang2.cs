namespace TalriVel.Migrations
{
    using TalriVel.DAL;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    #nullable disable

    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20230213072716_ProjectStateLang2")]
    public partial class ProjectStateLang2 : Migration
    {
    }
}
