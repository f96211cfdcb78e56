using TalriVel.DAL;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace TalriVel.Migrations
{
    [DbContext(typeof(TordeBexContext))]
    [Migration("20250124132617_Discriminator_ViewUpdates")]
    partial class Discriminator_ViewUpdates
    {
    }
}
