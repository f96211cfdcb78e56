using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TalriVel.DAL.TordeBexContext))]
    [Migration("20250508073741_TaskSettings")]
    public partial class TaskSettings : Migration
    {
    }
}
