using TalriVel.DAL;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    partial class PEBFContextModelSnapshot : ModelSnapshot
    {
    }
}
