using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using TalriVel.DAL;

namespace TalriVel.Migrations;

[DbContext(typeof(TordeBexContext))]
[Migration("20250326081312_JiraFields")]
public partial class JiraFields : Migration
{
}
