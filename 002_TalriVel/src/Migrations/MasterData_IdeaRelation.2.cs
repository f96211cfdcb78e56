#nullable disable
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using TalriVel.DAL;

#nullable disable

namespace TalriVel.Migrations
{
    public partial class MasterData_IdeaRelation : Migration
    {

#nullable disable
    }
}
