using TalriVel.DAL;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations;

[DbContext(typeof(TordeBexContext))]
[Migration("20251209125354_Settings_MeetMovTask_PotChartCost")]
public partial class Settings_MeetMovTask_PotChartCost : Migration
{
}
