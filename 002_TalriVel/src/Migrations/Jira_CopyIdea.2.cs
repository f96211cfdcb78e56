/*
 * Declares a partial EF Core migration whose Migration attribute ID and DbContext attribute tie it
 * to TordeBexContext.
 */
using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250404095542_Jira_CopyIdea")]
    public partial class Jira_CopyIdea : Migration
    {
        /// <summary>
        /// Does nothing; EF Core creates migration instances through a parameterless constructor.
        /// </summary>
        public Jira_CopyIdea()
        {
        }
    }
}
