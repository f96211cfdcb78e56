using TalriVel.DAL;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20240731095055_TRIZmasterdata")]
    public partial class TRIZmasterdata : Migration
    {
        public TRIZmasterdata()
        {
        }
    }
}
